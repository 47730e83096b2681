using UnityEngine;

public class RoatateCamera : MonoBehaviour {

    public float senstivity = 5;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Vertical mouse movement pitches and horizontal movement yaws, scaled by senstivity. Roll
        // is left unchanged.
        transform.eulerAngles += new Vector3(-Input.GetAxis("Mouse Y") * senstivity, Input.GetAxis("Mouse X") * senstivity, 0);
	}
}
