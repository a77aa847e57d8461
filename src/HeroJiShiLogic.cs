/*
 * A hero that stands at x = 0 on the level's land height. Its idle and move hooks do nothing, so
 * it acts through its skill button. At the end of each attack clip it reads the button's skill ID:
 * ID 1 launches a bullet toward the side of the chosen point, and ID 2 heals every hero in the
 * player list. Its death also opens the relife prompt.
 */
using UnityEngine;

public class HeroJiShiLogic : HeroLogic
{
		public override void vOnInit ()
		{
				Debug.Log ("GameDataCenter.mInstance.mLevelLan:" + GameDataCenter.mInstance.mLevelLand.ToString ());
				// The height comes from the data centre's land value for the current level.
				transform.localPosition = new Vector3 (0, GameDataCenter.mInstance.mLevelLand, 0);
		}

		public override void vStateIdle ()
		{

		}

		public override void PlayMove ()
		{

		}

		public override void PlayUseSkill1 ()
		{
				base.PlayUseSkill1 ();
				// After the base switches to PlayingSkill, the sprite turns toward the point
				// picked on the skill button.
				FacePoint (mSkillBtn.GetComponent<GUISkillButton> ().mUseSkillPoint);
		}

		public override void  DieEvent ()
		{
				base.DieEvent ();
				mGameManager.ShowRelife ();
				mAnimationCtr.PlayDie ();
		}

		/// <summary>
		/// This override does not call the base, so no normal hit is delivered from here. Skill IDs
		/// other than 1 and 2 do nothing.
		/// </summary>
		public override void ClipAttackEnd ()
		{
				GUISkillButton mS = mSkillBtn.GetComponent<GUISkillButton> ();
				if (mS.mSkillID == 1) {
						GameObject o = (GameObject)Resources.Load ("Prefab/Object_Bullet");
						GameObject mB = (GameObject)Instantiate (o);
						mB.transform.parent = transform.parent;
						mB.transform.localScale = Vector3.one;
						// A point with x > 0 fires right, rotated by PI and spawned 50 units
						// right. Otherwise the bullet goes left, spawned 50 units left.
						if (mS.mUseSkillPoint.x > 0) {
								mB.GetComponent<BulletLogic> ().mDirection = EMoveDirection.Right;
								mB.GetComponent<BulletLogic> ().SetStartRotation (Mathf.PI);
								mB.transform.localPosition = transform.localPosition + new Vector3 (50, 30, -100);
						} else if (mS.mUseSkillPoint.x <= 0) {
								mB.GetComponent<BulletLogic> ().mDirection = EMoveDirection.Left;
								mB.transform.localPosition = transform.localPosition + new Vector3 (-50, 30, -100);
						}
						// The button is frozen for the skill's freeze time. Damage is arg1, stored
						// as a boxed float and truncated to int.
						mS.SetFreeze (mS.mSkill.mFreezeTime);
						mB.GetComponent<BulletLogic> ().mAttack = (int)(float)mS.mSkill.mArgs ["arg1"];
			OOAudioPlayer.Instance.PlaySound ("zhujiao/jisi/jisi_mofaqiu");	
				} else if (mS.mSkillID == 2) {
						// The heal amount is truncated to int, so 37.8 heals 37.
						float v = (float)mS.mSkill.mArgs ["arg1"];
						foreach (GameObject o in mGameManager.mPlayerList) {
								o.GetComponent<HeroLogic> ().HealHP ((int)v);
						}              
			OOAudioPlayer.Instance.PlaySound ("zhujiao/jisi/jisi_jiaxue_1");	
				}
		}
}
