/*
 * Holds inspector references to five price labels; its own Start and Update do nothing with them.
 */
using UnityEngine;

public class inAppPriceController : MonoBehaviour {

    public UILabel value1;
    public UILabel value2;
    public UILabel value3;
    public UILabel value4;
    public UILabel value5;	
    // Use this for initialization
    
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
