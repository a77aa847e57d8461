/*
 * On every third hit this owner lands, sends the target an Attack message with 6 and then an
 * AttackBack message.
 */
using UnityEngine;

public class CSkillAttackBackOther : CSkillSpecial
{
	public int mAttackTimes;
	public override void EventAttackOther(GameObject other)
	{
		mAttackTimes ++;
		if(mAttackTimes >= 3)
		{
			mAttackTimes = 0;
			other.SendMessage("Attack",6);
			other.SendMessage("AttackBack");
		}
	}
}
