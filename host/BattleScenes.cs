// The battle: the GameMain scene, its prefabs (Prefab/…), the animation groups (AnimationGroup/…) and the avatar placeholders (AnimationAvatar/…).
using System.Collections.Generic;
using EasyMotion2D;
using UnityEngine;

/// <summary>
/// Builds the battle's assets and the GameMain scene from code. Register runs first. It registers
/// the animation clips of 4 heroes and 8 enemies, one single-part "body" avatar per hero and level,
/// and hands Prefabs to Engine.Build. It then registers Build for GameMain. Clip, Body and Hero are
/// shared helpers: Prefabs uses them for the hero and enemy prefabs, and Build uses Hero for the
/// tower. Build creates GameManager's empty widget fields through Make.Fill, then moves each one
/// into the battlefield (Panel_Game) or the screen layer (Panel_UI) and wires the pause, win, lose
/// and revive panels.
/// </summary>
public static class BattleScenes
{
    public static void Register()
    {
        Engine.Build(Prefabs);
        for (int i = 1; i <= 4; i++)
        {
            // Each hero group gets eight clips; only the die, attack and skill clips carry an
            // event. For example, mDie sends "dead" at 0.9 of a clip of length 1.
            Make.Asset("AnimationGroup/Hero_" + i, new HeroGroup
            {
                mIdle = Clip(1), mMove = Clip(0.8f), mBeAttack = Clip(0.3f), mDie = Clip(1, "dead", 0.9f),
                mAttack = Clip(0.6f, "ClipAttackEnd", 0.4f), mAttack2 = Clip(0.6f, "ClipAttackEnd", 0.3f),
                mSkill_1 = Clip(0.8f, "ClipAttackEnd", 0.5f), mSkill_2 = Clip(0.8f, "ClipAttackEnd", 0.5f)
            });
            // Every hero has five avatar levels, each with the single part "body". That part
            // matches the name Body puts on the renderer, so "AnimationAvatar/Hero_2_3" dresses
            // that part with the sprite Hero_2_3.
            for (int level = 1; level <= 5; level++)
                Make.Asset("AnimationAvatar/Hero_" + i + "_" + level, new AvatarGroup
                {
                    mNameList = new List<string> { "body" },
                    mSpriteList = new List<EasyMotion2D.Sprite> { new EasyMotion2D.Sprite { name = "Hero_" + i + "_" + level } }
                });
        }
        // Enemies have four clips. The die clip sends "dead" at 0.1, almost at once, where a
        // hero's die clip waits until 0.9.
        for (int i = 1; i <= 8; i++)
            Make.Asset("AnimationGroup/Enemy_" + i, new EnemyGroup
            {
                mIdle = Clip(1), mMove = Clip(0.8f), mAttack = Clip(0.6f, "ClipAttackEnd", 0.4f), mDie = Clip(0.8f, "dead", 0.1f)
            });
        Engine.RegisterScene("GameMain", Build);
    }

    /// <summary>A clip of the given length with at most one event (a function sent to the animated object at a time).</summary>
    static SpriteAnimationClip Clip(float length, string function = null, float at = 0)
    {
        // When function is null the clip gets no event and "at" is ignored, which is what idle and
        // move clips use.
        SpriteAnimationClip clip = new SpriteAnimationClip { length = length };
        if (function != null) clip.events.Add(new SpriteAnimationEvent { time = at, functionName = function });
        return clip;
    }

    /// <summary>A unit's labels and its animated body Child_Animation (renderer with a "body" part, animation, control of type C).</summary>
    static C Body<C>(Component unit, params string[] labels) where C : SpriteAnimationControl
    {
        // Each label is created empty at y 150 above the unit, so all of a unit's labels start at
        // the same spot.
        foreach (string label in labels) Make.Label(label, unit.transform, "", 0, 150);
        GameObject body = Make.Obj("Child_Animation", unit.transform);
        // The SpriteAnimation and the renderer are added before the control C, so they already
        // exist on the object when the control is attached.
        body.AddComponent<SpriteAnimation>();
        body.AddComponent<EasyMotion2D.SpriteRenderer>().spriteNames.Add("body");
        return body.AddComponent<C>();
    }

    /// <summary>
    /// The control is pointed back at the hero's own object, and Child_Animation is set to the
    /// body's transform, so the hero and its body can each find the other.
    /// </summary>
    static HeroLogic Hero<T>(string name, Transform parent) where T : HeroLogic
    {
        T hero = Make.Add<T>(name, parent);
        hero.mAnimationCtr = Body<HeroAnimationControl>(hero, "Label", "Label_Shild", "Label_Info");
        hero.mAnimationCtr.mHero = hero.gameObject;
        hero.Child_Animation = hero.mAnimationCtr.transform;
        return hero;
    }

    static void Prefabs()
    {
        // The blood prefab is kept in a local so that the enemy prefab built at the end of this
        // method can reference it.
        GameObject blood = Make.Asset("Prefab/Prefab_Blood", Make.Obj("Prefab_Blood"));
        foreach (string effect in new[] { "Effect_Gold", "HP_HF", "bingci", "huoyu", "baozha", "caidai" })
            Make.Asset("Prefab/" + effect, Make.Obj(effect)).AddComponent<ParticleSystem>();
        Make.Asset("Prefab/Label_Pop", Make.Add<UILabel>("Label_Pop").gameObject);
        Make.Asset("Prefab/Object_XuanYun", Make.Add<EasyMotion2D.SpriteRenderer>("Object_XuanYun").gameObject);
        Make.Asset("Prefab/Object_Mine", Make.Add<MineLogic>("Object_Mine").gameObject);
        BulletLogic bullet = Make.Add<BulletLogic>("Object_Bullet");
        bullet.mParticleSystem = bullet.gameObject.AddComponent<ParticleSystem>();
        Make.Asset("Prefab/Object_Bullet", bullet.gameObject);
        foreach (string name in new[] { "Object_Arrow", "Object_FireBall" })
        {
            ArrowLogic arrow = Make.Add<ArrowLogic>(name);
            Make.Add<UITexture>("Texture", arrow.transform);
            // Each arrow kind has a normal texture of 60 by 12 and a special one of 80 by 16,
            // named after the prefab plus "_Special".
            arrow.mNormalArrow = new Texture { name = name, width = 60, height = 12 };
            arrow.mSecialArrow = new Texture { name = name + "_Special", width = 80, height = 16 };
            Make.Asset("Prefab/" + name, arrow.gameObject);
        }
        ArrowEnemyLogic enemyArrow = Make.Add<ArrowEnemyLogic>("Object_Arrow_Enemy");
        // The enemy arrow has only one look: its texture object is scaled to 60 by 12 instead of
        // holding two textures.
        Make.Add<UITexture>("Texture", enemyArrow.transform).transform.localScale = new Vector3(60, 12, 1);
        Make.Asset("Prefab/Object_Arrow_Enemy", enemyArrow.gameObject);

        GUISkillButton button = Make.Add<GUISkillButton>("IBtn_Skill");
        button.Child_Background = Make.Add<UISprite>("Background", button.transform);
        button.Child_Mask = Make.Add<UIFilledSprite>("Child_Mask", button.transform);
        // A fill amount of 0 starts the cooldown mask empty.
        button.Child_Mask.fillAmount = 0;
        // UIImageButton targets the background sprite, so pressing the button changes the
        // background, not the mask.
        button.gameObject.AddComponent<UIImageButton>().target = button.Child_Background;
        Make.Box(button.gameObject, 100, 100);
        Make.Asset("Prefab/IBtn_Skill", button.gameObject);

        for (int id = 2; id <= 4; id++)
        {
            string name = "Object_Hero_" + id;
            // id picks the class: 2 is the tank, 3 HeroCiKeLogic, 4 HeroFaShiLogic. Hero 1 is not
            // made here; Build makes it as the tower inside the scene.
            HeroLogic hero = id == 2 ? Hero<HeroTankLogic>(name, null) : id == 3 ? Hero<HeroCiKeLogic>(name, null) : Hero<HeroFaShiLogic>(name, null);
            Make.Add<UISlicedSprite>("Foreground", Make.Add<UISlider>("Bar_HP", hero.transform, 0, 180).transform);
            // Only the tank gets a shield bar, placed at y 170 just under its HP bar at 180.
            if (hero is HeroTankLogic) ((HeroTankLogic)hero).Bar_Shild = Make.Add<UISlider>("Bar_Shild", hero.transform, 0, 170);
            Make.Asset("Prefab/" + name, hero.gameObject);
        }

        EnemyLogic enemy = Make.Add<EnemyLogic>("Object_Enemy");
        enemy.Prefab_Blood = blood;
        enemy.mAnimationCtr = Body<EnemyAnimationControl>(enemy, "Label", "Label_Info");
        enemy.mAnimationCtr.mEnemy = enemy.gameObject;
        enemy.Child_Animation = enemy.mAnimationCtr.transform;
        Make.Asset("Prefab/Object_Enemy", enemy.gameObject);
    }

    /// <summary>The GameMain scene: GameManager with its battlefield (Panel_Game) and screen parts (Panel_UI), the tower, LevelScript, the guide and the fog.</summary>
    static void Build()
    {
        // Fill skips every field that is already non-null. Pointing the target fields at the
        // manager's own object stops Fill from creating children for them; nulling them afterwards
        // leaves them empty for the scripts to set.
        GameManager gm = Make.Add<GameManager>("GameManager");
        GameObject go = gm.gameObject;
        // These GameObject fields are targets that the scripts set, not children: kept out of Fill.
        gm.mFirstEnemy = gm.mFirstLandEnemy = gm.mFirstFlyEnemy = gm.mTargetEnemy2 = gm.mTargetEnemy3 = gm.mTargetEnemy4 = gm.mSkillBtn = go;
        Make.Fill(gm);
        gm.mFirstEnemy = gm.mFirstLandEnemy = gm.mFirstFlyEnemy = gm.mTargetEnemy2 = gm.mTargetEnemy3 = gm.mTargetEnemy4 = gm.mSkillBtn = null;
        // Fill created Panel_Game and Panel_UI as children of the manager. Putting the UI layer at
        // z -100 places it in front of the battlefield.
        Transform field = gm.Panel_Game, ui = gm.Panel_UI;
        ui.localPosition = new Vector3(0, 0, -100);
        gm.mMainCamera = Make.Add<Camera>("Camera", go.transform);

        // The battlefield: the background's collider takes the taps that aim and cast skills.
        GameObject back = Make.Button("mBackground", field, go, "OnClickBackground", 0, 0, 1, 1);
        // The button's box is 1 by 1 and the object is scaled by 960 by 640, so its collider
        // covers the whole screen area. At z 100 it stays behind the units, so taps on them reach
        // their own colliders first.
        back.transform.localPosition = new Vector3(0, 0, 100);
        back.transform.localScale = new Vector3(960, 640, 1);
        back.AddComponent<UITexture>();
        gm.mBackground = back.AddComponent<TextureBackground>();
        gm.mForeground = Make.Add<UITexture>("mForeground", field, 0, -240).gameObject.AddComponent<TextureBackground>();
        // The foreground is pushed to z -300, in front of the battlefield's units.
        gm.mForeground.transform.localPosition += new Vector3(0, 0, -300);
        // mBackgroundFar and Sprite_ShiFaQuan were made by Fill under the manager and are moved
        // into the battlefield here, the far background at z 200 and the cast ring at z -50.
        Make.Put(gm.mBackgroundFar.transform, field, 0, 100, 200);
        Make.Put(gm.Sprite_ShiFaQuan.transform, field, 0, 0, -50);
        // The cast ring starts invisible, with alpha 0.
        gm.Sprite_ShiFaQuan.alpha = 0;
        for (int i = 0; i < 3; i++) Make.Add<FogLogic>("Fog_" + i, field).gameObject.AddComponent<UITexture>();
        // The sky behind everything: a quad mesh 3 by 2 (TestMesh), scaled to the screen's height (AutoScaleRenderer).
        TestMesh sky = Make.Add<MeshFilter>("Backdrop", field, 0, 0).gameObject.AddComponent<TestMesh>();
        sky.transform.localPosition = new Vector3(0, 0, 300);
        sky.transform.localScale = new Vector3(320, 320, 1);
        // The quad's corners at ±1.5 by ±1, scaled by 320, give 960 by 640. Triangles 0,1,2 and
        // 0,2,3 split it along the diagonal from corner 0 to corner 2.
        sky.newVertices = new[] { new Vector3(-1.5f, -1, 0), new Vector3(-1.5f, 1, 0), new Vector3(1.5f, 1, 0), new Vector3(1.5f, -1, 0) };
        sky.newUV = new[] { new Vector2(0, 0), new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0) };
        sky.newTriangles = new[] { 0, 1, 2, 0, 2, 3 };
        sky.gameObject.AddComponent<AutoScaleRenderer>();

        HeroLogic tower = Hero<HeroJiShiLogic>("Object_Hero_1", field);
        // The tower is the only starting entry in mPlayerList.
        gm.mPlayerList.Add(tower.gameObject);
        Make.Add<UISlider>("Bar_Tower_HP", ui, 0, 250);
        LevelScript level = Make.Script<LevelScript>("LevelScript", go.transform);
        level.mGameManager = gm;
        // LevelScript and GameManager reference each other, so each can reach the other.
        gm.mLevelScript = level;
        Make.Add<GUIGuideGameMain>("GUIGuideGameMain", go.transform);

        // The top row sits at y 290: the timer at x 300, the timeline at 0, the level at -400 and
        // the coins at 400.
        Make.Put(level.Label_Timer.transform, ui, 300, 290);
        Make.Put(gm.Slider_TimeLine.transform, ui, 0, 290);
        Make.Put(gm.Label_Playing_Level.transform, ui, -400, 290);
        Make.Put(gm.Label_Coin.transform, ui, 400, 290);
        Make.Put(gm.Label_Count.transform, ui, 0, 100);
        Make.Put(gm.Sprite_Count.transform, ui, 0, 100);
        Make.Put(gm.Panel_Skill_Btns, ui, 0, -320);
        // The fade mask sits at z -900, in front of almost all the UI, and starts transparent and
        // inactive.
        Make.Put(gm.Texture_Mask.transform, ui, 0, 0, -900);
        gm.Texture_Mask.alpha = 0;
        gm.Texture_Mask.gameObject.SetActive(false);

        Transform pause = Panel(gm.Panel_Pause, ui, "Paused", "OnResumeGame:Resume", "OnBack:Map");
        // The sound pair sits at y 40 in the pause panel and the music pair at -40.
        Radio(pause, go, 40, "ActiveSound", gm.Sound_Open, gm.Sound_Close);
        Radio(pause, go, -40, "ActiveMusic", gm.Music_Open, gm.Music_Close);
        Make.Put(gm.Label_Win_Earn_Money.transform, Panel(gm.Panel_Win, ui, "Victory", "OnNextLevel:Next level", "OnRePlay:Replay"), 0, 40);
        Make.Put(gm.Label_Lose_Earn_Money.transform, Panel(gm.Panel_Lose, ui, "Defeat", "OnRePlay:Replay", "OnBack:Map"), 0, 40);
        Panel(gm.Panel_Relife, ui, "Revive the tower?", "OnSureRelifeMoney:Revive", "OnCloseRelife:Close");
        // The panels are hidden only after their children are built, so everything inside them
        // starts hidden with them.
        foreach (GameObject panel in new[] { gm.Panel_Pause, gm.Panel_Win, gm.Panel_Lose, gm.Panel_Relife }) panel.SetActive(false);
    }

    /// <summary>A panel in front of the battle with its title and a captioned button per GameManager message ("message:caption"), each named after its message.</summary>
    static Transform Panel(GameObject panel, Transform ui, string title, params string[] buttons)
    {
        // At z -1000 the panel sits in front of the fade mask at -900.
        Make.Put(panel.transform, ui, 0, 0, -1000);
        Make.Label("Label_Title", panel.transform, title, 0, 150);
        for (int i = 0; i < buttons.Length; i++)
        {
            string[] b = buttons[i].Split(':');
            // Each spec must contain a colon: b[0] is the message and the button's name, b[1] the
            // caption. The receiver is ui's parent, which is the GameManager because Fill made
            // Panel_UI under it. With two buttons, i = 0 goes to x -120 and i = 1 to x 120, both
            // at y -150.
            Make.Button(b[0], panel.transform, ui.parent.gameObject, b[0], -120 + 240 * i, -150, b[1]);
        }
        return panel.transform;
    }

    /// <summary>An on/off pair of checkboxes in one radio group, each change sent to GameManager.</summary>
    static void Radio(Transform panel, GameObject receiver, float y, string function, params UICheckbox[] boxes)
    {
        // The group object is named after the message and also serves as the radio root, so only
        // one box of the pair is checked at a time.
        Transform group = Make.Obj(function, panel, 0, y).transform;
        for (int i = 0; i < boxes.Length; i++)
        {
            Make.Put(boxes[i].transform, group, -60 + 120 * i, 0);
            Make.Box(boxes[i].gameObject, 100, 60);
            boxes[i].radioButtonRoot = group;
            boxes[i].eventReceiver = receiver;
            boxes[i].functionName = function;
            // Substring(6) drops the first six characters of the message name: "ActiveSound" gives
            // the captions "Sound on" for the first box and "Sound off" for the second.
            Make.Label("Label", boxes[i].transform, function.Substring(6) + (i == 0 ? " on" : " off"));
        }
    }
}
