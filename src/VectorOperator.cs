using UnityEngine;

public static class VectorOperator {
	// The world point's position in the transform's local space: its offset from the transform,
	// measured along the transform's own axes.
	public static Vector3 localPosition (Transform transform, Vector3 point) {
		Vector3 offset = point - transform.position;
		return new Vector3(Vector3.Dot(offset, transform.right), Vector3.Dot(offset, transform.up), Vector3.Dot(offset, transform.forward));
	}
}
