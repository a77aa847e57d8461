// Stand-in for the Android billing and analytics SDK (AndroidManager): purchases answer unpaid, analytics events are printed.
using UnityEngine;

public static class AndroidManager
{
	public static void BuyMoney(int item)
	{
		Debug.Log("AndroidManager.BuyMoney(" + item + "): unpaid");
		GameObject callBack = GameObject.Find("AndroidIAPCallBack");
		if (callBack != null)
		{
			callBack.SendMessage("AndroidBuyFailed", item.ToString());
		}
	}

	public static void UMengEvent(string eventName)
	{
		Debug.Log("UMeng event: " + eventName);
	}

	public static void UMengEvent(string eventName, string label)
	{
		Debug.Log("UMeng event: " + eventName + " (" + label + ")");
	}
}
