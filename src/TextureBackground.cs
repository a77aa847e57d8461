/*
 * Shows a texture on a UITexture's material, resizing the object to the texture's pixel size and
 * shifting it left by an offset.
 */
using UnityEngine;

public class TextureBackground : MonoBehaviour {
	Material mMaterial;
	
	public int mTextureWidth = 960;
	
	public int mMaxWidth = 1140;

	public int mOffsetWidth;
	
	// Use this for initialization
	void Start () {
		// The material is captured here, so SetTexture and SetForeTexture only work after Start
		// has run.
		mMaterial =  GetComponent<UITexture>().material;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void SetTexture(Texture tex, float textureOffset){
		// mTextureWidth tracks the last texture's width, overwriting the 960 default.
		mTextureWidth = tex.width;
		mMaterial.mainTexture = tex;
		transform.localScale = new Vector3(tex.width,tex.height,transform.localScale.z);
		transform.localPosition = new Vector3(-textureOffset, transform.localPosition.y, transform.localPosition.z);
	}

	public void SetForeTexture(Texture tex, float textureOffset){
		mTextureWidth = tex.width;
		mMaterial.mainTexture = tex;
		transform.localScale = new Vector3(tex.width,tex.height,transform.localScale.z);
		transform.localPosition = new Vector3(-textureOffset, transform.localPosition.y, transform.localPosition.z);
	}
}
