/*
 * Runs the tutorial on the hero level-up screen when the guide step is 3, no level-up is recorded
 * and the guide panel is active. Each OnNext clicks the real button through SendMessage, then
 * shows the next prompt. The order is Panel_Hero_2's attack button, the upgrade button (guide step
 * 4), the shop button and the back button (guide step 5).
 */
using UnityEngine;

public class GUIGuideLevelUp : MonoBehaviour {

    /// <summary>
    /// Uses codes 300, 301, 400 and 401; any other value makes OnNext do nothing.
    /// </summary>
    private int mStep = 0;
    private GUIPanelGuide Panel_Guide;
    private bool mIsInit;

    void OnEnable() {
        GUIPanelGuide.mOnNext += OnNext;
    }

    void OnDisable() {
        GUIPanelGuide.mOnNext -= OnNext;
    }

    //第一次升级开始状态
    void Step_3_0() {
        mStep = 300;
        Panel_Guide.SetTalk(new Vector3(250, 200, 0), OStringTable.GetString("Guide_3_0"));
        // The slash path makes GameObject.Find take this button under Panel_Hero_2 rather than any
        // object with the name.
        Vector3 targetPos = Panel_Guide.WorldToLocal(GameObject.Find("Panel_Hero_2/IBtn_Attack").transform.position);
        Panel_Guide.SetCircle(targetPos);
        Panel_Guide.SetCollider(targetPos, new Vector2(100, 100));
        Panel_Guide.SetArrow(targetPos, 135);
    }

    void Step_3_1() {
        mStep = 301;
        Panel_Guide.SetTalk(new Vector3(200, 200, 0), OStringTable.GetString("Guide_3_1"));
        Vector3 targetPos = Panel_Guide.WorldToLocal(GameObject.Find("IBtn_UpGrade").transform.position);
        Panel_Guide.SetCircle(targetPos);
        Panel_Guide.SetCollider(targetPos, new Vector2(100, 100));
        Panel_Guide.SetArrow(targetPos, 45);
    }

    void Start() {
        Panel_Guide = GlobalModule.Instance.Panel_Guide;
    }

    void Step_4_0() {
        mStep = 400;
        Panel_Guide.SetTalk(new Vector3(200, 200, 0), OStringTable.GetString("Guide_4_0"));
        Vector3 target = Panel_Guide.WorldToLocal(GameObject.Find("IBtn_Open_Shop").transform.position);
        Panel_Guide.HideCircle();
        // With no circle and a full-screen collider, any tap advances while the arrow points at
        // the shop.
        Panel_Guide.SetCollider(new Vector3(0, 0, 0), new Vector2(1140, 770));
        Panel_Guide.SetArrow(target, 225);
    }

    void Step_4_1() {
        mStep = 401;
        Panel_Guide.SetTalk(new Vector3(0, 0, 0), OStringTable.GetString("Guide_4_1"));
        Vector3 targetPos = Panel_Guide.WorldToLocal(GameObject.Find("IBtn_Back").transform.position);
        Panel_Guide.SetCircle(targetPos);
        Panel_Guide.SetCollider(targetPos, new Vector2(100, 100));
        Panel_Guide.SetArrow(targetPos, 135);
    }

    void OnNext() {
        switch (mStep) {
            case 300:
                GameObject.Find("Panel_Hero_2/IBtn_Attack").SendMessage("OnClick");
                Step_3_1();
                break;
            case 301:
                // The upgrade click happens before guide step 4 is stored and the next prompt is
                // shown.
                GameObject.Find("IBtn_UpGrade").SendMessage("OnClick");
                GameDataCenter.mInstance.mGuideStep = 4;
                Step_4_0();
                break;
            case 400:
                Step_4_1();
                break;
            case 401:
                GameDataCenter.mInstance.mGuideStep = 5;
                Panel_Guide.HideAll();
                Panel_Guide.HideHelp();
                GameObject.Find("IBtn_Back").SendMessage("OnClick");
                break;
        }
    }
    void Init()
    {
        if (mIsInit)
        {
            return;
        }

        mIsInit = true;
        Debug.Log(GameDataCenter.mInstance.mHasLevelUp);
        // Runs from Update, so Panel_Guide is already set by Start. If the conditions fail, the
        // guide is hidden once.
        if (GameDataCenter.mInstance.mGuideStep == 3 && !GameDataCenter.mInstance.mHasLevelUp && Panel_Guide.gameObject.activeSelf) {
            Step_3_0();
        }
        else
        {
            Panel_Guide.HideAll();
            Panel_Guide.HideHelp();
        }
    }
    void Update() {

        Init();
    }
}
