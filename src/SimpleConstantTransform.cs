/*
 * Each frame adds fixed offsets to position, rotation and scale, so the effect's speed depends on
 * frame rate.
 */
using UnityEngine;

public class SimpleConstantTransform : MonoBehaviour {
	public Vector3 position;
	public Vector3 rotation;
	public Vector3 scale;

	void Update () {
		Transform myTrans = transform;
		myTrans.Translate (position);
		myTrans.Rotate (rotation);
		myTrans.localScale += scale;
	}
}
