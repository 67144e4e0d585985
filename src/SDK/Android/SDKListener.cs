/*
 * Proxy for the Java jg.b.RequestListener interface; it forwards onFinish, with its integer and
 * string, to the wrapped ISDKListener.
 */
using UnityEngine;
using SDK.Common;

namespace SDK.Android
{
	class SDKListener : AndroidJavaProxy
	{
		private ISDKListener listener;

		internal SDKListener(ISDKListener listener):base("jg.b.RequestListener")
		{
			this.listener = listener;
		}

		void onFinish(int intfinish,string str){
			listener.onFinish (intfinish, str);
		}
	}
}
