/*
 * Makes the camera trail FocusTarget in x and y at its own depth, aiming 30% of the way toward it
 * each LateUpdate and easing there.
 */
using UnityEngine;

public class CameraFocus : MonoBehaviour { 

	public Transform FocusTarget;
	public static CameraFocus Instance;
	private CameraFocus ()
	{
		Instance = this;
	}

	Vector3 target;
	void LateUpdate () {
		Vector3 post = FocusTarget.position;
		post.z = transform.position.z;
		Vector3 camPost = transform.position;
		float factor = 0.3f;
		target = (1 - factor) * camPost + factor * post; 
		transform.position = Vector3.Lerp(transform.position,target, Time.deltaTime*30f);
	}
}
