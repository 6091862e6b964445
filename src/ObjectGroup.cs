using UnityEngine;

/// <summary>
/// Has no behaviour and only marks a group object.
/// </summary>
public class ObjectGroup : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
