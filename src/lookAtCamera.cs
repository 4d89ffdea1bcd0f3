/*
 * Turns an object toward the main camera, then clears its yaw, keeping only pitch and roll.
 */
using UnityEngine;
using ARKitMessages;


public class lookAtCamera : MonoBehaviour
{
    
	// Use this for initialization
	void Start ()
    {
	}

    // Update is called once per frame
    void Update()
    {

	}

    public void OnPlaneHit(GameObject O, Vector3 point)
    {
        O.transform.LookAt(Camera.main.transform.position);
        // For example, angles of (10, 45, 0) after LookAt become (10, 0, 0).
        if (O.transform.rotation.eulerAngles.y != 0)
        {
            Vector3 temp = O.transform.rotation.eulerAngles;
            temp.y = 0f;
            O.transform.rotation = Quaternion.Euler(temp);
        }

    }
}
