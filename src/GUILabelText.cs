using UnityEngine;

public class GUILabelText : MonoBehaviour {

    public string mKey = string.Empty;

	// Use this for initialization
	void Start () {
        // Replaces the label text with the localized string for mKey.
        gameObject.GetComponent<UILabel>().text = OStringTable.GetString(mKey);
	}
	
	// Update is called once per frame
	void Update () {
	    	
	}
}
