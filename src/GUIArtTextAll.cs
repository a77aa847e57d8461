/*
 * When the object starts, every sprite in its hierarchy that uses the default art font atlas is
 * switched to the current art font atlas.
 */
using UnityEngine;

public class GUIArtTextAll : MonoBehaviour
{
	private bool mIsInit;

	// Use this for initialization
	void Start()
	{
		Translate(transform);
	}

	void Init()
	{
		if (mIsInit == false)
		{
			mIsInit = true;
		}
	}

	/// <summary>
	/// Walks depth-first, children before the parent. Only sprites still on the default atlas and
	/// not already on the current one are switched, and MakePixelPerfect resizes them to the new
	/// images.
	/// </summary>
	private void Translate(Transform trans)
	{
		foreach(Transform subTrans in trans)
		{
			Translate(subTrans);
		}

		UISprite uiSprite = trans.GetComponent<UISprite>();
		if(uiSprite != null)
		{
			if(uiSprite.atlas == ResourcesManager.GetDefaultArtFontAtlas())
			{
				if(uiSprite.atlas != ResourcesManager.GetArtFontAtlas())
				{
					uiSprite.atlas = ResourcesManager.GetArtFontAtlas();
					uiSprite.MakePixelPerfect();
				}
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		Init();
	}
}
