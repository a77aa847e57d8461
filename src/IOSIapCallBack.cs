/*
 * Receives purchase results as string messages and turns them into game effects. A failure only
 * logs and tells the object named GUIShop, if one exists. A success credits coins for one of four
 * known product ids, records the purchase for analytics, then notifies GUIShop. An unrecognised id
 * adds no coins but is still recorded and reported as a success.
 */
using UnityEngine;

public class IOSIapCallBack : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// 购买失败或者取消
	/// </summary>
	/// <param name="ret">Ret.</param>
	public void IOSBuyFailed(string ret){	
		Debug.Log("Failed...");

		GameObject obj = GameObject.Find("GUIShop");
		if(obj) obj.SendMessage("BuyFailed",SendMessageOptions.DontRequireReceiver);

	}
	/// <summary>
	/// 购买成功
	/// </summary>
	/// <param name="productID">Product I.</param>
	public void IOSBuySuccessed(string productID){

		if(productID == "DefendX_2000"){
			GameDataCenter.mInstance.AddMoney(2000);	 
		}
		else if(productID == "DefendX_5500"){
			GameDataCenter.mInstance.AddMoney(5500);
		}
		else if(productID == "DefendX_13000"){
			GameDataCenter.mInstance.AddMoney(13000);
		}
		else if(productID == "DefendX_32000"){
			GameDataCenter.mInstance.AddMoney(32000);
		}
		
        UMengManager.BuyCoins(productID);
        GameObject obj = GameObject.Find("GUIShop");
		if(obj) obj.SendMessage("BuySuccessed",SendMessageOptions.DontRequireReceiver);
		Debug.Log("Success.."+productID);
	}
}
