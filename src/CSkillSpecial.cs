/*
 * Base for passive skills whose hit hooks do nothing unless overridden.
 */
using UnityEngine;

public class CSkillSpecial : CSkill
{
	public GameObject mSelf;
	public GameObject mOther;

	public virtual void EventAttackOther(GameObject other)
	{}
	public virtual void EventBeAttack()
	{}
}
