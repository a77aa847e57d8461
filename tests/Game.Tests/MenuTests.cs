// The screens outside the battle (jobs 1, 2, 3, 12, 13, 14, 17): boot, title, help, map, shop, achievements, purchase answers, screen parts.
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test boots a fresh host and drives the title, help, map, shop and achievement screens. It
/// checks saved values by booting again on the same folder.
/// </summary>
public class MenuTests : Fresh
{
    /// <summary>
    /// Here Data is the loaded GameData itself, read through the instance each time, so it follows
    /// the latest Boot.
    /// </summary>
    static GameData Data { get { return GameDataCenter.mInstance.mData; } }
    /// <summary>
    /// GameObject.Find returns only active objects, so a hidden or destroyed object counts as not
    /// shown.
    /// </summary>
    static bool Shown(string name) { return GameObject.Find(name) != null; }

    static void ToMap(int level = 1)
    {
        // mPlayTimes 1 makes Start skip the story, which the story test shows is played only on
        // the first start.
        Data.mCurrentLevel = level;
        Data.mPlayTimes = 1;
        Run("click OnBtnStart", "wait 0.5");
        Assert.Equal("GameMap", Engine.CurrentScene);
    }

    [Fact]
    public void BootShowsATipAndTheEyeThenTitleAndCountsStartsAndLogInDays()
    {
        // Starts without waiting so the loading screen can be checked. The tip must be one of
        // GameTips_1 to 9, and after one frame the loading eye has turned to a negative z angle.
        Host.Start(Folder);
        string tip = GlobalModule.Instance.Label_Tips.text;
        Assert.Contains(tip, Array.ConvertAll(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, i => OStringTable.GetString("GameTips_" + i)));
        Host.Frames(1);
        Assert.True(GameObject.Find("LoadingEye").transform.localEulerAngles.z < 0);
        Host.Wait(1);
        Assert.Equal("Title", Engine.CurrentScene);
        Assert.Equal("Title_Name", GameObject.Find("Sprite_Title_Name").GetComponent<UISprite>().spriteName);
        Assert.False(GlobalModule.Instance.Panel_Loading.activeSelf);
        // PlayGame counts boots: 1 now, and 2 after the second boot below.
        Assert.Equal(1, PlayerPrefs.GetInt("PlayGame"));
        // Last login yesterday with a streak of 4 should make 5 and open achievement 3 with its
        // award. On 1 January yesterday's day number is larger, so the expected streak falls back
        // to 1 with no award.
        Data.mLastLoginTime = DateTime.Now.AddDays(-1);
        Data.mContinueDay = 4;
        GameDataCenter.mInstance.Save();
        Boot();
        Assert.Equal(2, PlayerPrefs.GetInt("PlayGame"));
        bool streak = DateTime.Now.DayOfYear > 1; // the script compares days of the year only
        Assert.Equal(streak ? 5 : 1, Data.mContinueDay);
        Assert.Equal(streak, GameDataCenter.mInstance.GetAchieveOpen(3));
        Assert.Equal(streak ? FormManager.GetPrice("Achieve_3") : 0, Data.mMoney);
        if (streak) Assert.Equal(OStringTable.GetString("Achieve_Title_3"), GlobalModule.Instance.Panel_Achieve.Label_Text.text);
        NoErrors();
    }

    [Fact]
    public void StartShowsTheStoryOnceThenTheMap()
    {
        Boot();
        Run("click OnBtnStart", "wait 0.5");
        Assert.Equal("Help", Engine.CurrentScene);
        Assert.True(Shown("Panel_Help/Panel_Story_1(Clone)"));
        Assert.False(Shown("Texture_Frame"));
        // Seven taps go from story page 1 to page 8, where the frame appears. One more tap leads
        // to the map.
        for (int i = 0; i < 7; i++) Run("touch 10 10");
        Assert.True(Shown("Panel_Help/Panel_Story_8(Clone)") && Shown("Texture_Frame"));
        Run("touch 10 10", "wait 0.5");
        Assert.Equal("GameMap", Engine.CurrentScene);
        // From the title, Start now goes straight to the map, and the reboot shows mPlayTimes
        // saved as 2.
        Run("key Escape", "wait 0.5", "click OnBtnStart", "wait 0.5");
        Assert.Equal("GameMap", Engine.CurrentScene);
        Boot();
        Assert.Equal(2, Data.mPlayTimes);
        NoErrors();
    }

    [Fact]
    public void HelpShowsPagesFiveToEightThenTitle()
    {
        Boot();
        // Help opens on page 5 with the frame shown, three taps reach page 8, and a tap returns to
        // the title. mPlayTimes stays 0, so help does not count as a start.
        Run("click OnShowHelp", "wait 0.5");
        Assert.True(Shown("Panel_Help/Panel_Story_5(Clone)") && Shown("Texture_Frame"));
        Run("touch 10 10", "touch 10 10", "touch 10 10");
        Assert.True(Shown("Panel_Story_8(Clone)"));
        Run("touch 480 300", "wait 0.5");
        Assert.Equal("Title", Engine.CurrentScene);
        Assert.Equal(0, Data.mPlayTimes);
        NoErrors();
    }

    [Fact]
    public void OptionsSwitchSoundAndMusicAndRememberThem()
    {
        Boot();
        // Sound starts on. Turning sound and music off sets both volumes to 0, and after a reboot
        // the checkboxes show the saved choice. Turning music on stores 1 and leaves sound at 0.
        Run("click OnBtnOption", "wait 0.1");
        Assert.True(GameObject.Find("Sound_Open").GetComponent<UICheckbox>().isChecked);
        Run("click Sound_Close", "click Music_Close", "click OnCloseOption");
        Assert.False(Shown("Panel_Option"));
        Assert.Equal(0, OOAudioPlayer.Instance.SoundVolume);
        Assert.Equal(0, OOAudioPlayer.Instance.MusicVolume);
        Boot();
        Run("click OnBtnOption", "wait 0.1");
        Assert.True(GameObject.Find("Sound_Close").GetComponent<UICheckbox>().isChecked);
        Assert.False(GameObject.Find("Music_Open").GetComponent<UICheckbox>().isChecked);
        Run("click Music_Open");
        Assert.Equal(1, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0, PlayerPrefs.GetFloat("SoundVolume"));
        NoErrors();
    }

    [Fact]
    public void AboutRateMoreGamesAndTheAchievementBanner()
    {
        Boot();
        // A tap near the top opens the about panel, and a tap in the middle closes it.
        Run("touch 405 70");
        Assert.True(Shown("Panel_About"));
        Run("touch 480 320");
        Assert.False(Shown("Panel_About"));
        // The rate and more-games buttons each log an OpenURL line, and the achievement button
        // shows achievement 1's title on the banner.
        Run("click OnBtnRate", "click OnBtnMoreGame", "click OnShowAchieve", "wait 1");
        Assert.Contains(Engine.Log, l => l.StartsWith("OpenURL") && l.EndsWith("rate.php"));
        Assert.Contains(Engine.Log, l => l.StartsWith("OpenURL") && l.EndsWith("moregame.php"));
        Assert.Equal(OStringTable.GetString("Achieve_Title_1"), GlobalModule.Instance.Panel_Achieve.Label_Text.text);
        NoErrors();
    }

    [Fact]
    public void QuitAsksFirstAndOkSavesAndQuits()
    {
        Boot();
        // Escape on the title asks before quitting. Cancel closes the box without quitting, and
        // the quit box's OK saves first, as the 77 coins after reboot show.
        Run("key Escape");
        Assert.Equal(OStringTable.GetString("Dialog_QuitGame"), Host.Text("MessageBox/Label_Msg"));
        Run("click Btn_Cancel", "wait 0.1");
        Assert.False(Shown("MessageBox") || Engine.QuitRequested);
        Data.mMoney = 77;
        Run("click OnBtnQuitGame", "touch 400 220", "wait 0.1");
        Assert.True(Engine.QuitRequested);
        Boot();
        Assert.Equal(77, Data.mMoney);
        NoErrors();
    }

    [Fact]
    public void DeleteSaveStartsOverFromTheDefaults()
    {
        Boot();
        Data.mMoney = 500;
        Data.mCurrentLevel = 9;
        GameDataCenter.mInstance.Save();
        // OnTest resets the data at once, and a reboot starts from level 1 with no coins.
        Run("click OnTest");
        Assert.Equal(0, Data.mMoney);
        Boot();
        Assert.Equal(1, Data.mCurrentLevel);
        Assert.Equal(0, Data.mMoney);
        NoErrors();
    }

    [Fact]
    public void MapOpensOnTheCurrentLevelWithPassedLevelsAndLiftedMasks()
    {
        Boot();
        // Level 25 is placed at the origin, level 24 uses the passed sprite, and masks 1 and 2 are
        // lifted while 3 and 4 remain. The right-hand tap leaves the map open; the left-hand tap
        // selects level 24 and opens Choose.
        ToMap(25);
        Assert.Equal(new Vector3(0, 0, -1), GameObject.Find("Level_25").transform.position);
        Assert.Equal("Level_25", GameDataCenter.mInstance.mLevelSelect);
        Assert.Equal("Map_bottom_pass", GameObject.Find("Level_24/Background").GetComponent<UISlicedSprite>().spriteName);
        Assert.Equal("Map_bottom", GameObject.Find("Level_25/Background").GetComponent<UISlicedSprite>().spriteName);
        Assert.False(Shown("Texture_Mask_1") || Shown("Texture_Mask_2"));
        Assert.True(Shown("Texture_Mask_3") && Shown("Texture_Mask_4"));
        Run("touch 680 320", "wait 0.5");
        Assert.Equal("GameMap", Engine.CurrentScene);
        Run("touch 280 320", "wait 0.5");
        Assert.Equal("Level_24", GameDataCenter.mInstance.mLevelSelect);
        Assert.Equal("Choose", Engine.CurrentScene);
        NoErrors();
    }

    [Fact]
    public void MapDragFollowsRubberBandsHidesButtonsAndSpringsBack()
    {
        Boot();
        ToMap();
        Transform map = GameObject.Find("Map").transform;
        // The map rests at 660,450. A drag of -200,-100 moves it one to one and hides the buttons.
        // Past the rest position, the move of +100,+50 counts a sixth, giving 676.667,458.333.
        // Release springs it back.
        Assert.Equal(new Vector3(660, 450, 0), map.localPosition);
        Run("press 600 400", "wait 0.3", "move 400 300");
        Assert.Equal(new Vector3(460, 350, 0), map.localPosition);
        Assert.False(Shown("OnShopBtn"));
        Run("move 700 450");
        Assert.Equal(660 + 100 / 6f, map.localPosition.x, 3);
        Assert.Equal(450 + 50 / 6f, map.localPosition.y, 3);
        Run("release", "wait 0.5");
        Assert.Equal(new Vector3(660, 450, 0), map.localPosition);
        Assert.True(Shown("OnShopBtn") && Shown("OnBack"));
        NoErrors();
    }

    [Fact]
    public void MapButtonsOpenTheirScreensAndComeBack()
    {
        Boot();
        ToMap();
        // Each entry gives the button to click, the scene it must open and the command that
        // returns to the map.
        foreach (string[] s in new[] { new[] { "OnShopBtn", "Shop", "click OnBack" }, new[] { "OnAchieveBtn", "Achieve", "key Escape" }, new[] { "OnBtnLvUp", "LevelUp2", "key Escape" } })
        {
            Run("click " + s[0], "wait 0.5");
            Assert.Equal(s[1], Engine.CurrentScene);
            Run(s[2], "wait 0.5");
            Assert.Equal("GameMap", Engine.CurrentScene);
        }
        Run("key Escape", "wait 0.5");
        Assert.Equal("Title", Engine.CurrentScene);
        NoErrors();
    }

    [Fact]
    public void ShopShowsCoinsAndAnUnpaidBuyDropsTheMask()
    {
        Boot();
        // With 120 coins, an unpaid BuyMoney_3 logs the unpaid call, removes the mask and leaves
        // the coins and label at 120.
        Data.mMoney = 120;
        ToMap();
        Run("click OnShopBtn", "wait 0.5");
        Assert.Equal("120", Host.Text("GUIShop/Label_Money"));
        Run("click BuyMoney_3");
        Assert.Contains("AndroidManager.BuyMoney(3): unpaid", Engine.Log);
        Assert.False(Shown("Panel_Mask"));
        Assert.Equal(120, Data.mMoney);
        Assert.Equal("120", Host.Text("GUIShop/Label_Money"));
        NoErrors();
    }

    [Fact]
    public void AchievementsListRowsOneToSeven()
    {
        Boot();
        // Achievement 2 open and 150 kills. The seven rows come in id order: row 2 shows finished
        // with a white icon, and row 5 is dimmed to red 0.5 with 150/1000 progress.
        GameDataCenter.mInstance.SetAchieveOpen(2);
        Data.mKillZombie = 150;
        ToMap();
        Run("click OnAchieveBtn", "wait 0.5");
        GUIAchieveBtn[] rows = (GUIAchieveBtn[])UnityEngine.Object.FindObjectsOfType(typeof(GUIAchieveBtn));
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7 }, Array.ConvertAll(rows, r => r.mAchieveID));
        Assert.Equal("2/4", rows[0].Label_Percent.text);
        Assert.Equal(OStringTable.GetString("Achieve_Title_1"), rows[0].Label_Title.text);
        Assert.Equal(Color.white, rows[1].Sprite_Icon.color);
        Assert.Equal(OStringTable.GetString("Achieve_Finish_2"), rows[1].Label_Percent.text);
        Assert.Equal(0.5f, rows[4].Sprite_Icon.color.r);
        Assert.Equal("150/1000", rows[4].Label_Percent.text);
        Assert.Equal(OStringTable.GetString("Achieve_Title_5"), rows[4].Label_Title.text);
        Assert.Equal(OStringTable.GetString("Achieve_Award_5"), rows[4].Label_Award.text);
        // The list camera keeps the lower 540 of 640 height units, in both its rect and its
        // orthographic size.
        Camera list = GameObject.Find("Camera_List").GetComponent<Camera>();
        Assert.Equal(new Rect(0, 0, 1, 540 / 640f), list.rect);
        Assert.Equal(540 / 640f, list.orthographicSize);
        Run("click OnBack", "wait 0.5");
        Assert.Equal("GameMap", Engine.CurrentScene);
        NoErrors();
    }

    [Fact]
    public void PurchaseAnswersAddCoinsAndAreSaved()
    {
        Boot();
        ToMap();
        Run("click OnShopBtn", "wait 0.5");
        AndroidIAPCallBack android = GameObject.Find("AndroidIAPCallBack").GetComponent<AndroidIAPCallBack>();
        // Success answers for ids 1 to 5 on a fresh save bring the shop label to 14300, and a
        // failure answer removes the mask. The reboot shows the coins were saved.
        for (int i = 1; i <= 5; i++) android.AndroidBuySuccess(i.ToString());
        Assert.Equal("14300", Host.Text("GUIShop/Label_Money"));
        GUIShopManager shop = GameObject.Find("GUIShop").GetComponent<GUIShopManager>();
        shop.ShowMask();
        android.AndroidBuyFailed("1");
        Assert.False(Shown("Panel_Mask"));
        Boot();
        Assert.Equal(14300, Data.mMoney);
        ToMap();
        Run("click OnShopBtn", "wait 0.5");
        IOSIapCallBack ios = GameObject.Find("IOSIapCallBack").GetComponent<IOSIapCallBack>();
        // An iOS success with an id not in that list adds nothing, and the iOS failure answer
        // removes the mask too.
        ios.IOSBuySuccessed("other");
        Assert.Equal(14300, Data.mMoney);
        GameObject.Find("GUIShop").GetComponent<GUIShopManager>().ShowMask();
        ios.IOSBuyFailed("");
        Assert.False(Shown("Panel_Mask"));
        NoErrors();
    }

    [Fact]
    public void LabelTextAndAutoScaleOnTheScreens()
    {
        Boot();
        ToMap();
        Assert.Equal(OStringTable.GetString("GameTips_5"), Host.Text("GameMap/Label_Tips"));
        // A 1136-pixel width is taken up by AutoScale, and the map moves to x = 1140 - 568 = 572.
        Screen.width = 1136;
        Run("wait 0.5");
        Assert.Equal(1136, AutoScale.mAutoWidth);
        Assert.Equal(1140 - 568, GameObject.Find("Map").transform.localPosition.x);
        Run("click OnShopBtn", "wait 0.5");
        Assert.Equal(OStringTable.GetString("GameTips_8"), Host.Text("GUIShop/Label_Tips"));
        NoErrors();
    }

    [Fact]
    public void TheLoadingRootFollowsAPortraitScreen()
    {
        Host.Start(Folder);
        // The portrait size is set before the boot waits, so the loading root and AutoScale1 both
        // take the 1136 height.
        Screen.width = 640; Screen.height = 1136;
        Host.Wait(2);
        Assert.Equal(1136, GlobalModule.Instance.Panel_Loading.transform.parent.GetComponent<UIRoot>().manualHeight);
        Assert.Equal(1136, AutoScale1.mAutoHeight);
        NoErrors();
    }
}
