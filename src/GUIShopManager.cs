/*
 * Shop screen that shows the player's money; Escape pops back to the previous scene.
 */
using UnityEngine;

/// <summary>
/// 商店界面
/// </summary>
public class GUIShopManager : MonoBehaviour {

    public UILabel Label_Money;

    public GameObject Panel_Mask;

	// Use this for initialization
	void Start () {
        UpdateUI();
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
	}


    void OnBack()
    {
        GlobalModule.Instance.PopScene();
    }

    void UpdateUI()
    {
        Label_Money.text = GameDataCenter.mInstance.mData.mMoney.ToString();
    }


    void BuyMoney(GameObject obj)
    {
        // In the macOS editor a purchase simply adds 1000 money and refreshes the label.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            GameDataCenter.mInstance.AddMoney(1000);
            UpdateUI();
        }
        else
        {
            // The product number is the clicked object's name after the first underscore, so
            // "Item_3" requests 3; the mask stays up until BuyFailed or BuySuccessed hides it.
            int id = int.Parse(obj.name.Split('_')[1]);
            ShowMask();
            PlatformManager.BuyMoney(id);
        }
    }

    void BuyFailed()
    {
        HideMask();
    }

    void BuySuccessed()
    {
        OOAudioPlayer.Instance.PlaySound("UI/shop/Sound_Gold");
        HideMask();
        UpdateUI();
    }
    public void ShowMask()
    {
        Panel_Mask.SetActiveRecursively(true);
    }

    public void HideMask()
    {
        Panel_Mask.SetActiveRecursively(false);
    }
}
