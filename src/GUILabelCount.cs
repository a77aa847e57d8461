/*
 * Counts a UILabel's number from mStart to mEnd over mTime seconds after mDelay seconds.
 * StartCount adds the component and sets the tick to 0.
 */
using UnityEngine;

public class GUILabelCount : MonoBehaviour {
    public int mStart;
    public int mEnd;
    public float mDelay;
    public float mTime;

    private UILabel mLabel;
    /// <summary>
    /// The float-maximum default keeps Update from counting until StartCount resets it to 0.
    /// </summary>
    public float mTickCount = 3.402823466E+38F;

	// Use this for initialization
	void Start () {
	    
	}
	
	// Update is called once per frame
	void Update () {
        if (mLabel == null) {
            mLabel = GetComponent<UILabel>();
            mLabel.text = mStart.ToString();
        }

        if (mTickCount < mDelay + mTime) {
            mTickCount += Time.deltaTime;
            if (mTickCount > mDelay) {
                // Example with start 0, end 100, delay 1 and time 2: at tick 2, t = 0.5 gives 50.
                // Lerp clamps t, so the final frame shows 100.
                mLabel.text = ((int)Mathf.Lerp(mStart, mEnd, (mTickCount - mDelay) / mTime)).ToString();
            } 
        }

	}
    public static void StartCount(GameObject obj, int start, int end, float time, float delay) {
        // Nothing is added when the object has no UILabel.
        if (obj.GetComponent<UILabel>()) {
            GUILabelCount label = obj.AddComponent<GUILabelCount>();
            label.mStart = start;
            label.mEnd = end;
            label.mTime = time;
            label.mDelay = delay;
            label.mTickCount = 0;
        }
    }
}
