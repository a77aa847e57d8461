/*
 * Asset holding a list of text assets, filled in the editor.
 */
using UnityEngine;
using System.Collections.Generic;

public class OOFormManager : ScriptableObject {
	public List<TextAsset> mTableList = new List<TextAsset>();
}
