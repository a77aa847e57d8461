/*
 * Runs the hero upgrade screen, showing one hero at a time with five upgradeable properties.
 * Property 1 is level, 2 is attack, 3 is HP, and 4 and 5 are the hero's first and second skills.
 * The shown hero cycles through the open heroes via GameDataCenter.mLevelUpSelection. Every change
 * calls UpdateUI to refresh the description, cost, icons, level and money. An upgrade first uses
 * CanUp to confirm the table has a next level, then prices it with GetLvUpMoney, spends the money,
 * stores the level and saves.
 */
using UnityEngine;

public class LevelUpManager : MonoBehaviour {

	/// <summary>
	/// Property icons for each hero, indexed by property ID minus one; UpdateIconSprite lights the
	/// selected icon.
	/// </summary>
	public UISprite[] SpriteIcon_Hero_1;
	public UISprite[] SpriteIcon_Hero_2;
	public UISprite[] SpriteIcon_Hero_3;
	public UISprite[] SpriteIcon_Hero_4;

	/// <summary>
	/// One panel per hero, indexed by hero ID minus one.
	/// </summary>
	public GameObject[]	Panel_Hero_X;

	/// <summary>
	/// Idle clips in hero order; Start registers the first as Hero_1, the second as Hero_2, and so
	/// on.
	/// </summary>
	public EasyMotion2D.SpriteAnimationClip[] Animation_Idle;

	public EasyMotion2D.SpriteAnimation mAnimationHero;

	public GameObject Panel_Hero_Previous = null;

	public int mSelectHeroID = 1;
	public int mSelectHeroProperty = 1;

	public UILabel Label_Money;
	public UILabel Label_Need_Money;
	public UILabel Label_Level;
	public UILabel Label_Information;

	/// <summary>
	/// Indexed by property ID to build the analytics key in OnUpgrade; index 0 is never used.
	/// </summary>
	string[] information_text = { string.Empty , "Level" , "Attack" , "HP" , "Skill1" , "Skill2" };
	bool mIsInit = false;
	// Use this for initialization
	void Start () {
		int heroIndex = 1;
		foreach(EasyMotion2D.SpriteAnimationClip clip in Animation_Idle)
		{
			mAnimationHero.AddClip(clip,"Hero_"+heroIndex.ToString());
			heroIndex++;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Runs once on the first Update, which comes after Start has added the clips that ShowHero
		// plays.
		if(!mIsInit)
		{
			mIsInit = true;
			ShowHero();
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnBack();
		}
	}

	void OnBack()
	{
		GlobalModule.Instance.PopScene();
	}

	int GetNextHero()
	{
		// Wraps around: with 3 open heroes, next from 3 gives 1, and previous from 1 gives 3.
		GameDataCenter.mInstance.mLevelUpSelection ++;
		if(GameDataCenter.mInstance.mLevelUpSelection > GameDataCenter.mInstance.GetOpenHeroCount())
		{
			GameDataCenter.mInstance.mLevelUpSelection = 1 ;
		}
		return GameDataCenter.mInstance.mLevelUpSelection;
	}

	int GetPreviousHero()
	{
		GameDataCenter.mInstance.mLevelUpSelection --;
		if(GameDataCenter.mInstance.mLevelUpSelection < 1)
		{
			GameDataCenter.mInstance.mLevelUpSelection = GameDataCenter.mInstance.GetOpenHeroCount();
		}
		return GameDataCenter.mInstance.mLevelUpSelection;
	}

	void OnNextHero()
	{
		ShowHero(GetNextHero());
	}

	void OnPreviousHero()
	{
		ShowHero(GetPreviousHero());
	}
	
	void ShowHero()
	{
		ShowHero(GameDataCenter.mInstance.mLevelUpSelection);
	}

	/// <summary>
	/// heroID must lie between 1 and the number of hero panels. Showing a hero resets the selected
	/// property to 1.
	/// </summary>
	void ShowHero(int heroID)
	{
		if(Panel_Hero_Previous)
		{
			Panel_Hero_Previous.SetActiveRecursively(false);
		}
		Panel_Hero_X[heroID-1].SetActiveRecursively(true);
		Panel_Hero_Previous = Panel_Hero_X[heroID-1];
		mAnimationHero.Play("Hero_"+heroID.ToString());
		mSelectHeroID = heroID;
		mSelectHeroProperty = 1;
		UpdateUI();
		GlobalModule.Instance.ChangeAvater(mAnimationHero.gameObject,heroID);
	}

	public void SelectHeroProperty(int heroID, int heroProperty)
	{
		mSelectHeroID = heroID;
		mSelectHeroProperty = heroProperty;
		UpdateUI();
	}

	void UpdateInformation(int heroID, int propertyID)
	{
		// Level text describes the next level, so hero 2 at level 4 shows HeroInfo_2_1_5. Skill
		// text switches to the "_full" key from level 9 on, but only if that key exists.
		int curLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(heroID, propertyID);
		if(propertyID == 1)
		{
			Label_Information.text = OStringTable.GetString("HeroInfo_"+heroID.ToString()+"_1_"+(curLevel+1).ToString());
		}
		else if(propertyID == 2 || propertyID == 3)
		{
			Label_Information.text = OStringTable.GetString("HeroInfo_"+heroID.ToString()+"_"+propertyID.ToString());
		}
		else if(propertyID == 4 || propertyID == 5)
		{
			string keyStr = "HeroInfo_"+heroID.ToString()+"_"+propertyID.ToString();
			if(curLevel >= 9 && OStringTable.HasString(keyStr+"_full"))
			{
				Label_Information.text = OStringTable.GetString(keyStr+"_full");
			}
			else
			{
				Label_Information.text = OStringTable.GetString(keyStr);
			}
		}
		
	}

	public void UpdateUI()
	{
		UpdateInformation(mSelectHeroID , mSelectHeroProperty);
		// Shows the price of the next level, or "Max" when the table has no next level.
		if(CanUp(mSelectHeroID, mSelectHeroProperty))
		{
			Label_Need_Money.text = GetLvUpMoney(mSelectHeroID, mSelectHeroProperty, 
			                                     GameDataCenter.mInstance.GetPlayerTypeLevel(mSelectHeroID, mSelectHeroProperty)+1).ToString();
		}
		else
		{
			Label_Need_Money.text = "Max";
		}
		UpdateIconSprite();
		Label_Level.text = "Level " + GameDataCenter.mInstance.GetPlayerTypeLevel(mSelectHeroID, mSelectHeroProperty).ToString();
		Label_Money.text = GameDataCenter.mInstance.mData.mMoney.ToString();
		if(Panel_Hero_Previous)
		{
			// Asks the visible hero panel to refresh its own widgets.
			Panel_Hero_Previous.SendMessage("UpdateUI");
		}
	}

	void UpdateIconSprite()
	{
		UISprite[] boss = SpriteIcon_Hero_1;
		switch(mSelectHeroID)
		{
		case 2: boss =  SpriteIcon_Hero_2;break;
		case 3: boss =  SpriteIcon_Hero_3;break;
		case 4: boss =  SpriteIcon_Hero_4;break;
		}
		foreach(UISprite sp in boss)
		{
			sp.color = Color.gray;
		}
		// mSelectHeroProperty must lie between 1 and the length of the icon array.
		boss[mSelectHeroProperty-1].color = Color.white;

	}

	/// <summary>
	/// The branch is chosen by mSelectHeroProperty, while the level lookup uses property. Every
	/// call in this class passes mSelectHeroProperty as property.
	/// </summary>
	public bool CanUp(int heroID, int property)
	{
		int curLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(heroID, property);
		bool isOpen = false;
		if(mSelectHeroProperty == 1)	//hero
		{
			if(FormManager.GetHero(heroID, curLevel+1) != null)
			{
				isOpen = true;
			}
		}
		else if(mSelectHeroProperty == 2) //hero attack
		{
			if(FormManager.GetHeroProperty(heroID, 2, curLevel+1) > -1)
			{
				isOpen = true;
			}
		}
		else if(mSelectHeroProperty == 3) //hero hp
		{
			if(FormManager.GetHeroProperty(heroID, 3, curLevel+1) > -1)
			{
				isOpen = true;
			}
		}
		else if(mSelectHeroProperty == 4) //hero skill1
		{
			// Skill IDs come from the hero's level-1 row. Slot 4 uses the first ID and slot 5 the
			// second, and the skill table must hold the next level.
			CHero nowHero = FormManager.GetHero(heroID, 1);
			if(nowHero != null && nowHero.mSkillList.Count >= 1 && FormManager.GetSkill(nowHero.mSkillList[0], curLevel+1) != null)
			{
				isOpen = true;
			}
		}
		else if(mSelectHeroProperty == 5) //hero skill2
		{
			CHero nowHero = FormManager.GetHero(heroID, 1);
			if(nowHero != null && nowHero.mSkillList.Count >= 2 && FormManager.GetSkill(nowHero.mSkillList[1], curLevel+1) != null)
			{
				isOpen = true;
			}
		}
	
		return isOpen;
	}

	public void OnUpgrade()
	{
		int curLevel = GameDataCenter.mInstance.GetPlayerTypeLevel(mSelectHeroID, mSelectHeroProperty);
		if(CanUp(mSelectHeroID, mSelectHeroProperty))
		{
			int needMoney = GetLvUpMoney(mSelectHeroID, mSelectHeroProperty, curLevel+1);
			// If AddMoney returns false, the shop prompt opens and no level changes.
			if(GameDataCenter.mInstance.AddMoney(-needMoney))
			{
				// For example, hero 2 raising Attack to level 3 gives the key Hero_2_Attack_3.
				string kString = "Hero_" + mSelectHeroID.ToString() + "_" +  information_text[mSelectHeroProperty] + "_" + (curLevel+1).ToString();
				UMengManager.LevelUp(kString);
				// The level is stored before UpdateUI runs, so the screen shows the new level and
				// the next price.
				GameDataCenter.mInstance.SetPlayerTypeLevel(mSelectHeroID, mSelectHeroProperty, curLevel+1);
				UpdateUI();
				OOAudioPlayer.Instance.PlaySound("UI/shop/Sound_Gold");
				GlobalModule.Instance.ChangeAvater(mAnimationHero.gameObject,mSelectHeroID);
				GameDataCenter.mInstance.mHasLevelUp = true;
				GameDataCenter.mInstance.Save();
			}
			else
			{
				GlobalModule.Instance.ShowAskToShop();
			}
		}
	}

	/// <summary>
	/// Level upgrades are priced by Hero_Lv_N, and every other property shares Skill_Lv_N. An
	/// unknown propertyID or a missing key yields int.MaxValue.
	/// </summary>
	public int GetLvUpMoney(int heroID, int propertyID, int nextLevel)
	{
		int needMoney = int.MaxValue;
		switch(propertyID)
		{
		case 1:	//hero
			{
				string keyStr = "Hero_Lv_"+nextLevel.ToString();
				needMoney = FormManager.GetPrice(keyStr);
			}
			break;
		case 2: case 3: case 4: case 5:// hero property
			{
				string keyStr = "Skill_Lv_"+nextLevel.ToString();
				needMoney = FormManager.GetPrice(keyStr);
			}
			break;
		}
		return needMoney;
	}

	void OnAddMoney()
	{
		GlobalModule.Instance.PushScene("Shop");
	}
}
