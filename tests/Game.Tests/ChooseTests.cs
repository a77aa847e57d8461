// Choosing heroes (Choose), upgrading them (LevelUp2) and the tutorial, through the host.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a fresh host through Fresh. It drives the Choose, LevelUp2 and guide screens
/// with host commands and screen taps, then checks the shared GameDataCenter, PlayerPrefs, the
/// current scene name and the engine log.
/// </summary>
public class ChooseTests : Fresh
{
    /// <summary>
    /// Reads the static instance on every access, so after a Boot it returns whatever data that
    /// boot loaded.
    /// </summary>
    static GameDataCenter Data { get { return GameDataCenter.mInstance; } }
    /// <summary>
    /// Looks up GUIChoose on every call; it is only valid after Enter has loaded Choose, otherwise
    /// Find returns null and GetComponent throws.
    /// </summary>
    static GUIChooseManager Manager { get { return GameObject.Find("GUIChoose").GetComponent<GUIChooseManager>(); } }
    /// <summary>
    /// Expected texts come from the same string table the screens read, so the assertions hold
    /// whatever the table's content.
    /// </summary>
    static string Text(string key) { return OStringTable.GetString(key); }

    /// <summary>Boots with the coins given and the tutorial done, then opens Choose on the level.</summary>
    void OpenChoose(int level, int money = 0)
    {
        Boot();
        // Money and guide step are set after Boot because the boot loads the folder's data. Step 5
        // is the value the tutorial test ends on.
        Data.mData.mMoney = money;
        Data.mGuideStep = 5;
        Enter(level);
    }

    /// <summary>Opens Choose on the level as a map level button does (there only for a level reached).</summary>
    static void Enter(int level)
    {
        // Max keeps the reached level from going down. For example, OpenChoose(25) then Enter(5)
        // leaves mCurrentLevel at 25, which the hero cycling test needs so that heroes 3 and 4
        // stay open.
        Data.mData.mCurrentLevel = Mathf.Max(Data.mData.mCurrentLevel, level);
        // This is the same name the map writes on a level tap, as the map test checks with
        // "Level_24".
        Data.mLevelSelect = "Level_" + level;
        GlobalModule.Instance.LoadSceneN("Choose");
        // Half a second lets the scene load finish before callers look up its objects.
        Host.Wait(0.5f);
    }

    /// <summary>Choose on the level, then its upgrade button of the hero.</summary>
    void OpenLevelUp(int level, int hero, int money)
    {
        OpenChoose(level, money);
        // The button name ends with the hero number, so hero 2 is IBtn_UpGrade_2.
        Run("click IBtn_UpGrade_" + hero, "wait 0.5");
        Assert.Equal("LevelUp2", Engine.CurrentScene);
    }

    /// <summary>A tap at the object's place on the screen.</summary>
    static void TouchAt(string name)
    {
        // Converts the object's world position to screen pixels through the main camera, so the
        // tap goes through touch input rather than a named click. The object must exist, or Find
        // returns null.
        Vector3 p = Camera.main.WorldToScreenPoint(GameObject.Find(name).transform.position);
        Host.Touch(p.x, p.y);
    }

    /// <summary>
    /// Writes each played hero as id:skill, joined by spaces. For example, hero 1 and hero 2, both
    /// on skill 1, give "1:1 2:1".
    /// </summary>
    static string Party() { return string.Join(" ", Data.mHeroPlayInfo.Select(i => i.mID + ":" + i.mSelectSkill)); }

    [Fact]
    public void PartyAndSkillChoiceAreSavedAndRemembered()
    {
        // Picking hero 2's background and skill 2, then leaving with Escape, still stores
        // Hero_Select_1 and a one-hero party. OpenHero_2 stays false until Go is pressed below.
        OpenChoose(2);
        Run("click Texture_BG_2", "click Check_Skill_2", "key Escape", "wait 0.5");
        Assert.Equal("GameMap", Engine.CurrentScene);
        Assert.Equal("1:1", Party());
        Assert.Equal(2, PlayerPrefs.GetInt("Hero_Select_1", 0));
        Assert.False(Data.mData.GetBool("OpenHero_2"));

        // On re-entry the remembered skill 2 is checked again, and hero 2 is still inactive: lock
        // visible, animation fully transparent.
        Enter(2);
        GUIChooseManager m = Manager;
        Assert.True(m.mSkill_2.isChecked && !m.mSkill_1.isChecked);
        Assert.True(!m.mHero_Active_2 && m.mHeroLock_2.alpha > 0 && m.mHeroAnimation_2.color.a == 0);
        // Choosing hero 2 with skill 4 lifts the lock and shows the animation.
        Run("click Texture_BG_2", "click Check_Skill_4");
        Assert.True(m.mHeroLock_2.alpha == 0 && m.mHeroAnimation_2.color.a > 0);
        // Go adds hero 2 to the party, stores Hero_Select_2 and saves OpenHero_2.
        Run("click IBtn_Go");
        Assert.Equal("1:1 2:1", Party());
        Assert.Equal(2, PlayerPrefs.GetInt("Hero_Select_2", 0));
        Assert.True(Data.mData.GetBool("OpenHero_2"));
        NoErrors();
    }

    [Fact]
    public void HeroesThreeAndFourOpenAtTheirLevelsWithTheirBannerOnce()
    {
        // At level 10, hero 3 is closed, its skill check 5 does not exist and the new-hero banner
        // has no name.
        OpenChoose(10);
        Assert.False(Manager.mHero_Active_3);
        Assert.Null(GameObject.Find("Check_Skill_5"));
        Assert.Equal("", Host.Text("Panel_New_Hero/Label_Name"));

        // Level 11 opens hero 3, names it on the banner and saves OpenHero_3, while hero 4 stays
        // closed.
        Enter(11);
        Assert.Equal(Text("Hero_Name_3"), Host.Text("Panel_New_Hero/Label_Name"));
        Assert.True(Manager.mHero_Active_3 && Data.mData.GetBool("OpenHero_3"));
        Assert.NotNull(GameObject.Find("Check_Skill_5"));
        Assert.False(Manager.mHero_Active_4);
        // A tap in the middle dismisses the banner.
        Run("touch 480 320");
        Assert.Null(GameObject.Find("Panel_New_Hero"));
        // A second entry at level 11 shows an empty banner, because hero 3 is already open.
        Enter(11);
        Assert.Equal("", Host.Text("Panel_New_Hero/Label_Name"));

        // Coins are noted so that opening hero 4 at level 21 can be checked to add exactly the
        // Achieve_1 price with achievement 1.
        int coins = Data.mData.mMoney;
        Enter(21);
        Assert.Equal(Text("Hero_Name_4"), Host.Text("Panel_New_Hero/Label_Name"));
        Assert.True(Manager.mHero_Active_4);
        Assert.True(Data.GetAchieveOpen(1));
        Assert.Equal(coins + FormManager.GetPrice("Achieve_1"), Data.mData.mMoney);
        NoErrors();
    }

    [Fact]
    public void RuneIsBoughtWithCoinsElseTheShopIsOffered()
    {
        OpenChoose(2);
        // Integer arithmetic with the division last. For example, an award of 3 and a price of 50
        // give 150 / 10 = 15.
        int price = FormManager.GetLevelAward(2) * FormManager.GetPrice("Rune_2") / 10;
        // One coin short, so buying must show the need-money message and take nothing.
        Data.mData.mMoney = price - 1;
        Run("click IBtn_Item_2");
        Assert.Equal(Text("Item_Info_EnemyDeAttack"), Host.Text("Label_Dialog_Text"));
        Run("click IBtn_Buy");
        Assert.Equal(Text("Dialog_NeedMoney"), Host.Text("MessageBox/Label_Msg"));
        Run("click Btn_Cancel", "wait 0.2");
        Assert.Null(GameObject.Find("MessageBox"));
        Assert.Equal(price - 1, Data.mData.mMoney);

        // Five coins over the price, so exactly 5 left proves the whole price was taken.
        Data.mData.mMoney = price + 5;
        Run("click IBtn_Buy");
        Assert.Equal(5, Data.mData.mMoney);
        Assert.Null(GameObject.Find("Panel_Dialog"));
        // A bought rune turns its background white, and clicking it again opens no dialog.
        Assert.Equal(Color.white, GameObject.Find("IBtn_Item_2/Background").GetComponent<UISprite>().color);
        Run("click IBtn_Item_2");
        Assert.Null(GameObject.Find("Panel_Dialog"));
        Run("click IBtn_Go");
        // After Go, only the enemy attack factor is 0.5; the other three item factors stay 1.
        Assert.Equal(new[] { 1f, 0.5f, 1f, 1f }, new[] { Data.mItemAttackHeroAdd, Data.mItemAttackEnemyDe, Data.mItemHpHeroAdd, Data.mItemCritical });
        NoErrors();
    }

    [Fact]
    public void SkillHelpOpensOnADoubleTap()
    {
        OpenChoose(2);
        // Two clicks 1.5 seconds apart do not open help. The third click, right after the second,
        // does.
        Run("click Check_Skill_4", "wait 1.5", "click Check_Skill_4");
        Assert.Null(GameObject.Find("Panel_Skill_Help"));
        Run("click Check_Skill_4");
        Assert.Equal(Text("Skill_Info_Dsc_4"), Host.Text("Label_Skill_Help"));
        Assert.Equal("Game_Icon_Skill_4", GameObject.Find("Sprite_Skill_Icon").GetComponent<UISprite>().spriteName);
        Run("click Panel_Skill_Help");
        Assert.Null(GameObject.Find("Panel_Skill_Help"));
        NoErrors();
    }

    [Fact]
    public void UpgradeButtonOpensTheUpgradeScreenOnThatHero()
    {
        // Only the selected hero's panel exists, and the shared hero sprite plays that hero's
        // animation.
        OpenLevelUp(2, 2, 0);
        Assert.Equal(2, Data.mLevelUpSelection);
        Assert.NotNull(GameObject.Find("Panel_Hero_2"));
        Assert.Null(GameObject.Find("Panel_Hero_1"));
        Assert.True(GameObject.Find("GUILvUp/Hero").GetComponent<EasyMotion2D.SpriteAnimation>().IsPlaying("Hero_2"));
        Run("click IBtn_Back", "wait 0.5");
        Assert.Equal("Choose", Engine.CurrentScene);
        NoErrors();
    }

    [Fact]
    public void GoStartsTheBattleUpToLevelTen()
    {
        // Up to level 10, Go enters the battle directly with both heroes on skill 0.
        OpenChoose(10);
        Run("click IBtn_Go", "wait 0.5");
        Assert.Equal("GameMain", Engine.CurrentScene);
        Assert.Equal("1:0 2:0", Party());
        NoErrors();
    }

    [Fact]
    public void GoFromLevelElevenAsksTheUnlockPurchaseOnce()
    {
        // The touch closes the hero 3 banner first. Go then stays on Choose, logs a BuyMoney(101)
        // call and leaves mUnlockGame false.
        OpenChoose(11);
        Run("touch 480 320", "click IBtn_Go", "wait 0.5");
        Assert.Equal("Choose", Engine.CurrentScene);
        Assert.Contains(Engine.Log, l => l.Contains("BuyMoney(101)"));
        Assert.False(Data.mData.GetBool("mUnlockGame", false));

        // Calls the purchase callback directly as a success for "101". This sets the unlock flag
        // and continues into battle with three heroes.
        GameObject.Find("AndroidIAPCallBack").GetComponent<AndroidIAPCallBack>().AndroidBuySuccess("101");
        Host.Wait(0.5f);
        Assert.Equal("GameMain", Engine.CurrentScene);
        Assert.True(Data.mData.GetBool("mUnlockGame", false));
        Assert.Equal("1:0 2:0 3:0", Party());

        // Once unlocked, Go at level 12 goes straight to battle. Single checks that the whole test
        // logged only one purchase request.
        Enter(12);
        Run("click IBtn_Go", "wait 0.5");
        Assert.Equal("GameMain", Engine.CurrentScene);
        Assert.Single(Engine.Log, l => l.Contains("BuyMoney(101)"));
        NoErrors();
    }

    [Fact]
    public void UpgradeSpendsCoinsRaisesTheLevelChangesTheLookAndSaves()
    {
        // 2000 coins covers the level row. Selecting it shows the info text and the Hero_Lv_2
        // price, and the next-level bar is above the current one.
        OpenLevelUp(2, 2, 2000);
        GUILevelUpPanel panel = GameObject.Find("Panel_Hero_2").GetComponent<GUILevelUpPanel>();
        Run("click Panel_Hero_2/IBtn_Level");
        Assert.Equal(Text("HeroInfo_2_1_2"), Host.Text("Label_Information"));
        int price = FormManager.GetPrice("Hero_Lv_2");
        Assert.Equal(price.ToString(), Host.Text("Label_Need_Money"));
        float before = panel.Bar_Attack_Current.sliderValue, next = panel.Bar_Attack_Next.sliderValue;
        Assert.True(next > before);

        // Upgrading takes the price, raises type 1 to 2, and shows attack as the level-2 base plus
        // its property. The current bar moves to the old next value.
        Run("click IBtn_UpGrade");
        Assert.Equal(2000 - price, Data.mData.mMoney);
        Assert.Equal(2, Data.GetPlayerTypeLevel(2, 1));
        Assert.Equal("Level 2", Host.Text("Label_Level"));
        Assert.Equal((FormManager.GetHero(2, 2).mAttack + FormManager.GetHeroProperty(2, 2, 1)).ToString(), panel.Label_Attack_Value.text);
        Assert.Equal(next, panel.Bar_Attack_Current.sliderValue);
        // The first sprite of avatar group Hero_2_2 must replace the sprite of the same name on
        // the shown hero.
        AvatarGroup look = (AvatarGroup)Resources.Load("AnimationAvatar/Hero_2_2");
        EasyMotion2D.SpriteRenderer hero = GameObject.Find("GUILvUp/Hero").GetComponent<EasyMotion2D.SpriteRenderer>();
        Assert.Same(look.mSpriteList[0], hero.GetSpriteTransform(look.mNameList[0]).overrideSprite);

        // Type 2 set to 9 reports Max, and its upgrade changes neither level nor coins. Type 1 at
        // 5 also reports Max.
        Data.SetPlayerTypeLevel(2, 2, 9);
        Run("click Panel_Hero_2/IBtn_Attack", "click IBtn_UpGrade");
        Assert.Equal("Max", Host.Text("Label_Need_Money"));
        Assert.Equal(9, Data.GetPlayerTypeLevel(2, 2));
        Assert.Equal(2000 - price, Data.mData.mMoney);
        Assert.Equal(0, panel.Bar_Attack_Next.sliderValue);
        Data.SetPlayerTypeLevel(2, 1, 5);
        Run("click Panel_Hero_2/IBtn_Level");
        Assert.Equal("Max", Host.Text("Label_Need_Money"));
        // Type 1 is set back to 2 so the reload below checks the level the purchase gave.
        Data.SetPlayerTypeLevel(2, 1, 2);

        Run("click IBtn_Back", "wait 0.5");
        Assert.Equal("Choose", Engine.CurrentScene);
        NoErrors();
        // Rebooting reloads the folder, proving the new level and the spent coins were saved.
        Boot();
        Assert.Equal(2, Data.GetPlayerTypeLevel(2, 1));
        Assert.Equal(2000 - price, Data.mData.mMoney);
        NoErrors();
    }

    [Fact]
    public void UpgradeWithTooFewCoinsOffersTheShop()
    {
        // With no coins, the Skill1 upgrade leaves type 4 at 1 and asks for money. OK leads to
        // Shop, Back returns to LevelUp2, and the shop button there opens Shop directly.
        OpenLevelUp(2, 2, 0);
        Run("click Panel_Hero_2/IBtn_Skill1", "click IBtn_UpGrade");
        Assert.Equal(1, Data.GetPlayerTypeLevel(2, 4));
        Assert.Equal(Text("Dialog_NeedMoney"), Host.Text("MessageBox/Label_Msg"));
        Run("click Btn_OK", "wait 0.5");
        Assert.Equal("Shop", Engine.CurrentScene);
        Run("click OnBack", "wait 0.5");
        Assert.Equal("LevelUp2", Engine.CurrentScene);
        Run("click IBtn_Open_Shop", "wait 0.5");
        Assert.Equal("Shop", Engine.CurrentScene);
        NoErrors();
    }

    [Fact]
    public void FreeUpgradeButtonsRaiseTheTowerUpToItsLastLevel()
    {
        // With no coins, touching LevelUpBtn_2 changes its label from ..._1 to ..._2 and spends
        // nothing. A type already at 5 stays at 5. The reboot confirms that type 2 of hero 1 was
        // saved at 2.
        OpenLevelUp(2, 1, 0);
        Assert.Equal("1-Lv-2_1", Host.Text("LevelUpBtn_2/Label"));
        TouchAt("LevelUpBtn_2");
        Assert.Equal("1-Lv-2_2", Host.Text("LevelUpBtn_2/Label"));
        Assert.Equal(0, Data.mData.mMoney);
        Data.SetPlayerTypeLevel(1, 1, 5);
        TouchAt("LevelUpBtn_1");
        Assert.Equal(5, Data.GetPlayerTypeLevel(1, 1));
        Boot();
        Assert.Equal(2, Data.GetPlayerTypeLevel(1, 2));
        NoErrors();
    }

    /// <summary>
    /// Checks the selected hero and that it is the only one of the four hero panels in the scene.
    /// </summary>
    static void Shown(int hero)
    {
        Assert.Equal(hero, Data.mLevelUpSelection);
        Assert.Equal(new[] { hero }, Enumerable.Range(1, 4).Where(h => GameObject.Find("Panel_Hero_" + h) != null));
    }

    [Fact]
    public void HeroCyclingOnAReplayGoesThroughAllTheOpenHeroes()
    {
        // Level 25 opens all four heroes. Replaying level 5 keeps them open, since Enter only
        // raises mCurrentLevel. Next goes 3, 4, then wraps to 1, and Previous from 1 goes back to
        // 4.
        OpenChoose(25);
        Enter(5);
        Run("click IBtn_UpGrade_3", "wait 0.5");
        Shown(3);
        Run("click OnNextHero");
        Shown(4);
        Run("click OnNextHero");
        Shown(1);
        Run("click OnPreviousHero");
        Shown(4);
        NoErrors();
    }

    [Fact]
    public void EscapeOutOfTheTutorialLeavesAMapThatTakesTaps()
    {
        // With no guide step set, as in a new save, entering level 1 starts the tutorial. Escape
        // must close it and leave a map whose shop button still responds to a tap.
        Boot();
        Enter(1);
        Assert.Equal(Text("Guide_0_0"), Host.Text("Label_Talk"));
        Run("key Escape", "wait 0.5");
        Assert.Equal("GameMap", Engine.CurrentScene);
        Assert.Null(GameObject.Find("Panel_Guide"));
        TouchAt("OnShopBtn");
        Host.Wait(0.5f);
        Assert.Equal("Shop", Engine.CurrentScene);
        NoErrors();
    }

    [Fact]
    public void TutorialRunsFromANewSave()
    {
        Boot();
        // A fixed seed makes the battle random draws repeat, so the timed waits below land on the
        // same moments.
        Random.seed = 1;
        Enter(1);
        Assert.Equal(Text("Guide_0_0"), Host.Text("Label_Talk"));
        Run("click NextCollider");
        Assert.Equal(Text("Guide_0_1"), Host.Text("Label_Talk"));
        // Guide steps are advanced by screen taps on the highlighted controls, going through the
        // touch path.
        TouchAt("Check_Skill_1");
        Assert.Equal(Text("Guide_0_2"), Host.Text("Label_Talk"));
        Run("click NextCollider");
        Assert.Equal(Text("Guide_0_3"), Host.Text("Label_Talk"));
        TouchAt("IBtn_Go");
        Host.Wait(0.5f);
        Assert.Equal("GameMain", Engine.CurrentScene);
        Assert.Equal(1, Data.mGuideStep);

        // Seven and a half seconds into the battle, the guide pauses time and shows Guide_1_1. One
        // Next arms skill 1; the next one fires it, puts the hero into PlayingSkill, resumes time
        // and sets step 2.
        Host.Wait(7.5f);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(Text("Guide_1_1"), Host.Text("Label_Talk"));
        Run("click NextCollider");
        Assert.True(GameObject.Find("IBtn_Skill_1").GetComponent<GUISkillButton>().mIsUsing);
        Run("click NextCollider");
        Assert.False(GameObject.Find("IBtn_Skill_1").GetComponent<GUISkillButton>().mIsUsing);
        Assert.Equal(EPlayerState.PlayingSkill, GameManager.mInstance.mPlayerList[0].GetComponent<HeroLogic>().mState);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(2, Data.mGuideStep);

        // Waits up to 90 one-second steps for the level-end button, so a slow battle fails on the
        // click, not here.
        for (int i = 0; i < 90 && GameObject.Find("OnNextLevel") == null; i++) Host.Wait(1);
        Run("wait 2", "click OnNextLevel", "wait 0.5");
        Assert.Equal("Choose", Engine.CurrentScene);
        Assert.Equal(Text("Guide_2_0"), Host.Text("Label_Talk"));
        TouchAt("IBtn_UpGrade_2");
        Host.Wait(0.5f);
        Assert.Equal("LevelUp2", Engine.CurrentScene);
        Assert.Equal(3, Data.mGuideStep);
        Assert.Equal(Text("Guide_3_0"), Host.Text("Label_Talk"));
        // Property 2 is attack. Its upgrade raises type 2 to level 2 and costs the Skill_Lv_2
        // price.
        TouchAt("Panel_Hero_2/IBtn_Attack");
        Assert.Equal(2, GameObject.Find("GUILvUp").GetComponent<LevelUpManager>().mSelectHeroProperty);
        int coins = Data.mData.mMoney;
        TouchAt("IBtn_UpGrade");
        Assert.Equal(2, Data.GetPlayerTypeLevel(2, 2));
        Assert.Equal(coins - FormManager.GetPrice("Skill_Lv_2"), Data.mData.mMoney);
        Assert.Equal(Text("Guide_4_0"), Host.Text("Label_Talk"));
        Run("click NextCollider");
        Assert.Equal(Text("Guide_4_1"), Host.Text("Label_Talk"));
        // Going back to Choose ends the tutorial at step 5 and removes the guide panel.
        TouchAt("IBtn_Back");
        Host.Wait(0.5f);
        Assert.Equal("Choose", Engine.CurrentScene);
        Assert.Equal(5, Data.mGuideStep);
        Assert.Null(GameObject.Find("Panel_Guide"));
        NoErrors();
    }
}
