/*
 * Hides a set of map buttons once a press has moved this object more than 5 units from where it
 * was at press time, and shows them again on release. A click without a drag hides the play button
 * through GameMapManager.
 */
using UnityEngine;

/// <summary>
/// 拖动的功能
/// </summary>
public partial class GUIMapDragLogic : MonoBehaviour {

    public GameMapManager mManager;
    Vector3 mStartPosition;

    bool mIsDraging;
    bool mIsHide;

    public GameObject[] Btns_Hide;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (mIsDraging)
        {
            if (Vector3.Distance(mStartPosition, transform.localPosition) > 5f)
            {
                HideBtns();
            }
        }
        if(Input.GetMouseButtonDown(0))
        {
            mIsDraging = true;
            mStartPosition = transform.localPosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            mIsDraging = false;
            ShowBtns();
        }
	}

    void OnClick()
    {
        mManager.HidePlay();
    }
}
