/*
 * Runs one level of the game. It spawns heroes and their skill buttons, spawns enemies, tracks
 * both sides in shared lists, and drives the pause, win, lose and revive screens. The first Update
 * calls InitScene. InitScene sets up the tower hero, spawns the other heroes, starts the level
 * table and runs a countdown that starts the level ticking. Each frame after that, Update sorts
 * mEnemyArray by horizontal distance to the tower and picks the front enemies for other code to
 * read. Winning needs StartCheckWin to be called before the kill that empties mEnemyList. Losing
 * goes through ShowRelife, then to either ReLifeGame or OnCloseRelife and ShowLose, with
 * Time.timeScale pausing the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Update sets this slider from LevelScript.mPercent every frame.
    /// </summary>
    public UISlider Slider_TimeLine;

    private static GameManager _mInstance = null;

    /// <summary>
    /// The scene lookup by object name runs only while the cached reference is null, so later reads
    /// return the cached component.
    /// </summary>
    public static GameManager mInstance
    {
        get
        {
            if (_mInstance == null)
            {
                GameObject obj = GameObject.Find("GameManager");
                _mInstance = obj.GetComponent<GameManager>();
            }

            return _mInstance;
        }
    }

    public Transform Panel_Game;
    public Transform Panel_UI;

    /// <summary>
    /// Update rebuilds this every frame from mEnemyList. When a tower exists, the array is sorted
    /// nearest first, so index 0 is the enemy closest to it on the x axis.
    /// </summary>
    public GameObject[] mEnemyArray;

    public GameObject mFirstEnemy;//最前边的僵尸
    public GameObject mFirstLandEnemy;//最前边的地面僵尸
    public GameObject mFirstFlyEnemy;//最前边的飞行僵尸
    public GameObject mTargetEnemy2;//最后两个僵尸
    public GameObject mTargetEnemy3;//最后三个僵尸
    public GameObject mTargetEnemy4;//最后四个僵尸
    public LevelScript mLevelScript;
    public Camera mMainCamera;
    /// <summary>
    /// Set through SetUsingSkill. While it is true, OnClickBackground fires mSkillBtn's skill at
    /// the clicked point. LateUpdate reads mSkillBtn on its own to choose the aiming marker.
    /// </summary>
    public bool mIsUsingSkill = false;
    public GameObject mSkillBtn;
    /// <summary>
    /// Coins earned in this level. They are credited to the saved money by FadeWin or FadeLose.
    /// </summary>
    public int mEarnMoney = 0;
    public UILabel Label_Playing_Level;

    public void AddEarnMoney(int earnMoney)
    {
        mEarnMoney += earnMoney;
    }

    public void SetUsingSkill(bool isUsing, GameObject skillBtn)
    {
        mIsUsingSkill = isUsing;
        mSkillBtn = skillBtn;
    }

    /// <summary>
    /// Hero ID 1 is the tower. It is not spawned here: the existing first entry of mPlayerList gets
    /// its level and a skill button. The other IDs go through CreatePlayer. Level type 1 holds the
    /// hero level and type 4 + selected skill holds the skill level, so skill slot 0 reads type 4
    /// and slot 1 reads type 5. The tower must already be the first entry of mPlayerList, because
    /// GetTower returns null on an empty list.
    /// </summary>
    public void InitScene()
    {
        foreach (CHeroPlayInfo playInfo in GameDataCenter.mInstance.mHeroPlayInfo)
        {
            if (playInfo.mID == 1)
            {
                int heroLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(playInfo.mID, 1);
                GetTower().GetComponent<HeroLogic>().mHeroLevel = heroLevel;
                CHero hero = FormManager.GetHero(playInfo.mID, heroLevel);
                int skillID = hero.mSkillList[playInfo.mSelectSkill];
                int skillLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(playInfo.mID, 4 + playInfo.mSelectSkill);
                CreateSkillBtn(skillID, skillLevel, GetTower());
            }
            else
            {
                CreatePlayer(playInfo.mID, playInfo.mSelectSkill);
            }
        }

        // Syncs the pause panel's sound and music checkboxes with the current volumes before play
        // starts.
        InitPause();

        mLevelScript.RunLevelTable(GameDataCenter.mInstance.mLevelSelect);
        // The countdown coroutine, not this method, calls StartLevelTick, so spawning begins only
        // after the countdown.
        StartCoroutine(NextCount());
        UpdateUI();
    }

    /// <summary>
    /// Only hero IDs 2 to 4 are spawned; any other ID returns without creating anything.
    /// </summary>
    public void CreatePlayer(int heroID, int selectSkill)
    {
        if (heroID >= 2
           && heroID <= 4)
        {

        }
        else
        {
            return;
        }

        GameObject player = ResourcesManager.CreateObject("Object_Hero_" + heroID);
        player.transform.parent = Panel_Game;
        player.transform.localScale = Vector3.one;
        // The int overload of Random.Range excludes its upper bound, so x falls in -100..99. The
        // hero stands 30 units below the level's land height.
        player.transform.localPosition = new Vector3(UnityEngine.Random.Range(-100, 100), GameDataCenter.mInstance.mLevelLand - 30, 0);
        int heroLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(heroID, 1);
        player.GetComponent<HeroLogic>().mHeroID = heroID;
        player.GetComponent<HeroLogic>().mHeroLevel = heroLevel;
        // Registering the hero here makes it visible to GetPlayerList, KillHero, OverAll and
        // RelifeHero.
        mPlayerList.Add(player);

        CHero hero = FormManager.GetHero(heroID, heroLevel);
        int skillID = hero.mSkillList[selectSkill];
        int skillLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(heroID, 4 + selectSkill);
        CreateSkillBtn(skillID, skillLevel, player);
    }

    /// <summary>
    /// Spawns a hero like CreatePlayer but reuses the skill button made at the first spawn, matched
    /// by skill ID. The button row therefore keeps its slots, and mSkillCount does not grow. The
    /// button is then relinked to the new hero and re-enabled.
    /// </summary>
    public GameObject CreateRelifePlayer(int heroID, int selectSkill)
    {
        if (heroID >= 2
           && heroID <= 4)
        {

        }
        else
        {
            return null;
        }

        GameObject player = ResourcesManager.CreateObject("Object_Hero_" + heroID);
        player.transform.parent = Panel_Game;
        player.transform.localScale = Vector3.one;
        player.transform.localPosition = new Vector3(UnityEngine.Random.Range(-100, 100), GameDataCenter.mInstance.mLevelLand - 30, 0);
        int heroLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(heroID, 1);
        player.GetComponent<HeroLogic>().mHeroID = heroID;
        player.GetComponent<HeroLogic>().mHeroLevel = heroLevel;
        mPlayerList.Add(player);

        CHero hero = FormManager.GetHero(heroID, heroLevel);
        int skillID = hero.mSkillList[selectSkill];
        int skillLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(heroID, 4 + selectSkill);

        GameObject skillBtn = Hero_Skill_List.Find(btn => btn.GetComponent<GUISkillButton>().mSkillID == skillID);
        skillBtn.GetComponent<GUISkillButton>().mHero = player;
        player.GetComponent<HeroLogic>().mSkillBtn = skillBtn;
        player.GetComponent<HeroLogic>().mSkillBtn.SendMessage("EnableSelf");
        return player;
    }

    /// <summary>
    /// Counts the buttons created so far and sets each one's slot. x = -180 + count * 120 gives
    /// -180, -60, 60, 180 for the first four buttons.
    /// </summary>
    private int mSkillCount = 0;
    public Transform Panel_Skill_Btns;

    /// <summary>
    /// Links the button and the hero both ways: the button's mHero points to the owner, and the
    /// owner's HeroLogic.mSkillBtn points back to the button. The button is also appended to
    /// Hero_Skill_List in creation order.
    /// </summary>
    public void CreateSkillBtn(int skillID, int skillLevel, GameObject onwer)
    {
        GameObject skillBtn = ResourcesManager.CreateObject("IBtn_Skill");
        skillBtn.transform.parent = Panel_Skill_Btns;
        skillBtn.transform.localScale = Vector3.one;
        skillBtn.transform.localPosition = new Vector3(-180 + mSkillCount * 120, 70, 0);
        skillBtn.name = "IBtn_Skill_" + skillID;
        skillBtn.GetComponent<GUISkillButton>().mSkillID = skillID;
        skillBtn.GetComponent<GUISkillButton>().mSkillLevel = skillLevel;
        skillBtn.GetComponent<GUISkillButton>().mHero = onwer;
        skillBtn.GetComponent<GUISkillButton>().SetIcon();
        mSkillCount++;
        Hero_Skill_List.Add(skillBtn);
        onwer.GetComponent<HeroLogic>().mSkillBtn = skillBtn;
    }

    /// <summary>
    /// The tower is simply whatever is first in mPlayerList. If KillHero removes that entry, the
    /// next hero in the list becomes the reference point for distance sorting.
    /// </summary>
    public GameObject GetTower()
    {
        if (mPlayerList.Count == 0)
        {
            return null;
        }
        return mPlayerList[0];
    }

    /// <summary>
    /// Relies on the sorting in Update: the first matching entries are the nearest. Move type 2 is
    /// the one CreateEnemy places at sky height, and move type 1 is ground. A category with no
    /// match stays null. Entries for destroyed objects compare equal to null in Unity and are
    /// skipped.
    /// </summary>
    private void FindFirstEnemy()
    {
        mFirstEnemy = null;
        mFirstFlyEnemy = null;
        mFirstLandEnemy = null;
        foreach (GameObject EnemyInstance in mEnemyArray)
        {
            if (EnemyInstance == null)
                continue;
            if (mFirstEnemy == null)
                mFirstEnemy = EnemyInstance;
            if (mFirstFlyEnemy == null)
            {
                if (EnemyInstance.GetComponent<EnemyLogic>().mEnemyData.mMoveType == 2)
                {
                    mFirstFlyEnemy = EnemyInstance;
                }
            }
            if (mFirstLandEnemy == null)
            {
                if (EnemyInstance.GetComponent<EnemyLogic>().mEnemyData.mMoveType == 1)
                {
                    mFirstLandEnemy = EnemyInstance;
                }
            }
        }
    }

    /// <summary>
    /// Writes each argument's runtime type and text to the Unity console, one line per argument.
    /// </summary>
    private void Log(params object[] args)
    {
        foreach (object obj in args)
        {
            Debug.Log(obj.GetType() + " " + obj.ToString());
        }
    }

    void Start()
    {
    }

    public UILabel Label_Count;
    public UISprite Sprite_Count;
    public UISprite Sprite_ShiFaQuan;

    /// <summary>
    /// Shows a 3, 2, 1, go countdown. Each step sets the sprite fully visible and tweens it to
    /// alpha 0 over 1 second. WaitForSeconds runs on scaled time, so pausing also stops the
    /// countdown. The level tick starts at the "go" step, about 4 seconds after the coroutine
    /// begins.
    /// </summary>
    IEnumerator NextCount()
    {
        Sprite_Count.alpha = 0;
        yield return new WaitForSeconds(1);
        Sprite_Count.alpha = 1;
        Sprite_Count.spriteName = "h3";
        TweenAlpha.Begin(Sprite_Count.gameObject, 1, 0);
        yield return new WaitForSeconds(1);
        Sprite_Count.alpha = 1;
        Sprite_Count.spriteName = "h2";
        TweenAlpha.Begin(Sprite_Count.gameObject, 1, 0);
        yield return new WaitForSeconds(1);
        Sprite_Count.alpha = 1;
        Sprite_Count.spriteName = "h1";
        TweenAlpha.Begin(Sprite_Count.gameObject, 1, 0);
        yield return new WaitForSeconds(1);
        Sprite_Count.alpha = 1;
        Sprite_Count.spriteName = "hgo";
        TweenAlpha.Begin(Sprite_Count.gameObject, 1, 0);
        mLevelScript.StartLevelTick();
        yield return new WaitForSeconds(1);

        Sprite_Count.alpha = 0;
    }

    private void PlayBackgroundMusic()
    {
    }

    private bool mIsInit = false;

    /// <summary>
    /// The mIsInit flag makes InitScene run once. Because it is called from Update, scene setup
    /// happens on the first frame rather than in Start.
    /// </summary>
    private void Init()
    {
        if (!mIsInit)
        {
            mIsInit = true;
            InitScene();
        }
    }

    private bool mIsPause = false;

    /// <summary>
    /// Sorting comes before FindFirstEnemy because that method takes the first matches in array
    /// order as the nearest.
    /// </summary>
    void Update()
    {
        mEnemyArray = mEnemyList.ToArray();
        if (GetTower() != null)
        {
            // Compares each slot k with every later slot and swaps when the later one is closer,
            // which leaves the smallest distance at k. For distances [300, 100, 200], k = 0 gives
            // [100, 300, 200] and k = 1 gives [100, 200, 300]. Without a tower, the array keeps
            // list order.
            for (int k = 0; k < mEnemyArray.Length; k++)
            {
                for (int j = k; j < mEnemyArray.Length; j++)
                {
                    if (DistanceToTower(mEnemyArray[k]) > DistanceToTower(mEnemyArray[j]))
                    {
                        GameObject temp = mEnemyArray[k];
                        mEnemyArray[k] = mEnemyArray[j];
                        mEnemyArray[j] = temp;
                    }
                }
            }
        }


        Init();
        FindFirstEnemy();

        Slider_TimeLine.sliderValue = LevelScript.mPercent;
        // Escape toggles pause, except after a win or loss or while the revive panel is open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (IsGameEnd() || IsGameOver())
            {
                return;
            }

            OnPause();
        }
    }

    /// <summary>
    /// 计算英雄离僵尸之前的距离
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public float DistanceToTower(GameObject obj)
    {
        GameObject tower = GetTower();
        if (tower && obj)
        {
            return Vector2.Distance(new Vector2(tower.transform.localPosition.x, 0), new Vector2(obj.transform.localPosition.x, 0));
        }
        return 999999;
    }

    private void OnClickBackground()
    {
        // Converts the mouse from screen to world space, then into this object's local space, the
        // same space the units' localPosition uses.
        Vector3 moursePos = mMainCamera.ScreenToWorldPoint(Input.mousePosition);
        Vector3 localPos = transform.InverseTransformPoint(moursePos);

        if (mIsUsingSkill)
        {
            mSkillBtn.GetComponent<GUISkillButton>().UseSkill(localPos);
            // Clearing the state right after firing means one click uses the skill once.
            SetUsingSkill(false, null);
        }
    }

    /// <summary>
    /// Marker type 1 is a wide strip at x = ±250 on the side of the click, 50 above land. Its
    /// negative x scale mirrors the sprite for the left side. Marker type 2 follows the click's x,
    /// 25 below land height.
    /// </summary>
    private void ShowQuan(int quanID, Vector3 quanPos)
    {
        Sprite_ShiFaQuan.spriteName = "ShiFa_" + quanID;
        Sprite_ShiFaQuan.alpha = 1;
        if (quanID == 1)
        {
            if (quanPos.x > 0)
            {
                Sprite_ShiFaQuan.transform.localPosition = new Vector3(250, GameDataCenter.mInstance.mLevelLand + 50, 0);
                Sprite_ShiFaQuan.transform.localScale = new Vector3(453, 85, 1);
            }
            else
            {
                Sprite_ShiFaQuan.transform.localPosition = new Vector3(-250, GameDataCenter.mInstance.mLevelLand + 50, 0);
                Sprite_ShiFaQuan.transform.localScale = new Vector3(-453, 85, 1);
            }
        }
        else if (quanID == 2)
        {
            Sprite_ShiFaQuan.transform.localPosition = new Vector3(quanPos.x, GameDataCenter.mInstance.mLevelLand - 25, 0);
        }
    }

    private void HideQuan()
    {
        Sprite_ShiFaQuan.alpha = 0;
    }

    /// <summary>
    /// While the left button is held and the ray hits the background collider, this shows the
    /// marker for the selected skill. Any other hit, no hit, or no button press hides it. A
    /// background hit with no selected button, or with a skill ID outside the listed ones, leaves
    /// the sprite as it was.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            RaycastHit hit;
            Ray ray;
            ray = mMainCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit, 10000))
            {
                if (hit.collider.gameObject == mBackground.gameObject)
                {
                    Vector3 moursePos = mMainCamera.ScreenToWorldPoint(Input.mousePosition);
                    Vector3 localPos = transform.InverseTransformPoint(moursePos);

                    if (mSkillBtn)
                    {
                        int skillID = mSkillBtn.GetComponent<GUISkillButton>().mSkillID;
                        // Skill 1 gets the side strip. Skills 3, 4, 5, 7 and 8 get the point
                        // marker at the cursor.
                        if (skillID == 1)
                        {
                            ShowQuan(1, localPos);
                        }
                        else if (skillID == 3
                            || skillID == 4 || skillID == 5
                            || skillID == 7 || skillID == 8)
                        {
                            ShowQuan(2, localPos);
                        }
                    }
                }
                else
                {
                    HideQuan();
                }
            }
            else
            {
                HideQuan();
            }
        }
        else
        {
            HideQuan();
        }

        // Number keys 1 to 8 each spawn a level 1 enemy of that ID on a random side.
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            CreateEnemy(0, 1, 1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            CreateEnemy(0, 2, 1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            CreateEnemy(0, 3, 1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha4))
        {
            CreateEnemy(0, 4, 1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha5))
        {
            CreateEnemy(0, 5, 1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha6))
        {
            CreateEnemy(0, 6, 1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha7))
        {
            CreateEnemy(0, 7, 1);
        }

        if (Input.GetKeyDown(KeyCode.Alpha8))
        {
            CreateEnemy(0, 8, 1);
        }
    }


    /// <summary>
    /// Toggles on the panel's own active state. Time.timeScale 0 also freezes WaitForSeconds
    /// coroutines and Invoke calls until resumed.
    /// </summary>
    private void OnPause()
    {
        if (Panel_Pause.activeSelf == false)
        {
            ShowPausePanel();
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
            Panel_Pause.SetActive(false);
        }
    }

    /// <summary>
    /// 测试代码
    /// </summary>
    public void DemoCreateZombie()
    {
        // The int overload of Random.Range excludes its upper bound, so enemy IDs fall in 1 to 7
        // and levels in 1 to 99.
        int enemyID = UnityEngine.Random.Range(1, 8);
        int enemyLevel = UnityEngine.Random.Range(1, 100);
        CreateEnemy(0, enemyID, enemyLevel);
    }

    /// <summary>
    /// 创建一个僵尸
    /// </summary>
    /// <param name="direction">方向 0 左右 1 左 2 右</param>
    /// <param name="enemyID"></param>
    public void CreateEnemy(int direction, int enemyID, int enemyLevel)
    {
        // No enemies spawn once the lose panel is showing.
        if (Panel_Lose.active)
        {
            return;
        }

        // The counter goes up before the data lookup, so enemy names stay unique even when a spawn
        // fails.
        mEnemyTickCount++;

        GameObject enemy = ResourcesManager.CreateObject("Object_Enemy");
        enemy.name = "Enemy_" + mEnemyTickCount;
        enemy.transform.parent = Panel_Game;
        CEnemy data = FormManager.GetEnemy(enemyID, enemyLevel);
        if (data == null)
        {
            // On unknown enemy data the object created above is destroyed again.
            Destroy(enemy);
            return;
        }

        // Spawns 1000 units beyond half the auto-scaled width, off the visible edge. For a width
        // of 960, x = 1480, so an enemy appears at -1480 or 1480.
        float x = AutoScale.mAutoWidth / 2 + 1000;
        float xReal = -x;

        // The int overload of Random.Range gives -5..-1, so ground enemies start 10 to 50 units
        // below land height in steps of 10.
        int xOffset = Random.Range(-5, 0);
        float y = GameDataCenter.mInstance.mLevelLand + xOffset * 10;

        // A direction value other than 0, 1 or 2 keeps the initial left side.
        if (direction == 0)
        {
            xReal = Random.value > 0.5f ? -x : x;
        }
        else if (direction == 1)
        {
            xReal = -x;
        }
        else if (direction == 2)
        {
            xReal = x;
        }

        // Move type 2 ignores the ground offset and uses the level's sky height.
        if (data.mMoveType == 2)
        {
            y = GameDataCenter.mInstance.mLevelSky;
        }

        enemy.transform.localPosition = new Vector3(xReal, y, 0);
        enemy.transform.localScale = new Vector3(1, 1);
        // Gives each enemy a back-reference to this manager.
        enemy.GetComponent<EnemyLogic>().mGameManager = GetComponent<GameManager>();
        enemy.GetComponent<EnemyLogic>().mEnemyData = data;
        mEnemyList.Add(enemy);
    }

    /// <summary>
    /// The win screen appears only after StartCheckWin and only from the kill that leaves the list
    /// empty. Removing an object that is not in the list just leaves the list unchanged.
    /// </summary>
    public void KillZombie(GameObject zombie)
    {
        mEnemyList.Remove(zombie);
        if (mCheckingWin)//所有僵尸都死亡且关卡也通过
        {
            if (mEnemyList.Count <= 0)
            {
                ShowWin();
            }
        }
    }

    public void KillHero(GameObject hero)
    {
        mPlayerList.Remove(hero);
    }

    public int mEnemyTickCount = 0;

    /// <summary>
    /// 统一方向
    /// </summary>
    /// <param name="target"></param>
    public void SetZombieAimTarget(GameObject target)
    {
        // Sends SetAimTarget to every living enemy, so all of them aim at the same target.
        foreach (GameObject obj in mEnemyList)
        {
            obj.SendMessage("SetAimTarget", target);
        }
    }

    public TextureBackground mBackground;
    public TextureBackground mForeground;
    public UITexture mBackgroundFar;

    /// <summary>
    /// 范围内的僵尸
    /// </summary>
    /// <param name="x"></param>
    /// <param name="range"></param>
    /// <returns></returns>
    public GameObject[] GetEnemyList(float x, float range)
    {
        List<GameObject> retList = new List<GameObject>();
        foreach (GameObject obj in mEnemyList)
        {
            float distance = Mathf.Abs(x - obj.transform.localPosition.x);
            if (distance < range)
            {
                retList.Add(obj);
            }
        }

        return retList.ToArray();
    }

    /// <summary>
    /// Same x-only, strict-bound filter as GetEnemyList, applied to heroes.
    /// </summary>
    public GameObject[] GetPlayerList(float x, float range)
    {
        List<GameObject> retList = new List<GameObject>();
        foreach (GameObject obj in mPlayerList)
        { 
            float distance = Mathf.Abs(x - obj.transform.localPosition.x);
            if (distance < range)
            {
                retList.Add(obj);
            }
        }

        return retList.ToArray();
    }

    /// <summary>
    /// 创建一个飘字
    /// </summary>
    /// <param name="text"></param>
    public void CreatePopText(GameObject obj, string text, Color color)
    {
        GameObject label = ResourcesManager.CreateObject("Label_Pop");
        label.transform.parent = Panel_Game;
        label.transform.localScale = new Vector3(30, 30, 1);
        label.transform.localPosition = obj.transform.localPosition + new Vector3(0, 100, -20);
        label.GetComponent<UILabel>().text = text;
        label.GetComponent<UILabel>().color = color;
        TweenAlpha.Begin(label, 1.0f, 0.8f);
        TweenPosition.Begin(label, 1.0f, label.transform.localPosition + new Vector3(0, 100, 0));
        Destroy(label, 1.0f);
    }

    /// <summary>
    /// Time.timeScale is global and outlives scene loads, so it is reset to 1 before saving and
    /// returning to the map.
    /// </summary>
    private void OnBack()
    {
        Time.timeScale = 1.0f;
        GameDataCenter.mInstance.Save();
        GlobalModule.Instance.LoadSceneN("GameMap");
    }


    public GameObject Panel_Pause;
    public UILabel Label_Coin;


    /// <summary>
    /// IDs 2, 4 and 6 are mapped to 1, 3 and 5, so each pair shares one background texture. The
    /// mapped ID is what PlayMusic receives. A missing texture leaves the current background in
    /// place.
    /// </summary>
    public void SetBackground(string backID, int backOffset)
    {
        if (backID == "2")
        {
            backID = "1";
        }

        if (backID == "4")
        {
            backID = "3";
        }

        if (backID == "6")
        {
            backID = "5";
        }

        Debug.Log("...................set:" + backID);

        object obj = Resources.Load("Background/Background_" + backID);

        if (obj != null)
        {
            mBackground.SetTexture(obj as Texture, backOffset);
        }

        StartCoroutine(PlayMusic(backID));
    }

    /// <summary>
    /// Restarts the level's track every 40 seconds for as long as the coroutine lives. After a win
    /// or loss, each pass first waits an extra 40 seconds, so a restart comes at most every 80
    /// seconds. IDs outside 1 to 8 play nothing but keep looping.
    /// </summary>
    IEnumerator PlayMusic(string backID)
    {
        while (true)
        {
            if (IsGameEnd())
            {
                yield return new WaitForSeconds(40f);
            }

            if (backID == "1" || backID == "2")
            {
                OOAudioPlayer.Instance.PlayMusic("Game/DFX-Level1");
            }
            else if (backID == "3" || backID == "4")
            {
                Debug.Log("BG :--------- ");
                OOAudioPlayer.Instance.PlayMusic("Game/DFX-Level2");
            }
            else if (backID == "5" || backID == "6")
            {
                OOAudioPlayer.Instance.PlayMusic("Game/DFX-Level3");
            }
            else if (backID == "7")
            {
                OOAudioPlayer.Instance.PlayMusic("Game/DFX-Level4");
            }
            else if (backID == "8")
            {
                OOAudioPlayer.Instance.PlayMusic("Game/DFX-Level4");
            }

            yield return new WaitForSeconds(40f);

        }
    }

    /// <summary>
    /// A missing foreground resource leaves the current foreground in place.
    /// </summary>
    public void SetForeground(string backID, int backOffset)
    {
        object obj = Resources.Load("Background/Foreground_" + backID);

        if (obj != null)
        {
            mForeground.SetForeTexture(obj as Texture, backOffset);
        }
    }

    /// <summary>
    /// A missing far-background resource keeps the texture already on mBackgroundFar.
    /// </summary>
    public void SetBackgroundFar(string backID)
    {
        object obj = Resources.Load("Background/Background_Far_" + backID);

        if (obj != null)
        {
            mBackgroundFar.mainTexture = obj as Texture;
        }
    }

    /// <summary>
    /// Shows an ad, then activates the pause panel together with all of its children.
    /// </summary>
    public void ShowPausePanel()
    {
        PlatformManager.ShowAd();
        Panel_Pause.SetActiveRecursively(true);
    }

    public void HidePausePanel()
    {
        Panel_Pause.SetActiveRecursively(false);
    }

    /// <summary>
    /// 继续游戏
    /// </summary>
    public void OnResumeGame()
    {
        HidePausePanel();
        Time.timeScale = 1f;
    }


    /// <summary>
    /// Shakes the camera's scale by 0.05 on x and y for 0.3 seconds.
    /// </summary>
    public void ShakeCamera()
    {
        iTween.ShakeScale(mMainCamera.gameObject, new Vector3(0.05f, 0.05f, 0), 0.30f);
    }

    public UITexture Texture_Mask;

    /// <summary>
    /// Refreshes the coin counter and the level label from the current data.
    /// </summary>
    public void UpdateUI()
    {
        Label_Coin.text = mEarnMoney.ToString();
        Label_Playing_Level.text = GameDataCenter.mInstance.mLevelSelect;
    }

    /// <summary>
    /// Use this rather than AddEarnMoney when the on-screen coin count must follow, since
    /// AddEarnMoney does not touch the label.
    /// </summary>
    public void AddCoin(int coin)
    {
        AddEarnMoney(coin);
        UpdateUI();
    }

    //************
    //本关游戏是否成功
    //************
    private bool mCheckingWin = false;

    public UILabel Label_Win_Earn_Money;

    public GameObject Panel_Win;


    /// <summary>
    /// After this call, the next KillZombie that empties mEnemyList shows the win screen. If the
    /// list is already empty now, nothing happens until another enemy is spawned and killed.
    /// </summary>
    public void StartCheckWin()
    {
        mCheckingWin = true;
    }

    /// <summary>
    /// Darkens the screen, stops every unit and plays the victory sound. It then activates the win
    /// panel at alpha 0, so it stays invisible until FadeWin runs 1.5 seconds later on scaled time.
    /// </summary>
    public void ShowWin()
    {
        UMengManager.WinLevel();

        FadeMask();
        OverAll();
        OOAudioPlayer.Instance.StopMusic();
        OOAudioPlayer.Instance.PlaySound("UI/All/Sound_Game_Victory");
        Panel_Win.SetActiveRecursively(true);
        SetPanelAlpha(Panel_Win, 0);
        Invoke("FadeWin", 1.5f);
    }

    /// <summary>
    /// Half the time an ad is shown first. The panel moves to z = -2000 in front and fades in, and
    /// the level's earnings are saved. When the played level equals the furthest unlocked level,
    /// the level award is also paid and the next level unlocked, capped at 50. For example, 120
    /// earned plus an award of 300 makes the label count to 420.
    /// </summary>
    public void FadeWin()
    {
        if (Random.value > 0.5f)
        {
            PlatformManager.ShowAd();
        }

        Panel_Win.transform.localPosition = new Vector3(0f, 0f, -2000f);
        FadePanel(Panel_Win);
        GameDataCenter.mInstance.AddMoney(mEarnMoney);
        int earnMoney = mEarnMoney;
        if (GameDataCenter.mInstance.GetCurrentLevel() == GameDataCenter.mInstance.mData.mCurrentLevel)
        {
            GameDataCenter.mInstance.AddMoney(FormManager.GetLevelAward(GameDataCenter.mInstance.GetCurrentLevel()));
             earnMoney += FormManager.GetLevelAward(GameDataCenter.mInstance.GetCurrentLevel());
            if (GameDataCenter.mInstance.mData.mCurrentLevel < 50)
            {
                GameDataCenter.mInstance.mData.mCurrentLevel++;
            }
        }

        StartCount(Label_Win_Earn_Money, earnMoney, 1.5f);
        GameDataCenter.mInstance.Save();

        CreateCaiDai();
    }

    /// <summary>
    /// Spawns this effect as a child of the win panel, 200 up and 330 toward the camera.
    /// </summary>
    public void CreateCaiDai()
    {
        GameObject obj = ResourcesManager.CreateObject("caidai");
        obj.transform.parent = Panel_Win.transform;
        obj.transform.localPosition = new Vector3(0,200,-330);
        obj.transform.localScale = new Vector3(1,1,1);
    }

    /// <summary>
    /// Hands the label to GUILabelCount, which counts it up from 0 to countTarget.
    /// </summary>
    public void StartCount(UILabel label, int countTarget, float delay)
    {
        GUILabelCount.StartCount(label.gameObject, 0, countTarget,1.0f, 0.5f);
    }

    /// <summary>
    /// Walks the subtree depth first, children before parents, and sets the alpha of every UIWidget
    /// it finds.
    /// </summary>
    public void SetPanelAlpha(GameObject obj, float alpha)
    {
        foreach (Transform t in obj.transform)
        {
            SetPanelAlpha(t.gameObject, alpha);
        }

        UIWidget widget = obj.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = alpha;
        }
    }

    /// <summary>
    /// Starts a 1-second alpha tween on every UIWidget in the subtree. It undoes a previous
    /// SetPanelAlpha(obj, 0).
    /// </summary>
    public void FadePanel(GameObject obj)
    {
        foreach (Transform t in obj.transform)
        {
            FadePanel(t.gameObject);
        }

        if (obj.GetComponent<UIWidget>())
        {
            TweenAlpha.Begin(obj, 1, 1.5f);
        }
    }

    /// <summary>
    /// Activates the mask and tweens its alpha to 0.8 over 1 second.
    /// </summary>
    public void FadeMask()
    {
        Debug.Log("fade........");
        Texture_Mask.gameObject.SetActive(true);
        TweenAlpha.Begin(Texture_Mask.gameObject, 1f, 0.8f);
    }

    /// <summary>
    /// Zeroing the alpha before deactivating means the next FadeMask starts from transparent.
    /// </summary>
    public void HideMask()
    {
        Texture_Mask.alpha = 0f;
        Texture_Mask.gameObject.SetActive(false);
    }

    /// <summary>
    /// 复活
    /// </summary>
    public GameObject Panel_Relife;

    /// <summary>
    /// The active-panel check makes repeated calls harmless. The panel starts at alpha 0 and fades
    /// in. The game pauses only 1 second later, so the fade can play before time stops.
    /// </summary>
    public void ShowRelife()
    {
        if (Panel_Relife.activeSelf)
        {
            return;
        }
        FadeMask();
        SetPanelAlpha(Panel_Relife, 0f);
        Panel_Relife.SetActive(true);
        FadePanel(Panel_Relife);
        Invoke("RelifePauseGame", 1f);
    }

    public void RelifePauseGame()
    {
        Time.timeScale = 0f;
    }

    /// <summary>
    /// 确定购买复活
    /// </summary>
    public void OnSureRelifeMoney()
    {
        //购买后会回调 MoneyRelifeSuccess
        PlatformManager.BuyMoney(201);
    }

    /// <summary>
    /// Reached after a successful revive purchase. It continues into ReLifeGame.
    /// </summary>
    public void MoneyRelifeSuccess()
    {
        ReLifeGame();
    }

    /// <summary>
    /// Cancels the pending pause in case revive happens within the first second, then kills every
    /// enemy and brings the heroes back. The tower is revived in place, and the first button in
    /// Hero_Skill_List is taken to be its button. Other heroes still in mPlayerList are revived;
    /// any that were removed are respawned with their old button. Normal time is restored last.
    /// </summary>
    public void ReLifeGame()
    {
        CancelInvoke("RelifePauseGame");
        HideMask();
        Panel_Relife.SetActive(false);
        SuperKillAllZombie();

        foreach (CHeroPlayInfo playInfo in GameDataCenter.mInstance.mHeroPlayInfo)
        {
            if (playInfo.mID == 1)
            {
                this.Hero_Skill_List[0].SendMessage("EnableSelf", SendMessageOptions.DontRequireReceiver);
                GetTower().SendMessage("Relife");
            }
            else
            {
                if (!RelifeHero(playInfo.mID))
                {
                    CreateRelifePlayer(playInfo.mID, playInfo.mSelectSkill);
                }
            }
        }

        Time.timeScale = 1f;
    }

    /// <summary>
    /// Sends Relife to every hero with a matching ID. It returns true if at least one was found,
    /// which tells ReLifeGame whether a respawn is needed.
    /// </summary>
    bool RelifeHero(int playerID)
    {
        bool result = false;

        foreach (GameObject obj in mPlayerList)
        {
            if (obj.GetComponent<HeroLogic>().mHeroID == playerID)
            {
                result = true;
                obj.SendMessage("Relife");
            }
        }

        return result;
    }

    /// <summary>
    /// Declining the revive cancels the pending pause, restores time and goes straight to the lose
    /// screen.
    /// </summary>
    public void OnCloseRelife()
    {
        CancelInvoke("RelifePauseGame");
        Time.timeScale = 1f;
        Panel_Relife.SetActive(false);
        ShowLose();
    }

    /// <summary>
    /// Works on a copy of the list, so the loop is unaffected if an enemy's Attack handler removes
    /// it from mEnemyList.
    /// </summary>
    public void SuperKillAllZombie()
    {
        GameObject[] enemies = mEnemyList.ToArray();
        foreach (GameObject obj in enemies)
        {
            obj.SendMessage("Attack", 9999);
        }
    }

    public void RelifeAllHero()
    { 
    }

    /// <summary>
    /// 输掉游戏
    /// </summary>
    public GameObject Panel_Lose;
    public UILabel Label_Lose_Earn_Money;

    /// <summary>
    /// Same sequence as ShowWin with the fail sound. The panel is also moved to z = -2000 right
    /// away rather than only in FadeLose.
    /// </summary>
    public void ShowLose()
    {
        UMengManager.LoseLevel();

        FadeMask();
        OverAll();
        OOAudioPlayer.Instance.StopMusic();
        OOAudioPlayer.Instance.PlaySound("UI/All/Sound_Game_Fail");
        Panel_Lose.SetActiveRecursively(true);
        SetPanelAlpha(Panel_Lose, 0);
        Invoke("FadeLose", 1.5f);
        Panel_Lose.transform.localPosition = new Vector3(0f, 0f, -2000f);
    }

    /// <summary>
    /// Earnings are still credited and saved on a loss, but no level award is paid and no level is
    /// unlocked.
    /// </summary>
    public void FadeLose()
    {
        PlatformManager.ShowAd();
        Panel_Lose.transform.localPosition = new Vector3(0f, 0f, -2000f);
        FadePanel(Panel_Lose);
        GameDataCenter.mInstance.AddMoney(mEarnMoney);
        GameDataCenter.mInstance.Save();
        StartCount(Label_Lose_Earn_Money, mEarnMoney, 1.5f);
    }

    /// <summary>
    /// Loads the selection scene only when GoNextLevel reports success; otherwise the win screen
    /// stays.
    /// </summary>
    public void OnNextLevel()
    {
        if (GameDataCenter.mInstance.GoNextLevel())
        {
            GlobalModule.Instance.LoadSceneN("Choose");
        }
    }

    /// <summary>
    /// Restores normal time before reloading, because timeScale persists across scenes.
    /// </summary>
    public void OnRePlay()
    {
        Time.timeScale = 1f;
        GlobalModule.Instance.LoadSceneN("Choose");
    }

    /// <summary>
    /// 当游戏胜利了或者失败了 讲英雄和僵尸的动作停掉
    /// </summary>
    public void OverAll()
    {
        foreach (GameObject obj in mPlayerList)
        {
            obj.SendMessage("PlayOver");
        }

        foreach (GameObject obj in mEnemyList)
        {
            obj.SendMessage("PlayOver");
        }
    }

    /// <summary>
    /// Counts the revive panel as game over, so Escape cannot pause while a revive decision is
    /// pending.
    /// </summary>
    public bool IsGameOver()
    {
        if (Panel_Lose.activeSelf || Panel_Relife.activeSelf)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Counts only the win and lose panels. PlayMusic uses this, and Update combines it with
    /// IsGameOver.
    /// </summary>
    public bool IsGameEnd()
    {
        if (Panel_Lose.activeSelf || Panel_Win.active)
        {
            return true;
        }

        return false;
    }

    //************
    //暂停游戏
    //************

    public UICheckbox Sound_Open;
    public UICheckbox Sound_Close;
    public UICheckbox Music_Open;
    public UICheckbox Music_Close;

    /// <summary>
    /// Any volume at or below 0 counts as off, and each Open/Close pair is set to opposite states.
    /// </summary>
    private void InitPause()
    {
        if (OOAudioPlayer.Instance.SoundVolume <= 0)
        {
            Sound_Close.isChecked = true;
            Sound_Open.isChecked = false;
        }
        else
        {
            Sound_Close.isChecked = false;
            Sound_Open.isChecked = true;
        }

        if (OOAudioPlayer.Instance.MusicVolume <= 0)
        {
            Music_Close.isChecked = true;
            Music_Open.isChecked = false;
        }
        else
        {
            Music_Close.isChecked = false;
            Music_Open.isChecked = true;
        }
    }

    /// <summary>
    /// Reads only the Close checkbox. Sound volume is set to exactly 0 or 1, so any volume in
    /// between is replaced.
    /// </summary>
    public void ActiveSound()
    {
        if (Sound_Close.isChecked == true)
        {
            OOAudioPlayer.Instance.SoundVolume = 0;
        }
        else
        {
            OOAudioPlayer.Instance.SoundVolume = 1;
        }
    }

    /// <summary>
    /// Same as ActiveSound, for music volume.
    /// </summary>
    public void ActiveMusic()
    {
        if (Music_Close.isChecked == true)
        {
            OOAudioPlayer.Instance.MusicVolume = 0;
        }
        else
        {
            OOAudioPlayer.Instance.MusicVolume = 1;
        }
    }

    public List<GameObject> mEnemyList = new List<GameObject>(); //存放当前的敌对单位
    public List<GameObject> mPlayerList = new List<GameObject>(); //存放当前的英雄单位
    /// <summary>
    /// Skill buttons in creation order. ReLifeGame takes index 0 to be the tower's button, which
    /// holds when the tower's play info is processed first in InitScene.
    /// </summary>
    public List<GameObject> Hero_Skill_List = new List<GameObject>();
}
