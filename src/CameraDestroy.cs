using UnityEngine;

/// <summary>
/// Removes the object once it falls more than deactivationDistance behind the main camera.
/// </summary>
public class CameraDestroy : MonoBehaviour 
{
	public float deactivationDistance = 30.0f;
	public bool deactivate = true;
	void Awake () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Camera.main!= null)
		{
			//Here we establish that if this objects position is further behind the camera than the set distance we can take an action!
			if(transform.position.z < Camera.main.transform.position.z - deactivationDistance)
			{
				//Destroying components outside the 'update' method of another class can mess with the way they are run so it is safer to deactivate them.
				if(deactivate)
				{
					gameObject.SetActive(false);
				}
				else
				{
					Destroy(gameObject);	
				}
			}
		}
	}
}
