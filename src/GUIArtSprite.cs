using UnityEngine;

/// <summary>
/// When the language is English, switches to the "_En" variant of the sprite, so the atlas must
/// contain that name.
/// </summary>
public class GUIArtSprite : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		if(OStringTable.GetLanguage() == SystemLanguage.English)
			GetComponent<UISprite>().spriteName += "_En";
	}

	// Update is called once per frame
	void Update ()
	{
		
	}
}
