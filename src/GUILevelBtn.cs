/*
 * A level button on the map. It parses its number from a name like "Level_N", shows the passed
 * sprite for levels below the current one, and opens Choose on click only when N is at most the
 * current level.
 */
using UnityEngine;

public class GUILevelBtn : MonoBehaviour {
    private GameMapManager mManager;
    public UISlicedSprite mBackground;

	private bool mIsInit = false;
    private int mLevel = 1;

	// Use this for initialization
	void Start () {
        mManager = GameObject.Find("GameMap").GetComponent<GameMapManager>();
        // The name needs an integer after the first underscore, or int.Parse throws.
        mLevel = int.Parse(gameObject.name.Split('_')[1]);
	}

	private void Init() {
		if (!mIsInit) {
			mIsInit = true;
            mBackground = transform.FindChild("Background").GetComponent<UISlicedSprite>();
            // Uses strictly greater, so the current level is not marked passed.
            if (GameDataCenter.mInstance.mData.mCurrentLevel > mLevel) {
                mBackground.spriteName = ("Map_bottom_pass");
            }
		}
	}
	
	// Update is called once per frame
	void Update () {
		Init();
	}

    public void OnClick() {
        if (GameDataCenter.mInstance.mData.mCurrentLevel >= mLevel) {
            GameDataCenter.mInstance.mLevelSelect = gameObject.name;
            GlobalModule.Instance.LoadSceneN("Choose");
        }
    }
}
