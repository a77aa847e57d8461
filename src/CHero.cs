/*
 * Holds one hero's stats at one level, filled from a single row of the player table, with the
 * skill IDs that row lists.
 */
using System.Collections.Generic;

public class CHero
{
	public int mID;
	public int mLevel;
	public int mHP;
	public int mAttack;
	public int mDefense;
	public float mAttackRange;
	public float mAttackRate;
	public float mMoveSpeed;
	public int mAnimationID;
	public float mStunRate;
	public float mCriticalRate;
	public float mEvaeRate;
	public List<int> mSkillList = new List<int>();

	public CHero(){}
}
