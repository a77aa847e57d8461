/*
 * A melee hero that chases land enemies. When the first land enemy is more than 150 from the
 * tower, it switches to the nearest enemy with move type 1. It patrols in wider steps than the
 * ranged heroes and hits through AttackOther, with a sound chosen by the last attack ID. Max
 * shield comes from skill 3's arg1 or from defense, and the shield bar shows shield over that max.
 */
using UnityEngine;

public class HeroTankLogic : HeroLogic
{
		public UISlider Bar_Shild;
    
    
		public override void ClipAttackEnd ()
		{
				base.ClipAttackEnd ();
				if (mState == EPlayerState.PlayingSkill) {
						PlaySkill1End ();
				}
		}

		/// <summary>
		/// For example, if the first land enemy is 300 from the tower and another move-type-1 enemy
		/// is 80 away along x while it is 200 away, the closer one becomes the target.
		/// </summary>
		public void FreshTarget ()
		{
				mTarget = mGameManager.mFirstLandEnemy;
				if (mGameManager.DistanceToTower (mGameManager.mFirstLandEnemy) > 150) {
						foreach (GameObject o in mGameManager.mEnemyArray) {
								if (o.GetComponent<EnemyLogic> ().mEnemyData.mMoveType == 1) {
										if (GetDistanceABSX (mTarget) > GetDistanceABSX (o)) {
												mTarget = o;
										}
								}
						}
				}
		}

		public override void vStateIdle ()
		{
				//如果有敌人 进入追击状态
				if (mGameManager.mFirstLandEnemy) {
						FreshTarget ();
						mState = EPlayerState.MovingToTarget;
						FaceTarget ();
				} else {
						mTarget = null;
						//一定几率 开始巡逻
						if (Random.value < 0.01f) {
								if (transform.localPosition.x > 0) {
										// The step is 100–399 units. For example, x = 350 gives a
										// point between -49 and 250.
										mPatrolTarget = new Vector3 (Mathf.Max (Mathf.Min (transform.localPosition.x - Random.Range (100, 400), 400), -400), 0, 0);
								} else {
										mPatrolTarget = new Vector3 (Mathf.Max (Mathf.Min (transform.localPosition.x + Random.Range (100, 400), 400), -400), 0, 0);
								}
								mState = EPlayerState.Patrol;
						}  
				}
		}

		public override void StatePatrol ()
		{
				if (mGameManager.mFirstLandEnemy) {
						FreshTarget ();
						mState = EPlayerState.MovingToTarget;
						FaceTarget ();
				} else {
						MoveTowardX (mPatrolTarget, mHero.mMoveSpeed);
						PlayMove ();
						FacePoint (mPatrolTarget);
						if (GetDistanceABSX (mPatrolTarget) < 10) {
								PlayIdle ();
						}
				}
		}

		public override void vNormalAttackOther (GameObject other)
		{
				//播放音乐
				OOAudioPlayer.Instance.PlaySound ("zhujiao/zhanshi/attack" + mLastAttackID.ToString ());
				AttackOther (mTarget);
		}

		public override void vOnInit ()
		{
				// With the shield skill, max shield is the larger of defense and arg1 truncated,
				// at the player's stored level. Otherwise it is defense, but at least 1, so the
				// bar's division never uses zero.
				if (mSkillBtn.GetComponent<GUISkillButton> ().mSkillID == 3) {
						CSkill mS = FormManager.GetSkill (3, GameDataCenter.mInstance.GetPlayerTypeLevel (2, 4));
						float shild = (float)mS.mArgs ["arg1"];
						mMaxShield = Mathf.Max (mHero.mDefense, (int)shild);
				} else {
						mMaxShield = Mathf.Max (1, mHero.mDefense);
				}
		}

		public override void vUpdateUI ()
		{
				// Float division, so shield 30 of 60 shows 0.5.
				Bar_Shild.sliderValue = (float)mShild / (float)mMaxShield;
		}
}
