/*
 * Holds the game's persistent state as a lazily created singleton. The constructor stamps fresh
 * data with the device identifier and then loads the XML save, which is accepted only when it
 * carries the same identifier. The class wraps keyed getters and setters on GameData for hero
 * levels, guide steps and achievements. It also runs the rules for kill, money and login-streak
 * achievements, which unlock with a popup and a money reward. Level selection is held as a
 * "Level_N" string that matches resource names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;
using System.Text;
using System.Security.Cryptography;

public class GameDataCenter
{
    /// <summary>
    /// The key is set before Load so a save from another device can be told apart and ignored.
    /// </summary>
    private GameDataCenter()
    {
        mHeroPlayInfo = new List<CHeroPlayInfo>();
        mData = new GameData();
        mData.mSKey = SystemInfo.deviceUniqueIdentifier;
        Load();
    }

    private static GameDataCenter _mInstance = null;
    /// <summary>
    /// Created on first access, and replaced by DeleteSave.
    /// </summary>
    public static GameDataCenter mInstance
    {
        get
        {
            if (_mInstance == null)
            {
                _mInstance = new GameDataCenter();
            }

            return _mInstance;
        }
    }

    public const int HERO_UNLOCK_3 = 11;
    public const int HERO_UNLOCK_4 = 21;
    public GameData mData;
    public List<CHeroPlayInfo> mHeroPlayInfo;
    public int mLevelEnemyAttack;
    public bool mCanTodayLogin;

    // 存档名称
    private string mSaveName = "Save.txt";
    XmlSaver mXSaver = new XmlSaver();

    /// <summary>
    /// Values that are not saved, shared by the level scenes; the multipliers start at 1.
    /// </summary>
    public float mLevelLand = -100;         // 平地高度
    public float mLevelSky = 100;           // 天空高度
    public string mLevelSelect = string.Empty;    // 关卡数据
    public float mItemCritical = 1;         // 攻击1次暴击次数
    public float mItemAttackHeroAdd = 1;    // 英雄攻击
    public float mItemHpHeroAdd = 1;        // 英雄HP
    public float mItemAttackEnemyDe = 1;    // 怪物攻击
    public int mLevelUpSelection = 1;       // 给3选1用
    public int mHelpJumpType = 1;

    public void Save()
    {
        string sDataPath = GetDataPath() + "/" + mSaveName;
        string strEncrypt = mXSaver.SerializeObject(mData, typeof(GameData));
        mXSaver.CreateXML(sDataPath, strEncrypt);
        // The XML file is written first, and then GameData's own SaveForm runs.
        mData.SaveForm();
    }

    /// <summary>
    /// A save whose key differs is ignored and the fresh default data stays. When there is no file,
    /// the defaults are written at once, so the next start finds one.
    /// </summary>
    public void Load()
    {
        string sDataPath = GetDataPath() + "/" + mSaveName;
        if (mXSaver.hasFile(sDataPath))
        {
            string strXML = mXSaver.LoadXML(sDataPath);
            GameData mObject = mXSaver.DeserializeObject(strXML, typeof(GameData)) as GameData;
            if (mObject.mSKey == mData.mSKey)
            {
                mData = mObject;
            }
        }
        else if (mData != null)
        {
            Save();
        }
    }

    // 杀怪
    public void AddKillZombie()
    {
        mData.mKillZombie++;

        // Each threshold is checked on its own. If the count reaches 1000 while achievement 2 is
        // still closed, achievements 2 and 5 both unlock in the same call.
        if (mData.mKillZombie >= 100 && !GetAchieveOpen(2))
        {
            SetAchieveOpen(2);
            GlobalModule.Instance.ShowAchieve(2);
        }

        if (mData.mKillZombie >= 1000 && !GetAchieveOpen(5))
        {
            SetAchieveOpen(5);
            GlobalModule.Instance.ShowAchieve(5);
        }

        if (mData.mKillZombie >= 5000 && !GetAchieveOpen(6))
        {
            SetAchieveOpen(6);
            GlobalModule.Instance.ShowAchieve(6);
        }

        if (mData.mKillZombie >= 10000 && !GetAchieveOpen(7))
        {
            SetAchieveOpen(7);
            GlobalModule.Instance.ShowAchieve(7);
        }
    }

    // 获取存贮目录
    public static string GetDataPath()
    {
        string sDataPath = string.Empty;
        // On iPhone, two path segments are cut from dataPath before Documents is added. For
        // example, /a/b/c becomes /a/Documents.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string path = Application.dataPath.Substring(0, Application.dataPath.LastIndexOf('/'));
            sDataPath = path.Substring(0, path.LastIndexOf('/')) + "/Documents";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            sDataPath = Application.persistentDataPath;
        }
        else
        {
            sDataPath = Application.dataPath;
        }

        return sDataPath;
    }

    // 加钱扣钱
    public bool AddMoney(int mMoney)
    {
        if (mMoney > 0)
        {
            mData.mTotalEarnMoney += mMoney;
            if (mData.mTotalEarnMoney >= 50000 && !GetAchieveOpen(4))
            {
                GlobalModule.Instance.ShowAchieve(4);
                SetAchieveOpen(4);
            }
        }

        if (mData.mMoney + mMoney >= 0)
        {
            mData.mMoney += mMoney;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Keys look like "PlayerLevel_3", and an unset level reads as 1.
    /// </summary>
    private int GetPlayerLevel(int playerID)
    {
        string name = "PlayerLevel_" + playerID;
        return mData.GetInt(name, 1);
    }

    private void SetPlayerLevel(int playerID, int levelSet)
    {
        string name = "PlayerLevel_" + playerID;
        mData.SetInt(name, levelSet);
    }

    /// <summary>
    /// Keys look like "PlayerLevel_3_2", one per hero and property type, defaulting to 1.
    /// </summary>
    public int GetPlayerTypeLevel(int playerID, int typeID)
    {
        string name = "PlayerLevel_" + playerID + "_" + typeID;
        return mData.GetInt(name, 1);
    }

    public void SetPlayerTypeLevel(int playerID, int typeID, int levelSet)
    {
        string name = "PlayerLevel_" + playerID + "_" + typeID;
        mData.SetInt(name, levelSet);
    }

    /// <summary>
    /// The stored level for that hero and type is passed to FormManager, which turns it into the
    /// property value.
    /// </summary>
    public float GetHeroProperty(int heroID, int typeID)
    {
        int currentLevel = GetPlayerTypeLevel(heroID, typeID);

        float property = FormManager.GetHeroProperty(heroID, typeID, currentLevel);

        return property;
    }

    /// <summary>
    /// For "Level_7" the part after the first underscore is parsed, giving 7. An empty selection
    /// gives 0.
    /// </summary>
    public int GetCurrentLevel()
    {
        if (mLevelSelect == string.Empty)
        {
            return 0;
        }

        string level = mLevelSelect.Split('_')[1];
        return int.Parse(level);
    }

    /// <summary>
    /// The singleton is replaced, and its constructor finds no file and saves fresh defaults.
    /// Objects that still hold the old instance keep its data.
    /// </summary>
    public void DeleteSave()
    {
        string sFormPath = GetDataPath() + "/FormSave.txt";
        string sDataPath = GetDataPath() + "/" + mSaveName;

        if (File.Exists(sFormPath))
        {
            File.Delete(sFormPath);
        }

        if (File.Exists(sDataPath))
        {
            File.Delete(sDataPath);
        }

        _mInstance = new GameDataCenter();
    }

    /// <summary>
    /// mLevelSelect is advanced only when a resource exists for the next level.
    /// </summary>
    public bool GoNextLevel()
    {
        // From an empty selection this probes Level_1, and from "Level_7" it probes
        // "Level/Level_8".
        string nextLevel = "Level_" + (GetCurrentLevel() + 1);

        if (Resources.Load("Level/" + nextLevel) != null)
        {
            mLevelSelect = nextLevel;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Heroes 3 and 4 unlock once the highest level reached is 11 and 21. This also persists the
    /// unlock flags as a side effect.
    /// </summary>
    public int GetOpenHeroCount()
    {
        int count = 2;

        if (mInstance.mData.mCurrentLevel >= HERO_UNLOCK_3)
        {
            mInstance.mData.SetBool("OpenHero_3", true);
            count = 3;
        }

        if (mInstance.mData.mCurrentLevel >= HERO_UNLOCK_4)
        {
            mInstance.mData.SetBool("OpenHero_4", true);
            count = 4;
        }

        return count;
    }

    public void Login()
    {
        // Compares whole dates, so the streak carries on across New Year.
        if (mData.mLastLoginTime.Date != DateTime.Now.Date)
        {
            mCanTodayLogin = true;
            // A gap of exactly one day extends the streak. Any longer gap restarts it at 1.
            if ((DateTime.Now.Date - mData.mLastLoginTime.Date).Days == 1)
            {
                mData.mContinueDay++;

                if (mData.mContinueDay >= 5 
                    && !GetAchieveOpen(3))
                {
                    SetAchieveOpen(3);
                    GlobalModule.Instance.ShowAchieve(3);
                }

            }
            else
            {
                mData.mContinueDay = 1;
            }

            // Only updated on a new day, so repeat logins on the same day keep mCanTodayLogin
            // false.
            mData.mLastLoginTime = DateTime.Now;
        }
        else
        {
            mCanTodayLogin = false;
        }
    }

    public int mGuideStep
    {
        get
        {
            return mData.GetInt("mGuideStep", 0);
        }

        set
        {
            mData.SetInt("mGuideStep", value);
        }
    }

    public bool mHasLevelUp
    {
        get
        {
            return mData.GetBool("mHasLevelUp", false);
        }
        set
        {
            mData.SetBool("mHasLevelUp", value);
        }
    }

    /// <summary>
    /// Static and stored in PlayerPrefs rather than GameData, so it is not part of the XML save.
    /// Each set writes PlayerPrefs to disk at once.
    /// </summary>
    public static string mSaveMD5
    {
        get
        {
            return PlayerPrefs.GetString("mSaveMD5", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("mSaveMD5", value);
            PlayerPrefs.Save();
        }
    }

    public bool GetAchieveOpen(int achieveID)
    {
        return mData.GetBool("Achieve_Open_" + achieveID, false);
    }

    /// <summary>
    /// The achievement's reward price is paid only on the first unlock. The open check must stay
    /// before the flag is set, or the reward is never paid; the flag is set before paying, since
    /// the reward passes through AddMoney, which would unlock achievement 4 again.
    /// </summary>
    public void SetAchieveOpen(int achieveID)
    {
        bool wasOpen = GetAchieveOpen(achieveID);
        mData.SetBool("Achieve_Open_" + achieveID, true);
        if (!wasOpen)
        {
            AddMoney(FormManager.GetPrice("Achieve_" + achieveID));
        }
    }
}
