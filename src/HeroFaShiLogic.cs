/*
 * A hero that chases the first enemy, wanders at random when none exists, and throws fireballs at
 * its target. Idle and patrol feed the base MovingToTarget state. Each fireball spawns 100 units
 * to one side, chosen by GetSide. Its type and poison flag follow the special-arrow charges and
 * skill level. Unlike heroes that finish skills at clip end, this one completes its skill the
 * moment the skill animation starts.
 */
using UnityEngine;

public class HeroFaShiLogic : HeroLogic
{
		public override void vStateIdle ()
		{
				//如果有敌人 进入追击状态
				if (mGameManager.mFirstEnemy) {
						mTarget = mGameManager.mFirstEnemy;
						mState = EPlayerState.MovingToTarget;
						FaceTarget ();
				} else {
						mTarget = null;
						//一定几率 开始巡逻
						if (Random.value < 0.01f) {
								// The patrol point moves 100–199 units toward the other side of x
								// = 0, clamped to [-400, 400]. For example, x = -50 gives a point
								// between 50 and 149.
								if (transform.localPosition.x > 0) {
										mPatrolTarget = new Vector3 (Mathf.Max (Mathf.Min (transform.localPosition.x - Random.Range (100, 200), 400), -400), 0, 0);
								} else {
										mPatrolTarget = new Vector3 (Mathf.Max (Mathf.Min (transform.localPosition.x + Random.Range (100, 200), 400), -400), 0, 0);
								}
								mState = EPlayerState.Patrol;
						}  
				}
		}

		public override void StatePatrol ()
		{
				if (mGameManager.mFirstEnemy) {
						mTarget = mGameManager.mFirstEnemy;
						mState = EPlayerState.MovingToTarget;
						FaceTarget ();
				} else {
						MoveTowardX (mPatrolTarget, mHero.mMoveSpeed);
						PlayMove ();
						FacePoint (mPatrolTarget);
						// Arriving within 10 units returns the hero to Idle, which can roll a
						// fresh patrol.
						if (GetDistanceABSX (mPatrolTarget) < 10) {
								PlayIdle ();
						}
				}
		}

		/// <summary>
		/// The button's UseSkill runs and mIsUsingSkill clears in the same call that starts the
		/// animation. StatePlayingSkill then only waits for the clip to finish before returning to
		/// Idle.
		/// </summary>
		public override void PlayUsingSkill ()
		{
				base.PlayUsingSkill ();
				PlaySkill1End ();
		}

		public override void vNormalAttackOther (GameObject other)
		{
				OOAudioPlayer.Instance.PlaySound ("zhujiao/fashi/attack");   
				GameObject mArrow = ResourcesManager.CreateObject ("Object_FireBall");
		
				mArrow.transform.parent = mGameManager.Panel_Game;
				// GetSide reads Left from a positive x scale on the animation child, so the spawn
				// offset follows the way FacePoint and FaceTarget last flipped the sprite.
				if (GetSide () == EMoveSide.Left) {
						mArrow.transform.localPosition = transform.localPosition + new Vector3 (-100, 50, -100);
				} else {
						mArrow.transform.localPosition = transform.localPosition + new Vector3 (100, 50, -100);
				}
		
				mArrow.transform.localScale = Vector3.one;
				mArrow.GetComponent<ArrowLogic> ().mAttack = GetAttack ();
				// A special charge, if any, turns this shot into type 1. Poison needs skill level
				// 9 or above.
				if (mSpecialArrowCount > 0) {
						mSpecialArrowCount--;
						mArrow.GetComponent<ArrowLogic> ().mType = 1;
						if (mSkillBtn.GetComponent<GUISkillButton> ().mSkillLevel >= 9) {
								mArrow.GetComponent<ArrowLogic> ().mHasPoison = true;
						}
				} else {
						mArrow.GetComponent<ArrowLogic> ().mType = 0;
				}
				mArrow.GetComponent<ArrowLogic> ().mTarget = other;
		}
}
