using UnityEngine;

public class PreLoadResources : MonoBehaviour {

	/// <summary>
	/// Inspector references keep these assets loaded while this object exists.
	/// </summary>
	public Object[] mPreLoadObjects;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
