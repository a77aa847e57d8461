/*
 * Drives a bullet that is tweened sideways and damages enemies it sweeps past. Start creates the
 * hit record and caches the GameManager, and the first Update schedules a linear move of 600 units
 * over one second plus a return tween. Destruction is scheduled at the one-second mark. Only type
 * 1 has movement and hit logic.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletLogic : OOGameObject {

    public GameManager mGameManager;
    /// <summary>
    /// Hash codes of enemies already damaged, so each takes at most one hit from this bullet.
    /// </summary>
    Dictionary<int, bool> mHurtList;
    public ParticleSystem mParticleSystem;
    public int mAttack = 11;
    public int mDirection = 2;  // 1=Left，2=Right
    int mType = 1;              // 类型 1 直线 2 射击 3 直线+掉落
    private bool mIsInit = false;

    private void Start()
    {
        mHurtList = new Dictionary<int, bool>();
        mGameManager = GameManager.mInstance;
    }

    /// <summary>
    /// Passes the value straight to the particle system's startRotation.
    /// </summary>
    public void SetStartRotation(float direction)
    {
        mParticleSystem.startRotation = direction;
    }

    private void Init()
    {
        if (mIsInit == false)
        {
            mIsInit = true;
            if (mType == 1)
            {
                // Direction 1 heads left and any other value heads right. For example, a bullet at
                // x 100 going left targets x -500.
                float endX = (mDirection == 1) ? -600 : 600;
                iTween.MoveTo(this.gameObject, iTween.Hash("position", this.transform.localPosition + new Vector3(endX, 0, 0), "time", 1f, "islocal", true, "easetype", "linear"));
                // Tweens back to the starting position. Because of the one-second delay it begins
                // only after the outward tween ends.
                iTween.MoveTo(this.gameObject, iTween.Hash("position", this.transform.localPosition, "time", 1f, "islocal", true, "delay", 1f, "easetype", "linear"));
                Invoke("ClearHurtList", 1f);
            }
        }
    }

    /// <summary>
    /// Invoked one second after Init. It destroys the bullet.
    /// </summary>
    void ClearHurtList()
    {
        Destroy(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        Init();

        if (mType == 1)
        {      

            for (int i = 0; i < mGameManager.mEnemyArray.Length; i++)
            {
                var enemyObj = mGameManager.mEnemyArray[i];
                if (!enemyObj)
                {
                    continue;
                }
                GameObject enemy = mGameManager.mEnemyArray[i];
                // The sweep zone is under 50 units on x and under 250 on y, wider than the arrows'
                // zone.
                if ((GetDistanceABSX(enemy) < 50
                   && GetDistanceABSY(enemy) < 250)
                    && !mHurtList.ContainsKey(enemy.GetHashCode()))
                {
                    mHurtList[enemy.GetHashCode()] = true;
                    enemy.SendMessage("Attack", mAttack);
                }
            }
        }

        
    }

    void LateUpdate()
    {
        
    }
}
