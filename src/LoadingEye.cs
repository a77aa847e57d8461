using UnityEngine;

public class LoadingEye : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins clockwise at 100 degrees per second, independent of frame rate.
		transform.localEulerAngles += new Vector3(0,0,-Time.deltaTime*100);
	}
}
