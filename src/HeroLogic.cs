/*
 * A per-frame state machine shared by all heroes. Update first runs Init once, then advances the
 * attack timer and dispatches on mState to a state handler. Subclasses override virtual hooks to
 * pick targets, deliver hits and adjust UI. The base handles approach, attack timing, skill
 * casting, shield-first damage, healing and death. Animation clip callbacks through ClipAttackEnd
 * close the attack and skill states.
 */
using UnityEngine;

using System.Collections.Generic;
public class HeroLogic : OOAttackObject
{
		public int mHeroID = 1;
		public int mHeroLevel = 1;
		/// <summary>
		/// Seconds since the last attack. StateAttacking fires once this reaches mAttackRate and
		/// resets it to zero.
		/// </summary>
		protected float mAttackTick;
		protected CHero mHero;
		public EPlayerState mState;
		public List<CSkillSpecial> mSpecialSkillList = new List <CSkillSpecial> ();
		/// <summary>
		/// The shield absorbs damage before HP, as worked out in Attack.
		/// </summary>
		protected int mShild;
		public GameManager mGameManager;
		protected GameObject mTarget;
		public Transform Child_Animation;
		protected EasyMotion2D.SpriteAnimation mAnimation;
		protected EasyMotion2D.SpriteRenderer mRenderer;
		public HeroAnimationControl mAnimationCtr;
		protected UILabel Child_LabelHP;
		protected UILabel Child_LabelShild;
		protected UILabel Child_LabelInfo;
		protected UISlider Child_SliderHP;
		protected UISlicedSprite Child_HPForeground;
		/// <summary>
		/// The denominator for the shield bar in subclasses. It starts at 1.
		/// </summary>
		protected int mMaxShield = 1;
        /**
         * 声音文件夹 
         * 0 - 基石
         * 1 - 战士
         * 2 - 刺客
         * 3 - 法师
         */
        private string[] mSoundFolder = new string[]{"zhujiao/jisi/",
														"zhujiao/zhanshi/",
														"zhujiao/cike/",
														"zhujiao/fashi/"};

		/// <summary>
		/// Unknown IDs, for which the lookup returns null, are skipped. A found skill is bound to
		/// this hero's object before it is stored.
		/// </summary>
		protected void AddSpecialSkillList (int specialSkill)
		{
				CSkillSpecial s = FormManager.GetSpecialSkill (specialSkill);
				if (s != null) {
						s.mSelf = gameObject;
						mSpecialSkillList.Add (s);
				}
		}

		protected void SpecialSkillAttack (GameObject other)
		{
				foreach (CSkillSpecial s in mSpecialSkillList) {
						s.EventAttackOther (other);
				}
		}

		protected void SpecialSkillBeAttack ()
		{
				foreach (CSkillSpecial s in mSpecialSkillList) {
						s.EventBeAttack ();
				}
		}

		protected bool mIsMustStun = false;
		protected float mMustStunTime;
		protected Vector3 mSkillUsePoint;
		protected bool mIsUsingSkill;
		public GameObject mSkillBtn;

		/// <summary>
		/// The hero walks toward the point first. StateMovingToUseSkill fires the skill on arrival.
		/// </summary>
		public void SetUsingSkill (Vector3 skillPoint, GameObject skillBtn)
		{
				mIsUsingSkill = true;
				mSkillUsePoint = skillPoint;
				mSkillBtn = skillBtn;
				mState = EPlayerState.MovingToUseSkill;
				mAnimationCtr.PlayWalk ();
		}

		/// <summary>
		/// Casts on the spot, turning toward the point without walking.
		/// </summary>
		public void SetUsingSkill2 (Vector3 skillPoint, GameObject skillBtn)
		{
				mSkillBtn = skillBtn;
				FacePoint (skillPoint);
				PlayUsingSkill ();
		}

		/// <summary>
		/// Special charges consumed one per shot by the ranged subclasses.
		/// </summary>
		public int mSpecialArrowCount = 0;
		private bool mIsInit = false;
		protected int mMaxHP;
		protected int mAttackProperty;

		/// <summary>
		/// Runs once, guarded by mIsInit, on the first Update. Max HP is (base HP + hero property
		/// 3) × the item HP multiplier, truncated. For example, (500 + 20) × 1.1 = 572.
		/// </summary>
		protected void Init ()
		{
				if (!mIsInit) {
						mIsInit = true;
						mHero = FormManager.GetHero (mHeroID, mHeroLevel);
						mMaxHP = (int)((mHero.mHP + GameDataCenter.mInstance.GetHeroProperty (mHeroID, 3)) * GameDataCenter.mInstance.mItemHpHeroAdd);
						mHP = mMaxHP;
						mAttackProperty = (int)GameDataCenter.mInstance.GetHeroProperty (mHeroID, 2);
						Child_LabelHP = transform.FindChild ("Label").GetComponent<UILabel> ();
						Child_LabelShild = transform.FindChild ("Label_Shild").GetComponent<UILabel> ();
						Child_LabelInfo = transform.FindChild ("Label_Info").GetComponent<UILabel> ();
						// Hero 1 uses the shared bar found by the name "Bar_Tower_HP" and gets no
						// foreground sprite. Every other hero uses its own child bar.
						if (mHeroID == 1) {
								Child_SliderHP = GameObject.Find ("Bar_Tower_HP").GetComponent<UISlider> ();
						} else {
								Child_SliderHP = transform.FindChild ("Bar_HP").GetComponent<UISlider> ();
						}
						// Raises the bar by a random 0–9 units.
						Child_SliderHP.transform.localPosition += new Vector3 (0, Random.Range (0, 10), 0);
						if (mHeroID != 1) {
								Child_HPForeground = Child_SliderHP.transform.FindChild ("Foreground").GetComponent<UISlicedSprite> ();      
						}
						// vOnInit runs before the final UpdateUI, so values it sets, such as
						// mMaxShield, are in place when vUpdateUI reads them.
						PlayIdle ();
						SetShild (mHero.mDefense);
						vOnInit ();
						UpdateUI ();
				}
		}

		public virtual void vOnInit ()
		{
		}

		protected void Start ()
		{
				mGameManager = GameManager.mInstance;
				mAnimation = Child_Animation.GetComponent<EasyMotion2D.SpriteAnimation> ();
				mRenderer = Child_Animation.GetComponent<EasyMotion2D.SpriteRenderer> ();
				mAnimationCtr.InitWithID (mHeroID);
		}

		protected void StateIdle ()
		{
				vStateIdle ();
		}

		public virtual void vStateIdle ()
		{

		}

		/// <summary>
		/// Moves along x only. Once inside attack range the hero switches to Attacking. A lost
		/// target sends it Idle.
		/// </summary>
		protected void StateMovingToTarget ()
		{
				if (mTarget) {          
						MoveTowardX (mTarget, mHero.mMoveSpeed);
						if (GetDistanceABSX (mTarget) < mHero.mAttackRange) {
								mAnimationCtr.PlayIdle ();
								mState = EPlayerState.Attacking;
						} else {
								PlayMove ();
						}
						FaceTarget ();
				} else {
						PlayIdle ();
				}
		}

	

		/// <summary>
		/// The hero attacks whenever the timer is full. If the target moves out of range it goes
		/// Idle, which clears mTarget so the idle hook picks again.
		/// </summary>
		protected void StateAttacking ()
		{
				if (mTarget) {
						if (mAttackTick >= mHero.mAttackRate) {
								mAttackTick = 0;
								PlayAttack (mTarget);
						}
						if (GetDistanceABSX (mTarget) > mHero.mAttackRange) {
								PlayIdle ();
						}
				} else {
						PlayIdle ();
				}
		}

		/// <summary>
		/// Damage is (base attack + hero property 2) × the item attack multiplier, truncated. For
		/// example, (40 + 5) × 1.2 = 54.
		/// </summary>
		protected int GetAttack ()
		{
				return (int)((mHero.mAttack + mAttackProperty) * GameDataCenter.mInstance.mItemAttackHeroAdd);
		}

		public virtual void vNormalAttackOther (GameObject other)
		{

		}

		/// <summary>
		/// A destroyed or missing target is skipped before the subclass hook runs.
		/// </summary>
		protected void NormalAttackOther (GameObject other)
		{
				if (!other) {
						return;
				}
				vNormalAttackOther (other);
		}

		public void SetSpecialArrowCount (int count)
		{
				mSpecialArrowCount = count;
				// Special arrows expire 4 seconds after the latest grant, even if unused.
				CancelInvoke ("ClearSpecialArrow");
				Invoke ("ClearSpecialArrow", 4);
		}

		private void ClearSpecialArrow ()
		{
				mSpecialArrowCount = 0;
		}

		/// <summary>
		/// The object is destroyed once the die animation stops playing.
		/// </summary>
		protected void StateDie ()
		{
				if (!mAnimation.isPlaying) {
						KillSelf ();
				}     
		}

		public EMoveSide GetSide ()
		{
				if (Child_Animation.transform.localScale.x > 0) {
						return EMoveSide.Left;
				} else {
						return EMoveSide.Right;
				}
		}



		/// <summary>
		/// The arrival threshold is 50 units, or 200 for skill ID 5. FaceTarget turns toward the
		/// skill point here because mIsUsingSkill is set. On arrival the button freezes and the
		/// skill starts.
		/// </summary>
		protected void StateMovingToUseSkill ()
		{
				if (mIsUsingSkill) {
						MoveTowardX (mSkillUsePoint, mHero.mMoveSpeed);
						PlayMove ();
						FaceTarget ();
						float distance = 50;
						if (mSkillBtn.GetComponent<GUISkillButton> ().mSkillID == 5) {
								distance = 200;
						}
						if (GetDistanceABSX (mSkillUsePoint) < distance) {
								mSkillBtn.GetComponent<GUISkillButton> ().SetFreeze ();
								PlayUsingSkill ();
						}
            
				} else {
						PlayIdle ();
				}
		}

		/// <summary>
		/// A missing target counts as dead.
		/// </summary>
		private bool IsTargetDie ()
		{
				if (mTarget) {
						if (mTarget.GetComponent<EnemyLogic> ().mState == EEnemyState.Die) {
								return true;
						} else {
								return false;
						}
				} else {
						return true;
				}
		}

		/// <summary>
		/// There are two exits. When the clip ends, the hero goes Idle. When the target dies after
		/// the swing began, the timer is set full, so the next target is hit without waiting.
		/// </summary>
		protected void StatePlayingAttacking ()
		{
				if (!mAnimationCtr.IsPlaying ()) {
						mTarget = null;
						PlayIdle ();
				}
				if (IsTargetDie () && mStartAttack) {
						mAttackTick = mHero.mAttackRate;
						PlayIdle ();
				}
		}

		public void PlayAttackEnd ()
		{
				NormalAttackOther (mTarget);
		}

		protected void StatePlayingSkill ()
		{
				if (!mAnimationCtr.IsPlaying ()) {
						PlayIdle ();
				}
		}

		/// <summary>
		/// Spends the skill on the button and leaves skill mode, so FaceTarget stops turning toward
		/// the skill point.
		/// </summary>
		public void PlaySkill1End ()
		{
				mSkillBtn.GetComponent<GUISkillButton> ().UseSkill ();
				mIsUsingSkill = false;
		}

		private void OnClick ()
		{         
        
		}

		public virtual void StatePatrol ()
		{

		}


		/// <summary>
		/// Init is a no-op after the first frame.
		/// </summary>
		protected void Update ()
		{
				Init ();
				//攻击时间累加
				if (mAttackTick < mHero.mAttackRate) {
						mAttackTick += Time.deltaTime;
				}
				switch (mState) {
				case EPlayerState.Idle:      
						StateIdle ();
						break;
				case EPlayerState.MovingToTarget:
						StateMovingToTarget ();
						break;
				case EPlayerState.Attacking:
						StateAttacking ();
						break;
				case EPlayerState.MovingToUseSkill:
						StateMovingToUseSkill ();
						break;   
				case EPlayerState.PlayingAttacking:
						StatePlayingAttacking ();
						break;
				case EPlayerState.PlayingSkill:
						StatePlayingSkill ();
						break;
				case EPlayerState.Die:
						StateDie ();
						break;
				case EPlayerState.Patrol:
						StatePatrol ();
						break;
				default:
						break;
				}
		}

		/// <summary>
		/// A dead hero stays in Die. Others enter Over, which has no case in Update, so they stop
		/// acting.
		/// </summary>
		public void PlayOver ()
		{
				if (mState == EPlayerState.Die) {
						return;
				}
				mState = EPlayerState.Over;
				mAnimationCtr.PlayIdle ();
		}

		/// <summary>
		/// Label texts are set but hidden at alpha 0. The foreground sprite changes above 0.6 and
		/// above 0.3 of the bar fraction.
		/// </summary>
		public void UpdateUI ()
		{
				Child_LabelHP.text = mHP.ToString ();
				Child_LabelShild.text = mShild.ToString ();
				Child_LabelInfo.text = "Lv:" + mHero.mLevel.ToString ();
				float bp = mHP / mMaxHP;
				if (Child_HPForeground) {
						if (bp > 0.6f) {
								Child_HPForeground.spriteName = "Game_Blood_1";
						} else if (bp > 0.3f) {
								Child_HPForeground.spriteName = "Game_Blood_2";
						} else {
								Child_HPForeground.spriteName = "Game_Blood_3";
						}
				}
				Child_SliderHP.sliderValue = bp;
				Child_LabelHP.alpha = 0;
				Child_LabelShild.alpha = 0;
				Child_LabelInfo.alpha = 0;
				vUpdateUI ();
		}

		public virtual void vUpdateUI ()
		{
				
		}

		/// <summary>
		/// An evade roll may cancel the hit. While the shield is up, the shield takes half damage,
		/// and any overflow below zero comes off HP. For example, shield 10 hit for 30 gives 10 −
		/// 15 = −5, so HP loses 5 and the shield becomes 0. With no shield, HP loses the full 30.
		/// </summary>
		public override void Attack (float attackValue)
		{
				if (!IsCanAttack ()) {
						return;
				}
				if (mShild > 0) {
						mShild = mShild - (int)(attackValue / 2);
				} else {
						mShild = mShild - (int)attackValue;
				}

				if (mShild < 0) {        
						mHP += mShild;
						mGameManager.CreatePopText (gameObject, mShild.ToString (), Color.red);
				}
				mShild = Mathf.Max (0, mShild);
				//播放受击效果
				OOAudioPlayer.Instance.PlaySound (GetSoundFolder () + "hurt" + (Random.value > 0.5f ? string.Empty : "_1"));
				SpecialSkillBeAttack ();
				UpdateUI ();
				BeAttackEvent ();
				// Hero 1 is not removed and plays no die animation; it only runs DieEvent.
				if (mHP <= 0) {
						if (mHeroID != 1) {				
								mGameManager.KillHero (gameObject);
								mSkillBtn.SendMessage ("DisableSelf");
								PlayDie ();
						}
					DieEvent();
				}
		}

	public virtual void  BeAttackEvent(){
			
	}
	
		private string GetSoundFolder(){
		return mSoundFolder[mHeroID-1];
	}
	
	public  virtual void DieEvent(){
	    //播放死亡声音
		OOAudioPlayer.Instance.PlaySound (GetSoundFolder() + "dead");
	}
		
		public bool IsCanAttack ()
		{
				if (Random.value < mHero.mEvaeRate) {
						mGameManager.CreatePopText (gameObject, OStringTable.GetString ("PopTips_ShanBi"), Color.yellow);
						return false;
				}
				return true;
		}

		/// <summary>
		/// A critical hit adds a second GetAttack, doubling the damage. Damage and the 1-second
		/// stun go to mTarget, while special skills receive other.
		/// </summary>
		public void AttackOther (GameObject other)
		{
				int mBaoJiAttack = 0;
				if (Random.value < mHero.mCriticalRate * GameDataCenter.mInstance.mItemCritical) {
						mBaoJiAttack = GetAttack ();
						mGameManager.CreatePopText (gameObject, OStringTable.GetString ("PopTips_BaoJi"), Color.yellow);
				}
				mTarget.SendMessage ("Attack", GetAttack () + mBaoJiAttack);
				if (Random.value < mHero.mStunRate) {
						StunOther (mTarget, 1f);
				}
				SpecialSkillAttack (other);
		}

		public void StunOther (GameObject other, float stunTime)
		{
				other.SendMessage ("StunAttack", stunTime);
		}

		/// <summary>
		/// Acts only while Attacking with a live target.
		/// </summary>
		public void StunTarget (float stunTime)
		{
				if (mTarget && mState == EPlayerState.Attacking) {
						StunOther (mTarget, stunTime);
				}
		}

		public void AttackTarget (float attackValue)
		{
				if (mTarget && mState == EPlayerState.Attacking) {
						mTarget.SendMessage ("Attack", attackValue);
				}
		}

		/// <summary>
		/// Never lowers the shield; it keeps the larger of the two values.
		/// </summary>
		public void SetShild (int shildValue)
		{
				mShild = Mathf.Max (shildValue, mShild);
				UpdateUI ();
		}

		public void AddShild (int shildValue)
		{
				mShild += shildValue;
				UpdateUI ();
		}

		public int mLastAttackID = 1;

		public void SetAttackID (int attackID)
		{
				mLastAttackID = attackID;
		}

		private bool mStartAttack = false;
		protected Vector3 mPatrolTarget;

		/// <summary>
		/// The hit itself lands later, when the clip ends and ClipAttackEnd calls PlayAttackEnd.
		/// </summary>
		public void PlayAttack (GameObject other)
		{
				mStartAttack = true;
				mState = EPlayerState.PlayingAttacking;
				mAnimationCtr.PlayAttack (mHero.mAttackRate);
		}

		public void PlayAnimation ()
		{
				iTween.ShakeRotation (gameObject, new Vector3 (0, 0, 20), 0.1f);
		}

		public virtual void PlayUsingSkill ()
		{
				mState = EPlayerState.PlayingSkill;
				mAnimationCtr.PlaySkill1 ();
		}

		public virtual void PlayMove ()
		{
				mAnimationCtr.PlayWalk ();
		}

		public void PlayDie ()
		{
				mAnimationCtr.PlayDie ();
				mState = EPlayerState.Die;
		}

		/// <summary>
		/// Also drops the target, so the idle hook chooses afresh.
		/// </summary>
		public virtual void PlayIdle ()
		{
				mTarget = null;
				mState = EPlayerState.Idle;
				mAnimationCtr.PlayIdle ();
		}

		/// <summary>
		/// When both apply, the skill point wins because it is checked last.
		/// </summary>
		public void FaceTarget ()
		{
				if (mTarget) {
						float signX = Mathf.Sign (GetDistanceX (mTarget));
						Child_Animation.localScale = new Vector3 (-signX, 1, 1);
				}
				if (mIsUsingSkill) {
						float signX = Mathf.Sign (GetDistanceX (mSkillUsePoint));
						Child_Animation.localScale = new Vector3 (-signX, 1, 1);
				}
		}

		public void FacePoint (Vector3 point)
		{
				float signX = Mathf.Sign (GetDistanceX (point));
				Child_Animation.localScale = new Vector3 (-signX, 1, 1);
		}

		public void CreateHealEffect ()
		{
				GameObject c = ResourcesManager.CreateObject ("HP_HF");
				c.transform.parent = transform;
				c.transform.localPosition = new Vector3 (0, 100, -500);
				c.transform.localScale = new Vector3 (320, 320, 320);
				Destroy (c,3);
		}

		/// <summary>
		/// Healing is clamped to max HP, so Relife's 9999 simply refills.
		/// </summary>
		public void HealHP (int healHP)
		{
				mHP += healHP;
				mHP = Mathf.Min (mHP, mMaxHP);
				UpdateUI ();
				CreateHealEffect ();
		}

		public void PlayFreezeEffect (Vector3 usePoint)
		{
			OOAudioPlayer.Instance.PlaySound ("zhujiao/fashi/fashi_bingdong");	
			FacePoint (usePoint);
			GameObject c = ResourcesManager.CreateObject ("bingci");
			c.transform.parent = transform.parent;
			c.transform.localScale = new Vector3 (32, 32, 32);
			c.transform.localPosition = new Vector3 (usePoint.x, transform.localPosition.y - 75, transform.localPosition.z) + new Vector3 (0, 0, -600);
			Destroy (c,3);
		}

		public void PlayFireEffect (Vector3 usePoint)
		{
				OOAudioPlayer.Instance.PlaySound ("zhujiao/fashi/fashi_huoyu");
			FacePoint (usePoint);
			GameObject c = ResourcesManager.CreateObject ("huoyu");
			c.transform.parent = transform.parent;
			c.transform.localScale = new Vector3 (320, 320, 320);
			c.transform.localPosition = new Vector3 (usePoint.x, transform.localPosition.y, transform.localPosition.z) + new Vector3 (150, 350, -600);
			Destroy (c,3);
		}

		/// <summary>
		/// Takes a comma list in which only "1" and "2" add skills. Repeats add again, so "1,2,1"
		/// adds three entries. An empty string adds nothing.
		/// </summary>
		public void RunEvents (string eventString)
		{
				if (eventString != string.Empty) {
						string[] mEvents = eventString.Split (',');
						foreach (string s in mEvents) {
								if (s == "1") {
										AddSpecialSkillList (1);
								}
								if (s == "2") {
										AddSpecialSkillList (2);
								}
						}
				}
		}
    
		/// <summary>
		/// The hit is delivered only in PlayingAttacking. Clearing mStartAttack stops
		/// StatePlayingAttacking from checking the target's death.
		/// </summary>
		public virtual void ClipAttackEnd ()
		{
				if (mState == EPlayerState.PlayingAttacking) {
						PlayAttackEnd ();
						mStartAttack = false;
				}
		}

		private void KillSelf ()
		{
				Destroy (gameObject);
		}

		public virtual void PlayUseSkill1 ()
		{
				mState = EPlayerState.PlayingSkill;
				mAnimationCtr.PlaySkill1 ();
		}

		public virtual void PlayUseSkill2 ()
		{
				mState = EPlayerState.PlayingSkill;
				mAnimationCtr.PlaySkill2 ();        
				Debug.Log ("use skill 2");
		}

		/// <summary>
		/// Restores full HP and returns the hero to Idle.
		/// </summary>
		public void Relife ()
		{
				HealHP (9999);
				PlayIdle ();
		}
}
