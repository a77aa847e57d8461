/*
 * Registers one enemy's idle, move, attack and die clips under enum names and plays them by those
 * names. It also relays two clip events to the enemy object. InitWithID must run before any Play
 * method, because only InitWithID adds the clips.
 */
using UnityEngine;
using EasyMotion2D;

public class EnemyAnimationControl : SpriteAnimationControl {

	public GameObject mEnemy;

	public void InitWithID(int enemyID)
	{
		if(mAnimation == null)
		{
			mAnimation = GetComponent<SpriteAnimation>();
		}
		// The path comes from the ID, so 7 loads AnimationGroup/Enemy_7. A missing asset leaves
		// group null, and the next line throws.
		EnemyGroup group = (EnemyGroup)Resources.Load("AnimationGroup/Enemy_"+enemyID.ToString());
		group.mIdle.wrapMode = WrapMode.Loop;
		mAnimation.AddClip(group.mIdle,EEnemyAnimation.Animation_Idle.ToString());
		group.mMove.wrapMode = WrapMode.Loop;
		mAnimation.AddClip(group.mMove,EEnemyAnimation.Animation_Move.ToString());
		// Attack and die play once, while idle and move loop.
		group.mAttack.wrapMode = WrapMode.Once;
		mAnimation.AddClip(group.mAttack,EEnemyAnimation.Animation_Attack.ToString());
		group.mDie.wrapMode = WrapMode.Once;
		mAnimation.AddClip(group.mDie,EEnemyAnimation.Animation_Die.ToString());
	}

	public void PlayIdle()
	{
		Play(EEnemyAnimation.Animation_Idle.ToString());
	}

	public void PlayWalk()
	{
		Play(EEnemyAnimation.Animation_Move.ToString());
	}
	
	public void PlayAttack()
	{
		Play(EEnemyAnimation.Animation_Attack.ToString());
	}
	
	public void PlayDie()
	{
		Play(EEnemyAnimation.Animation_Die.ToString());
	}

	/// <summary>
	/// Invoked by a clip event; forwards the end of the attack clip to the enemy object.
	/// </summary>
	public void ClipAttackEnd(EasyMotion2D.SpriteAnimationEvent evt)
	{
		mEnemy.SendMessage("ClipAttackEnd");
	}

	public void dead(EasyMotion2D.SpriteAnimationEvent evt)
	{
		mEnemy.SendMessage("PlayDeadSound");
	}
}
