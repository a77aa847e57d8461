/*
 * Shows help or story pages one at a time from the prefabs Prefab/Help/Panel_Story_N. Each mouse
 * click advances a page until page MAX_HELP, where the next click loads GameMap or Title depending
 * on the jump type. The sequence starts at page 1, or at page 5 when the jump type is 2.
 */
using UnityEngine;

public class GUIHelpManager : MonoBehaviour {
    public GameObject LastObject;
    public Transform Panel_Help;

    public int mHelpID = 0;

    public Object mLastResources;

    public GameObject Texture_Frame;

    public static int MAX_HELP = 8;

    void Start() {
        if (GameDataCenter.mInstance.mHelpJumpType == 2) {
            // Set to 4 here; the increment below makes the first page shown page 5.
            mHelpID = 4;
        }
        mHelpID++;
        ShowResources(mHelpID);
        
    }

    void ShowResources(int resourcesID) {
        // Turns on the frame from page 5 onwards.
        if (resourcesID >= 5) {
            if (!Texture_Frame.active) {
                Texture_Frame.SetActiveRecursively(true);
            }
        }
        if (LastObject) {
            // The previous page is destroyed before the next one is loaded.
            Object.Destroy(LastObject);
        }
        LastObject = (GameObject)Object.Instantiate(Resources.Load("Prefab/Help/Panel_Story_" + resourcesID));
        LastObject.transform.parent = Panel_Help;
        LastObject.transform.localPosition = new Vector3(0, 0, -5);
        LastObject.transform.localScale = new Vector3(1, 1, 1);
        // From the second page on, asks Unity to release assets that are no longer referenced.
        if (mLastResources) {
            Resources.UnloadUnusedAssets();
        }
        mLastResources = LastObject.transform.FindChild("Texture_Story").GetComponent<UITexture>().mainTexture;
    }

	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0)) {
            // At the last page, jump type 1 goes to the map and any other type goes to the title.
            if (mHelpID == MAX_HELP) {
                if (GameDataCenter.mInstance.mHelpJumpType == 1) {
                    GlobalModule.Instance.LoadSceneN("GameMap");
                }
                else {
                    GlobalModule.Instance.LoadSceneN("Title");
                }
            }
            else {
                mHelpID++;
                ShowResources(mHelpID);
            }
        }
	}
}
