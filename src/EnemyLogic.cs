/*
 * Runs one enemy as a per-frame state machine. Update runs Init once, advances the attack
 * cooldown, dispatches on mState, then counts down the slow and poison timers and recomputes the
 * slow flags. UpdateTarget picks what to walk toward and hit. An attack starts in PlayAttack,
 * lands in ClipAttackEnd according to mEnemyData.mAttackType, and ends when StatePlayingAttacking
 * sees the clip stop. Damage arrives through Attack, which on zero HP pays the reward through
 * EventDie and switches to Die. Status handlers set tick timers that StateStuning and Update count
 * down.
 */
using System;
using UnityEngine;
using EasyMotion2D;

public class EnemyLogic : OOAttackObject
{
    /// <summary>
    /// Init changes this object in place, adding the level bonuses to HP and attack and trimming
    /// the attack range, so later reads see the adjusted values.
    /// </summary>
    public CEnemy mEnemyData;
    /// <summary>
    /// Update's switch has no case for Over, so once PlayOver sets it the enemy stops acting.
    /// </summary>
    public EEnemyState mState;

    /// <summary>
    /// Counts up in Update until it reaches mAttackRate, and StateAttacking only attacks at that
    /// point.
    /// </summary>
    float mAttackTick;
    float mStunTick; //眩晕时间
    float mFreezeTick; //冰冻时间
    int mFileTick;
    /// <summary>
    /// While either this or mSlowTick is above zero, Update sets both slow flags.
    /// </summary>
    float mPoisonTick;
    float mSlowTick;

    GameObject mTarget;
    /// <summary>
    /// Once set, UpdateTarget returns it directly and skips the tower and player search.
    /// </summary>
    GameObject mAimTarget;


    public GameManager mGameManager;
	public Transform Child_Animation;
    UILabel Child_LabelHP;
    UILabel Child_LabelInfo;
    SpriteAnimation mAnimation;
    SpriteRenderer mRenderer;
    public EnemyAnimationControl mAnimationCtr;
    public bool mIsSlowMove;
    public bool mIsSlowAttack;
    public float mStart_x;
    public float mStart_y;
    public SpriteRenderer mStunSprite;
    bool mIsini;
    AudioSource mScreamSource;
    /// <summary>
    /// Compared with mScreamSource.clip so that a source now playing some other clip is not treated
    /// as a scream.
    /// </summary>
    AudioClip mScreamClip;
    public GameObject Prefab_Blood;

    /// <summary>
    /// Targets by horizontal distance. Example: tower at -300 and player 1 at -120 share a sign and
    /// 120 &lt; 300, so player 1 is chosen; a player at +50 is on the other side and ignored.
    /// </summary>
    void UpdateTarget()
    {
        if (mAimTarget != null)
        {
            mTarget = mAimTarget;
            return;
        }

        mTarget = mGameManager.GetTower();

        if (mTarget == null)
            return;

        float dis = GetDistanceX(mTarget);
        if (mGameManager.mPlayerList.Count > 1)
        {
            // Starts at 1, so mPlayerList[0] is never a candidate.
            for (int i = 1; i < mGameManager.mPlayerList.Count; i++)
            {
				 
                float dis_4 = GetDistanceX(mGameManager.mPlayerList[i]);
                if (Mathf.Sign(dis) == Mathf.Sign(dis_4))
                {
                    if (Mathf.Abs(dis) > Mathf.Abs(dis_4))
                    {
                        dis = dis_4;
                        mTarget = mGameManager.mPlayerList[i];
                    }
                }
            }
        }
    }

    void StateIdle()
    {
		 
        UpdateTarget();

        if (mTarget == null)
            return;

        mState = EEnemyState.MovingToTarget;

	
    }

    float GetMoveSpeed()
    {
        // Example: a move speed of 60 becomes 30 while slowed.
        return mIsSlowMove ? mEnemyData.mMoveSpeed / 2 : mEnemyData.mMoveSpeed;
    }

    void SlowSelfMove()
    {
        mIsSlowMove = true;
    }

    void SlowSelfAttack()
    {
        mIsSlowAttack = true;
    }

    /// <summary>
    /// Walks while outside mAttackRange and switches to Attacking once inside. UpdateTarget runs
    /// afterwards, so a new target takes effect next frame. The white color clears the stun or
    /// freeze tint every frame.
    /// </summary>
    void StateMovingToTarget()
    {

        if (mTarget != null)
        {			
            if (GetDistanceABSX(mTarget) > mEnemyData.mAttackRange)
            {
				
                MoveTowardX(mTarget, GetMoveSpeed());
                PlayMoving();
			}
            else
            {	
                mState = EEnemyState.Attacking;
            }

            FaceTarget();

        }
	

        UpdateTarget();
        
        SetColor(Color.white);
    }

    void StateAttacking()
    {
      
        if (mTarget != null) 
        {
            // The tick is not reset for type 1, because that attack ends in self-destruction.
            if (mAttackTick >= mEnemyData.mAttackRate)
            {
                PlayAttack();

                if(mEnemyData.mAttackType!=1)
                    mAttackTick = 0;
            }

            if (GetDistanceABSX(mTarget) > mEnemyData.mAttackRange)
            {
                mState = EEnemyState.Idle;
            }

            FaceTarget();

        }else
        {
            mState = EEnemyState.Idle;
        }

    }

    /// <summary>
    /// 使用AttackType,攻击另一个物体
    /// </summary>
    /// <param name="other"></param>
    void NormalAttackOther(GameObject other)
    {
        if (other == null)
        {
            return;
        }

        // Type 0 hits only the target. Type 1 hits every player within mHurtRange of this x and
        // then dies. Type 2 spawns an arrow 100 units up that carries the damage to the target.
        if (mEnemyData.mAttackType == 0)
        {
            other.SendMessage("Attack", GetAttack());
        }
        else if (mEnemyData.mAttackType == 1)
        {
            GameObject[] players = mGameManager.GetPlayerList(transform.localPosition.x, mEnemyData.mHurtRange);
            foreach (GameObject p in players)
            {
                p.SendMessage("Attack", GetAttack());
            }
            // KillZombie runs before EventDie. The Die state keeps later hits from paying again, and
            // StateDie destroys the object once the clip ends.
            mGameManager.KillZombie(gameObject);
            EventDie();
            mState = EEnemyState.Die;
        }
        else if (mEnemyData.mAttackType == 2)
        {
            GameObject o = ResourcesManager.CreateObject("Object_Arrow_Enemy");
            o.transform.parent = mGameManager.Panel_Game;
            o.transform.localPosition = transform.localPosition + new Vector3(0, 100, -100);
            o.transform.localScale = Vector3.one;
            o.GetComponent<ArrowEnemyLogic>().mAttack = GetAttack();
            o.GetComponent<ArrowEnemyLogic>().mTarget = other;
        }

        UpdateTarget();
    }

    /// <summary>
    /// Stun and freeze count down together, and whichever reaches zero first ends the state.
    /// Example: stun 2s and freeze 0.5s end after 0.5s with PlayIdle, and the stun time left is not
    /// counted until the enemy enters Stuning again.
    /// </summary>
    void StateStuning()
    {      
        bool isOver = false;
        bool isChangeStun = false;
        bool isChangeFreeze = false;
        if (mStunTick > 0) //眩晕时
        {
            mStunTick -= Time.deltaTime;
            if (mStunTick <= 0)
            {
                isOver = true;
            }
            else
            {
                isChangeStun = true;

            }
        }

        if (mFreezeTick > 0) //冰冻时
        {
            mFreezeTick -= Time.deltaTime;
            if (mFreezeTick <= 0)
            {
                isOver = true;
            }
            else
            {
                isChangeFreeze = true;			
            }
        }
			

        if (isOver)
        {
            ActiveStunAnimation(false);
            PlayIdle();
        }
        else
        {
            if (isChangeStun)
            {
                ActiveStunAnimation(true);
            }
            // Pausing every frame keeps the animation frozen until the state ends.
            mAnimationCtr.Pause();
        }
    }

    /// <summary>
    /// Creates the sprite once, at enemy height and one depth behind the body, then shows or hides
    /// it through alpha. It is never shown once HP is zero or less.
    /// </summary>
    void ActiveStunAnimation(bool isActive)
    {
        if (mStunSprite == null)
        {
            GameObject o = ResourcesManager.CreateObject("Object_XuanYun", new Vector3(0, mEnemyData.mEnemyHeight, 0), Vector3.one, transform);
		
            o.GetComponent<SpriteRenderer>().depth = mAnimation.GetComponent<SpriteRenderer>().depth - 1;
            mStunSprite = o.GetComponent<SpriteRenderer>();
        }

        if (isActive && mHP > 0)
        {
            mStunSprite.color = new Color(1, 1, 1, 1);
        }
        else
        {
            mStunSprite.color = new Color(1, 1, 1, 0);
        }
    }

    void Start()
    {
        mGameManager = GameManager.mInstance;
        mAnimation = Child_Animation.GetComponent<SpriteAnimation>();
        mRenderer = Child_Animation.GetComponent<SpriteRenderer>();

        // mAnimationCtr and mEnemyData must already be assigned here, because nothing in this
        // class sets them.
        mAnimationCtr.InitWithID(mEnemyData.mAnimationID);
    }

    int GetAttack()
    {
        // Example: mAttack 40 with a multiplier of 0.5 gives 20, truncated toward zero.
        return (int)(mEnemyData.mAttack * GameDataCenter.mInstance.mItemAttackEnemyDe);
    }

    /// <summary>
    /// Called from Update rather than Start and guarded by mIsini, so the scaling runs once per
    /// object.
    /// </summary>
    void Init()
    {
        if (mIsini == false)
        {
            mIsini = true;
            Child_LabelHP = transform.FindChild("Label").GetComponent<UILabel>();
            Child_LabelInfo = transform.FindChild("Label_Info").GetComponent<UILabel>();

            int mLevel = GameDataCenter.mInstance.GetCurrentLevel();
            // Example: HP 100, mHPAdd 10, level 3 gives 100 + 2*10 = 120.
            mEnemyData.mHP = (int)(mEnemyData.mHP + (mLevel - 1) * mEnemyData.mHPAdd); //难度修正HP
            // Integer division: levels 1 to 9 add nothing, and level 25 adds 2 * mAttackAdd.
            mEnemyData.mAttack = (int)(mEnemyData.mAttack + (mLevel / 10) * mEnemyData.mAttackAdd); //难度修正Attack
            
            mHP = mEnemyData.mHP;
			mAnimationCtr.PlayIdle();
            // Example: mLevelLand 0 and y -200 gives (100 - 200) / 10 = -10 as the render depth.
            mRenderer.depth = (100 - (int)(GameDataCenter.mInstance.mLevelLand - transform.localPosition.y)) / 10;

            UpdateUI();
            ScreamOnce();

            float mSign = Mathf.Sign(transform.localPosition.x);          
            // Moves x to the screen edge on the side the enemy started. Example: x -30 becomes
            // -mAutoWidth/2.
            transform.localPosition = new Vector3(mSign * AutoScale.mAutoWidth / 2, transform.localPosition.y, transform.localPosition.z);

            // Integer Random.Range excludes its maximum, so this subtracts 1 to 14 and staggers
            // the stopping distances.
            mEnemyData.mAttackRange -= UnityEngine.Random.Range(1, 15);
        }

    }

    public void PlayOver()
    {
        // A dying enemy keeps its Die state so that StateDie can still destroy it.
        if (mState == EEnemyState.Die)
            return;
        mState = EEnemyState.Over;
        mAnimationCtr.PlayIdle();
    }

    void StatePlayingAttacking()
    {

        if (mAnimationCtr.IsPlaying() == false)
        {

            if (mEnemyData.mAttackType == 1) //自爆类型
            {
                KillSelf();
            }
            else
            {
                // PlayIdle then sets the state to Idle, so the enemy resumes through StateIdle and
                // picks a target again.
                mState = EEnemyState.Attacking;
                PlayIdle();
            }
        }
    }

   

    void StateDie()
    {
        if (mAnimationCtr.IsPlaying() == false)
        {
            KillSelf();
        }
    }

    void Update()
    {
        Init();
        // Stops accumulating at mAttackRate, so a long wait does not bank extra attacks.
        if (mAttackTick < mEnemyData.mAttackRate)
        {
            mAttackTick += Time.deltaTime;
        }
        switch (mState)
        {
            case EEnemyState.Idle:
                {
                    StateIdle();
                    break;
                }
            case EEnemyState.MovingToTarget:
                {
                    StateMovingToTarget();
                    break;
                }
            case EEnemyState.Attacking:
                {
                    StateAttacking();
                    break;
                }
            case EEnemyState.Stuning:
                {
                    StateStuning();
                    break;
                }
            case EEnemyState.PlayingAttacking:
                {
                    StatePlayingAttacking();
                    break;
                }        
            case EEnemyState.Die:
                {
                    StateDie();
                    break;
                }

        }

        if (mSlowTick > 0)
        {
            mSlowTick -= Time.deltaTime;
        }
        if (mPoisonTick > 0)
        {
            mPoisonTick -= Time.deltaTime;
        }

        // Recomputed every frame, so flags set by SlowSelfMove or SlowSelfAttack last only until
        // this point.
        if (mPoisonTick > 0 || mSlowTick > 0)
        {
            mIsSlowAttack = true;
            mIsSlowMove = true;
        }
        else
        {
            mIsSlowAttack = false;
            mIsSlowMove = false;
        }
        RandomScream();
        if(mGameManager.IsGameOver()&&mState!=EEnemyState.Over)
        {
            PlayOver();
        }
    }

    void RandomScream()
    {
        if (mState == EEnemyState.Die || mState == EEnemyState.Over)
            return;

        if (mScreamSource != null && mScreamSource.clip == mScreamClip && mScreamSource.isPlaying) //Is playing
            return;

        // Roughly a 1% chance per frame while no scream is playing.
        if (UnityEngine.Random.value < 0.01f)
        {
            ScreamOnce();
        }
    }

    void ScreamOnce()
    {
        // No scream is started while time is paused.
        if (Time.timeScale == 0)
            return;

        // Picks one of two scream clips at even odds. The clip is loaded as well so that
        // RandomScream can compare it with the source.
        if (UnityEngine.Random.value > 0.5f)
        {
            mScreamClip = (AudioClip)Resources.Load("Sound/zombie/zombie" + mEnemyData.mID + "/scream");
            mScreamSource = OOAudioPlayer.Instance.PlaySound("zombie/zombie" + mEnemyData.mID + "/scream");
        }
        else
        {
            mScreamClip = (AudioClip)Resources.Load("Sound/zombie/zombie" + mEnemyData.mID + "/scream_1");
            mScreamSource = OOAudioPlayer.Instance.PlaySound("zombie/zombie" + mEnemyData.mID + "/scream_1");
        }
    }

    void UpdateUI()
    {
        if (Child_LabelHP == null)
            return;

        Child_LabelHP.text = mHP.ToString();
        Child_LabelInfo.text = "ID:" + mEnemyData.mID + "  Lv:" + mEnemyData.mLevel;

        // The HP label sits 10 units above the enemy height, and the info label stays invisible
        // through alpha 0.
        Child_LabelHP.transform.localPosition = new Vector3(0, mEnemyData.mEnemyHeight + 10, 0);
        Child_LabelInfo.alpha = 0;
    }

    void FaceTarget()
    {
        if (mTarget)
        {
            float sign = Mathf.Sign(GetDistanceX(mTarget));
            // Mirrors the animation by the negated sign of the x distance, so it flips whenever
            // the target changes side.
            Child_Animation.localScale = new Vector3(-sign, 1, 1);
        }
    }

    void PlayAttack()
    {
        mAnimationCtr.PlayAttack();
        mState = EEnemyState.PlayingAttacking;
    }

    void PlayDie()
    {
        mState = EEnemyState.Die;
        mAnimationCtr.PlayDie();
    }

    void PlayDeadSound()
    {
        OOAudioPlayer.Instance.PlaySound("zombie/zombie" + mEnemyData.mID + "/dead");
    }

    void PlayIdle()
    {
        mState = EEnemyState.Idle;
        mAnimationCtr.PlayIdle();
    }

    void PlayBeAttack()
    {

    }

    void PlayStun()
    {
        SetColor(Color.green);
        mAnimationCtr.Pause();
    }

    void PlayFreeze()
    {
        SetColor(Color.cyan);
    }

    void PlayMoving()
    {
        mAnimationCtr.PlayWalk();
    }

    public override void Attack(float attackValue)
    {
        // Ignores hits after death so that the reward and KillZombie run only once.
        if (mState == EEnemyState.Die)
            return;

        mGameManager.CreatePopText(gameObject, "-" + attackValue.ToString(), Color.red);

        mHP -= attackValue;
        UpdateUI();
        // EventDie pays out before PlayDie switches the state. Surviving hits spawn blood instead,
        // which is destroyed after 5 seconds.
        if (mHP <= 0)
        {
            EventDie();
            PlayDie();
            mGameManager.KillZombie(gameObject);
        }
        else
        {
            GameObject o = (GameObject)Instantiate(Prefab_Blood);
            o.transform.parent = transform.parent;
            o.transform.localScale = new Vector3(1, 1, 1);
            o.transform.localPosition = transform.localPosition + new Vector3(0, 50, -800);
            Destroy(o, 5.0f);
        }
    }

    void EventDie()
    {
        // Counts the kill, stops a scream still playing, hides the stun sprite and HP label, adds
        // mValue coins and shows a gold effect for 3 seconds.
        GameDataCenter.mInstance.AddKillZombie();
        if (mScreamSource != null && mScreamSource.clip == mScreamClip && mScreamSource.isPlaying) //Is playing
        {
            mScreamSource.Stop();
        }

        ActiveStunAnimation(false);
        Child_LabelHP.alpha = 0;
        mGameManager.AddCoin(mEnemyData.mValue);

        GameObject o = ResourcesManager.CreateObject("Effect_Gold", transform.localPosition + new Vector3(0, 100, 0), Vector3.one, transform.parent);
        Destroy(o, 3);
    }

    void KillSelf()
    {
        Destroy(gameObject);
    }

    public void AttackLand(float attackValue)
    {
        // Only enemies with move type 1 take this damage.
        if (mEnemyData.mMoveType == 1)
        {
            Attack(attackValue);
        }
    }

    void StunAttack(float stunTime) //击晕
    {
        // The pop text appears even when the checks below ignore the stun.
        mGameManager.CreatePopText(gameObject, OStringTable.GetString("PopTips_XuanYun"), Color.yellow);

        // A shorter stun never cuts a longer one. Example: 2s left with a new 1s stun is ignored,
        // while a new 3s stun resets the tick to 3.
        if (mState == EEnemyState.Stuning && stunTime < mStunTick)
            return;
        
        if (mState == EEnemyState.Die)
            return;

        mState = EEnemyState.Stuning;
        mStunTick = stunTime;
        PlayStun();
    }

    void AttackBack() 	//反击
    {
        // Pushes the enemy 100 units over 0.25 seconds, with the direction taken from which way
        // the animation faces.
        if (Child_Animation.localScale.x < 0)
            iTween.MoveTo(gameObject, iTween.Hash("position", transform.localPosition + new Vector3(-100, 0, 0), "time", 0.25f, "islocal", true, "easetype", "linear"));
        else
            iTween.MoveTo(gameObject, iTween.Hash("position", transform.localPosition + new Vector3(100, 0, 0), "time", 0.25f, "islocal", true, "easetype", "linear"));
    }

    void PoisonAttack() 	//中毒
    {
        mPoisonTick = 1.5f;
    }

    void SlowAttack()
    {
        // 999 seconds keeps the slow on for practically the rest of the fight.
        mSlowTick = 999;
    }

    void FireAttack()
    {
        // Three 20-point ticks at 1, 2 and 3 seconds, 60 in total. Repeated calls add more ticks.
        Invoke("_FireAttack", 1.0f);
        Invoke("_FireAttack", 2.0f);
        Invoke("_FireAttack", 3.0f);
    }

    void _FireAttack()
    {
        // Skips ticks once HP reaches zero, so a dead enemy is not hit again.
        if (mHP > 0)
        {
            Attack(20);
        }
    }

    void FreezeAttack(float freezeTime)	//冰冻
    {
        // Follows the same rule as StunAttack, keeping the longer remaining freeze, but shows no
        // pop text.
        if (mState == EEnemyState.Stuning && freezeTime < mFreezeTick)
            return;

        if (mState == EEnemyState.Die)
            return;

        mState = EEnemyState.Stuning;
        mFreezeTick = freezeTime;
        PlayFreeze();
    }

    void SetAimTarget(GameObject aimTarget)
    {
        mAimTarget = aimTarget;
        UpdateTarget();

        mGameManager.CreatePopText(gameObject, OStringTable.GetString("PopTips_ChaoFeng"), Color.yellow);
    }

    void SetColor(Color color)
    {
        Child_Animation.GetComponent<SpriteRenderer>().color = color;
    }

    void ClipAttackEnd()
    {
        OOAudioPlayer.Instance.PlaySound("zombie/zombie" + mEnemyData.mID + "/attack");
        // Plays the attack sound and then applies the hit to whatever mTarget holds at that
        // moment.
        NormalAttackOther(mTarget);
    }

}
