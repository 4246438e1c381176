/*
 * Stores the name of the clicked object in a shared static field.
 */
using UnityEngine;
using Mix.Utils;

public class LetterTitle : MonoBehaviour {

	public static string nameLetter = "";
	
	void Awake(){
	}
	
	void OnClick(){
		nameLetter = name;
	}
}
