// The scenes outside the battle: Title, Help, GameMap, Shop, Achieve, with the Help story prefabs, the achievement row and the art font.
using UnityEngine;

public static class MenuScenes
{
    public static void Register()
    {
        Engine.Build(() =>
        {
            // One story page per help page, numbered 1 to GUIHelpManager.MAX_HELP inclusive, each
            // holding a 960 by 640 texture named Story_ plus its number and stored under that
            // number's Prefab/Help path.
            for (int i = 1; i <= GUIHelpManager.MAX_HELP; i++)
            {
                GameObject page = Make.Obj("Panel_Story_" + i);
                Make.Add<UITexture>("Texture_Story", page.transform).mainTexture = new Texture { name = "Story_" + i, width = 960, height = 640 };
                Make.Asset("Prefab/Help/Panel_Story_" + i, page);
            }
            Make.Asset("GUI/GUIFont/GUIArtFont", Make.Add<UIAtlas>("GUIArtFont").gameObject);
            // The achievement row: icon at x -350, title and award labels at x -150 on y 25 and
            // -25, percent label at x 300; Achieve loads it back by the same Prefab/Btn_Achieve
            // path.
            Transform row = Make.Add<GUIAchieveBtn>("Btn_Achieve").transform;
            Make.Add<UISprite>("Icon", row, -350);
            Make.Label("Label_Title", row, "", -150, 25);
            Make.Label("Label_Award", row, "", -150, -25);
            Make.Label("Label_Percent", row, "", 300);
            Make.Asset("Prefab/Btn_Achieve", row.gameObject);
        });
        Engine.RegisterScene("Title", Title);
        Engine.RegisterScene("Help", Help);
        Engine.RegisterScene("GameMap", GameMap);
        Engine.RegisterScene("Shop", Shop);
        Engine.RegisterScene("Achieve", Achieve);
    }

    static void Title()
    {
        TitleManager title = Make.Script<TitleManager>("Title", Make.Root());
        Transform t = title.transform;
        Make.Button("OnBtnStart", t, t.gameObject, "OnBtnStart", 0, -40, "Start", 200, 80);
        string[] fns = { "OnShowHelp", "OnBtnOption", "OnOpenAbout", "OnBtnRate", "OnBtnMoreGame", "OnShowAchieve" };
        string[] captions = { "Help", "Options", "About", "Rate", "More games", "Achievements" };
        // x is -375 + 150 * i, so the six run from -375 (Help) to 375 (Achievements); fns[i] is
        // both the button's name and the message it sends, and captions is read by the same i, so
        // the two arrays must keep one length and order.
        for (int i = 0; i < fns.Length; i++) Make.Button(fns[i], t, t.gameObject, fns[i], -375 + 150 * i, -250, captions[i], 140, 60);
        Make.Button("OnBtnQuitGame", t, t.gameObject, "OnBtnQuitGame", 400, 270, "Quit", 140, 60);
        Make.Button("OnTest", t, t.gameObject, "OnTest", -400, 270, "Delete save", 140, 60);
        // The title's art: its sprites take the language's art font (GUIArtTextAll), the name its _En sprite (GUIArtSprite).
        UISprite name = Make.Add<UISprite>("Sprite_Title_Name", t, 0, 150);
        name.atlas = ResourcesManager.GetDefaultArtFontAtlas();
        name.spriteName = "Title_Name";
        name.gameObject.AddComponent<GUIArtSprite>();
        t.gameObject.AddComponent<GUIArtTextAll>();

        GameObject about = title.Panel_About;
        // At z -100 the About panel lies in front of the title's buttons, as Physics.Raycast keeps
        // the hit with the lowest z.
        about.transform.localPosition = new Vector3(0, 0, -100);
        Make.Label("Label_About", about.transform, "About this game", 0, 100);
        // A captionless 960 by 640 button fills the panel, so a click anywhere on it sends
        // OnCloseAbout.
        Make.Button("OnCloseAbout", about.transform, t.gameObject, "OnCloseAbout", 0, 0, "", 960, 640);
        about.SetActive(false);

        GUITitleOption option = Make.Script<GUITitleOption>("Panel_Option", t);
        option.transform.localPosition = new Vector3(0, 0, -100);
        title.Panel_Option = option;
        // i 0 and 1 are Sound, 2 and 3 Music; even i is the on box at x -100 and starts checked,
        // odd i the off box at x 100.
        UICheckbox[] boxes = { option.Sound_Open, option.Sound_Close, option.Music_Open, option.Music_Close };
        for (int i = 0; i < 4; i++)
        {
            string group = i < 2 ? "Sound" : "Music";
            UICheckbox box = boxes[i];
            // The first box of a group makes the group object (y 60 for Sound, -40 for Music); the
            // second finds it by name.
            box.transform.parent = option.transform.Find(group) ?? Make.Obj(group, option.transform, 0, i < 2 ? 60 : -40).transform;
            box.transform.localPosition = new Vector3(i % 2 == 0 ? -100 : 100, 0, 0);
            // With the group as radioButtonRoot, checking one box unchecks the other in
            // UICheckbox.Set, and clicking the box already checked does nothing.
            box.radioButtonRoot = box.transform.parent;
            box.eventReceiver = option.gameObject;
            box.functionName = "Active" + group;
            box.startsChecked = i % 2 == 0;
            Make.Box(box.gameObject, 160, 60);
            Make.Label("Label", box.transform, group + (i % 2 == 0 ? " on" : " off"));
        }
        Make.Button("OnCloseOption", option.transform, option.gameObject, "OnCloseOption", 0, -160, "Close", 140, 60);
        option.gameObject.SetActive(false);
    }

    static void Help()
    {
        GUIHelpManager help = Make.Add<GUIHelpManager>("Help", Make.Root());
        help.Panel_Help = Make.Obj("Panel_Help", help.transform).transform;
        help.Texture_Frame = Make.Add<UITexture>("Texture_Frame", help.transform).gameObject;
        help.Texture_Frame.SetActive(false);
    }

    static void GameMap()
    {
        Transform ui = Make.Root();
        GUIDragMap drag = Make.Add<GUIDragMap>("Map", ui);
        GameObject map = drag.gameObject;
        Make.Box(map, 2280, 1540);
        drag.mCamera = Camera.main;
        drag.Panel_Level = Make.Obj("Panel_Level", map.transform).transform;
        drag.Animation_Current = Make.Obj("Animation_Current", map.transform).transform;
        for (int i = 0; i < 50; i++)
        {
            // Levels snake across rows of ten: r is the row, c runs left to right on even rows and
            // right to left on odd ones. For i = 12 (Level_13), r = 1 and c = 9 - 2 = 7, so x =
            // 500 and y = -300; Level_10 and Level_11 both land in column 9, one row apart.
            int r = i / 10, c = r % 2 == 0 ? i % 10 : 9 - i % 10;
            GameObject level = Make.Obj("Level_" + (i + 1), drag.Panel_Level);
            level.transform.localPosition = new Vector3(-900 + 200 * c, -600 + 300 * r, -1);
            level.AddComponent<GUILevelBtn>();
            Make.Box(level, 100, 100);
            Make.Add<UISlicedSprite>("Background", level.transform).spriteName = "Map_bottom";
        }

        GameMapManager manager = Make.Add<GameMapManager>("GameMap", ui);
        GameObject m = manager.gameObject;
        // z -10 keeps the manager's buttons in front of the map and level boxes, since
        // Physics.Raycast picks the lowest z.
        m.transform.localPosition = new Vector3(0, 0, -10);
        manager.mDragMap = drag;
        manager.Btn_Play = Make.Button("Btn_Play", Make.Obj("Anchor_Right", m.transform, 480).transform, m, "OnPlay", 110, 0, "Play", 200, 100);
        manager.Texture_Mask = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Masks sit at z -2, in front of the levels at -1, one per row height from y -300:
            // mask 1 at the row of Level_11 to Level_20, mask 4 at Level_41 to Level_50; the first
            // row has none.
            manager.Texture_Mask[i] = Make.Add<UITexture>("Texture_Mask_" + (i + 1), drag.Panel_Level).gameObject;
            manager.Texture_Mask[i].transform.localPosition = new Vector3(0, -300 + 300 * i, -2);
        }
        Make.Fill(manager);
        manager.Label_Money.transform.localPosition = new Vector3(-250, 280, 0);
        Make.Label("Label_Tips", m.transform, "", 0, -290).gameObject.AddComponent<GUILabelText>().mKey = "GameTips_5";

        GUIMapDragLogic logic = map.AddComponent<GUIMapDragLogic>();
        logic.mManager = manager;
        // HideBtns and ShowBtns switch these four off and on around a drag; Btn_Play is not among
        // them.
        logic.Btns_Hide = new[] {
            Make.Button("OnBack", m.transform, m, "OnBack", -400, 270, "Back", 140, 60),
            Make.Button("OnShopBtn", m.transform, m, "OnShopBtn", 400, 270, "Shop", 140, 60),
            Make.Button("OnAchieveBtn", m.transform, m, "OnAchieveBtn", 250, 270, "Achievements", 140, 60),
            Make.Button("OnBtnLvUp", m.transform, m, "OnBtnLvUp", -400, -270, "Upgrade", 140, 60) };
    }

    static void Shop()
    {
        GUIShopManager shop = Make.Script<GUIShopManager>("GUIShop", Make.Root());
        GameObject s = shop.gameObject;
        shop.Label_Money.transform.localPosition = new Vector3(300, 270, 0);
        int[] coins = { 200, 600, 1500, 4000, 8000 };
        // x is -320 + 160 * i: -320, -160, 0, 160, 320. All five send BuyMoney; only their names,
        // BuyMoney_1 to BuyMoney_5, differ.
        for (int i = 0; i < coins.Length; i++) Make.Button("BuyMoney_" + (i + 1), s.transform, s, "BuyMoney", -320 + 160 * i, 0, coins[i] + " coins", 140, 100);
        Make.Button("OnBack", s.transform, s, "OnBack", -400, 270, "Back", 140, 60);
        Make.Label("Label_Tips", s.transform, "", 0, -250).gameObject.AddComponent<GUILabelText>().mKey = "GameTips_8";
        // At z -100 with a 960 by 640 box the mask lies in front of every shop button, so while
        // active it takes each click.
        shop.Panel_Mask.transform.localPosition = new Vector3(0, 0, -100);
        Make.Box(shop.Panel_Mask, 960, 640);
        shop.Panel_Mask.SetActive(false);
    }

    static void Achieve()
    {
        GUIAchieveManager achieve = Make.Add<GUIAchieveManager>("GUIAchieve", Make.Root());
        achieve.Prefab_Btn_Achieve = (GameObject)Resources.Load("Prefab/Btn_Achieve");
        Make.Fill(achieve);
        Make.Button("OnBack", achieve.transform, achieve.gameObject, "OnBack", -400, 270, "Back", 140, 60);
        // The list is seen through a camera whose viewport is the window between two corners.
        UIViewport view = Make.Add<Camera>("Camera_List", achieve.transform).gameObject.AddComponent<UIViewport>();
        view.sourceCamera = Camera.main;
        // The corners (-480, 220) and (480, -320) bound a window 960 wide and 540 tall, below the
        // Back button at y 270.
        view.topLeft = Make.Obj("TopLeft", achieve.transform, -480, 220).transform;
        view.bottomRight = Make.Obj("BottomRight", achieve.transform, 480, -320).transform;
    }
}
