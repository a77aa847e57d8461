/*
 * Asset holding two parallel lists that pair each name with the sprite at the same index.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using EasyMotion2D;

public class AvatarGroup : ScriptableObject{

	public List<String> mNameList;
	public List<EasyMotion2D.Sprite> mSpriteList;
}
