// The battle (jobs 5-10) through the host: GameMain loaded with a level and a party as Choose leaves them, and the rules the battle rests on.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives whole battles through the host clock. Battle leaves the selection the way the chooser
/// does and loads GameMain, and Watch steps time in quarter seconds while gathering what shows on
/// the battlefield. Enemy, Hero, Text and KillAll reach into the running scene. Each test boots,
/// then fixes tuning first (for example zero dodge rates or a paused level script) so outcomes come
/// out exact. It then steps the game with Run commands or Host waits and asserts on scene objects,
/// labels and saved data. Several tests boot a second time to show that what the battle saved
/// survives a restart.
/// </summary>
public class BattleTests : Fresh
{
    GameDataCenter Data { get { return GameDataCenter.mInstance; } }

    /// <summary>Leaves the selection as GUIChooseManager.SaveSelect does (party entries are hero ID * 10 + chosen skill 0 or 1), loads GameMain and lets it start.</summary>
    static GameManager Battle(int level, params int[] party)
    {
        GameDataCenter.mInstance.mLevelSelect = "Level_" + level;
        GameDataCenter.mInstance.mHeroPlayInfo.Clear();
        // For example, 21 becomes hero 2 with skill 1, and 40 becomes hero 4 with skill 0.
        foreach (int p in party) GameDataCenter.mInstance.mHeroPlayInfo.Add(new CHeroPlayInfo { mID = p / 10, mSelectSkill = p % 10 });
        // Seeding before the scene loads makes the battle's random rolls repeat in the same order
        // on every run.
        UnityEngine.Random.seed = 1;
        GlobalModule.Instance.LoadSceneN("GameMain");
        // A fifth of a second lets the new scene start up before its manager instance is read.
        Host.Wait(0.2f);
        return GameManager.mInstance;
    }

    /// <summary>Waits in quarter seconds until stop, collecting each pop text once and the names of the other things on the battlefield.</summary>
    static List<string> Watch(GameManager gm, float seconds, Func<bool> stop = null)
    {
        List<string> seen = new List<string>();
        HashSet<UILabel> pops = new HashSet<UILabel>();
        // The stop test runs before each step, so a condition that is already true returns an
        // empty list at once. Otherwise the loop takes at most one step per started quarter
        // second: 4 seconds gives up to 16 waits, and 0.25 gives one.
        for (float t = 0; t < seconds && (stop == null || !stop()); t += 0.25f)
        {
            Host.Wait(0.25f);
            // Only direct children of Panel_Game are visited.
            foreach (Transform c in gm.Panel_Game)
            {
                UILabel label = c.GetComponent<UILabel>();
                // Unlabelled objects are added by name on every step they are still present, so
                // their names repeat in the list, while each label's text is added only the first
                // time that label is met.
                if (label == null) seen.Add(c.name);
                else if (pops.Add(label)) seen.Add(label.text);
            }
        }
        return seen;
    }

    static HeroLogic Hero(GameManager gm, int index) { return gm.mPlayerList[index].GetComponent<HeroLogic>(); }
    static string Text(Component unit, string label) { return unit.transform.Find(label).GetComponent<UILabel>().text; }

    /// <summary>An enemy of the given ID and level, spawned on a side (1 left, 2 right) and moved to x once it has entered.</summary>
    static EnemyLogic Enemy(GameManager gm, int side, int id, int level, float x)
    {
        gm.CreateEnemy(side, id, level);
        // The tenth of a second lets the enemy enter before its x is overwritten; its y stays as
        // spawned.
        Host.Wait(0.1f);
        // The newest entry of mEnemyList is taken as the enemy just created.
        EnemyLogic enemy = gm.mEnemyList.Last().GetComponent<EnemyLogic>();
        enemy.transform.localPosition = new Vector3(x, enemy.transform.localPosition.y, 0);
        return enemy;
    }

    [Fact]
    public void ABattleCountsDownRunsItsWavesAndPaysEachKill()
    {
        Boot();
        // One below 10000 and 50000, so the battle's first kill and first coins carry the totals
        // past those marks before the achievements are checked at the end.
        Data.mData.mKillZombie = 9999;
        Data.mData.mTotalEarnMoney = 49999;
        GameManager gm = Battle(1, 10, 20, 30, 40);
        Assert.Equal("Level_1", Host.Text("Label_Playing_Level"));
        Assert.Equal("Background_1", gm.mBackground.GetComponent<UITexture>().material.mainTexture.name);
        Assert.Equal("Foreground_1", gm.mForeground.GetComponent<UITexture>().material.mainTexture.name);
        Assert.Equal("DFX-Level1", OOAudioPlayer.Instance.BGMPlayer.clip.name);
        Assert.Equal(new[] { 1, 2, 3, 4 }, gm.mPlayerList.Select(p => p.GetComponent<HeroLogic>().mHeroID));
        // Hero n with skill 0 gets button 2n-1, so hero 3 takes IBtn_Skill_5; skill 1 would give
        // 2n, the mapping the skill test uses.
        Assert.Equal(new[] { "IBtn_Skill_1", "IBtn_Skill_3", "IBtn_Skill_5", "IBtn_Skill_7" }, gm.Hero_Skill_List.Select(b => b.name));

        List<string> count = new List<string>();
        bool patrol = false;
        // Polls every 0.1 s until the counter reads hgo. No enemy may exist during the countdown,
        // each new sprite name is recorded in order, and any hero found patrolling sets patrol.
        while (gm.Sprite_Count.spriteName != "hgo")
        {
            Assert.Empty(gm.mEnemyList);
            Host.Wait(0.1f);
            if (count.LastOrDefault() != gm.Sprite_Count.spriteName) count.Add(gm.Sprite_Count.spriteName);
            patrol |= gm.mPlayerList.Any(p => p.GetComponent<HeroLogic>().mState == EPlayerState.Patrol);
        }
        Assert.Equal(new[] { "", "h3", "h2", "h1", "hgo" }, count);
        Assert.True(patrol);

        int wave = 0;
        // wave keeps the largest enemy count seen at any step, so wave > 1 shows that two or more
        // enemies were alive at once.
        List<string> seen = Watch(gm, 60, () => { wave = Math.Max(wave, gm.mEnemyList.Count); return gm.Panel_Win.activeSelf; });
        Assert.True(gm.Panel_Win.activeSelf);
        Assert.True(wave > 1);
        Assert.Equal("16", Host.Text("Label_Timer"));
        Assert.Equal(1, gm.Slider_TimeLine.sliderValue);
        // Kills are counted from the 9999 base; each must pay 5 to 6 coins, so 20 kills allow 100
        // to 120.
        int kills = Data.mData.mKillZombie - 9999;
        Assert.InRange(gm.mEarnMoney, kills * 5, kills * 6);
        Assert.Equal(gm.mEarnMoney.ToString(), Host.Text("Label_Coin"));
        foreach (int achieve in new[] { 2, 4, 5, 6, 7 }) Assert.True(Data.GetAchieveOpen(achieve), "achievement " + achieve);
        // A pop text starting with a minus sign is a damage number.
        Assert.Contains(seen, s => s.StartsWith("-"));
        Assert.Contains("Object_Arrow(Clone)", seen);
        Assert.Contains("Object_FireBall(Clone)", seen);
        Assert.Contains("Effect_Gold(Clone)", seen);
        NoErrors();
    }

    [Theory]
    [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)] [InlineData(7)] [InlineData(8)]
    public void EachSkillIsArmedAimedCastAndCoolsDown(int skill)
    {
        Boot();
        // Skill s belongs to hero (s+1)/2 with pick (s+1)%2. Skill 5 gives hero 3 with pick 0, and
        // skill 6 gives hero 3 with pick 1.
        int hero = (skill + 1) / 2, pick = (skill + 1) % 2;
        Data.SetPlayerTypeLevel(hero, 4 + pick, 9);
        // A zero rate here keeps hits on GetHero(2, 1) from being dodged, so the shield and HP
        // numbers below are exact.
        FormManager.GetHero(2, 1).mEvaeRate = 0;
        // Hero 1 is the tower and is always in the party. For skills 1 and 2 it is the only
        // member, with the tested pick. Otherwise it joins with pick 0 next to the tested hero.
        GameManager gm = hero == 1 ? Battle(1, 10 + pick) : Battle(1, 10, hero * 10 + pick);
        // Pausing the level script stops scripted spawns, so the only enemy is the one made next:
        // type 3, level 50, at x 200 on the right.
        gm.mLevelScript.PauseScript(true);
        EnemyLogic enemy = Enemy(gm, 2, 3, 50, 200);
        HeroLogic h = Hero(gm, gm.mPlayerList.Count - 1);
        GUISkillButton button = GameObject.Find("IBtn_Skill_" + skill).GetComponent<GUISkillButton>();
        // A use type other than 0 means the armed skill still has to be aimed on the field; 0
        // casts on the click itself.
        bool aimed = button.mSkill.mUseType != 0;
        // Skill 2 uses the tower alone. Cutting its HP to 10 lets the later rise to 36 show.
        if (skill == 2) h.mHP = 10;

        Run("click IBtn_Skill_" + skill);
        Assert.Equal(aimed, gm.mIsUsingSkill);
        if (aimed)
        {
            Assert.Equal(Color.red, button.Child_Background.color);
            Run("press 600 300");
            Assert.Equal(1, gm.Sprite_ShiFaQuan.alpha);
            Assert.Equal(skill == 1 ? "ShiFa_1" : "ShiFa_2", gm.Sprite_ShiFaQuan.spriteName);
            Run("move 680 300");
            Assert.Equal(skill == 1 ? 250 : 200, gm.Sprite_ShiFaQuan.transform.localPosition.x);
            Run("release");
            Assert.Equal(0, gm.Sprite_ShiFaQuan.alpha);
            // The touch after the aim has been released casts the skill and disarms it.
            Run("touch 680 300");
            Assert.False(gm.mIsUsingSkill);
            Assert.Equal(Color.white, button.Child_Background.color);
        }
        if (skill == 8) Assert.Equal(EEnemyState.Stuning, enemy.mState);
        // The cooldown mask starting to fill marks the cast; up to 4 seconds are allowed for it.
        List<string> seen = Watch(gm, 4, () => button.Child_Mask.fillAmount > 0);
        float fill = button.Child_Mask.fillAmount;
        // A fill strictly between 0 and 1 shows a cooldown that is running but not yet done.
        Assert.InRange(fill, 0.01f, 0.999f);
        // A click during cooldown must neither arm the skill nor restart the mask, so the fill may
        // not grow.
        Run("click IBtn_Skill_" + skill);
        Assert.False(gm.mIsUsingSkill);
        Assert.True(button.Child_Mask.fillAmount <= fill);
        // Skills 2, 3 and 6 end their watch as soon as their effect shows; the others watch for
        // the full time, 5 seconds for skill 4 and 4 for the rest.
        Func<bool> stop = skill == 2 ? () => h.mHP > 10 : skill == 3 ? () => Text(h, "Label_Shild") == "13" : skill == 6 ? () => enemy.mIsSlowMove : (Func<bool>)null;
        List<string> after = Watch(gm, skill == 4 ? 5 : 4, stop);
        seen.AddRange(after);
        switch (skill)
        {
            case 1: Assert.Contains("Object_Bullet(Clone)", seen); Assert.Contains("-26", seen); break;
            case 2: Assert.Equal(36, h.mHP); Assert.NotNull(h.transform.Find("HP_HF(Clone)")); break;
            case 3:
                Assert.Contains(OStringTable.GetString("PopTips_ChaoFeng"), seen);
                // Three hits of 2 cost the raised shield only 2 points, taking it from 13 to 11.
                for (int i = 0; i < 3; i++) h.SendMessage("Attack", 2f);
                Assert.Equal("11", Text(h, "Label_Shild"));
                break;
            case 4: Assert.Contains(OStringTable.GetString("PopTips_XuanYun"), seen); Assert.Contains("-26", seen); Assert.Contains("-6", seen); break;
            // A further quarter-second watch must not find the mine, since it is gone once it has
            // blown up.
            case 5: Assert.Contains("Object_Mine(Clone)", seen); Assert.Contains("-52", seen); Assert.Contains("baozha(Clone)", seen); Assert.DoesNotContain("Object_Mine(Clone)", Watch(gm, 0.25f)); break;
            case 6: Assert.True(enemy.mIsSlowMove); Assert.InRange(h.mSpecialArrowCount, 0, 6); break;
            // Only the second watch is counted here: exactly three -20 pops must appear after the
            // cooldown click.
            case 7: Assert.Contains("huoyu(Clone)", seen); Assert.Contains("-39", seen); Assert.Equal(3, after.Count(s => s == "-20")); break;
            case 8: Assert.Contains("bingci(Clone)", seen); Assert.Contains("-13", seen); Assert.True(enemy.mIsSlowMove); break;
        }
        // After the skill's full freeze time the mask must be empty again.
        Host.Wait(button.mSkill.mFreezeTime);
        Assert.True(button.Child_Mask.fillAmount <= 0);
        Run("click IBtn_Skill_" + skill);
        // Once the cooldown is over, a click arms an aimed skill again, or casts an instant one at
        // once and refills its mask above 0.9.
        Assert.True(aimed ? gm.mIsUsingSkill : button.Child_Mask.fillAmount > 0.9f);
        NoErrors();
    }

    [Fact]
    public void ASecondTapOnAnArmedSkillDisarmsItAndTheFieldCastsNothing()
    {
        Boot();
        GameManager gm = Battle(1, 10);
        GUISkillButton button = GameObject.Find("IBtn_Skill_1").GetComponent<GUISkillButton>();
        // The second click disarms the skill, so the touch that follows must cast nothing: the
        // mask stays at 0 and no bullet appears.
        Run("click IBtn_Skill_1", "click IBtn_Skill_1");
        Assert.False(gm.mIsUsingSkill);
        Run("touch 680 300", "wait 0.5");
        Assert.Equal(0, button.Child_Mask.fillAmount);
        Assert.Null(gm.Panel_Game.Find("Object_Bullet(Clone)"));
        NoErrors();
    }

    [Fact]
    public void TheTowerFightsAtTheLevelBought()
    {
        Boot();
        Data.SetPlayerTypeLevel(1, 1, 2);
        GameManager gm = Battle(1, 10);
        Assert.Equal(54, Hero(gm, 0).mHP);
        Assert.Equal("Lv:2", Text(Hero(gm, 0), "Label_Info"));
        NoErrors();
    }

    [Fact]
    public void TheBackdropIsAQuadMeshScaledToTheScreensHeight()
    {
        Boot();
        GameManager gm = Battle(1, 10);
        MeshFilter sky = gm.Panel_Game.Find("Backdrop").GetComponent<MeshFilter>();
        Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, sky.mesh.triangles);
        Assert.Equal(4, sky.mesh.uv.Length);
        // The new size is set after loading and one frame is run, so the scale must follow the
        // current screen height rather than the one seen at start.
        Screen.width = 1024; Screen.height = 768;
        Host.Frames(1);
        Assert.Equal(new Vector3(360, 360, 1), sky.transform.localScale);
        NoErrors();
    }

    [Fact]
    public void EscapePausesWithTheSwitchesAndBackSavesForTheMap()
    {
        Boot();
        GameManager gm = Battle(1, 10, 20, 30);
        // Waiting for a first kill gives a non-zero count that must still be there after the
        // second boot.
        Watch(gm, 30, () => Data.mData.mKillZombie > 0);
        Run("key Escape", "wait 0.1");
        Assert.True(gm.Panel_Pause.activeSelf);
        Assert.Equal(0, Time.timeScale);
        string timer = Host.Text("Label_Timer");
        // With timeScale 0, two seconds pass without the timer label changing.
        Run("wait 2", "click Sound_Close", "click Music_Close");
        Assert.Equal(timer, Host.Text("Label_Timer"));
        Assert.Equal(0, OOAudioPlayer.Instance.SoundVolume);
        Assert.Equal(0, OOAudioPlayer.Instance.MusicVolume);
        Assert.Equal(0, OOAudioPlayer.Instance.BGMPlayer.volume);
        Run("click Sound_Open");
        Assert.Equal(1, OOAudioPlayer.Instance.SoundVolume);
        Run("click OnResumeGame", "wait 2");
        Assert.False(gm.Panel_Pause.activeSelf);
        Assert.NotEqual(timer, Host.Text("Label_Timer"));
        // Two Escapes in a row open and close the pause panel and give back timeScale 1.
        Run("key Escape", "key Escape");
        Assert.False(gm.Panel_Pause.activeSelf);
        Assert.Equal(1, Time.timeScale);
        // Leaving through OnBack must also restore timeScale 1 before the map loads.
        Run("key Escape", "wait 0.1", "click OnBack", "wait 0.1");
        Assert.Equal("GameMap", Engine.CurrentScene);
        Assert.Equal(1, Time.timeScale);
        int kills = Data.mData.mKillZombie;
        NoErrors();
        // Booting again reloads the saved data: the kill count and the closed music must survive
        // it.
        Boot();
        Assert.Equal(kills, Data.mData.mKillZombie);
        Assert.Equal(0, OOAudioPlayer.Instance.MusicVolume);
        NoErrors();
    }

    [Fact]
    public void WinningPaysTheAwardOnceOpensTheNextLevelAndSaves()
    {
        Boot();
        // The award for level 1 is read before the battle, to check that it is paid on top of the
        // battle's earnings.
        int money = Data.mData.mMoney, award = FormManager.GetLevelAward(1);
        GameManager gm = Battle(1, 10, 20, 30, 40);
        Watch(gm, 60, () => gm.Panel_Win.activeSelf);
        // The next-level label starts invisible, is partly faded in 1.75 s later and fully shown
        // by 3.5 s.
        UILabel nested = GameObject.Find("Panel_Win/OnNextLevel/Label").GetComponent<UILabel>();
        Assert.Equal(0, nested.alpha);
        Run("wait 1.75");
        Assert.InRange(nested.alpha, 0.01f, 0.99f);
        Run("wait 0.5");
        int earned = gm.mEarnMoney, counted = int.Parse(Host.Text("Label_Win_Earn_Money"));
        // The win coin label counts up: after 2.25 s it shows more than 0 but less than the final
        // sum.
        Assert.InRange(counted, 1, earned + award - 1);
        Run("wait 1.25");
        Assert.True(nested.alpha >= 1);
        Assert.Equal((earned + award).ToString(), Host.Text("Label_Win_Earn_Money"));
        // Earnings and award are credited by the win itself, before any button is pressed, and
        // level 2 opens.
        Assert.Equal(money + earned + award, Data.mData.mMoney);
        Assert.Equal(2, Data.mData.mCurrentLevel);
        Run("click OnNextLevel", "wait 0.1");
        Assert.Equal("Level_2", Data.mLevelSelect);
        Assert.Equal("Choose", Engine.CurrentScene);
        NoErrors();

        // Replaying the already won level 1 pays only the battle's earnings, with no second award,
        // and leaves the current level at 2.
        Boot();
        Assert.Equal(2, Data.mData.mCurrentLevel);
        Assert.Equal(money + earned + award, Data.mData.mMoney);
        gm = Battle(1, 10, 20, 30, 40);
        Watch(gm, 60, () => gm.Panel_Win.activeSelf);
        Run("wait 3.5");
        Assert.Equal(money + earned + award + gm.mEarnMoney, Data.mData.mMoney);
        Assert.Equal(2, Data.mData.mCurrentLevel);
        // OnRePlay keeps level 1 selected, while OnNextLevel moved on to level 2.
        Run("click Panel_Win/OnRePlay", "wait 0.1");
        Assert.Equal("Level_1", Data.mLevelSelect);
        Assert.Equal("Choose", Engine.CurrentScene);
        NoErrors();
    }

    /// <summary>Brings the tower down with a runner (key 2) and, if settle, waits for the revive offer to pause the game.</summary>
    static void Fall(GameManager gm, bool settle = true)
    {
        Host.Wait(0.1f);
        // With 1 HP left, the tower falls to the first hit of the enemy that key 2 spawns.
        Hero(gm, 0).mHP = 1;
        Run("key Alpha2");
        Watch(gm, 20, () => gm.Panel_Relife.activeSelf);
        if (!settle) return;
        // 1.2 s lets the revive offer come up and pause the game.
        Run("wait 1.2");
        Assert.True(gm.Panel_Relife.activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void TheFallenTowerOffersAReviveThatOnlyAPaymentGives()
    {
        Boot();
        int money = Data.mData.mMoney;
        GameManager gm = Battle(1, 10);
        Fall(gm);
        // Clicking only asks for payment 201. Until the purchase callback reports success, the
        // panel stays up and the game stays paused.
        Run("click OnSureRelifeMoney", "wait 1");
        Assert.Contains(Engine.Log, l => l.Contains("BuyMoney(201): unpaid"));
        Assert.True(gm.Panel_Relife.activeSelf);
        Assert.Equal(0, Time.timeScale);
        // A successful purchase clears the enemies, gives the tower 50 HP with a full bar, and
        // resumes the game.
        GameObject.Find("AndroidIAPCallBack").GetComponent<AndroidIAPCallBack>().AndroidBuySuccess("201");
        Assert.False(gm.Panel_Relife.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(gm.mEnemyList);
        Assert.Equal(50, Hero(gm, 0).mHP);
        Assert.Equal(1, GameObject.Find("Bar_Tower_HP").GetComponent<UISlider>().sliderValue);

        // This time the offer is closed at once, which leads straight to the lose panel without
        // pausing.
        Fall(gm, false);
        Run("click OnCloseRelife");
        Assert.True(gm.Panel_Lose.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Run("wait 3.5");
        Assert.Equal(1, Time.timeScale);
        Assert.True(gm.mEarnMoney > 0);
        Assert.Equal(gm.mEarnMoney.ToString(), Host.Text("Label_Lose_Earn_Money"));
        // Losing still banks the battle's earnings, and the second boot must find that sum saved.
        int saved = money + gm.mEarnMoney;
        Assert.Equal(saved, Data.mData.mMoney);
        Run("click Panel_Lose/OnRePlay", "wait 0.1");
        Assert.Equal("Choose", Engine.CurrentScene);
        NoErrors();
        Boot();
        Assert.Equal(saved, Data.mData.mMoney);
        NoErrors();
    }

    [Fact]
    public void AHeroRevivedWithAGapInThePartyTakesItsOwnButton()
    {
        Boot();
        // A zero rate for GetHero(3, 1) keeps the 9999 hit on the archer from being dodged.
        FormManager.GetHero(3, 1).mEvaeRate = 0;
        GameManager gm = Battle(1, 10, 30, 40);
        Hero(gm, 1).SendMessage("Attack", 9999f);
        Hero(gm, 0).SendMessage("Attack", 9999f);
        Run("wait 1.2");
        Assert.True(gm.Panel_Relife.activeSelf);
        GameObject.Find("AndroidIAPCallBack").GetComponent<AndroidIAPCallBack>().AndroidBuySuccess("201");
        // After the revive the archer is at index 2 of mPlayerList, yet it must keep IBtn_Skill_5,
        // the button of hero 3 with pick 0, and that button must point back to it.
        HeroLogic archer = Hero(gm, 2);
        Assert.Equal(3, archer.mHeroID);
        Assert.Equal("IBtn_Skill_5", archer.mSkillBtn.name);
        Assert.Same(archer.gameObject, archer.mSkillBtn.GetComponent<GUISkillButton>().mHero);
        Assert.Equal(1, Time.timeScale);
        Run("wait 1");
        Assert.Equal(EPlayerState.Patrol, archer.mState);
        NoErrors();
    }

    [Fact]
    public void KeysOneToEightSpawnThatEnemy()
    {
        Boot();
        GameManager gm = Battle(1, 10);
        gm.mLevelScript.PauseScript(true);
        // Key k spawns the enemy with ID k, so the list must hold IDs 1 to 8 in key order.
        for (int k = 1; k <= 8; k++) Run("key Alpha" + k);
        Assert.Equal(Enumerable.Range(1, 8), gm.mEnemyList.Select(e => e.GetComponent<EnemyLogic>().mEnemyData.mID));
        foreach (GameObject e in gm.mEnemyList)
            Assert.Equal(e.GetComponent<EnemyLogic>().mEnemyData.mMoveType == 2, e.transform.localPosition.y == Data.mLevelSky);
        List<string> seen = Watch(gm, 15);
        Assert.Contains("Object_Arrow_Enemy(Clone)", seen);
        // After 15 s no enemy with attack type 1 may remain, and the tower must have taken damage.
        Assert.DoesNotContain(gm.mEnemyList, e => e.GetComponent<EnemyLogic>().mEnemyData.mAttackType == 1);
        Assert.True(Hero(gm, 0).mHP < 50);
        NoErrors();
    }

    [Fact]
    public void EnemiesGoForTheNearestHeroOnTheirSideUnlessTaunted()
    {
        Boot();
        GameManager gm = Battle(1, 10, 30);
        gm.mLevelScript.PauseScript(true);
        HeroLogic archer = Hero(gm, 1);
        archer.PlayOver();
        // The archer is moved out to x 250, so the right-side enemy from x 480 meets it first.
        archer.transform.localPosition = new Vector3(250, archer.transform.localPosition.y, 0);
        EnemyLogic right = Enemy(gm, 2, 1, 1, 480), left = Enemy(gm, 1, 1, 1, -480);
        Run("wait 12");
        // The right enemy stops near the archer, between x 250 and 320, while the left one walks
        // to the tower, between -70 and 0.
        Assert.InRange(right.transform.localPosition.x, 250, 320);
        Assert.InRange(left.transform.localPosition.x, -70, 0);
        // Aimed at the tower, the right enemy leaves the archer and walks on to between x 0 and
        // 70.
        right.SendMessage("SetAimTarget", gm.GetTower());
        Run("wait 8");
        Assert.InRange(right.transform.localPosition.x, 0, 70);
        NoErrors();
    }

    [Fact]
    public void ShieldsHalveHitsDodgesTakeNothingAndCriticalsDoubleAndStun()
    {
        Boot();
        CHero tank = FormManager.GetHero(2, 1);
        tank.mEvaeRate = 0;
        GameManager gm = Battle(1, 10, 21);
        HeroTankLogic warrior = gm.mPlayerList[1].GetComponent<HeroTankLogic>();
        Assert.Equal("2", Text(warrior, "Label_Shild"));
        warrior.SendMessage("Attack", 3f);
        Assert.Equal("1", Text(warrior, "Label_Shild"));
        Assert.Equal(0.5f, warrior.Bar_Shild.sliderValue);
        warrior.SendMessage("Attack", 3f);
        Assert.Equal("40", Text(warrior, "Label"));
        warrior.SendMessage("Attack", 3f);
        Assert.Equal("0", Text(warrior, "Label_Shild"));
        Assert.Equal("37", Text(warrior, "Label"));
        // With a dodge rate of 1 the next hit changes nothing.
        tank.mEvaeRate = 1;
        warrior.SendMessage("Attack", 3f);
        Assert.Equal("37", Text(warrior, "Label"));
        // With criticals and stuns certain, the warrior's next hit on the enemy 50 to its right
        // must be a critical that stuns.
        tank.mCriticalRate = tank.mStunRate = 1;
        EnemyLogic enemy = Enemy(gm, 2, 3, 1, warrior.transform.localPosition.x + 50);
        Hero(gm, 0).SendMessage("Attack", 5f);
        // A hit of 5 on the tower's 50 HP leaves 45/50 = 0.9 of its bar.
        Assert.Equal(0.9f, GameObject.Find("Bar_Tower_HP").GetComponent<UISlider>().sliderValue, 3);
        List<string> seen = Watch(gm, 3, () => enemy.mHP < 60);
        Assert.Contains("-3", seen);
        Assert.Contains("-5", seen);
        Assert.Contains("-16", seen);
        // The watch ends at the first damage below 60 HP; the critical 16 leaves 60 - 16 = 44.
        Assert.Equal(44, enemy.mHP);
        Assert.Equal(EEnemyState.Stuning, enemy.mState);
        foreach (string tip in new[] { "PopTips_ShanBi", "PopTips_BaoJi", "PopTips_XuanYun" }) Assert.Contains(OStringTable.GetString(tip), seen);
        NoErrors();
    }

    [Fact]
    public void StunAndFreezeHoldAnEnemyForTheirTimeAndADeadOneNeitherRisesNorPaysAgain()
    {
        Boot();
        GameManager gm = Battle(1, 10);
        gm.mLevelScript.PauseScript(true);
        EnemyLogic enemy = Enemy(gm, 2, 3, 1, 300);
        enemy.SendMessage("StunAttack", 1.5f);
        // The shorter second stun does not cut the first one short: the enemy is still stunned at
        // 1.4 s and free by 1.6 s, with its stun sprite hidden again.
        enemy.SendMessage("StunAttack", 0.5f);
        float x = enemy.transform.localPosition.x;
        Run("wait 1.4");
        Assert.Equal(EEnemyState.Stuning, enemy.mState);
        Assert.Equal(x, enemy.transform.localPosition.x);
        Assert.Equal(1, enemy.mStunSprite.color.a);
        Run("wait 0.2");
        Assert.NotEqual(EEnemyState.Stuning, enemy.mState);
        Assert.Equal(0, enemy.mStunSprite.color.a);
        enemy.SendMessage("FreezeAttack", 1f);
        Run("wait 0.9");
        Assert.Equal(EEnemyState.Stuning, enemy.mState);
        x = enemy.transform.localPosition.x;
        Run("wait 0.5");
        // A one-second freeze holds the enemy at 0.9 s; by 1.4 s it has moved to a smaller x.
        Assert.True(enemy.transform.localPosition.x < x);
        int kills = Data.mData.mKillZombie;
        enemy.SendMessage("Attack", 9999f);
        int coins = gm.mEarnMoney;
        // Hits and a freeze on a dead enemy must add no second kill or coins, nor bring it out of
        // the Die state.
        enemy.SendMessage("Attack", 5f);
        enemy.SendMessage("FreezeAttack", 5f);
        Assert.Equal(kills + 1, Data.mData.mKillZombie);
        Assert.Equal(coins, gm.mEarnMoney);
        Assert.Equal(EEnemyState.Die, enemy.mState);
        Run("wait 1");
        // A destroyed object compares false, so the body must be gone within a second.
        Assert.False(enemy);
        NoErrors();
    }

    [Fact]
    public void ASelfDestructorHurtsOnlyThoseInItsRange()
    {
        Boot();
        FormManager.GetHero(3, 1).mEvaeRate = FormManager.GetHero(4, 1).mEvaeRate = 0;
        GameManager gm = Battle(1, 10, 30, 40);
        gm.mLevelScript.PauseScript(true);
        Hero(gm, 1).PlayOver();
        Hero(gm, 2).PlayOver();
        gm.mPlayerList[1].transform.localPosition = new Vector3(60, -130, 0);
        gm.mPlayerList[2].transform.localPosition = new Vector3(200, -130, 0);
        int kills = Data.mData.mKillZombie;
        EnemyLogic bomber = Enemy(gm, 1, 4, 1, -300);
        // Up to 450 frames let the bomber walk in. The later check of exactly one more kill shows
        // that none may happen during them.
        for (int i = 0; i < 450 && Data.mData.mKillZombie == kills; i++) Host.Frames(1);
        Assert.True(bomber);
        int coins = gm.mEarnMoney;
        // Killing the bomber counts one kill but pays no coins. Its blast must leave the three
        // units at the exact HP values asserted below.
        bomber.SendMessage("Attack", 9999f);
        Watch(gm, 2, () => !bomber);
        Assert.False(bomber);
        Assert.Equal(kills + 1, Data.mData.mKillZombie);
        Assert.Equal(coins, gm.mEarnMoney);
        Assert.Empty(gm.mEnemyList);
        Assert.Equal(42, Hero(gm, 0).mHP);
        Assert.Equal(17, Hero(gm, 1).mHP);
        Assert.Equal(30, Hero(gm, 2).mHP);
        NoErrors();
    }

    [Fact]
    public void ARainArrowHitsEachEnemyOnceAndANormalOneOnlyTheFirst()
    {
        Boot();
        GameManager gm = Battle(1, 10);
        gm.mLevelScript.PauseScript(true);
        EnemyLogic[] enemies = { Enemy(gm, 2, 1, 1, 100), Enemy(gm, 2, 1, 1, 250), Enemy(gm, 2, 1, 1, 400) };
        foreach (int type in new[] { 1, 0 })
        {
            // The freeze is sent again before each arrow, so all three enemies stand still at x
            // 100, 250 and 400.
            foreach (EnemyLogic e in enemies) e.SendMessage("FreezeAttack", 5f);
            ArrowLogic arrow = ResourcesManager.CreateObject("Object_Arrow", new Vector3(-300, enemies[0].transform.localPosition.y, -100), Vector3.one, gm.Panel_Game).GetComponent<ArrowLogic>();
            arrow.mType = type;
            arrow.mAttack = 5;
            arrow.mTarget = enemies[2].gameObject;
            Run("wait 3");
            Assert.False(arrow);
        }
        // HP of 10, 15 and 15 mean the first enemy took both 5-point arrows and the other two one
        // each: the rain arrow hit all three, the normal one only the first.
        Assert.Equal(new float[] { 10, 15, 15 }, enemies.Select(e => e.mHP));
        NoErrors();
    }

    /// <summary>Kills every enemy that has entered (a new one has no HP before its first frame).</summary>
    static void KillAll(GameManager gm)
    {
        // A copy is iterated, so the loop is not affected if a kill changes mEnemyList.
        foreach (GameObject e in gm.mEnemyList.ToArray()) if (e.GetComponent<EnemyLogic>().mHP > 0) e.SendMessage("Attack", 9999f);
    }

    [Fact]
    public void TheWinComesOnlyWithTheLastKillAfterTheLastEvent()
    {
        Boot();
        GameManager gm = Battle(1, 10);
        // Clearing the field every half second until the script reaches its end must never bring
        // the win early.
        while (LevelScript.mPercent < 1)
        {
            Assert.False(gm.Panel_Win.activeSelf);
            KillAll(gm);
            Run("wait 0.5");
        }
        // When the script ends an enemy is still alive, so no win yet; the win comes only once it
        // is killed.
        Assert.NotEmpty(gm.mEnemyList);
        Assert.False(gm.Panel_Win.activeSelf);
        Run("wait 0.1");
        KillAll(gm);
        Assert.True(gm.Panel_Win.activeSelf);
        NoErrors();
    }

    [Fact]
    public void AfterTheLastLevelNextDoesNothingAndReplayReplaysIt()
    {
        Boot();
        // Level 50 is opened first so that it can be played as the last level.
        Data.mData.mCurrentLevel = 50;
        GameManager gm = Battle(50, 10);
        while (!gm.Panel_Win.activeSelf)
        {
            KillAll(gm);
            Run("wait 0.5");
        }
        // Next after the last level leaves the game on GameMain, while replay goes to Choose with
        // Level_50 still selected.
        Run("wait 2", "click OnNextLevel", "wait 0.1");
        Assert.Equal("GameMain", Engine.CurrentScene);
        Run("click Panel_Win/OnRePlay", "wait 0.1");
        Assert.Equal("Choose", Engine.CurrentScene);
        Assert.Equal("Level_50", Data.mLevelSelect);
        NoErrors();
    }
}
