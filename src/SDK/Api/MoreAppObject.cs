using System;

namespace SDK.Api
{
	/// <summary>
	/// One entry of the more-app list: the icon address and the store address of the app.
	/// </summary>
	[Serializable]
	public class MoreAppObject
	{
		public string icon;
		public string url;
	}
}
