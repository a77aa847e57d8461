/*
 * Drives the title screen. It loops the login music and swaps in the English title texture when
 * the language is English. Menu buttons lead to scenes, dialogs and links. Escape opens a quit
 * confirmation. Each start press counts a play and saves.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour {
	public UITexture Texture_Title;
	bool mIsLoading = false;

	public GUITitleOption Panel_Option = null;

	public GameObject Panel_About = null;

	// Use this for initialization
	void Start () {
		AudioSource source = OOAudioPlayer.Instance.PlaySound("Game/DFX-login");
		source.loop = true;
		if(OStringTable.GetLanguage() == SystemLanguage.English)
		{
			Texture_Title.mainTexture = Resources.Load("GUI/Title/Home screen_name_En") as Texture;
			// Sizes the title object to the new texture's pixel dimensions.
			Texture_Title.transform.localScale = new Vector3(Texture_Title.mainTexture.width,Texture_Title.mainTexture.height,1f);
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButtonDown(0))
		{
		}
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			OnBtnQuitGame();
		}
	}

	void OnBtnStart()
	{
		// The first start, at play count 0, opens Help with jump type 1. Later starts open GameMap
		// unless a load is already under way. The play count still rises and saves on every press,
		// even when no scene loads.
		if(GameDataCenter.mInstance.mData.mPlayTimes == 0)
		{
			mIsLoading = true;
			GameDataCenter.mInstance.mHelpJumpType = 1;
			GlobalModule.Instance.LoadSceneN("Help");
		}
		else if(!mIsLoading)
		{
			mIsLoading = true;
			GlobalModule.Instance.LoadSceneN("GameMap");
		}
		GameDataCenter.mInstance.mData.mPlayTimes++;
		GameDataCenter.mInstance.Save();
	}

	void OnShowAchieve()
	{
		GlobalModule.Instance.ShowAchieve(1);
	}

	void OnShowHelp()
	{
		GameDataCenter.mInstance.mHelpJumpType = 2;
		GlobalModule.Instance.LoadSceneN("Help");
	}

	void OnTest()
	{
		GameDataCenter.mInstance.DeleteSave();
	}

	void OnBtnRate()
	{
		Application.OpenURL("http://games.example/defendx/rate.php");
	}

	void OnBtnMoreGame()
	{
		Application.OpenURL("http://games.example/defendx/moregame.php");
	}

	void OnBtnOption()
	{
		Panel_Option.OnOpenOption();
	}

	void Ask_QuitGame(string btnName)
	{
		// Unsubscribes first, so each dialog runs this handler once. The OK choice is recognised
		// by its localized label.
		MessageBox.mClickedEvent -= Ask_QuitGame;
		if(btnName == OStringTable.GetString("Dialog_OK"))
		{
			GameDataCenter.mInstance.Save();
			Application.Quit();
			Debug.Log("Quit Game...");
		}
	}

	void OnBtnQuitGame()
	{
		MessageBox.mClickedEvent += Ask_QuitGame;
		GlobalModule.Instance.ShowMessage(OStringTable.GetString("Dialog_Title")
		                  ,OStringTable.GetString("Dialog_QuitGame"),
		                  OStringTable.GetString("Dialog_OK"),
		                  OStringTable.GetString("Dialog_Cancel"));
	}

	public void OnOpenAbout()
	{
		Panel_About.SetActive(true);
	}

	public void OnCloseAbout()
	{
		Panel_About.SetActive(false);
	}
}
