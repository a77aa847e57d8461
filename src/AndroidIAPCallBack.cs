/*
 * Handles in-app purchase results that arrive as string messages. On success it parses the item
 * code, then either credits a coin pack or broadcasts a level-unlock or revive message, and
 * records the purchase through UMengManager. It then saves game data and broadcasts
 * "BuySuccessed". A failure only broadcasts "BuyFailed".
 */
using UnityEngine;

public class AndroidIAPCallBack : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
	void Logit()
	{
		UnityEngine.Debug.Log("Logit");
	}
	public void AndroidBuySuccess(string item)
	{
		// int.Parse throws on non-numeric text, so nothing after it runs: no save and no
		// broadcast.
		int _item = int.Parse(item);
		switch (_item)
		{
		case 1:
			GameDataCenter.mInstance.AddMoney(200);
			UMengManager.BuyCoins("200金币");
			break;
		case 2:
			GameDataCenter.mInstance.AddMoney(600);
			UMengManager.BuyCoins("600金币");
			break;
		case 3:
			GameDataCenter.mInstance.AddMoney(1500);
			UMengManager.BuyCoins("1500金币");
			break;
		case 4:
			GameDataCenter.mInstance.AddMoney(4000);
			UMengManager.BuyCoins("4000金币");
			break;
		case 5:
			GameDataCenter.mInstance.AddMoney(8000);
			UMengManager.BuyCoins("8000金币");
			break;
		case 101:
			GlobalModule.Instance.SendMessageToAll("BuyLevelSuccess");
			UMengManager.BuyCoins("解锁关卡");
			break;
		case 201:
			GlobalModule.Instance.SendMessageToAll("MoneyRelifeSuccess");
			UMengManager.BuyCoins("复活");
			UMengManager.UMengEvent("Event_Relife", GameDataCenter.mInstance.mLevelSelect);
			break;
		// Unknown codes grant nothing but still save and broadcast "BuySuccessed".
		default:
			break;
		}
		GameDataCenter.mInstance.Save();
		GlobalModule.Instance.SendMessageToAll("BuySuccessed");
	}
	public void AndroidBuyFailed(string back)
	{
		GlobalModule.Instance.SendMessageToAll("BuyFailed");
	}
	
}
