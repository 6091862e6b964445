/*
 * Hides the first direct child named _grass at start; later matches stay active.
 */
using UnityEngine;

public class TempCheck : MonoBehaviour {

	Transform tempObject;

	void Start () {

		for (int i = 0; i < transform.childCount; i++) {

			tempObject = transform.GetChild(i);

			if(tempObject.name.Equals("_grass"))
			{
				tempObject.gameObject.SetActive(false);
				break;
			}
		}
	}
}
