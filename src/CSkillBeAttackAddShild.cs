/*
 * Counts hits taken and, on every third one, adds one shield through the owner's HeroLogic, then
 * restarts the count.
 */
using UnityEngine;

public class CSkillBeAttackAddShild : CSkillSpecial
{
	public int mAttackTimes;
	public override void EventBeAttack()
	{
		mAttackTimes ++;
		if(mAttackTimes >= 3)
		{
			mAttackTimes = 0;
			mSelf.GetComponent<HeroLogic>().AddShild(1);
		}
	}
}
