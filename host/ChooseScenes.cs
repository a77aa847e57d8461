// Choosing heroes and upgrading them: the Choose and LevelUp2 scenes.
using EasyMotion2D;
using UnityEngine;
using SpriteRenderer = EasyMotion2D.SpriteRenderer;

/// <summary>
/// Registers and builds the Choose and LevelUp2 scenes. Both screens have a UIRoot and a manager
/// script. Many of the manager's numbered fields are set by name through Set, so each name built as
/// "mSkill_" + id must match a public field. Both screens show heroes with a renderer from Renderer
/// and idle clips from Idles; these read the AnimationGroup and AnimationAvatar assets that
/// BattleScenes.Register registers.
/// </summary>
public static class ChooseScenes
{
    public static void Register()
    {
        Engine.RegisterScene("Choose", BuildChoose);
        Engine.RegisterScene("LevelUp2", BuildLevelUp);
    }

    /// <summary>
    /// GetField(string) finds only public fields; if the name does not exist, the call on the null
    /// result throws.
    /// </summary>
    static void Set(object o, string field, object value) { o.GetType().GetField(field).SetValue(o, value); }

    /// <summary>The four heroes' idle clips (AnimationGroup/Hero_1..4), in hero order.</summary>
    static SpriteAnimationClip[] Idles()
    {
        SpriteAnimationClip[] clips = new SpriteAnimationClip[4];
        // Slot i holds hero i + 1's idle clip, which is the order the managers index them in.
        for (int i = 0; i < 4; i++) clips[i] = ((HeroGroup)Resources.Load("AnimationGroup/Hero_" + (i + 1))).mIdle;
        return clips;
    }

    /// <summary>A hero picture: a renderer with every part that the heroes' avatars dress.</summary>
    static SpriteRenderer Renderer(string name, Transform parent, float x, float y)
    {
        // The parts are collected from each hero's level-1 avatar without duplicates. Every avatar
        // lists only "body", so the renderer ends up with the single part "body".
        SpriteRenderer r = Make.Add<SpriteRenderer>(name, parent, x, y);
        for (int i = 1; i <= 4; i++)
            foreach (string part in ((AvatarGroup)Resources.Load("AnimationAvatar/Hero_" + i + "_1")).mNameList)
                if (!r.spriteNames.Contains(part)) r.spriteNames.Add(part);
        return r;
    }

    /// <summary>Four hero cards (picture, lock, and a group with the background toggle, two skill checkboxes and the upgrade button), runes with their dialog, Go, skill help, the new-hero banner, the guide.</summary>
    static void BuildChoose()
    {
        GUIChooseManager m = Make.Add<GUIChooseManager>("GUIChoose", Make.Root());
        Transform t = m.transform;
        GameObject go = m.gameObject;
        for (int h = 1; h <= 4; h++)
        {
            // The cards are 220 apart: hero 1 at x -330, hero 2 at -110, hero 3 at 110, hero 4 at
            // 330.
            float x = -330 + 220 * (h - 1);
            Set(m, "mHeroAnimation_" + h, Renderer("Hero_" + h, t, x, 90));
            Transform group = Make.Obj("Group_Hero_" + h, t, x, 0).transform;
            // Hero 1 has no lock, no HeroGroup field and no background button; only heroes 2 to 4
            // get these.
            if (h > 1)
            {
                Set(m, "mHeroLock_" + h, Make.Add<UITexture>("Texture_Lock_" + h, t, x, 90));
                Set(m, "HeroGroup_" + h, new[] { group.gameObject });
                Make.Button("Texture_BG_" + h, group, go, "OnSelectHero", 0, 90, "Hero " + h, 200, 200);
            }
            for (int k = 0; k < 2; k++)
            {
                // Skill ids run two per hero: hero 1 has 1 and 2, hero 3 has 5 and 6.
                int id = 2 * h - 1 + k;
                GameObject c = Make.Obj("Check_Skill_" + id, group, -50 + 100 * k, -60);
                Make.Box(c, 80, 60);
                Make.Label("Label", c.transform, "Skill " + id);
                UICheckbox box = c.AddComponent<UICheckbox>();
                box.radioButtonRoot = group;
                // The two checkboxes share the card's group as their radio root, and the first one
                // starts checked.
                box.startsChecked = k == 0;
                Set(m, "mSkill_" + id, box);
                GUISkillShowHelp help = c.AddComponent<GUISkillShowHelp>();
                help.mSkillID = id;
                help.mManager = m;
            }
            Make.Button("IBtn_UpGrade_" + h, group, go, "OnUpGradeHero", 0, -140, "Upgrade");
            // The groups of heroes 3 and 4 start hidden.
            if (h > 2) group.gameObject.SetActive(false);
        }
        m.Rune_Btn = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            m.Rune_Btn[i] = Make.Button("IBtn_Item_" + (i + 1), t, go, "ShowItemInfo", new[] { -190, -65, 55, 190 }[i], -250, "Rune " + (i + 1));
            Make.Add<UISprite>("Background", m.Rune_Btn[i].transform).color = Color.gray;
        }
        Make.Button("IBtn_Go", t, go, "OnGo", 380, -250, "Go");
        Make.Button("OnBack", t, go, "OnBack", -420, 280, "Back");

        // The mask at z -10, the buy button at z -20 and the help panel at z -30 stack in that
        // order, each in front of the one before.
        m.Texture_Mask = Make.Button("Texture_Mask", t, go, "OnHideItemInfo", 0, 0, 960, 640);
        m.Texture_Mask.transform.localPosition = new Vector3(0, 0, -10);
        m.Panel_Dialog = Make.Obj("Panel_Dialog", t);
        m.IBtn_Buy = Make.Button("IBtn_Buy", m.Panel_Dialog.transform, go, "OnBuyRune", 0, -100, "Buy");
        m.IBtn_Buy.transform.localPosition = new Vector3(0, -100, -20);
        m.Panel_Skill_Help = Make.Button("Panel_Skill_Help", t, go, "OnHideSkillHelp", 0, 0, 960, 640);
        m.Panel_Skill_Help.transform.localPosition = new Vector3(0, 0, -30);
        // Fill runs after the mask, dialog, buy button and help panel are set, so it creates
        // children only for the fields still empty. The lines after it move those new children
        // into the dialog and help panels.
        Make.Fill(m);
        m.Texture_Dialog.transform.parent = m.Panel_Dialog.transform;
        Make.Put(m.Label_Dialog_Text, m.Panel_Dialog.transform, 0, 40);
        m.Panel_Item_Info.transform.parent = m.Panel_Dialog.transform;
        Make.Put(m.Label_Item_Money, m.Panel_Item_Info.transform, 20, 0);
        Make.Put(m.Sprite_Money, m.Panel_Item_Info.transform, -20, 0);
        Make.Put(m.Sprite_Skill_Icon, m.Panel_Skill_Help.transform, 0, 60);
        Make.Put(m.Label_Skill_Help, m.Panel_Skill_Help.transform, 0, -20);
        m.Texture_Mask.SetActive(false);
        // The dialog is hidden together with its children; the mask and the help panel are
        // deactivated only at their own level.
        m.Panel_Dialog.SetActiveRecursively(false);
        m.Panel_Skill_Help.SetActive(false);

        // The banner waits off screen, active, so that its clips are added at Start; a full-screen box keeps taps off the cards under it.
        GUIPanelNewHero banner = m.Panel_New_Hero = Make.Script<GUIPanelNewHero>("Panel_New_Hero", t);
        banner.transform.localPosition = new Vector3(999, 999, -70);
        Make.Box(banner.gameObject, 960, 640);
        banner.mAnimationHero = Renderer("Hero", banner.transform, 0, 0).gameObject.AddComponent<SpriteAnimation>();
        banner.Animation_Idle = Idles();
        Make.Put(banner.Label_Title, banner.transform, 0, 250);
        Make.Put(banner.Label_Name, banner.transform, 0, -200);

        Make.Add<GUIGuideChoose>("GUIGuideChoose", t);
    }

    /// <summary>GUILvUp with the hero picture, one panel per hero (property buttons, values, bars now and next), upgrade, shop, back, next and previous hero, the guide.</summary>
    static void BuildLevelUp()
    {
        LevelUpManager m = Make.Add<LevelUpManager>("GUILvUp", Make.Root());
        Transform t = m.transform;
        GameObject go = m.gameObject;
        m.Label_Money = Make.Label("Label_Money", t, "", 250, 280);
        m.Label_Information = Make.Label("Label_Information", t, "", 100, -170);
        m.Label_Level = Make.Label("Label_Level", t, "", 100, -210);
        m.Label_Need_Money = Make.Label("Label_Need_Money", t, "", 250, -250);
        m.mAnimationHero = Renderer("Hero", t, -250, 50).gameObject.AddComponent<SpriteAnimation>();
        // The level-up screen uses the same idle clips as the Choose banner, in hero order.
        m.Animation_Idle = Idles();
        m.Panel_Hero_X = new GameObject[4];
        // props gives each button's caption and name, and stats the names of the value label and
        // bars in the same row. Row 0 is captioned Level but lays out the Attack value.
        string[] props = { "Level", "Attack", "HP", "Skill1", "Skill2" };
        string[] stats = { "Attack", "HP", "Armor", "Skill1", "Skill2" };
        for (int h = 1; h <= 4; h++)
        {
            GUILevelUpPanel p = Make.Script<GUILevelUpPanel>("Panel_Hero_" + h, t, 150, 20);
            p.mManager = m;
            p.mHeroID = h;
            UISprite[] icons = new UISprite[5];
            for (int k = 0; k < 5; k++)
            {
                // The rows are 60 apart from y 160: 160, 100, 40, -20, -80.
                float y = 160 - 60 * k;
                GameObject b = Make.Obj("IBtn_" + props[k], p.transform, -120, y);
                Make.Label("Label", b.transform, props[k]);
                Make.Box(b, 100, 50);
                icons[k] = b.AddComponent<UISprite>();
                GUIPropertyBtn btn = b.AddComponent<GUIPropertyBtn>();
                btn.mHeroID = h;
                // Property types are numbered 1 to 5, in the order of props.
                btn.mHeroLevelType = k + 1;
                // These Find calls depend on Fill having made children with exactly these names.
                // The Next bar is placed at z 1, just behind the Current bar in the same row.
                Make.Put(p.transform.Find("Label_" + stats[k] + "_Value"), p.transform, 0, y);
                Make.Put(p.transform.Find("Bar_" + stats[k] + "_Current"), p.transform, 120, y);
                Make.Put(p.transform.Find("Bar_" + stats[k] + "_Next"), p.transform, 120, y, 1);
            }
            Set(m, "SpriteIcon_Hero_" + h, icons);
            m.Panel_Hero_X[h - 1] = p.gameObject;
            // Each hero's panel starts hidden with all its children.
            p.gameObject.SetActiveRecursively(false);
        }
        Make.Button("IBtn_UpGrade", t, go, "OnUpgrade", 380, -250, "Upgrade");
        Make.Button("IBtn_Open_Shop", t, go, "OnAddMoney", 380, 280, "Shop");
        Make.Button("IBtn_Back", t, go, "OnBack", -420, 280, "Back");
        Make.Button("OnPreviousHero", t, go, "OnPreviousHero", -400, 50, "<");
        Make.Button("OnNextHero", t, go, "OnNextHero", -100, 50, ">");
        // The tower's free upgrades, one per property type.
        for (int k = 1; k <= 5; k++)
        {
            // The five free-upgrade buttons are 110 apart along y -290, from x -420 to x 20.
            GUILevelUpBtn free = Make.Add<GUILevelUpBtn>("LevelUpBtn_" + k, t, -420 + 110 * (k - 1), -290);
            free.mHeroLevelType = k;
            Make.Box(free.gameObject, 100, 40);
            Make.Label("Label", free.transform);
        }
        Make.Add<GUIGuideLevelUp>("GUIGuideLevelUp", t);
    }
}
