using UnityEngine;

/// <summary>
/// Deactivates rather than destroys, because the pools only reuse inactive instances.
/// </summary>
public class RemoveActors : MonoBehaviour {
	
	//Making a change to this class should be done on the parent object 'Both_Side_Triggers' as this will affect all children.
	void OnTriggerEnter(Collider other) 
	{
		//If something triggers the logical oscillator and it is one of these items it can be removed for performance.
		if(other.tag == "EnemyBird" || other.gameObject.name.Contains("Car") || other.gameObject.name.Contains("Van") || other.gameObject.name.Contains("Truck"))
		{
			other.gameObject.SetActive(false);
		}
	}
}
