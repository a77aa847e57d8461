/*
 * A thrown mine that arcs under gravity, lands, then waits for enemies. Start launches it upward
 * at 100 with gravity 1800 and sets the sign of its horizontal speed from mSide. State 0 is flight
 * until it drops below the level's ground height. State 1 is armed: once any enemy is within
 * mMineWarnRange, it damages enemies in mMineAttackRange, explodes and destroys itself.
 */
using UnityEngine;

public class MineLogic : OOGameObject {

	GameManager mGameManager;
	// Use this for initialization
	void Start () {
		mGameManager = GameManager.mInstance;
		mIsMotion = true;
		mVSpeed = 100;
		mGravity = 1800;
		if(mSide == EMoveSide.Right){
			mHSpeed = mHSpeed;
		}
		else{
			mHSpeed = -mHSpeed;
		}
		
	}

	void EffectPlayBom(){
		OOAudioPlayer.Instance.PlaySound("zhujiao/cike/explode");
		GameObject obj = ResourcesManager.CreateObject("baozha",transform.localPosition + new Vector3(0,0,-800),new Vector3(320,320,320),mGameManager.Panel_Game);
		GameObject.Destroy(obj,2.0f);
	}
	
	// Update is called once per frame
	void Update () {
		MotionUpdate();

	    if(mState == 0){
			if(transform.localPosition.y < GameDataCenter.mInstance.mLevelLand){
				mIsMotion = false;
				mState = 1;
				SetY(GameDataCenter.mInstance.mLevelLand);
			}
		}

		if(mState == 1){
			if(mGameManager.GetEnemyList(transform.localPosition.x,mMineWarnRange).Length > 0){
				GameObject[] objs = mGameManager.GetEnemyList(transform.localPosition.x, mMineAttackRange);
				foreach(GameObject obj in objs){
					// Only enemies whose move type is 1 take damage; other enemies inside the
					// blast are untouched.
					if(obj.GetComponent<EnemyLogic>().mEnemyData.mMoveType == 1){
						obj.SendMessage("Attack",mMineAttack);
					}
				}
				EffectPlayBom();
				GameObject.Destroy(gameObject);
			}
		}
	}

	public int mMineAttack;
	public int mMineAttackRange;
	public int mMineWarnRange;
//mSide决定飞行方向
	public EMoveSide mSide;

	int mState;

}
