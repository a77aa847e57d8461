/*
 * Portrait 640x960 counterpart of the screen fitter. It scales only once from Start, because
 * Update is empty.
 */
using UnityEngine;

public class AutoScale1 : MonoBehaviour {
	
	private static int SCREEN_WIDTH = 640;//手机宽
	private static int SCREEN_HEIGHT = 960;//手机高
	
	public static int mAutoWidth = 640;
	public static int mAutoHeight = 960;
	
	private int mScreenWidth;
	private int mScreenHeight;
	
	private UIRoot root;
	// Use this for initialization
	void Start () {
		mScreenWidth = SCREEN_WIDTH;
		mScreenHeight = SCREEN_HEIGHT;
		root=base.GetComponent<UIRoot>();
		CheckScreen();
	}
	
	private void ScaleScreen()
	{
		// For screens narrower than 2:3 the height grows, so 720x1440 gives 1280. Only one static
		// is updated in each branch; the other keeps its previous value.
		if((float)Screen.width/(float)Screen.height < (float)SCREEN_WIDTH/(float)SCREEN_HEIGHT)
		{
			root.manualHeight = SCREEN_WIDTH*Screen.height/Screen.width;
			mAutoHeight = root.manualHeight;
		}
		else
		{
			root.manualHeight = SCREEN_HEIGHT;
			mAutoWidth = SCREEN_HEIGHT*Screen.width/Screen.height;
		}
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
		
	}
}
