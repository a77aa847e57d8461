/*
 * Runs the main map screen. It shows the player's money, unlocks level masks from saved progress
 * and moves to other scenes, with Escape returning to the title. ShowPlay and HidePlay slide the
 * start button with iTween between x = -110 (shown) and x = 110 (hidden).
 */
using UnityEngine;

/// <summary>
/// 游戏主地图界面的管理
/// </summary>
public class GameMapManager : MonoBehaviour {

    public UILabel Label_Money;

    /// <summary>
    /// 拖动地图管理
    /// </summary>
    public GUIDragMap mDragMap;

    /// <summary>
    /// 是否显示开始按钮
    /// </summary>
    public bool mIsShowPlay;

    /// <summary>
    /// 开始按钮
    /// </summary>
    public GameObject Btn_Play;

    /// <summary>
    /// 每一关的锁
    /// </summary>
    public GameObject[] Texture_Mask;
	// Use this for initialization
	void Start () {
        iTween.MoveTo(Btn_Play, iTween.Hash(
            "position", Btn_Play.transform.localPosition, 
            "time", 0.1f,
            "islocal", true,
            "easetype", iTween.EaseType.linear));
        UpdateUI();

        InitMask();
	}

    void UpdateUI()
    {
        Label_Money.text = GameDataCenter.mInstance.mData.mMoney.ToString();
    }

	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBack();
        }
	}

    void OnBtnLvUp()
    {
        // Shop, achievement and level-up screens are pushed as scenes, while the title, choose and
        // game scenes are loaded with LoadSceneN.
        GlobalModule.Instance.PushScene("LevelUp2");
    }

    public void OnStartLevel()
    {
        GlobalModule.Instance.LoadSceneN("GameMain");
    }

    public void OnBack()
    {
        GlobalModule.Instance.LoadSceneN("Title");
    }

    //显示开始按钮
    public void ShowPlay(string showName)
    {
        mIsShowPlay = true;
        // The duration is the remaining distance divided by 880, so the speed is constant: moving
        // from 110 to -110 takes 220 / 880 = 0.25 s, and a button already at -110 gets 0 s.
        iTween.MoveTo(Btn_Play, iTween.Hash(
            "position", new Vector3(-110, 0, 0),
            "time", (110 + Btn_Play.transform.localPosition.x) / 880f,
            "islocal", true,
            "easetype", iTween.EaseType.linear));
        mDragMap.SetSelectAnimation(showName);
    }

    //隐藏开始按钮
    public void HidePlay()
    {
        mIsShowPlay = false;
        // Mirror of ShowPlay: from -110 the button needs (110 + 110) / 880 = 0.25 s to reach 110.
        iTween.MoveTo(Btn_Play, iTween.Hash(
            "position", new Vector3(110, 0, 0),
            "time", (110 - Btn_Play.transform.localPosition.x) / 880f,
            "islocal", true,
            "easetype", iTween.EaseType.linear));
    }

    public void OnPlay()
    {
        GlobalModule.Instance.LoadSceneN("Choose");
    }

    /// <summary>
    /// 打开商店
    /// </summary>
    public void OnShopBtn()
    {
        GlobalModule.Instance.PushScene("Shop");
    }

    /// <summary>
    /// 打开成就
    /// </summary>
    public void OnAchieveBtn()
    {
        GlobalModule.Instance.PushScene("Achieve");
    }

    /// <summary>
    /// 根据进度显示
    /// </summary>
    public void InitMask()
    {
        // Mask i hides once the current level reaches maskLevels[i], so level 25 hides masks 0 and
        // 1. Texture_Mask may hold at most four entries, and masks are only hidden here, never
        // shown again.
        int[] maskLevels = new int[] { 11, 21, 31, 41 };

        for (int i = 0; i < Texture_Mask.Length; i++)
        {
            if (GameDataCenter.mInstance.mData.mCurrentLevel >= maskLevels[i])
            {
                Texture_Mask[i].SetActiveRecursively(false);
            }
        }
    }
}
