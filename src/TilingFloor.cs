using UnityEngine;

/// <summary>
/// Leapfrogs this floor piece ahead of the camera so the ground never runs out.
/// </summary>
public class TilingFloor : MonoBehaviour {

	void Awake()
	{
	}
	
	void Update()
	{
        if (Camera.main!=null)
        {
            // Get position of camera
            float camPos = Camera.main.transform.position.z;

            // Find the difference between this and our current position
            float relCamPos = camPos - transform.position.z;

            // If we're more than our threshold away, then we can move ahead of the camera.
            float threshold = renderer.bounds.size.z / 2f; // If bounds.size.z is 10, then camera needs to be more than 5 units ahead of the plane to move it
            if (relCamPos >= threshold)
            {
                // If we're more than our threshold away, then move forward by twice our threshold,
                transform.Translate(0f, 0f, renderer.bounds.size.z * 2f);
            }
        }
	}
}
