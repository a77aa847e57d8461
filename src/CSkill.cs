/*
 * Holds one skill level's row; mArgs holds the table's arg1, arg2, arg3 and event columns.
 */
using System.Collections;
using System.Collections.Generic;

public class CSkill
{
	public int mID;
	public int mLevel;
	// 类型 0 instance 1 enable
	public int mUseType;
	public float mFreezeTime;
	public Hashtable mArgs;
	public List<int> mSkills;

}
