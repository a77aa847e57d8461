/*
 * Static helpers that instantiate prefabs from the Prefab folder under Resources and fetch the art
 * font atlas for the current language.
 */
using UnityEngine;

public class ResourcesManager{
	public static GameObject CreateObject(string prefabPath,Vector3 position, Vector3 scale, Transform parent){
		GameObject prefab = (GameObject)Object.Instantiate(Resources.Load("Prefab/"+prefabPath));
		// Parenting comes first, so the position and scale set next are relative to the parent.
		prefab.transform.parent = parent;
		prefab.transform.localPosition = position;
		prefab.transform.localScale = scale;
		return prefab;
	}

	public static GameObject CreateObject(string prefabPath){
		GameObject prefab = (GameObject)Object.Instantiate(Resources.Load("Prefab/"+prefabPath));
        return prefab;
    }

    private static UIAtlas mArtFontAtlas = null;
    public static UIAtlas GetArtFontAtlas()
    {
        // The atlas is chosen once, by the language at the first call, and cached, so later
        // language changes keep the first atlas. GetDefaultArtFontAtlas loads the atlas used for
        // Chinese on every call, without caching.
        if (mArtFontAtlas == null)
        {
            if (OStringTable.GetLanguage() == SystemLanguage.Chinese)
            {
                mArtFontAtlas = ((GameObject)Resources.Load("GUI/GUIFont/GUIArtFont", typeof(GameObject))).GetComponent<UIAtlas>();
            }
            else
            {
                mArtFontAtlas = ((GameObject)Resources.Load("GUI/GUIFont/GUIArtFontEn/GUIArtFontEn", typeof(GameObject))).GetComponent<UIAtlas>();
            }
        }

        return mArtFontAtlas;
    }

    public static UIAtlas GetDefaultArtFontAtlas()
    {
        return ((GameObject)Resources.Load("GUI/GUIFont/GUIArtFont", typeof(GameObject))).GetComponent<UIAtlas>();
    }
}
