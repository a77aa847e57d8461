using UnityEngine;

/// <summary>
/// Has no behaviour of its own. It only works as a component attached to objects.
/// </summary>
public class GUIArtText : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{

	}
}
