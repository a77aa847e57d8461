/*
 * Loads design tables into static caches on the first call to each getter, then answers every
 * later lookup from memory. Each loader starts at row 1, skipping row 0. Some loaders also skip
 * rows whose column 0 begins with "//". A lookup miss gives null, -1, int.MaxValue or 0, depending
 * on the getter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FormManager{
	
	static public Dictionary<int, CEnemy> mEnemyList = null;
	public static Hashtable mHeroList = null;
	public static Hashtable mSkillList = null;
	public static Hashtable mHeroProperty = null;
	public static Dictionary<string, int> mPriceList = null;
	public static Dictionary<int, int> mLevelAward = null;

	static public CEnemy GetEnemy(int enemyID)
	{
		// The enemy ID is the row number itself, not a column, so row 3 becomes enemy 3. Column 0
		// is never read here.
		if(mEnemyList == null)
		{
			mEnemyList = new Dictionary<int, CEnemy>();
			OOFormArray enemyForm = OOFormArray.ReadFormAsset("OOForm/EnemyList");
			for(int i = 1 ; i < enemyForm.mLineCount ; i++)
			{
				CEnemy tempEnemy = new CEnemy();
				tempEnemy.mID = i;
				tempEnemy.mHP = enemyForm.GetInt(1,i);
				tempEnemy.mHPAdd = enemyForm.GetFloat(2,i);
				tempEnemy.mAttack = enemyForm.GetInt(3,i);
				tempEnemy.mMoveSpeed = enemyForm.GetInt(4,i);
				tempEnemy.mAttackRange = enemyForm.GetInt(5,i);
				tempEnemy.mAttackRate = enemyForm.GetFloat(6,i);
				tempEnemy.mAnimationID = enemyForm.GetInt(7,i);
				tempEnemy.mAttackType = enemyForm.GetInt(8,i);
				tempEnemy.mHurtRange = enemyForm.GetInt(9,i);
				tempEnemy.mMoveType = enemyForm.GetInt(10,i);
				tempEnemy.mValue = enemyForm.GetInt(11,i);
				tempEnemy.mAttackAdd = enemyForm.GetFloat(12,i);
				tempEnemy.mEnemyHeight = enemyForm.GetFloat(13,i);
				mEnemyList[tempEnemy.mID] = tempEnemy;
			}
		}
		if(mEnemyList.ContainsKey(enemyID))
		{
			return mEnemyList[enemyID];
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Returns a new copy, so the cached base entry keeps its table values. Only mHP and mLevel
	/// change; attack is not scaled.
	/// </summary>
	static public CEnemy GetEnemy(int enemyID, int enemyLevel)
	{
		CEnemy retEnemy = GetEnemy(enemyID);
		if(retEnemy == null)
		{
			return null;
		}
		
		CEnemy levelEnemy = new CEnemy(retEnemy);
		// HP grows by mHPAdd per level above 1, then truncates toward zero. For example, base 100
		// with mHPAdd 12.5 at level 3 gives 100 + 2 × 12.5 = 125.
		levelEnemy.mHP = (int)(levelEnemy.mHP + (enemyLevel - 1)* levelEnemy.mHPAdd);
		levelEnemy.mLevel = enemyLevel;
		return levelEnemy;
	}

	static public CHero GetHero(int playerID, int playerLevel)
	{
		// Heroes are cached as ID, then level, then CHero. A later row with the same ID and level
		// replaces the earlier one.
		if(mHeroList == null)
		{
			mHeroList = new Hashtable();
			OOFormArray heroForm = OOFormArray.ReadFormAsset("OOForm/PlayerList");
			for(int i = 1 ; i < heroForm.mLineCount ; i ++)
			{
				CHero tempHero = new CHero();
				tempHero.mID = heroForm.GetInt(1,i);
				tempHero.mLevel = heroForm.GetInt(2,i);
				tempHero.mHP = heroForm.GetInt(3,i);
				tempHero.mAttack = heroForm.GetInt(4,i);
				tempHero.mDefense = heroForm.GetInt(5,i);
				tempHero.mAttackRange = heroForm.GetInt(6,i);
				tempHero.mAttackRate = heroForm.GetFloat(7,i);
				tempHero.mMoveSpeed = heroForm.GetInt(8,i);
				tempHero.mStunRate = heroForm.GetFloat(9,i);
				tempHero.mCriticalRate = heroForm.GetFloat(10,i);
				tempHero.mEvaeRate = heroForm.GetFloat(11,i);
				string sSkill = heroForm.GetString(12,i);
				// Column 12 is a comma-separated ID list. Empty pieces, as in "3,,5" or a blank
				// cell, are skipped. Any other piece must parse as an integer, or int.Parse
				// throws.
				string[] skillIDs = sSkill.Split(',');
				foreach(string sID in skillIDs)
				{
					if(sID != string.Empty)
						tempHero.mSkillList.Add(int.Parse(sID));
				}
				if(!mHeroList.ContainsKey(tempHero.mID))
				{
					mHeroList[tempHero.mID] = new Hashtable();
				}
				((Hashtable)mHeroList[tempHero.mID])[tempHero.mLevel] = tempHero;
			}
		}
		if(!mHeroList.ContainsKey(playerID))
		{
			return null;
		}
		else if(!((Hashtable)mHeroList[playerID]).ContainsKey(playerLevel))
		{
			return null;
		}
		else
		{
			return (CHero)((Hashtable)mHeroList[playerID])[playerLevel];
		}
	}

	/// <summary>
	/// Returns attack for propertyID 2 and HP for 3. Any other ID, or a missing hero or level,
	/// returns -1. LevelUpManager.CanUp reads -1 as "no next level".
	/// </summary>
	public static float GetHeroProperty(int playerID, int propertyID, int propertyLevel)
	{
		if(mHeroProperty == null)
		{
			mHeroProperty = new Hashtable();
			OOFormArray heroPropertyForm = OOFormArray.ReadFormAsset("OOForm/HeroProperty");
			for(int i = 1 ; i < heroPropertyForm.mLineCount ; i ++)
			{
				CHeroProperty tempHeroProperty = new CHeroProperty();
				// This table is read through the current-line cursor and single-argument getters,
				// rather than row-indexed calls.
				heroPropertyForm.SetCurrentLine(i);
				tempHeroProperty.mID = heroPropertyForm.GetInt(1);
				tempHeroProperty.mLevel = heroPropertyForm.GetInt(2);
				tempHeroProperty.mHP = heroPropertyForm.GetInt(3);
				tempHeroProperty.mAttack = heroPropertyForm.GetInt(4);
				
				if(!mHeroProperty.ContainsKey(tempHeroProperty.mID))
				{
					mHeroProperty[tempHeroProperty.mID] = new Hashtable();
				}
				((Hashtable)mHeroProperty[tempHeroProperty.mID])[tempHeroProperty.mLevel] = tempHeroProperty;
			}
		}
		if(!mHeroProperty.ContainsKey(playerID))
		{
			return -1;
		}
		else if(!((Hashtable)mHeroProperty[playerID]).ContainsKey(propertyLevel))
		{
			return -1;
		}
		else
		{
			CHeroProperty tempHeroP =(CHeroProperty)((Hashtable)mHeroProperty[playerID])[propertyLevel];
			if(propertyID == 2)return tempHeroP.mAttack;
			if(propertyID == 3)return tempHeroP.mHP;
		}
		return -1;
	}

	public static CSkill GetSkill(int skillID, int skillLevel)
	{
		if(mSkillList == null)
		{
			mSkillList = new Hashtable();
			OOFormArray skillForm = OOFormArray.ReadFormAsset("OOForm/SkillList");
			for(int i = 1 ; i < skillForm.mLineCount ; i ++)
			{
				skillForm.mCurrentLine = i;
				// Rows whose column 0 starts with "//" are comments and add no skill.
				if(skillForm.GetString(0).StartsWith("//"))
					continue;
				CSkill tempSkill = new CSkill();
				tempSkill.mID = skillForm.GetInt(1);
				tempSkill.mLevel = skillForm.GetInt(2);
				tempSkill.mUseType = skillForm.GetInt(3);
				tempSkill.mArgs = new Hashtable();
				// Columns 4, 5 and 8 become arg1, arg2 and arg3, column 6 becomes the event
				// string, and column 7 goes to mFreezeTime.
				tempSkill.mArgs["arg1"] = skillForm.GetFloat(4);
				tempSkill.mArgs["arg2"] = skillForm.GetFloat(5);
				tempSkill.mArgs["event"] = skillForm.GetString(6);
				tempSkill.mFreezeTime = skillForm.GetFloat(7);
				tempSkill.mArgs["arg3"] = skillForm.GetFloat(8);
				if(!mSkillList.ContainsKey(tempSkill.mID))
				{
					mSkillList[tempSkill.mID] = new Hashtable();
				}
				((Hashtable)mSkillList[tempSkill.mID])[tempSkill.mLevel] = tempSkill;
			}
		}
		if(!mSkillList.ContainsKey(skillID))
		{
			return null;
		}
		else if(!((Hashtable)mSkillList[skillID]).ContainsKey(skillLevel))
		{
			return null;
		}
		else
		{
			return (CSkill)((Hashtable)mSkillList[skillID])[skillLevel];
		}
	}


	/// <summary>
	/// Column 0 holds the key and column 2 the price; column 1 is not read. A duplicate key keeps
	/// the last row. A missing key returns int.MaxValue.
	/// </summary>
	public static int GetPrice(string key)
	{
		if(mPriceList == null)
		{
			mPriceList = new Dictionary<string, int>();
			OOFormArray priceForm = OOFormArray.ReadFormAsset("OOForm/PriceTable");
			for(int i = 1 ; i < priceForm.mLineCount ; i ++)
			{
				if(priceForm.GetString(0,i).StartsWith("//"))
					continue;
				string skey = priceForm.GetString(0,i);
				int iPrice = priceForm.GetInt(2,i);
				mPriceList[skey] = iPrice;
			}
		}

		if(mPriceList.ContainsKey(key))
		{
			return mPriceList[key];
		}
		else
		{
			return int.MaxValue;
		}
	}



	/// <summary>
	/// Builds a fresh instance on each call, so each holder keeps its own hit counter. IDs other
	/// than 1 and 2 return null.
	/// </summary>
	public static CSkillSpecial GetSpecialSkill(int skillID)
	{
		CSkillSpecial skill = null;
		switch(skillID)
		{
		case 1:
			skill = new CSkillBeAttackAddShild();
			break;
		case 2:
			skill = new CSkillAttackBackOther();
			break;
		}
		return skill;
	}

	/// <summary>
	/// The level number is the row index and the award is column 0. Comment rows are skipped but
	/// still use up their index. If row 2 is a comment, level 2 returns 0 while level 3 still reads
	/// row 3.
	/// </summary>
	public static int GetLevelAward(int level)
	{
		if(mLevelAward == null)
		{
			mLevelAward = new Dictionary<int, int>();
			OOFormArray priceForm = OOFormArray.ReadFormAsset("OOForm/LevelAward");
			for(int i = 1 ; i < priceForm.mLineCount ; i ++)
			{
				if(priceForm.GetString(0,i).StartsWith("//"))
					continue;
				mLevelAward[i] = priceForm.GetInt(0,i);
			}
		}
		
		if(mLevelAward.ContainsKey(level))
		{
			return mLevelAward[level];
		}
		else
		{
			return 0;
		}
	}

	public static string GetRandomTips()
	{
		// The int overload of Random.Range excludes the upper bound, so this picks GameTips_1
		// through GameTips_9.
		int tipsID = UnityEngine.Random.Range(1,10);
		string keyStr = "GameTips_"+tipsID.ToString();
		return OStringTable.GetString(keyStr);
	}

}
