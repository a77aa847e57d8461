// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UISlicedSprite, UIFilledSprite, UITexture): the state the scripts set and read.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = "";

	public void MakePixelPerfect()
	{
		UIAtlas.Sprite sprite = atlas != null ? atlas.GetSprite(spriteName) : null;
		if (sprite != null)
		{
			transform.localScale = new Vector3(sprite.outer.width, sprite.outer.height, transform.localScale.z);
		}
	}
}

public class UISlicedSprite : UISprite
{
}

public class UIFilledSprite : UISprite
{
	[SerializeField] float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;
	Material mMaterial;

	public Texture mainTexture
	{
		get { return mMaterial != null ? mMaterial.mainTexture : mTexture; }
		set
		{
			mTexture = value;
			if (mMaterial != null)
			{
				mMaterial.mainTexture = value;
			}
		}
	}

	public Material material
	{
		get
		{
			if (mMaterial == null)
			{
				mMaterial = new Material();
				mMaterial.mainTexture = mTexture;
			}
			return mMaterial;
		}
	}
}
