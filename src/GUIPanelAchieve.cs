/*
 * Queues unlocked achievement IDs and shows them one at a time as a slide-in banner with an icon
 * and a localized title. Update dequeues the next ID only while mIsShowing is false. ShowAchieve
 * sets that flag and schedules timed steps with Invoke: the banner enters over 0.5 s, its text
 * item drops in at 0.5 s and retracts at 2.5 s, the panel slides out at 2.7 s, and HideEnd frees
 * the slot at 3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 成就面板
/// </summary>
public class GUIPanelAchieve : MonoBehaviour {

    //成就弹出
    public GameObject Item_Achieve;
    public UISprite Sprite_Icon;
    public UILabel Label_Text;

    bool mIsShowing;

    /// <summary>
    /// Indexed directly by achievement ID, so valid IDs run from 0 to 7, with slot 0 holding no
    /// icon.
    /// </summary>
    string[] Icon_Name = new string[]
    {
        string.Empty,
        "Achievement_full_icon",
        "Achievement_killx100_icon",
        "Achievement_dengruwutian_icon",
        "Achievement_jinbiwuwang_icon",
        "Achievement_killx1000_icon",
        "Achievement_killx5000_icon",
        "Achievement_killx10000_icon"
    };

    Queue<int> mAchieveList = new Queue<int>();
	// Use this for initialization
	void Start () {
	
    }
	
	void Update () 
    { 
        if (!mIsShowing && mAchieveList.Count > 0)
        {
            ShowAchieve(mAchieveList.Dequeue());
        }
	}

    //添加一个成就解锁
    public void AddAchieve(int achieveID)
    {
        mAchieveList.Enqueue(achieveID);
    }

    //显示一个成就
    public void ShowAchieve(int achieveID)
    {
        mIsShowing = true;
        Sprite_Icon.spriteName = Icon_Name[achieveID];
        Label_Text.text = OStringTable.GetString("Achieve_Title_" + achieveID.ToString());

        TweenPosition.Begin(gameObject, 0.5f, new Vector3(0, -55, -3010));
        Invoke("ShowItem", 0.5f);
        Invoke("HideItem", 2.5f);
        Invoke("HideAchieve", 2.7f);
        Invoke("HideEnd", 3f);
    }

    //显示动态文字
    void ShowItem()
    {
        TweenPosition.Begin(Item_Achieve, 0.2f, new Vector3(0, -98, 10));
    }
    void HideItem()
    {
        TweenPosition.Begin(Item_Achieve, 0.2f, new Vector3(0, 0, 10));
    }

    void HideAchieve()
    {
        TweenPosition.Begin(gameObject, 0.3f, new Vector3(0, 55, -3010));
    }

    void HideEnd()
    {
        mIsShowing = false;
    }
    
}
