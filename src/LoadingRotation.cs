using UnityEngine;

public class LoadingRotation : MonoBehaviour {
    public float rotationangle = 2.0f;
	
	// Update is called once per frame
	void Update () 
	{
        // Rotates a fixed number of degrees each frame, so speed follows frame rate: 2 degrees at
        // 60 fps is 120 degrees per second.
        transform.Rotate(-Vector3.forward, rotationangle, Space.Self);
	}
}
