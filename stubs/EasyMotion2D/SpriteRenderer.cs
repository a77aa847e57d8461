// Stand-in for EasyMotion2D's rendering side (SpriteRenderer, SpriteTransform, Sprite): depth, tint and per-part sprite overrides.
using System.Collections.Generic;
using UnityEngine;

namespace EasyMotion2D
{
	public class Sprite : ScriptableObject
	{
	}

	public class SpriteRenderer : MonoBehaviour
	{
		public int depth;
		public Color color = Color.white;
		public List<string> spriteNames = new List<string>();
		public List<Sprite> overrideSprites = new List<Sprite>();

		public SpriteTransform GetSpriteTransform(string name)
		{
			int i = spriteNames.IndexOf(name);
			return i < 0 ? null : new SpriteTransform(this, i);
		}
	}

	public class SpriteTransform
	{
		SpriteRenderer mRenderer;
		int mIndex;

		internal SpriteTransform(SpriteRenderer renderer, int index)
		{
			mRenderer = renderer;
			mIndex = index;
		}

		public Sprite overrideSprite
		{
			get { return mIndex < mRenderer.overrideSprites.Count ? mRenderer.overrideSprites[mIndex] : null; }
			set
			{
				while (mRenderer.overrideSprites.Count <= mIndex)
				{
					mRenderer.overrideSprites.Add(null);
				}
				mRenderer.overrideSprites[mIndex] = value;
			}
		}
	}
}
