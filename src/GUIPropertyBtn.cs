using UnityEngine;

/// <summary>
/// 属性按钮
/// </summary>
public class GUIPropertyBtn : MonoBehaviour {

    LevelUpManager mManager;

    public int mHeroID = 1;
    public int mHeroLevelType = 1;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // The lookup by name repeats each frame until it succeeds; a click before that throws on a
        // null manager.
        if (mManager == null)
        {
            mManager = GameObject.Find("GUILvUp").GetComponent<LevelUpManager>();
        }
	}
    
    void OnClick()
    {
        mManager.SelectHeroProperty(mHeroID, mHeroLevelType);
    }
}
