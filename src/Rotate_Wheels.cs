using UnityEngine;

/// <summary>
/// Spins the object only while a camera sees it, to save per-frame work.
/// </summary>
public class Rotate_Wheels : MonoBehaviour {

	public float Rotation_Speed;

	// Use this for initialization
	void Start () {
		enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Rotation is per frame, not per second, so the spin rate depends on frame rate.
		transform.Rotate (0, 0, Rotation_Speed);
	
	}

	void OnBecameVisible()
	{
		enabled = true;
	}

	void OnBecameInvisible()
	{
		enabled = false;
	}
}
