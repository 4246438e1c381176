/*
 * Hides the sprite at wake. StartBlink shows it and fires the animator's Flash trigger, and Reset
 * hides it and clears any pending trigger.
 */
using UnityEngine;

public class VehicleBlink : MonoBehaviour 
{
	Animator anim;
	SpriteRenderer sr;

	void Awake()
	{	
		sr = gameObject.GetComponent<SpriteRenderer>();
		sr.enabled = false;

		anim = GetComponent<Animator>();
	}	



	void Update () {
	
	}

	public void StartBlink()
	{
		sr.enabled = true;
		anim.SetTrigger("Flash");
	}

	public void Reset()
	{
		sr.enabled = false;
		anim.ResetTrigger ("Flash");
	}
}
