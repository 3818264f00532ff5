using UnityEngine;

/// <summary>
/// Eases the camera it sits on toward target while isLerp is set; collisionManager sets it when an
/// enemy is caught.
/// </summary>
public class lerp_cam : MonoBehaviour {
	public static bool isLerp;
	public Vector3 target;

	void Start () {
		isLerp = false;
	}
	void Update () {
		if (isLerp) {
			transform.position = Vector3.Lerp(transform.position, target, Time.deltaTime);
		}
	}
}
