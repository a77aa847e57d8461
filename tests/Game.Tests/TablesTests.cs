// The tables and the two save files: GameDataCenter, GameData, FormManager, OStringTable and OOFormArray as the game calls them.
using System.IO;
using UnityEngine;
using Xunit;

public class TablesTests : Fresh
{
    static GameDataCenter Data { get { return GameDataCenter.mInstance; } }
    string SavePath(string name) { return Path.Combine(Folder, name); }

    [Fact]
    public void ProgressSurvivesARestart()
    {
        Boot();
        Data.AddMoney(321);
        Data.mData.mCurrentLevel = 7;
        Data.SetPlayerTypeLevel(3, 2, 4);
        Data.mData.SetBool("OpenHero_3", true);
        Data.Save();
        // The save text must not hold a plain <mMoney> element, so money written by Save is not
        // stored as readable XML under that tag.
        Assert.DoesNotContain("<mMoney>", File.ReadAllText(SavePath("Save.txt")));
        // Booting again has to rebuild every value below from the two save files written by Save,
        // with nothing held over in memory.
        Boot();
        Assert.Equal(321, Data.mData.mMoney);
        Assert.Equal(7, Data.mData.mCurrentLevel);
        Assert.Equal(4, Data.GetPlayerTypeLevel(3, 2));
        Assert.True(Data.mData.GetBool("OpenHero_3", false));
        // Hero 2 was never opened in this test, so its flag has to come from the defaults that a
        // reload keeps.
        Assert.True(Data.mData.GetBool("OpenHero_2", false));
        NoErrors();
    }

    [Fact]
    public void AFormChangedOutsideTheGameGivesWayToTheDefaults()
    {
        Boot();
        Data.SetPlayerTypeLevel(2, 2, 5);
        Data.Save();
        // One extra character at the end of the form save must be enough to reject that file, so
        // level (2, 2) falls back to 1.
        File.AppendAllText(SavePath("FormSave.txt"), "x");
        Boot();
        Assert.Equal(1, Data.GetPlayerTypeLevel(2, 2));
        Assert.True(Data.mData.GetBool("OpenHero_2", false));
        NoErrors();
    }

    [Fact]
    public void ASaveFromAnotherDeviceGivesWayToTheDefaults()
    {
        Boot();
        Data.AddMoney(500);
        Data.Save();
        XmlSaver saver = new XmlSaver();
        // Swapping the save's mSKey for another string and writing the text back makes the save
        // look foreign, so money must reset to 0 instead of 500.
        saver.CreateXML(SavePath("Save.txt"), saver.LoadXML(SavePath("Save.txt")).Replace(Data.mData.mSKey, "another-device"));
        Boot();
        Assert.Equal(0, Data.mData.mMoney);
        NoErrors();
    }

    [Fact]
    public void FormManagerAnswersFromTheTables()
    {
        Boot();
        CEnemy bomber = FormManager.GetEnemy(4, 3);
        Assert.Equal(15 + 2 * 1, bomber.mHP);
        Assert.Equal(120, bomber.mHurtRange);
        // The one-argument overload is used here, and an id with no table entry gives null.
        Assert.Null(FormManager.GetEnemy(9));

        Assert.Equal(new[] { 3, 4 }, FormManager.GetHero(2, 1).mSkillList.ToArray());
        Assert.Null(FormManager.GetHero(2, 6));
        Assert.True(FormManager.GetHeroProperty(2, 2, 9) > FormManager.GetHeroProperty(2, 2, 1));
        // Out-of-range level 10 and hero type 4 both yield -1 rather than throwing.
        Assert.Equal(-1, FormManager.GetHeroProperty(2, 2, 10));
        Assert.Equal(-1, FormManager.GetHeroProperty(2, 4, 1));

        CSkill stomp = FormManager.GetSkill(4, 9);
        Assert.Equal(26f, (float)stomp.mArgs["arg1"]);
        Assert.Equal(6f, stomp.mFreezeTime);
        Assert.Equal("2", stomp.mArgs["event"]);
        Assert.Null(FormManager.GetSkill(1, 10));

        Assert.Equal(1000, FormManager.GetPrice("Hero_Lv_3"));
        // A key with no price gives int.MaxValue, and spending that through AddMoney must be
        // refused and return false.
        Assert.Equal(int.MaxValue, FormManager.GetPrice("Hero_Lv_9"));
        Assert.False(Data.AddMoney(-FormManager.GetPrice("Hero_Lv_9")));
        Assert.Equal(1080, FormManager.GetLevelAward(50));
        Assert.Equal(0, FormManager.GetLevelAward(51));
        // The tip must be one of the nine GameTips strings built by Tips.
        Assert.Contains(FormManager.GetRandomTips(), Tips());
        NoErrors();
    }

    /// <summary>
    /// Builds GameTips_1 to GameTips_9 through the string table, so the list follows whatever
    /// language is set.
    /// </summary>
    static string[] Tips()
    {
        string[] tips = new string[9];
        for (int i = 0; i < 9; i++) tips[i] = OStringTable.GetString("GameTips_" + (i + 1));
        return tips;
    }

    [Fact]
    public void StringTableAnswersInTheLanguageSet()
    {
        Boot();
        // Without a set language the table answers in Chinese.
        Assert.Equal("确定", OStringTable.GetString("Dialog_OK"));
        OStringTable.mSet = SystemLanguage.English;
        Assert.Equal("OK", OStringTable.GetString("Dialog_OK"));
        // With both the set language and the system language unknown, lookups fall back to the
        // English text.
        OStringTable.mSet = SystemLanguage.Unknown;
        Application.systemLanguage = SystemLanguage.Unknown;
        Assert.Equal("OK", OStringTable.GetString("Dialog_OK"));
        Assert.True(OStringTable.HasString("Dialog_OK"));
        Assert.False(OStringTable.HasString("HeroInfo_2_5_full"));
        NoErrors();
    }

    [Fact]
    public void FormTextReadsBackWithCommentLinesKeptAndMissingCellsEmpty()
    {
        OOFormArray form = OOFormArray.GetForm("key\tvalue\r\n//note\nA\t3\nB\n");
        Assert.Equal(2, form.GetLine("A"));
        Assert.Equal(-1, form.GetLine("C"));
        Assert.Equal("", form.GetString("value", "B"));
        Assert.Equal(0, form.GetInt("value", "B"));
        Assert.False(form.GetBool("value", "B"));
        // Writes 7 into column 1 of row B; the ToString round trip below must keep it.
        form.SetInt(7, 1, "B");
        OOFormArray again = OOFormArray.GetForm(form.ToString());
        Assert.Equal(7, again.GetInt("value", "B"));
        Assert.Equal(3, again.GetInt(1, again.GetLine("A")));
        // GetRow takes a header name and gives its column index, 1 for value, or -1 when the name
        // is absent.
        Assert.Equal(1, again.GetRow("value"));
        Assert.Equal(-1, again.GetRow("none"));

        Boot();
        // Missing keys return the default passed in.
        Assert.Equal(-1, Data.mData.GetInt("NoSuchKey", -1));
        Assert.True(Data.mData.GetBool("NoSuchFlag", true));
        Assert.NotNull(FormManager.GetSkill(1, 1));
        Assert.Null(FormManager.GetSkill(0, 0));
        NoErrors();
    }

    [Fact]
    public void LevelOneRunsItsEventsInTimeOrderWithRangesAndListsDrawn()
    {
        Boot();
        // Picks Level_1 and clears the hero play list before the GameMain scene loads.
        Data.mLevelSelect = "Level_1";
        Data.mHeroPlayInfo.Clear();
        GlobalModule.Instance.LoadSceneN("GameMain");
        Host.Wait(0.2f);
        GameManager gm = GameManager.mInstance;
        Assert.Equal(16, LevelScript.mMaxTick);
        System.Collections.Generic.List<float> ticks = new System.Collections.Generic.List<float>();
        System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();
        // Runs at most 900 frames, or stops once six enemies are recorded.
        for (int frame = 0; frame < 30 * 30 && ticks.Count < 6; frame++)
        {
            Host.Frames(1);
            // Each newly counted enemy is found by its Enemy_n name to read its id, and then the
            // current time (mPercent times mMaxTick) is recorded as its tick.
            for (; ticks.Count < gm.mEnemyTickCount; ticks.Add(LevelScript.mPercent * LevelScript.mMaxTick))
                ids.Add(GameObject.Find("Enemy_" + (ticks.Count + 1)).GetComponent<EnemyLogic>().mEnemyData.mID);
        }
        float[] times = { 1, 2, 8, 9, 15, 16 };
        // Each spawn must land within 0.1 of its expected time, except the fourth, which may fall
        // anywhere from 9 to 10.1.
        for (int i = 0; i < 6; i++) Assert.InRange(ticks[i], times[i], times[i] + (i == 3 ? 1.1f : 0.1f));
        // Every spawned enemy id must be 1 or 2.
        Assert.All(ids, id => Assert.InRange(id, 1, 2));
        NoErrors();
    }
}
