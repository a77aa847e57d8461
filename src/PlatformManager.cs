/*
 * Static entry point for payment and UMeng statistics calls; BuyMoney and the UMeng event methods
 * pass their arguments on to AndroidManager.
 */
using UnityEngine;

/// <summary>
/// 统一管理平台
/// 1、支付
/// 2、友盟统计
/// 
/// </summary>
public class PlatformManager {


	#region FOR  OOIOS
	
	static public void OOIOSIapBuy(string itemID)
	{
	}
	
	#endregion
	#region FOR  ANDROID
	
	static public void BuyMoney(int item)
	{
		AndroidManager.BuyMoney(item);
	}
	
	#endregion
	

	#region FOR  友盟统计
	
	static public void UMengInit(string appKey)
	{
	}
	static public void UMengEvent(string eventName)
	{
		AndroidManager.UMengEvent(eventName);
	}
	static public void UMengEventLabel(string eventName, string labelString)
	{	
		// Uses the AndroidManager.UMengEvent overload that also takes a label.
		AndroidManager.UMengEvent(eventName, labelString);
	}
	

	#endregion
	

	#region FOR  优米广告
	
	static public void InitYouMi()
	{
	}
	
	static public void ShowAd()
	{
	}

	#endregion

}
