using UnityEngine;

/// <summary>
/// 显示技能说明
/// </summary>
public class GUISkillShowHelp : MonoBehaviour {

    public float mDelta;
    public int mSkillID = 1;
    public GUIChooseManager mManager;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Counts down the one-second window opened by the first click.
        if (mDelta > 0)
        {
            mDelta -= Time.deltaTime;
        }
	}

    void OnClick()
    {
        // A second click within one second of the first opens the help; a single click only opens
        // the window.
        if (mDelta > 0)
        {
            mManager.ShowSkillHelp(mSkillID);
        }
        else
        {
            mDelta = 1;
        }
    }
}
