/*
 * Fills one achievement row from mAchieveID. On the first Update it looks up the child widgets
 * once and tints the icon white if the achievement is open, or grey if not. It then sets the
 * title, award and progress texts from the string table and GameDataCenter.
 */
using UnityEngine;

public class GUIAchieveBtn : MonoBehaviour
{
	public GameObject IBtn_Achieve;
	public UISprite Sprite_Icon;
	public int mAchieveID;
	public UILabel Label_Title;
	public UILabel Label_Percent;
	public UILabel Label_Award;

	private bool mIsInit;

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Runs once, guarded by mIsInit. Because UpdateUI is only called from here, the progress text
	/// shows the values at the first Update and is not refreshed afterwards.
	/// </summary>
	private void Init ()
	{
		if (!mIsInit)
		{
			Sprite_Icon = transform.FindChild("Icon").GetComponent<UISprite>();
			Label_Title = transform.FindChild("Label_Title").GetComponent<UILabel>();
			Label_Percent = transform.FindChild("Label_Percent").GetComponent<UILabel>();
			Label_Award = transform.Find("Label_Award").GetComponent<UILabel>();
			if (GameDataCenter.mInstance.GetAchieveOpen(mAchieveID))
			{
				Sprite_Icon.color = Color.white;
			}
			else
			{
				Sprite_Icon.color = new Color(0.5f, 0.5f, 0.5f, 1.0f);
			}

			Label_Title.text = OStringTable.GetString("Achieve_Title_" + mAchieveID);
			Label_Award.text = OStringTable.GetString("Achieve_Award_" + mAchieveID);
			Sprite_Icon.spriteName = "Achievement_" + mAchieveID;
			UpdateUI();
			mIsInit = true;
		}
	}

	private void UpdateUI ()
	{
		// A finished achievement shows its completion string instead of a count.
		if (GameDataCenter.mInstance.GetAchieveOpen(mAchieveID))
		{
			Label_Percent.text = OStringTable.GetString("Achieve_Finish_" + mAchieveID);
			return;
		}
		// Progress is the current value over the target. For example, ID 2 with mKillZombie at 42
		// shows "42/100". IDs 2, 5, 6 and 7 share the kill counter with rising targets, and IDs
		// outside 1–7 leave the label unchanged.
		switch (mAchieveID)
		{
			case 1:
				Label_Percent.text = GameDataCenter.mInstance.GetOpenHeroCount().ToString() + "/4";
				break;
			case 2:
				Label_Percent.text = GameDataCenter.mInstance.mData.mKillZombie.ToString() + "/100";
				break;
			case 3:
				Label_Percent.text = GameDataCenter.mInstance.mData.mContinueDay.ToString() + "/5";
				break;
			case 4:
				Label_Percent.text = GameDataCenter.mInstance.mData.mTotalEarnMoney.ToString() + "/50000";
				break;
			case 5:
				Label_Percent.text = GameDataCenter.mInstance.mData.mKillZombie.ToString() + "/1000";
				break;
			case 6:
				Label_Percent.text = GameDataCenter.mInstance.mData.mKillZombie.ToString() + "/5000";
				break;
			case 7:
				Label_Percent.text = GameDataCenter.mInstance.mData.mKillZombie.ToString() + "/10000";
				break;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		Init();
	}

}
