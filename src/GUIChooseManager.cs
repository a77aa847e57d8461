/*
 * Drives the pre-battle screen where heroes, skills and runes are chosen. On the first Update,
 * Init unlocks heroes 3 and 4 by level and shows each hero as active or locked from the saved
 * OpenHero flags. It also restores skill choices from PlayerPrefs and checks achievement 1.
 * OnSelectHero and ActiveHero toggle heroes 2–4, and ShowItemInfo with OnBuyRune buys runes
 * through the shared mSelectRune. SaveSelect turns the on-screen state into GameDataCenter's hero
 * list and item multipliers, and both OnBack and OnGo call it before leaving the scene.
 */
using System;
using EasyMotion2D;
using UnityEngine;
using SpriteRenderer = EasyMotion2D.SpriteRenderer;

public class GUIChooseManager : MonoBehaviour
{
	public SpriteRenderer mHeroAnimation_1;
	public UICheckbox mSkill_1;
	public UICheckbox mSkill_2;

	public SpriteRenderer mHeroAnimation_2;
	public UITexture mHeroLock_2;
	public UICheckbox mSkill_3;
	public UICheckbox mSkill_4;
	/// <summary>
	/// These flags hold whether heroes 2–4 take part in the battle. ActiveHero and OnSelectHero
	/// write them, and SaveSelect reads them.
	/// </summary>
	public bool mHero_Active_2 = true;

	public SpriteRenderer mHeroAnimation_3;
	public UITexture mHeroLock_3;
	public bool mHero_Active_3 = false;
	public UICheckbox mSkill_5;
	public UICheckbox mSkill_6;

	public SpriteRenderer mHeroAnimation_4;
	public UITexture mHeroLock_4;
	public bool mHero_Active_4 = false;
	public UICheckbox mSkill_7;
	public UICheckbox mSkill_8;

	public UICheckbox mItem_1;
	public UICheckbox mItem_2;
	public UICheckbox mItem_3;
	public UICheckbox mItem_4;

	public GUIPanelNewHero Panel_New_Hero;

	private bool mInit;
	public GameObject[] HeroGroup_2;
	public GameObject[] HeroGroup_3;
	public GameObject[] HeroGroup_4;

	private bool mIsItem_1;
	private bool mIsItem_2;
	private bool mIsItem_3;
	private bool mIsItem_4;

	public GameObject Texture_Mask;
	public GameObject Panel_Dialog;
	public GameObject Texture_Dialog;
	/// <summary>
	/// Indexed by rune 0–3. Runes 3 and 4 use a negative x scale, which mirrors the dialog texture.
	/// </summary>
	private float[] Pos_Dialog = new float[] {-190, -65, 55, 190};
	private float[] Scale_Dialog = new float[] {341, 341, -341, -341};
	public GameObject IBtn_Buy;
	public UILabel Label_Dialog_Text;

	public GameObject[] Rune_Btn;
	private float[] Pos_Panel_Info = new float[] {188, 188, -150, -150};
	private string[] Text_key = new string[] {"Item_Info_HeroAddAttack", "Item_Info_EnemyDeAttack", "Item_Info_HeroAddHP", "Item_Info_HeroAddCritical"};
	private string[] Price_Key = new string[] {"Rune_1", "Rune_2", "Rune_3", "Rune_4"};
	public UILabel Label_Item_Money;
	public UISprite Sprite_Money;

	public GameObject Panel_Item_Info;
	/// <summary>
	/// The selected rune, numbered 1–4. ShowItemInfo sets it, and OnBuyRune uses it for pricing and
	/// for Rune_Btn[mSelectRune - 1].
	/// </summary>
	private int mSelectRune = 1;

	public GameObject Panel_Skill_Help;
	public UISprite Sprite_Skill_Icon;
	public UILabel Label_Skill_Help;




	// Use this for initialization
	void Start ()
	{
	}

	private void Init ()
	{
		if (!mInit)
		{
			mInit = true;
			GlobalModule.Instance.ChangeAvater(mHeroAnimation_1.gameObject, 1);
			GlobalModule.Instance.ChangeAvater(mHeroAnimation_2.gameObject, 2);
			GlobalModule.Instance.ChangeAvater(mHeroAnimation_3.gameObject, 3);
			GlobalModule.Instance.ChangeAvater(mHeroAnimation_4.gameObject, 4);
			// Hero 3 opens from level 11 and hero 4 from level 21. Because the flag is read before
			// it is set, the new-hero panel appears only the first time.
			if (GameDataCenter.mInstance.GetCurrentLevel() >= 11)
			{
				if (!GameDataCenter.mInstance.mData.GetBool("OpenHero_3"))
				{
					Panel_New_Hero.ShowHero(3);
				}
				GameDataCenter.mInstance.mData.SetBool("OpenHero_3", true);
			}
			if (GameDataCenter.mInstance.GetCurrentLevel() >= 21)
			{
				if (!GameDataCenter.mInstance.mData.GetBool("OpenHero_4"))
				{
					Panel_New_Hero.ShowHero(4);
				}
				GameDataCenter.mInstance.mData.SetBool("OpenHero_4", true);
			}
			// Hero 1 is passed too, but ActiveHero returns at once for any ID other than 2–4.
			for (int i = 1; i < 5; i++)
			{
				if (GameDataCenter.mInstance.mData.GetBool("OpenHero_" + i))
				{
					ActiveHero(i, true);
				}
				else
				{
					ActiveHero(i, false);
				}
			}

			// A stored value of 2 selects the second skill. The default of 1 keeps the checkbox
			// state set in the scene.
			int selectSkill = PlayerPrefs.GetInt("Hero_Select_1", 1);
			if (selectSkill == 2)
			{
				mSkill_1.isChecked = false;
				mSkill_2.isChecked = true;
			}

			selectSkill = PlayerPrefs.GetInt("Hero_Select_2", 1);
			if (selectSkill == 2)
			{
				mSkill_3.isChecked = false;
				mSkill_4.isChecked = true;
			}

			selectSkill = PlayerPrefs.GetInt("Hero_Select_3", 1);
			if (selectSkill == 2)
			{
				mSkill_5.isChecked = false;
				mSkill_6.isChecked = true;
			}

			selectSkill = PlayerPrefs.GetInt("Hero_Select_4", 1);
			if (selectSkill == 2)
			{
				mSkill_7.isChecked = false;
				mSkill_8.isChecked = true;
			}

			// Achievement 1 is granted and announced once four heroes are open.
			if (!GameDataCenter.mInstance.GetAchieveOpen(1))
			{
				if (GameDataCenter.mInstance.GetOpenHeroCount() >= 4)
				{
					GameDataCenter.mInstance.SetAchieveOpen(1);
					GlobalModule.Instance.ShowAchieve(1);
				}
			}
			// Persists the OpenHero flags set above.
			GameDataCenter.mInstance.Save();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		Init();

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBack();
		}
	}

	void OnBack ()
	{
		SaveSelect();
		GlobalModule.Instance.Panel_Guide.HideAll();
		GlobalModule.Instance.Panel_Guide.HideHelp();
		GlobalModule.Instance.LoadSceneN("GameMap");
	}

	void BuyLevelSuccess ()
	{
		GameDataCenter.mInstance.mData.SetBool("mUnlockGame", true);
		GameDataCenter.mInstance.Save();
		GoFight();
	}

	void OnGo ()
	{
		SaveSelect();
		// From level 11, fighting requires the mUnlockGame flag. Without it a purchase is started
		// instead. BuyLevelSuccess sets that flag and goes on to GoFight.
		if (GameDataCenter.mInstance.GetCurrentLevel() >= 11 && !GameDataCenter.mInstance.mData.GetBool("mUnlockGame", false))
		{
			PlatformManager.BuyMoney(101);
		}
		else
		{
			GoFight();
		}
	}

	void GoFight ()
	{
		UMengManager.PlayLevel();
		GlobalModule.Instance.LoadSceneN("GameMain");
	}

	/// <summary>
	/// Only IDs 2–4 change anything. The active branch hides the lock texture and activates the
	/// hero's group objects. The inactive branch hides the hero and shows the lock, but leaves the
	/// group objects unchanged.
	/// </summary>
	void ActiveHero (int heroID, bool isActive)
	{
		SpriteRenderer animationHero = null;
		UITexture lockTexture = null;
		GameObject[] heroGroup = null;
		if (heroID == 2)
		{
			animationHero = mHeroAnimation_2;
			lockTexture = mHeroLock_2;
			mHero_Active_2 = isActive;
			heroGroup = HeroGroup_2;
		}
		else if (heroID == 3)
		{
			animationHero = mHeroAnimation_3;
			lockTexture = mHeroLock_3;
			mHero_Active_3 = isActive;
			heroGroup = HeroGroup_3;
		}
		else if (heroID == 4)
		{
			animationHero = mHeroAnimation_4;
			lockTexture = mHeroLock_4;
			mHero_Active_4 = isActive;
			heroGroup = HeroGroup_4;
		}
		else
		{
			return;
		}
		if (isActive)
		{
			animationHero.color = new Color(255, 255, 255, 255);
			lockTexture.alpha = 0;
			if (heroGroup != null)
			{
				foreach (GameObject obj in heroGroup)
				{
					obj.SetActiveRecursively(true);
				}
			}
		}
		else
		{
			animationHero.color = new Color(255, 255, 255, 0);
			lockTexture.alpha = 255;
		}
	}

	/// <summary>
	/// Toggles the hero whose background was clicked, and isActive becomes the new state. Any other
	/// object name is ignored.
	/// </summary>
	void OnSelectHero (GameObject obj)
	{
		bool isActive = true;
		int heroID = 2;
		if (obj.name == "Texture_BG_2")
		{
			heroID = 2;
			if (mHero_Active_2)
			{
				isActive = false;
			}
			mHero_Active_2 = !mHero_Active_2;
		}
		else if (obj.name == "Texture_BG_3")
		{
			heroID = 3;
			if (mHero_Active_3)
			{
				isActive = false;
			}
			mHero_Active_3 = !mHero_Active_3;
		}
		else if (obj.name == "Texture_BG_4")
		{
			heroID = 4;
			if (mHero_Active_4)
			{
				isActive = false;
			}
			mHero_Active_4 = !mHero_Active_4;
		}
		else
		{
			return;
		}
		ActiveHero(heroID, isActive);
	}

	public void SaveSelect ()
	{
		// Rebuilds the hero list from scratch, and hero 1 is always added. mSelectSkill is
		// zero-based, while PlayerPrefs stores 1 or 2. For example, with mSkill_4 checked, hero 2
		// gets 1 and "Hero_Select_2" gets 2.
		GameDataCenter.mInstance.mHeroPlayInfo.Clear();
		int selectSkill = 0;
		if (mSkill_2.isChecked)
		{
			selectSkill = 1;
			PlayerPrefs.SetInt("Hero_Select_1", 2);
		}
		else
		{
			PlayerPrefs.SetInt("Hero_Select_1", 1);
		}
		CHeroPlayInfo info1 = new CHeroPlayInfo();
		info1.mID = 1;
		info1.mSelectSkill = selectSkill;
		GameDataCenter.mInstance.mHeroPlayInfo.Add(info1);
		// An inactive hero is left out of the list, and its OpenHero flag is cleared.
		if (mHero_Active_2)
		{
			selectSkill = 0;
			if (mSkill_4.isChecked)
			{
				selectSkill = 1;
				PlayerPrefs.SetInt("Hero_Select_2", 2);
			}
			else
			{
				PlayerPrefs.SetInt("Hero_Select_2", 1);
			}
			CHeroPlayInfo info2 = new CHeroPlayInfo();
			info2.mID = 2;
			info2.mSelectSkill = selectSkill;
			GameDataCenter.mInstance.mHeroPlayInfo.Add(info2);
			GameDataCenter.mInstance.mData.SetBool("OpenHero_2", true);
		}
		else
		{
			GameDataCenter.mInstance.mData.SetBool("OpenHero_2", false);
		}

		if (mHero_Active_3)
		{
			selectSkill = 0;
			if (mSkill_6.isChecked)
			{
				selectSkill = 1;
				PlayerPrefs.SetInt("Hero_Select_3", 2);
			}
			else
			{
				PlayerPrefs.SetInt("Hero_Select_3", 1);
			}
			CHeroPlayInfo info3 = new CHeroPlayInfo();
			info3.mID = 3;
			info3.mSelectSkill = selectSkill;
			GameDataCenter.mInstance.mHeroPlayInfo.Add(info3);
			GameDataCenter.mInstance.mData.SetBool("OpenHero_3", true);
		}
		else
		{
			GameDataCenter.mInstance.mData.SetBool("OpenHero_3", false);
		}

		if (mHero_Active_4)
		{
			selectSkill = 0;
			if (mSkill_8.isChecked)
			{
				selectSkill = 1;
				PlayerPrefs.SetInt("Hero_Select_4", 2);
			}
			else
			{
				PlayerPrefs.SetInt("Hero_Select_4", 1);
			}
			CHeroPlayInfo info4 = new CHeroPlayInfo();
			info4.mID = 4;
			info4.mSelectSkill = selectSkill;
			GameDataCenter.mInstance.mHeroPlayInfo.Add(info4);
			GameDataCenter.mInstance.mData.SetBool("OpenHero_4", true);
		}
		else
		{
			GameDataCenter.mInstance.mData.SetBool("OpenHero_4", false);
		}
		GameDataCenter.mInstance.mData.SaveForm();
		// Each bought rune changes one multiplier: double hero attack, halve enemy attack, double
		// hero HP, or 1.5x critical. Runes not bought leave the multiplier at 1.
		GameDataCenter.mInstance.mItemAttackHeroAdd = mIsItem_1 ? 2 : 1;
		GameDataCenter.mInstance.mItemAttackEnemyDe = mIsItem_2 ? 0.5f : 1;
		GameDataCenter.mInstance.mItemHpHeroAdd = mIsItem_3 ? 2 : 1;
		GameDataCenter.mInstance.mItemCritical = mIsItem_4 ? 1.5f : 1;
		PlayerPrefs.Save();
	}

	/// <summary>
	/// 道具的点击事件
	/// </summary>
	public void ShowItemInfo (GameObject obj)
	{
		// temp is the rune index 0–3 into the dialog arrays. An unknown name keeps index 0 and
		// leaves mSelectRune unchanged. A rune already bought returns without opening the dialog.
		int temp = 0;
		int temp2 = 0;
		if (obj.name == "IBtn_Item_1")
		{
			mSelectRune = 1;
			if (mIsItem_1)
			{
				return;
			}
		}
		else if (obj.name == "IBtn_Item_2")
		{
			temp = 1;
			temp2 = 1;
			mSelectRune = 2;
			if (mIsItem_2)
			{
				return;
			}
		}
		else if (obj.name == "IBtn_Item_3")
		{
			temp = 2;
			temp2 = 2;
			mSelectRune = 3;
			if (mIsItem_3)
			{
				return;
			}
		}
		else if (obj.name == "IBtn_Item_4")
		{
			temp = 3;
			temp2 = 3;
			mSelectRune = 4;
			if (mIsItem_4)
			{
				return;
			}
		}
		Panel_Dialog.SetActiveRecursively(true);
		Panel_Dialog.transform.localPosition = new Vector3(Pos_Dialog[temp], 55, 0);
		Texture_Dialog.transform.localScale = new Vector3(Scale_Dialog[temp2], 333, 0);
		Panel_Item_Info.transform.localPosition = new Vector3(Pos_Panel_Info[temp], 200, 0);
		Label_Dialog_Text.text = OStringTable.GetString(Text_key[temp]);
		Label_Item_Money.text = GetRunePrice(temp + 1).ToString();
		ShowMask();
	}

	private int GetRunePrice (int runeID)
	{
		// The price scales with the level award and uses integer division. For example, an award
		// of 200 and a rune price of 3 gives 200*3/10 = 60.
		int money = FormManager.GetLevelAward(GameDataCenter.mInstance.GetCurrentLevel());
		int price = FormManager.GetPrice("Rune_" + runeID);
		return money * price / 10;
	}

	public void OnBuyRune ()
	{
		// If AddMoney returns false, the shop prompt opens and the rune stays unbought.
		if (GameDataCenter.mInstance.AddMoney(-GetRunePrice(mSelectRune)))
		{
		}
		else
		{
			GlobalModule.Instance.ShowAskToShop();
			return;
		}
		OnHideItemInfo();
		// A white background marks the rune as bought.
		Rune_Btn[mSelectRune - 1].transform.FindChild("Background").GetComponent<UISprite>().color = Color.white;
		switch (mSelectRune)
		{
			case 1:
				mIsItem_1 = true;
				UMengManager.UseItem("Add_Hero_Attack");
				break;
			case 2:
				mIsItem_2 = true;
				UMengManager.UseItem("De_Enemy_Attack");
				break;
			case 3:
				mIsItem_3 = true;
				UMengManager.UseItem("Add_Hero_HP");
				break;
			case 4:
				mIsItem_4 = true;
				UMengManager.UseItem("Add_Hero_Critical");
				break;
		}
	}

	public void ShowMask ()
	{
		Texture_Mask.SetActive(true);
	}

	public void HideMask ()
	{
		Texture_Mask.SetActive(false);
	}

	public void OnHideItemInfo ()
	{
		HideMask();
		Panel_Dialog.SetActive(false);
	}

	public void OnUpGradeHero (GameObject obj)
	{
		// The hero number is the text after the last underscore, so a name like "IBtn_Up_3" gives
		// 3. A non-numeric suffix makes Int32.Parse throw.
		string[] tempStr = obj.name.Split(new Char[] {'_'});
		GameDataCenter.mInstance.mLevelUpSelection = Int32.Parse(tempStr[tempStr.Length - 1]);
		GlobalModule.Instance.PushScene("LevelUp2");
	}

	public void ShowSkillHelp(int showID)
	{
		Panel_Skill_Help.SetActive(true);
		// The icon and the help text both use showID to build their keys.
		Sprite_Skill_Icon.spriteName = "Game_Icon_Skill_" + showID;
		Sprite_Skill_Icon.transform.localScale = new Vector3(52, 52, 1);
		Label_Skill_Help.text = OStringTable.GetString("Skill_Info_Dsc_" + showID);
	}

	public void OnHideSkillHelp()
	{
		Panel_Skill_Help.SetActive(false);
	}
}
