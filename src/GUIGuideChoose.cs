/*
 * Runs the tutorial on the level-choose screen as a step machine advanced by the static
 * GUIPanelGuide.mOnNext event. On the first Update, Init reads GameDataCenter's guide step. Step 0
 * walks screens 0..3, then clicks IBtn_Go and sets guide step 1. Step 2, shown only before any
 * level-up, points at the upgrade button, then sets step 3 and clicks it. Each Step method records
 * mStep so the next OnNext knows where to go, and aims the talk box, circle, collider and arrow at
 * objects found by name.
 */
using UnityEngine;

public class GUIGuideChoose : MonoBehaviour {

    /// <summary>
    /// Values 0..3 belong to the first sequence and 200 to the upgrade prompt. OnNext ignores any
    /// other value, but the default 0 advances to Step_0_1.
    /// </summary>
    private int mStep = 0;
    private GUIPanelGuide Panel_Guide;
    private bool isInit = false;

    void OnEnable() {
        // Subscribing only while enabled keeps the static event from calling a disabled or
        // destroyed instance.
        GUIPanelGuide.mOnNext += OnNext;
    }

    void OnDisable() {
        GUIPanelGuide.mOnNext -= OnNext;
    }

    // Use this for initialization
	void Start () {
        // Init runs from Update, after Start, so Panel_Guide is set before any step uses it.
        Panel_Guide = GlobalModule.Instance.Panel_Guide;
	}

    void Step_0_0() {
        mStep = 0;
        Panel_Guide.ShowHelp();
        Panel_Guide.SetTalk(new Vector3(200, 22, 0), OStringTable.GetString("Guide_0_0"));
        // A full-screen collider lets a tap anywhere advance the guide.
        Panel_Guide.SetCollider(new Vector3(0, 0, 0), new Vector2(1140, 770));
        Vector3 target = Panel_Guide.WorldToLocal(GameObject.Find("Check_Skill_1").transform.position);
        Panel_Guide.SetArrow(target + new Vector3(50, 0, 0), 180);
    }

    void Step_0_1() {
        mStep = 1;
        Panel_Guide.SetTalk(new Vector3(200, 200, 0), OStringTable.GetString("Guide_0_1"));
        GameObject target = GameObject.Find("Check_Skill_1");
        Vector3 targetPos = Panel_Guide.WorldToLocal(GameObject.Find("Check_Skill_1").transform.position);
        Panel_Guide.SetCircle(targetPos);
        // The collider shrinks to 100x100 around the target, so only a tap there advances.
        Panel_Guide.SetCollider(targetPos, new Vector2(100, 100));
        Panel_Guide.SetArrow(targetPos, -135);
    }

    void Step_0_2() {
        mStep = 2;
        Panel_Guide.SetTalk(new Vector3(0, 0, 0), OStringTable.GetString("Guide_0_2"));
        Panel_Guide.HideCircle();
        Panel_Guide.SetCollider(new Vector3(0, 0, 0), new Vector2(1140, 770));
        Vector3 target = Panel_Guide.WorldToLocal(GameObject.Find("IBtn_Item_2").transform.position);
        Panel_Guide.SetArrow(target, 45);
    }

    void Step_0_3() {
        mStep = 3;
        Panel_Guide.SetTalk(new Vector3(200, 0, 0), OStringTable.GetString("Guide_0_3"));
        GameObject target = GameObject.Find("IBtn_Go");
        Vector3 targetPos = Panel_Guide.WorldToLocal(GameObject.Find("IBtn_Go").transform.position);
        Panel_Guide.SetCircle(targetPos);
        Panel_Guide.SetCollider(targetPos, new Vector2(100, 100));
        Panel_Guide.SetArrow(targetPos, 45);
    }

    void Step_2_0() {
        mStep = 200;
        Panel_Guide.ShowHelp();
        Panel_Guide.SetTalk(new Vector3(100, 100, 0), OStringTable.GetString("Guide_2_0"));
        Vector3 targetPos = Panel_Guide.WorldToLocal(GameObject.Find("IBtn_UpGrade_2").transform.position);
        Panel_Guide.SetCollider(targetPos, new Vector2(100, 100));
        Panel_Guide.SetCircle(targetPos);
        Panel_Guide.SetArrow(targetPos, 135);
    }

    void OnNext() {
        Debug.Log("collider...");
        switch (mStep) {
            case 0:
                Step_0_1();
                break;
            case 1:
                Step_0_2();
                break;
            case 2:
                Step_0_3();
                break;
            case 3:
                // Hides the guide before clicking the real button. Guide step 1 is what
                // GUIGuideGameMain.Start checks.
                Panel_Guide.HideAll();
                GameObject.Find("IBtn_Go").SendMessage("OnClick");
                GameDataCenter.mInstance.mGuideStep = 1;
                break;
            case 200:
                Panel_Guide.HideAll();
                // Guide step 3 is set before the click, and GUIGuideLevelUp checks it.
                GameDataCenter.mInstance.mGuideStep = 3;
                GameObject.Find("IBtn_UpGrade_2").SendMessage("OnClick");
                break;
        }
    }

    void Init() {
        if (isInit) {
            return;
        }
        isInit = true;
        // On level 1 the guide is forced back to step 0, so the first sequence restarts every time
        // this screen opens there.
        if (GameDataCenter.mInstance.mData.mCurrentLevel == 1 && GameDataCenter.mInstance.mGuideStep != 0) {
            GameDataCenter.mInstance.mGuideStep = 0;
        }
        if (GameDataCenter.mInstance.mGuideStep == 0) {
            Step_0_0();
        } else if (GameDataCenter.mInstance.mGuideStep == 2 && !GameDataCenter.mInstance.mHasLevelUp) {
            Step_2_0();
        }
    }

	// Update is called once per frame
	void Update () {
        Init();
	}
}
