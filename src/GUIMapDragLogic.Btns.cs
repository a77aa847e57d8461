using UnityEngine;

/// <summary>
/// GUIMapDragLogic: hides the map's buttons while the map is dragged and shows them again after.
/// </summary>
public partial class GUIMapDragLogic
{
    void HideBtns()
    {
        if (!mIsHide)
        {
            mIsHide = true;
            foreach (GameObject btn in Btns_Hide)
            {
                btn.SetActive(false);
            }
        }
    }

    void ShowBtns()
    {
        if (mIsHide)
        {
            mIsHide = false;
            foreach (GameObject btn in Btns_Hide)
            {
                btn.SetActive(true);
            }
        }
    }
}
