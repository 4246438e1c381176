/*
 * Keeps this object across scene loads and sets SkipMenus to 0 on Awake.
 */
using UnityEngine;

public class gameInstantiate : MonoBehaviour {

	void Awake () {
		DontDestroyOnLoad (gameObject);
		PlayerPrefs.SetInt("SkipMenus", 0);
	}
}
