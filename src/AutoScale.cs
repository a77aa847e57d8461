/*
 * Fits an NGUI UIRoot to a 960x640 landscape design, rechecking the screen size every frame and
 * rescaling when it changes. It publishes the resulting virtual size in static fields and derives
 * the level's ground value from that height.
 */
using UnityEngine;

public class AutoScale : MonoBehaviour {
	
	private static int SCREEN_WIDTH = 960;//手机宽
	private static int SCREEN_HEIGHT = 640;//手机高
	
	public static int mAutoWidth = 960;
	public static int mAutoHeight = 640;
	
	private int mScreenWidth;
	private int mScreenHeight;
	
	private UIRoot root;
	// Use this for initialization
	void Start () {
		// Seeding with the design size means a 960x640 screen never runs ScaleScreen and keeps the
		// static defaults.
		mScreenWidth = SCREEN_WIDTH;
		mScreenHeight = SCREEN_HEIGHT;
		root=base.GetComponent<UIRoot>();
		CheckScreen();
	}
	
	private void ScaleScreen()
	{
		
		// For screens narrower than 3:2 the width stays 960 and the height grows, so 1024x768
		// gives 720. Otherwise the height stays 640, so 1920x1080 gives a width of 1137.
		if((float)Screen.width/(float)Screen.height < (float)SCREEN_WIDTH/(float)SCREEN_HEIGHT)
		{
			root.manualHeight =  SCREEN_WIDTH*Screen.height/Screen.width;
			mAutoWidth = SCREEN_WIDTH;
			mAutoHeight  = SCREEN_WIDTH*Screen.height/Screen.width;
		}
		else
		{
			root.manualHeight = SCREEN_HEIGHT;
			mAutoWidth = SCREEN_HEIGHT*Screen.width/Screen.height;
			mAutoHeight = SCREEN_HEIGHT;
		}
		// At a height of 640 this is 220-320 = -100.
		GameDataCenter.mInstance.mLevelLand = 220 - mAutoHeight/2;
	}
	private void CheckScreen()
	{
		if(mScreenWidth!=Screen.width||mScreenHeight!=Screen.height)
		{
			mScreenWidth = Screen.width;
			mScreenHeight = Screen.height;
			ScaleScreen();
		}
	}
	
	// Update is called once per frame
	void Update () {
		CheckScreen();
	}
}
