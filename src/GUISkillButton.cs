/*
 * Runs one hero skill button in battle. Start loads the skill for mSkillID and mSkillLevel, the
 * first Update runs Init once, and each Update counts down the cooldown and shrinks the mask. A
 * click fires immediate skills at once; area skills instead enter an aiming state, shown by a red
 * background and registered with GameManager. UseSkill(Vector3) receives the chosen point, and
 * UseSkill() applies each skill's effect from the values in mSkill.mArgs. If the hero object is
 * gone when SetUsing runs, the button disables itself and turns black.
 */
using UnityEngine;

///// <summary>
///// 主角技能的按钮
///// </summary>
public class GUISkillButton : MonoBehaviour
{

    //技能
    public CSkill mSkill;
    public GameObject mHero;
    public GameManager mGameManager;

    //数据相关
    float mMaxFreeze = 10;
    /// <summary>
    /// Seconds of cooldown left; a click starts a new use only when this is zero or below.
    /// </summary>
    float mFreezeTick;

    public int mSkillLevel = 1;
    public int mSkillID = 1;

    public UIFilledSprite Child_Mask;
    public UISprite Child_Background;

    public bool mIsUsing;

    /// <summary>
    /// Stored by UseSkill(Vector3) and read by UseSkill() for the mine's speed and for the target
    /// of skills 7 and 8.
    /// </summary>
    public Vector3 mUseSkillPoint;
    bool mDisable;
    /// <summary>
    /// Looks up the component on every access and returns null when no hero object is set.
    /// </summary>
    public HeroLogic mHeroLogic
    {
        get
        {
            if (mHero != null)
            {
                return mHero.GetComponent<HeroLogic>();
            }
            return null;
        }
    }
    // Use this for initialization
    void Start()
    {
        mSkill = FormManager.GetSkill(mSkillID, mSkillLevel);
        mGameManager = GameManager.mInstance;
    }

    bool mIsInit;
    /// <summary>
    /// Runs once, from Update rather than Start. It replaces Child_Background with the child named
    /// "Background" and runs the skill's "event" argument on the hero, so mHero and mSkill must be
    /// set by the first frame.
    /// </summary>
    void Init()
    {
        if (!mIsInit)
        {
            mIsInit = true;
            Child_Background = transform.Find("Background").GetComponent<UISprite>();
            mHeroLogic.RunEvents((string)mSkill.mArgs["event"]);
        }
    }

    public void SetIcon()
    {
        Child_Background.spriteName = "Game_Icon_Skill_" + mSkillID;
        GetComponent<UIImageButton>().hoverSprite = "Game_Icon_Skill_" + mSkillID;
        GetComponent<UIImageButton>().normalSprite = "Game_Icon_Skill_" + mSkillID;
        GetComponent<UIImageButton>().pressedSprite = "Game_Icon_Skill_" + mSkillID;
    }

    void Update()
    {
        Init();

        // Counting stops once the tick reaches zero or below, so the last step can leave a small
        // negative value; 4 s left of a 10 s cooldown fills the mask to 0.4.
        if (mFreezeTick > 0)
        {
            mFreezeTick -= Time.deltaTime;
            UpdateUI();
        }
    }

    void UpdateUI()
    {
        Child_Mask.fillAmount = mFreezeTick / mMaxFreeze;
    }

    public void SetFreeze(float freezeTick)
    {
        mMaxFreeze = freezeTick;
        mFreezeTick = freezeTick;
    }

    public void SetFreeze()
    {
        mMaxFreeze = mSkill.mFreezeTime;
        mFreezeTick = mSkill.mFreezeTime;
    }

    public void ShakeCamera()
    {
        mGameManager.ShakeCamera();
    }


    public void UseSkill()
    {
        if (mDisable)
        {
            return;
        }
        // Each mArgs value is unboxed with a float cast, so it must be stored as a float; any
        // other boxed type throws InvalidCastException.
        switch (mSkillID)
        {
            case 1:
                //do nothing
                break;
            case 2:
                UMengManager.UseSkill("Skill_2");
                OOAudioPlayer.Instance.PlaySound("zhujiao/jisi/jisi_jiaxue");
                mHeroLogic.PlayUseSkill2();
                break;
            case 3:
                UMengManager.UseSkill("Skill_3");
                float cd_3 = (float)mSkill.mArgs["arg1"];
                float dis_3 = (float)mSkill.mArgs["arg2"];

                // Enemies within dis_3 of the hero's x are told to target the hero, and the hero
                // gets a shield whose duration is cd_3 truncated to an int.
                GameObject[] eList_3 = mGameManager.GetEnemyList(mHero.transform.localPosition.x, dis_3);

                foreach (GameObject go in eList_3)
                {
                    go.SendMessage("SetAimTarget", mHero);
                }
                mHero.SendMessage("SetShild", (int)cd_3);
                mGameManager.ShakeCamera();

                OOAudioPlayer.Instance.PlaySound("zhujiao/zhanshi/zhanshi_chaofeng");
                break;
            case 4:
                UMengManager.UseSkill("Skill_4");
                float dis_4 = (float)mSkill.mArgs["arg2"];
                float attack_4 = (float)mSkill.mArgs["arg1"];
                float stun = (float)mSkill.mArgs["arg3"];
                GameObject[] eList_4 = mGameManager.GetEnemyList(mHero.transform.localPosition.x, dis_4);
                Debug.Log("oooStun:  " + stun);
                foreach (GameObject go in eList_4)
                {
                    // On each enemy the stun is sent before the damage.
                    go.SendMessage("StunAttack", stun);
                    go.SendMessage("Attack", attack_4);
                }
                mGameManager.ShakeCamera();

                OOAudioPlayer.Instance.PlaySound("zhujiao/zhanshi/zhanshi_zhanzhengjianta");
                break;
            case 5:
                UMengManager.UseSkill("Skill_5");
                float attack_5 = (float)mSkill.mArgs["arg1"];
                float range_5 = (float)mSkill.mArgs["arg2"];
                float warn_5 = (float)mSkill.mArgs["arg3"];
                GameObject mine = ResourcesManager.CreateObject("Object_Mine");
                mine.transform.parent = mGameManager.Panel_Game.transform;
                // The mine starts 100 above the hero and 400 deeper in z; its scale grows by 0.05
                // per level, from 0.55 at level 1 to 0.95 at level 9.
                mine.transform.localPosition = mHero.transform.localPosition + new Vector3(0, 100, 400);
                mine.transform.localScale = new Vector3(mSkillLevel * 0.05f + 0.5f, mSkillLevel * 0.05f + 0.5f, 1);
                mine.GetComponent<MineLogic>().mMineAttack = (int)attack_5;
                mine.GetComponent<MineLogic>().mMineAttackRange = (int)range_5;
                mine.GetComponent<MineLogic>().mMineWarnRange = (int)warn_5;
                mine.GetComponent<MineLogic>().mSide = mHeroLogic.GetSide();
                // Horizontal speed is 2.6 times the x distance to the chosen point, so a target
                // 200 units away gives 520.
                mine.GetComponent<MineLogic>().mHSpeed = Mathf.Abs(mUseSkillPoint.x - mHero.transform.localPosition.x) * 2.6f;
                OOAudioPlayer.Instance.PlaySound("zhujiao/cike/attack_strong");
                break;
            case 6:
                UMengManager.UseSkill("Skill_6");
                float count = (float)mSkill.mArgs["arg1"];
                mHeroLogic.SetSpecialArrowCount((int)count);
                break;
            case 7:
                UMengManager.UseSkill("Skill_7");
                float attack_7 = (float)mSkill.mArgs["arg1"];
                float range_7 = (float)mSkill.mArgs["arg2"];

                GameObject[] eList_7 = mGameManager.GetEnemyList(mUseSkillPoint.x, range_7);
                foreach (GameObject go in eList_7)
                {
                    go.SendMessage("Attack", attack_7);
                    // From level 9 each hit enemy also gets FireAttack; skill 8 likewise adds
                    // SlowAttack.
                    if (mSkillLevel >= 9)
                    {
                        go.SendMessage("FireAttack");
                    }
                }
                mHero.SendMessage("PlayFireEffect", mUseSkillPoint);
               
                break;
            case 8:
                UMengManager.UseSkill("Skill_8");
                float attack_8 = (float)mSkill.mArgs["arg1"];
                float range_8 = (float)mSkill.mArgs["arg2"];
                float seconds_8 = (float)mSkill.mArgs["arg3"];
                GameObject[] eList_8 = mGameManager.GetEnemyList(mUseSkillPoint.x, range_8);
                foreach (GameObject go in eList_8)
                {
                    go.SendMessage("FreezeAttack", seconds_8);
                    go.SendMessage("Attack", attack_8);
                    if (mSkillLevel >= 9)
                    {
                        go.SendMessage("SlowAttack");
                    }
                }
                mHero.SendMessage("PlayFreezeEffect", mUseSkillPoint);
                break;
        }
        // Leaves aiming mode after the effect; this also disables the button if the hero is gone.
        SetUsing(false);
    }

    public void UseSkill(Vector3 point)
    {
        if (mDisable)
        {
            return;
        }
        mUseSkillPoint = point;
        // Skill 1 acts at once. Skills 3, 4 and 5 hand the point and this button to
        // HeroLogic.SetUsingSkill, while 7 and 8 use SetUsingSkill2 and start their cooldown here.
        // Any other ID only stores the point.
        switch (mSkillID)
        {
            case 1:
                //播放主角动画
                OOAudioPlayer.Instance.PlaySound("zhujiao/jisi/attack");
                mHeroLogic.PlayUseSkill1();
                UMengManager.UseSkill("Skill_1");
                break;
            case 3:
            case 4:
            case 5:
                mHero.GetComponent<HeroLogic>().SetUsingSkill(point, gameObject);
                break;
            case 7:
            case 8:
                mHero.GetComponent<HeroLogic>().SetUsingSkill2(point, gameObject);
                SetFreeze(mSkill.mFreezeTime);
                break;
        }
        SetUsing(false);
    }

    void SetUsing(bool isUsing)
    {
        // Unity's implicit bool also treats a destroyed hero as missing, which keeps the button
        // disabled until EnableSelf runs.
        if (!mHero)
        {
            DisableSelf();
            return;
        }
        if (mDisable)
        {
            return;
        }
        mIsUsing = isUsing;
        if (mIsUsing)
        {
            Child_Background.color = Color.red;
        }
        else
        {
            Child_Background.color = Color.white;
        }
    }

    void OnClick()
    {
        if (mDisable)
        {
            return;
        }
        // A ready, idle button first cancels the aiming of whichever button GameManager holds. It
        // then either fires an immediate skill and starts its cooldown, or enters aiming for both
        // area types.
        if (mFreezeTick <= 0 && mIsUsing == false)
        {
            if (mGameManager.mIsUsingSkill)
            {
                mGameManager.mSkillBtn.SendMessage("SetUsing", false);
            }
            if (mSkill.mUseType == (int)SkillUseType.Immediately)
            {
                UseSkill();
                SetFreeze(mSkill.mFreezeTime);
            }
            else if (mSkill.mUseType == (int)SkillUseType.ShowSkillArea)
            {
                mGameManager.SetUsingSkill(true, gameObject);
                SetUsing(true);
            }
            else if (mSkill.mUseType == (int)SkillUseType.ShowSkillArea2)
            {
                mGameManager.SetUsingSkill(true, gameObject);
                SetUsing(true);
            }
        }
        else if (mIsUsing)
        {
            // A second click while aiming cancels it here and in GameManager; clicks during a
            // cooldown while not aiming do nothing.
            SetUsing(false);
            mGameManager.SetUsingSkill(false, null);
        }
    }

    void DisableSelf()
    {
        mDisable = true;
        Child_Background.color = Color.black;
    }

    void EnableSelf()
    {
        mDisable = false;
        Child_Background.color = Color.white;
    }
}
