/*
 * Configures and plays a hero's sprite animations. InitWithID must run before any Play call: it
 * loads the hero's animation group from Resources and registers each clip under its
 * EPlayerAnimation name, with looping for idle and move and one-shot play for actions. Every Play
 * first reapplies the hero's avatar sprites through GlobalModule, then plays the clip by name. The
 * attack helpers pick one of two clips at random and report the choice to mHero.
 */
using UnityEngine;

public class HeroAnimationControl : SpriteAnimationControl {

    public GameObject mHero;
    public int mHeroID = 1;
        
    /// <summary>
    /// Clip set loaded by InitWithID. PlayAttack reads clip lengths from it.
    /// </summary>
    HeroGroup group;

    public HeroAnimationControl()
    {
    }
	
    public override void OnStart()
    {
    }

    public override void OnUpdate()
    {
    }

    public void InitWithID(int heroID)
    {
        mHeroID = heroID;
        // The SpriteAnimation component is looked up only when none is assigned, so an assigned
        // one is kept.
        if (mAnimation == null)
        {
            mAnimation = this.GetComponent<EasyMotion2D.SpriteAnimation>();
        }

        group = Resources.Load("AnimationGroup/Hero_" + heroID) as HeroGroup;

        // idle
        group.mIdle.wrapMode = WrapMode.Loop;
        mAnimation.AddClip(group.mIdle, EPlayerAnimation.Animation_Idle.ToString());

        // move
        group.mMove.wrapMode = WrapMode.Loop;
        mAnimation.AddClip(group.mMove, EPlayerAnimation.Animation_Move.ToString());

        // attack
        group.mAttack.wrapMode = WrapMode.Once;
        mAnimation.AddClip(group.mAttack, EPlayerAnimation.Animation_Attack.ToString());

        // attack2
        group.mAttack2.wrapMode = WrapMode.Once;
        mAnimation.AddClip(group.mAttack2, EPlayerAnimation.Animation_Attack2.ToString());

        // beAttack
        group.mBeAttack.wrapMode = WrapMode.Once;
        mAnimation.AddClip(group.mBeAttack, EPlayerAnimation.Animation_BeAttack.ToString());

        // die
        if (heroID == 1)
        {
            group.mDie.wrapMode = WrapMode.ClampForever;
        }
        else
        {
            group.mDie.wrapMode = WrapMode.Once;
        }
        mAnimation.AddClip(group.mDie, EPlayerAnimation.Animation_Die.ToString());

        // skill_1
        group.mSkill_1.wrapMode = WrapMode.Once;
        mAnimation.AddClip(group.mSkill_1, EPlayerAnimation.Animation_Skill_1.ToString());
        
        // skill_2
        group.mSkill_2.wrapMode = WrapMode.Once;
        mAnimation.AddClip(group.mSkill_2, EPlayerAnimation.Animation_Skill_2.ToString());
    }

    /// <summary>
    /// Animation event handler that passes the end of an attack clip on to the hero object.
    /// </summary>
    public void ClipAttackEnd(EasyMotion2D.SpriteAnimationEvent evt)
    {
        mHero.SendMessage("ClipAttackEnd");    
    }
    /// <summary>
    /// The avatar is reapplied before every clip, so sprite overrides follow any level change made
    /// since the last play.
    /// </summary>
    private void Play(EPlayerAnimation eAnimation)
    {
        GlobalModule.Instance.ChangeAvater(this.gameObject, mHeroID);
        Play(eAnimation.ToString());
    }

    public void PlayIdle()
    {
        mAnimation.timeScale = 1;
        Play(EPlayerAnimation.Animation_Idle);
    }

    public void PlayWalk()
    {
        mAnimation.timeScale = 1;
        Play(EPlayerAnimation.Animation_Move);
    }

    public void PlayAttack()
    {
        PlayAttack(1);
    }

    public void PlayAttack(float timeScale)
    {
        // Each clip has a 50% chance. The chosen ID, 1 or 2, is sent to mHero so it knows which
        // attack is playing.
        if (Random.value < 0.5f)
        {
            // Each branch scales by its own clip's length, for example length 0.5 and timeScale 1
            // plays at 0.5x speed.
            mAnimation.timeScale = group.mAttack.length / timeScale;
            Play(EPlayerAnimation.Animation_Attack);

            mHero.SendMessage("SetAttackID", 1);
        }
        else
        {
            mAnimation.timeScale = group.mAttack2.length / timeScale;
            Play(EPlayerAnimation.Animation_Attack2);

            mHero.SendMessage("SetAttackID", 2);
        }

        
    }

    public void PlaySkill1()
    {
        mAnimation.timeScale = 1;
        Play(EPlayerAnimation.Animation_Skill_1);
    }

    public void PlaySkill2()
    {
        mAnimation.timeScale = 1;
        Play(EPlayerAnimation.Animation_Skill_2);
    }

    public void PlayDie()
    {
        mAnimation.timeScale = 1;
        Play(EPlayerAnimation.Animation_Die);
    }
}
