/*
 * Opens an external review page in the browser when clicked.
 */
using UnityEngine;

public class ReviewButton : MonoBehaviour {
	void OnClick () {
		Debug.Log("android");
		Application.OpenURL("http://reviews.example/rategame");
	}
}//END ReviewButton Class
