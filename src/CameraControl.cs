/*
 * Hides the renderer of any Building-tagged object while this collider touches it, and shows it
 * again when contact ends.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour {

	void OnCollisionEnter(Collision col)
	{
		if(col.gameObject.tag == "Building"){

			Debug.Log ("Collision Enter");
			col.gameObject.GetComponent<Renderer>().enabled = false;
		}
	}

	void OnCollisionExit(Collision col)
	{
		if(col.gameObject.tag == "Building"){
			
			Debug.Log ("Collision True");
			col.gameObject.GetComponent<Renderer>().enabled = true;
		}
	}

	void Start () {

	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
