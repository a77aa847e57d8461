/*
 * Drifts a fog object sideways at a random speed and sends it back at a new random height whenever
 * it passes 100 units beyond either screen edge.
 */
using System;
using UnityEngine;

public class FogLogic : MonoBehaviour
{
	private float speed;

	// Use this for initialization
	void Start ()
	{
		transform.localPosition = new Vector3 (UnityEngine.Random.Range (-AutoScale.mAutoWidth / 2, AutoScale.mAutoWidth / 2), UnityEngine.Random.Range (-69, 100), 0);	
		SetSppeed ();
	}

	void SetSppeed ()
	{
		// Integer Range gives -100 to 99, and a speed of 0 leaves the fog standing still.
		speed = UnityEngine.Random.Range (-100, 100);
	}
	// Update is called once per frame
	void Update ()
	{
		transform.localPosition += new Vector3 (speed * Time.deltaTime, 0, 0);
		if (speed > 0) {
			if (transform.localPosition.x > AutoScale.mAutoWidth / 2 + 100) {
				// Clamping to the edge before reversing stops the next frame from triggering the
				// bounce again.
				transform.localPosition = new Vector3 (AutoScale.mAutoWidth / 2 + 100, UnityEngine.Random.Range (-69, 100), 0);
				speed = -speed;
			}
		} else {
			if (transform.localPosition.x < -AutoScale.mAutoWidth / 2 - 100) {
				transform.localPosition = new Vector3 (-AutoScale.mAutoWidth / 2 - 100, UnityEngine.Random.Range (-69, 100), 0);
				speed = -speed;
			}
		}
	}
}
