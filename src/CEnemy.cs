/// <summary>
/// Holds one enemy's stats from the enemy table. The plain lookup fills every field except mLevel,
/// and the leveled lookup clones a cached entry before setting mLevel and scaling mHP.
/// </summary>
public class CEnemy
{
	public int mID;
	public int mLevel;
	public int mHP;
	public float mHPAdd;
	public float mAttackAdd;
	public int mAttack;
	public int mMoveSpeed;
	public int mMoveType;
	public int mAttackRange;
	public float mAttackRate;
	public int mHurtRange;
	public int mAnimationID;
	public int mAttackType;	//0 near 1 Long    2 jump
	public float mEnemyHeight;
	public int mValue;

	public CEnemy(){}
	/// <summary>
	/// Copies all fifteen fields, so a leveled copy can change mHP and mLevel without altering the
	/// cached table entry it came from.
	/// </summary>
	public CEnemy(CEnemy otherEnemy)
	{
		mID = otherEnemy.mID;
		mLevel = otherEnemy.mLevel;
		mHP = otherEnemy.mHP;
		mHPAdd = otherEnemy.mHPAdd;
		mAttack = otherEnemy.mAttack;
		mMoveSpeed = otherEnemy.mMoveSpeed;
		mAttackRange = otherEnemy.mAttackRange;
		mAttackRate = otherEnemy.mAttackRate;
		mAnimationID = otherEnemy.mAnimationID;
		mAttackType = otherEnemy.mAttackType;
		mHurtRange = otherEnemy.mHurtRange;
		mMoveType = otherEnemy.mMoveType;
		mAttackAdd = otherEnemy.mAttackAdd;
		mValue = otherEnemy.mValue;
		mEnemyHeight = otherEnemy.mEnemyHeight;
	}
}
