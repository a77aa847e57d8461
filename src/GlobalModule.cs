/*
 * Persistent manager object, kept across scene loads, that owns scene loading and shared UI. Its
 * static Instance finds the scene object named GlobalModule on first use. Awake configures the
 * app, counts launches in PlayerPrefs and loads the Title scene, and Start runs the daily login
 * check. Scene loads go through one private LoadScene that stops audio, unloads unused assets,
 * records the scene name and shows a loading panel. Update hides the panel when loading is done.
 * PushScene and PopScene keep a stack of scene names for returning to earlier screens.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GlobalModule : MonoBehaviour {
    private AsyncOperation mAsyncOperation;

    public UILabel Label_Log;                   // 敌人统计
    public UILabel Label_Tips;                  // 黑幕提示
    public GameObject Panel_Loading;            // 加载界面

	public GUIPanelAchieve Panel_Achieve;
    public MessageBox mMessageBox;

    public GUIPanelGuide Panel_Guide;

    public GlobalModule()
    {

    }

    /// <summary>
    /// Filled lazily by name lookup, which needs an object called GlobalModule to exist in the
    /// loaded scene.
    /// </summary>
    private static volatile GlobalModule mInstance = null;
    public static GlobalModule Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject obj = GameObject.Find("GlobalModule");
                mInstance = obj.GetComponent<GlobalModule>();
            }

            return mInstance;
        }
    }

    private void Awake()
    {
        OStringTable.mSet = SystemLanguage.Chinese;

        //设置屏幕永不哟成
        Screen.sleepTimeout = -1;
        Application.targetFrameRate = 60;
        DontDestroyOnLoad(gameObject);
        PlatformManager.UMengInit("YOUR_UMENG_APP_KEY");
        PlatformManager.InitYouMi();
        // Launch counter: the first run stores 1, and each later Awake adds one and writes to disk
        // right away.
        if (!PlayerPrefs.HasKey("PlayGame"))
        {
            PlayerPrefs.SetInt("PlayGame", 1);
            PlayerPrefs.Save();
        }
        else
        {
            int time = PlayerPrefs.GetInt("PlayGame");
            PlayerPrefs.SetInt("PlayGame", time + 1);
            PlayerPrefs.Save();
        }
        // Routes Unity log messages to LogIt, whose body is empty.
        Application.RegisterLogCallback(LogIt);
        LoadSceneN("Title");
    }

    public void LogIt(string condition, string track, LogType type)
    {
    }

    /// <summary>
    /// Name of the scene most recently requested, which PushScene saves so PopScene can return to
    /// it.
    /// </summary>
    string mLastScene = string.Empty;
    /// <summary>
    /// The public one-argument overload loads additively, so the new scene is added to the current
    /// one.
    /// </summary>
    public void LoadScene(string sceneName)
    {
        LoadScene(sceneName, true);
    }

    /// <summary>
    /// Replaces the current scene instead of adding to it.
    /// </summary>
    public void LoadSceneN(string sceneName)
    {
        LoadScene(sceneName, false);
    }

    Stack<string> mStackScene = new Stack<string>();
    public void PushScene(string sceneName)
    {
        mStackScene.Push(mLastScene);

        LoadSceneN(sceneName);
    }

    public void PopScene()
    {
        if (mStackScene.Count > 0)
        {
            // Nothing happens when the stack is empty. Popping also sets mLastScene, so a later
            // PushScene records the restored scene.
            LoadSceneN(mStackScene.Pop());
        }
    }

    private void LoadScene(string sceneName, bool isAdditive)
    {
        // Unknown scene names are logged and ignored, and audio, assets and mLastScene are left
        // untouched.
        if (!Application.CanStreamedLevelBeLoaded(sceneName))
        {
            Debug.Log("Can't load level: " + sceneName );
            return;
        }

        // 停止所有声音 在游戏逻辑里面停止吧
        OOAudioPlayer.Instance.StopAllSound();
        OOAudioPlayer.Instance.StopMusic();

        Resources.UnloadUnusedAssets();

        mLastScene = sceneName;

        if (isAdditive)
        {
            mAsyncOperation = Application.LoadLevelAdditiveAsync(sceneName);
        }
        else
        {
            mAsyncOperation = Application.LoadLevelAsync(sceneName);
        }
        ShowLoading();
    }

    // Use this for initialization
    void Start()
    {
        GameDataCenter.mInstance.Login();
    }

    // Update is called once per frame
    void Update()
    {
        // The load is checked only while the panel is shown. ShowLoading turns it on after each
        // load starts, so mAsyncOperation is set by then.
        if (Panel_Loading.active)
        {
            if (mAsyncOperation.isDone)
            {
                HideLoading();
            }
        }
    }

    void ShowLoading()
    {
        Panel_Loading.SetActiveRecursively(true);
        Label_Tips.text = FormManager.GetRandomTips();
    }

    void HideLoading()
    {
        Panel_Loading.SetActiveRecursively(false);
    }

    public void ChangeAvater(GameObject changeTarget, int heroID)
    {
        // The hero's type-1 level picks the avatar resource. For example, hero 2 at level 3 loads
        // "AnimationAvatar/Hero_2_3".
        int type = GameDataCenter.mInstance.GetPlayerTypeLevel(heroID, 1);
        EasyMotion2D.SpriteRenderer spriteRender = changeTarget.GetComponent<EasyMotion2D.SpriteRenderer>();
        if (spriteRender == null)
        {
            return;
        }
        Object avatarObj = Resources.Load("AnimationAvatar/Hero_" + heroID + "_" + type);
        if (avatarObj == null)
        {
            return;
        }
        AvatarGroup avatarGroup = (AvatarGroup)avatarObj;

        // Names and sprites are paired by index. Names with no matching sprite transform are
        // skipped.
        for (int i = 0; i < avatarGroup.mNameList.Count; i++)
        {
            EasyMotion2D.SpriteTransform spriteTransform = spriteRender.GetSpriteTransform(avatarGroup.mNameList[i]);
            if (spriteTransform != null)
            {
                spriteTransform.overrideSprite = avatarGroup.mSpriteList[i];
            }
        }
    }

    public void ShowAchieve(int achieveID)
    {
        Panel_Achieve.AddAchieve(achieveID);
    }

    public void ShowMessage(string title, string msg, string okBtn)
    {
        mMessageBox.ShowMessageBox(title, msg, okBtn);
    }

    public void ShowMessage(string title, string msg, string okBtn, string cancelBtn)
    {
        mMessageBox.ShowMessageBox(title, msg, okBtn, cancelBtn);
    }

    /// <summary>
    /// The handler removes itself first, so it reacts to a single click, and only the OK label
    /// opens the Shop.
    /// </summary>
    public void Ask_ShowAskToShop(string btnName)
    {
        MessageBox.mClickedEvent -= Ask_ShowAskToShop;
        if (btnName == OStringTable.GetString("Dialog_OK"))
        {
            PushScene("Shop");
        }
    }

    public void ShowAskToShop()
    {
        MessageBox.mClickedEvent += Ask_ShowAskToShop;
        ShowMessage(OStringTable.GetString("Dialog_Title"),
            OStringTable.GetString("Dialog_NeedMoney"),
            OStringTable.GetString("Dialog_OK"),
            OStringTable.GetString("Dialog_Cancel"));
    }

    public void SendMessageToAll(string message, params object[] args)
    {
        // Every active GameObject is found, and the receiver is optional. The args array goes as a
        // single object[] parameter.
        GameObject[] mArray = (GameObject[])GameObject.FindObjectsOfType(typeof(GameObject));

        for (int i = 0; i < mArray.Length; i++)
        {
            mArray[i].SendMessage(message, args, SendMessageOptions.DontRequireReceiver);
        }
    }
}
