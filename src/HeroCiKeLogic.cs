/*
 * A hero that chases the game manager's first enemy and wanders at random when there is none. Idle
 * and patrol both hand off to the base MovingToTarget state. Each attack spawns an arrow, and its
 * type and poison flag depend on the remaining special-arrow charges and the skill button's level.
 * The end of the attack clip also closes an active skill.
 */
using UnityEngine;

public class HeroCiKeLogic : HeroLogic
{
		/// <summary>
		/// The base call delivers a normal hit only in PlayingAttacking. The skill branch then
		/// completes the skill on the button when the clip belonged to a skill.
		/// </summary>
		public override void ClipAttackEnd ()
		{
				base.ClipAttackEnd ();
				if (mState == EPlayerState.PlayingSkill) {
						PlaySkill1End ();
				}
		}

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
								// The patrol point steps 100–199 units toward the other side of x
								// = 0, clamped to [-400, 400]. For example, x = 350 gives a target
								// between 151 and 250.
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
						// Within 10 units of the patrol point the hero goes Idle, where it may
						// roll another patrol.
						if (GetDistanceABSX (mPatrolTarget) < 10) {
								PlayIdle ();
						}
				}
		}

		public override void vNormalAttackOther (GameObject other)
		{
				GameObject mArrow = ResourcesManager.CreateObject ("Object_Arrow");
		
				mArrow.transform.parent = mGameManager.Panel_Game;
				mArrow.transform.localPosition = transform.localPosition + new Vector3 (0, 75, -100);
				mArrow.transform.localScale = Vector3.one;
				mArrow.GetComponent<ArrowLogic> ().mAttack = GetAttack ();
				// Each shot consumes one special charge. Poison is added only at skill level 9 or
				// higher.
				if (mSpecialArrowCount > 0) {
						mSpecialArrowCount--;
						mArrow.GetComponent<ArrowLogic> ().mType = 1;
						if (mSkillBtn.GetComponent<GUISkillButton> ().mSkillLevel >= 9) {
								mArrow.GetComponent<ArrowLogic> ().mHasPoison = true;
						}
						OOAudioPlayer.Instance.PlaySound ("zhujiao/cike/attack_strong");
						
				} else {
						mArrow.GetComponent<ArrowLogic> ().mType = 0;
						OOAudioPlayer.Instance.PlaySound ("zhujiao/cike/attack");    
				}
				mArrow.GetComponent<ArrowLogic> ().mTarget = other;
		}
}
