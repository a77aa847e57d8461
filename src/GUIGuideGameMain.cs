/*
 * Runs the in-game tutorial when the guide step is 1 at Start; otherwise it hides the help panel.
 * After a delay it pauses the game and takes two guided taps: the skill button, then an area on
 * the field. The last step casts the skill at a fixed point, resumes time and sets guide step 2,
 * which GUIGuideChoose later reads.
 */
using UnityEngine;

public class GUIGuideGameMain : MonoBehaviour {

    private int mStep = 0;
    private GUIPanelGuide Panel_Guide;

    void OnEnable() {
        GUIPanelGuide.mOnNext += OnNext;
    }

    void OnDisable() {
        GUIPanelGuide.mOnNext -= OnNext;
    }

	void Start () {
        Panel_Guide = GlobalModule.Instance.Panel_Guide;
        if (GameDataCenter.mInstance.mGuideStep == 1) {
            Step_1_0();
        } else {
            Panel_Guide.HideHelp();
        }
	}

    void Step_1_0() {
        // Invoke runs on scaled time, so the 7.5 s is game time.
        Invoke("Step_1_1", 7.5f);
    }

    void Step_1_1() {
        mStep = 1;
        // The game stays frozen until Step_1_3 sets the time scale back to 1.
        Time.timeScale = 0.0f;
        Panel_Guide.SetTalk(new Vector3(200, 100, 0), OStringTable.GetString("Guide_1_1"));
        Vector3 target_Skill_1 = Panel_Guide.WorldToLocal(GameObject.Find("IBtn_Skill_1").transform.position);
        Panel_Guide.SetCircle(target_Skill_1);
        Panel_Guide.SetCollider(target_Skill_1, new Vector2(100, 100));
        Panel_Guide.SetArrow(target_Skill_1, 45);
    }

    void Step_1_2() {
        mStep = 2;
        GameObject.Find("IBtn_Skill_1").SendMessage("OnClick");

        Panel_Guide.SetTalk(new Vector3(100, 100, 0), OStringTable.GetString("Guide_1_2"));
        Vector3 pos = new Vector3(-200, -80, 0);
        Panel_Guide.SetCircle(pos);
        // A 200x700 collider lets a tap anywhere in this band advance.
        Panel_Guide.SetCollider(pos, new Vector2(200, 700));
        Panel_Guide.SetArrow(pos, 135);
    }

    void Step_1_3() {
        mStep = 3;
        // The skill is fired at a fixed point, not where the player tapped.
        GameManager.mInstance.mSkillBtn.GetComponent<GUISkillButton>().UseSkill(new Vector3(-200, 0, 0));
        GameManager.mInstance.SetUsingSkill(false, null);
        Time.timeScale = 1.0f;
        Panel_Guide.HideAll();
        Panel_Guide.HideHelp();
        GameDataCenter.mInstance.mGuideStep = 2;
    }

    void OnNext() {
        // Step 3 and the initial 0 have no action, so later taps do nothing.
        switch (mStep) {
            case 1:
                Step_1_2();
                break;
            case 2:
                Step_1_3();
                break;
            case 3:
                break;
        }
    }

    void Update() {

    }
}
