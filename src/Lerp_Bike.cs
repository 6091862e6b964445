/*
 * Makes a set of transforms follow dummy transforms with a short lag. Each LateUpdate, mytrans[0]
 * is eased toward dummytrans[0]'s position and rotation, and mytrans[1] and [2] toward their
 * partners' rotations. Reset_Angle snaps them back to a fixed local pose.
 */
using UnityEngine;

public class Lerp_Bike : MonoBehaviour {

	public Transform[] dummytrans;
	public Transform[] mytrans;

	Vector3 currpos;
	Vector3 targatpos;
	/// <summary>
	/// Velocity carried between SmoothDamp calls. The 0.02 s smoothing time keeps the positional
	/// lag very short.
	/// </summary>
	Vector3 referance = Vector3.zero;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {
		targatpos = dummytrans[0].position;
		mytrans[0].position = Vector3.SmoothDamp(mytrans[0].position,dummytrans[0].position,ref referance,0.02f);
		mytrans[0].rotation = Quaternion.Lerp(mytrans[0].rotation,dummytrans[0].rotation,Time.deltaTime*15f);
		mytrans[1].rotation = Quaternion.Lerp(mytrans[1].rotation,dummytrans[1].rotation,Time.deltaTime*15f);
		mytrans[2].rotation = Quaternion.Lerp(mytrans[2].rotation,dummytrans[2].rotation,Time.deltaTime*15f);
	}

	bool isSimilar(Vector3 v1,Vector3 v2,float maxError)
	{
		Vector3 vec = v1 - v2;
		// Sums only the absolute x and y differences and ignores z: (1,2,5) against (0.5,2.2,0)
		// gives 0.7.
		float error = (vec.x<0?-vec.x:vec.x) + (vec.y<0?-vec.y:vec.y);
		if(error<maxError)
			return true;
		
		return false;
	}

	public void Reset_Angle()
	{
		mytrans[0].localPosition = Vector3.zero;
		mytrans[0].localEulerAngles = Vector3.zero;

		mytrans[1].localEulerAngles = new Vector3(90, 0, 0);
		
		mytrans[2].localEulerAngles = new Vector3(90, 0, 0);
	}

}
