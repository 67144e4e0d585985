/*
 * Init-finished callback; SDKControl implements it and raises its onFinish event.
 */
namespace SDK.Common
{
	public interface ISDKListener
	{
		void onFinish(int paramInt, string paramString);
	}
}
