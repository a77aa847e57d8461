/*
 * An upgrade button for one hero attribute. A click checks whether the tables hold a next level
 * for it, then raises the stored level by one, refreshes the label and saves.
 */
using UnityEngine;

public class GUILevelUpBtn : MonoBehaviour {

    private UILabel Child_Label;
    private bool mIsInit;
    public int mHeroID = 1;
    public int mHeroLevelType = 1;

    void Init() {
        if (!mIsInit) {
            mIsInit = true;
            Child_Label = transform.FindChild("Label").GetComponent<UILabel>();
            UpdateUI();
        }
    }
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        Init();
	}

    void UpdateUI() {
        // For example, hero 1, type 2 at level 3 shows "1-Lv-2_3".
        Child_Label.text = mHeroID.ToString() + "-Lv-" + mHeroLevelType + "_" + GameDataCenter.mInstance.GetPlayerTypeLevel(mHeroID, mHeroLevelType);
    }

    void OnClick() {
        // The sound plays even when no upgrade follows.
        OOAudioPlayer.Instance.PlaySound("Sound_Gold");
        int typeLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(mHeroID, mHeroLevelType);
        bool flag = false;
        // Type 1 needs a hero entry at the next level. Types 2 and 3 need a property above -1.
        // Types 4 and 5 need the first or second skill of the level-1 hero at the next level. Any
        // other type never upgrades.
        if (mHeroLevelType == 1) {
            if (FormManager.GetHero(mHeroID, typeLevel + 1) != null) {
                flag = true;
            }
        }
        else if (mHeroLevelType == 2) {
            if (FormManager.GetHeroProperty(mHeroID, 2, typeLevel + 1) > -1.0f) {
                flag = true;
            }
        }
        else if (mHeroLevelType == 3) {
            if (FormManager.GetHeroProperty(mHeroID, 3, typeLevel + 1) > -1.0f) {
                flag = true;
            }
        }
        else if (mHeroLevelType == 4) {
            CHero chero = FormManager.GetHero(mHeroID, 1);
            if (chero != null && chero.mSkillList.Count >= 1 
                && FormManager.GetSkill(chero.mSkillList[0], typeLevel + 1) != null) {
                flag = true;
            }
        }
        else if (mHeroLevelType == 5) {
            CHero chero = FormManager.GetHero(mHeroID, 1);
            if (chero != null && chero.mSkillList.Count >= 2
                && FormManager.GetSkill(chero.mSkillList[1], typeLevel + 1) != null) {
                flag = true;
            }
        }

        if (flag) {
            GameDataCenter.mInstance.SetPlayerTypeLevel(mHeroID, mHeroLevelType, typeLevel + 1);
            UpdateUI();
			GameDataCenter.mInstance.Save();
        }
    }
}
