/*
 * Moves a player arrow along a fixed angle, damaging each enemy it passes close to. Start caches
 * the GameManager and creates the hit record, and Init then sets the texture and angle on the
 * first Update. Each frame scans mGameManager.mEnemyArray, so a target can be hit without being
 * mTarget. Type 0 stops at its first hit, while type 1 pierces and can poison. The arrow is
 * removed once it leaves the horizontal play area.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArrowLogic : OOGameObject {
    /// <summary>
    /// Hash codes of enemies already hit, so the same enemy takes damage only once per arrow.
    /// </summary>
    Dictionary<int, bool> mHurtList;
    /// <summary>
    /// Speed handed to MoveTowardAngle each frame.
    /// </summary>
    private int mMoveSpeed = 500;
    GameManager mGameManager;

    public int mType;           // 0 普通 1 弓箭箭雨
    public int mHurtTimes;      // 命中次数
    public int mAttack;         // 伤害
    public bool mHasPoison;     // 是否残留毒
    UITexture Child_Texture;    // 图片渲染

    public GameObject mTarget;  // 攻击目标
    /// <summary>
    /// Travel angle fixed in Init and kept for the arrow's whole flight.
    /// </summary>
    float mTargetAngle;         // 攻击角度

    public Texture mSecialArrow;
    public Texture mNormalArrow;

    bool mIsInit = false;
    bool mFirstAttack = false;  // 第一次发射的时候 只攻击第一个

    // Use this for initialization
    void Start () {
        mGameManager = GameManager.mInstance;
        mHurtList = new Dictionary<int, bool>();
	}

    /// <summary>
    /// Start has already run by the time this is called from Update, so Child_Texture is the only
    /// lookup left to do here.
    /// </summary>
    private void Init()
    {
        if (mIsInit == false)
        {
            mIsInit = true;
            Child_Texture = transform.Find("Texture").GetComponent<UITexture>();

            if (mType == 1)
            {
                Child_Texture.mainTexture = mSecialArrow;
                // The texture's pixel size becomes the scale, and the negative x mirrors the art.
                // For example, a 64x16 image gives a scale of (-64, 16, 1).
                Child_Texture.transform.localScale = new Vector3(-mSecialArrow.width, mSecialArrow.height, 1);
            }
            else
            {
                Child_Texture.mainTexture = mNormalArrow;
                Child_Texture.transform.localScale = new Vector3(-mNormalArrow.width, mNormalArrow.height, 1);
            }
            if (mTarget)
            {
                // The angle is read from the target's position once, so the arrow does not home in
                // if the target moves.
                mTargetAngle = GetAngleXY(mTarget.transform.localPosition + new Vector3(0f, 0f, 0f));

                // Enemies with move type 1 get a flat shot, 180 when the arrow is to the right of
                // the target and 0 otherwise. This replaces the aimed angle.
                if (mTarget.GetComponent<EnemyLogic>().mEnemyData.mMoveType == 1)
                {
                    mTargetAngle = this.transform.localPosition.x > mTarget.transform.localPosition.x ? 180 : 0;
                }
            }
            // The texture is rotated to match the flight direction, plus 180. With no target the
            // angle stays 0, so the rotation is 180.
            Child_Texture.transform.localEulerAngles = new Vector3(0, 0, mTargetAngle + 180);
        }
    }

    void AttackOther(GameObject other)
    {
        // Destroy takes effect only at the end of the frame, so the Update loop can still reach
        // other enemies in range. The flag stops a normal arrow from damaging more than one.
        if (mType == 0 && mFirstAttack == false)
        {
            mFirstAttack = true;
            other.SendMessage("Attack", mAttack);
            Destroy(this.gameObject);
        }
        else if (mType == 1)
        {
            other.SendMessage("Attack", mAttack);
            if (mHasPoison)
            {
                other.SendMessage("PoisonAttack");
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        Init();

        for (int i = 0; i < mGameManager.mEnemyArray.Length; i++ )
        {
            GameObject enemy = mGameManager.mEnemyArray[i];
            if (enemy)
            {
                EnemyLogic enemyLogic = enemy.GetComponent<EnemyLogic>();
                // The hit box is under 20 units on x and under 150 on y. Dead enemies are skipped
                // and are not recorded, which leaves them hittable if their state changes.
                if ((GetDistanceABSX(enemy) < 20
                    && GetDistanceABSY(enemy) < 150  )
                    && !mHurtList.ContainsKey(enemy.GetHashCode())
                    && enemyLogic.mState != EEnemyState.Die)
                {
                    // The enemy is recorded before AttackOther, so a type 0 arrow that ignores a
                    // later enemy still marks it as hit.
                    mHurtList[enemy.GetHashCode()] = true;
                    AttackOther(enemy);
                }
            }
        }

        MoveTowardAngle(mTargetAngle, mMoveSpeed);

        // Past 900 units from the origin on x, in either direction, the arrow is treated as off
        // screen.
        if (Mathf.Abs(this.transform.localPosition.x) > 900) 
        {
            Destroy(this.gameObject);
        }
    }
}
