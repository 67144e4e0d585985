using System;

namespace SDK.Api
{
	/// <summary>
	/// Event data for the SDK init callback: the int and string that the native side sent.
	/// </summary>
	public class SDKInitListenerEventArgs : EventArgs
	{
		public int paramInt
		{
			get;
			set;
		}

		public string paramString
		{
			get;
			set;
		}
	}
}
