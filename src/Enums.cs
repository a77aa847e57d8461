/// <summary>
/// The states, sides, animation names and ids that the scripts share.
/// </summary>
public enum EPlayerState
{
	Idle,
	Patrol,
	MovingToTarget,
	Attacking,
	PlayingAttacking,
	MovingToUseSkill,
	PlayingSkill,
	Die,
	Over,
}

public enum EEnemyState
{
	Idle,
	MovingToTarget,
	Attacking,
	PlayingAttacking,
	Stuning,
	Die,
	Over,
}

public enum EMoveSide
{
	Left,
	Right,
}

// The names are the clip names that the animation controls add and play.
public enum EPlayerAnimation
{
	Animation_Idle,
	Animation_Move,
	Animation_Attack,
	Animation_Attack2,
	Animation_BeAttack,
	Animation_Die,
	Animation_Skill_1,
	Animation_Skill_2,
}

public enum EEnemyAnimation
{
	Animation_Idle,
	Animation_Move,
	Animation_Attack,
	Animation_Die,
}

public enum ELevelEvent
{
	AddEnemy,
}

// CSkill.mUseType: 0 used at once, 1 and 2 armed and aimed on the battlefield.
public enum SkillUseType
{
	Immediately = 0,
	ShowSkillArea = 1,
	ShowSkillArea2 = 2,
}

// The upgradable properties of a hero, as GetPlayerTypeLevel numbers them.
public enum HeroProperty
{
	HERO = 1,
	ATTACK = 2,
	HP = 3,
	SKILL_1 = 4,
	SKILL_2 = 5,
}

// BulletLogic.mDirection is an int, so the directions are int constants.
public static class EMoveDirection
{
	public const int Left = 1;
	public const int Right = 2;
}
