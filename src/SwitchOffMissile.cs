/*
 * When a collider whose name contains "gull" enters, marks the controller as inside and sends
 * "switchOffMissile" to each active object tagged Missile.
 */
using UnityEngine;

public class SwitchOffMissile : MonoBehaviour {

    GameObject[] missileObjects;

    GameController gameController;

    // Use this for initialization
    void Start()
    {
        gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Contains("gull"))
        {
            gameController.isInside = true;
            // Gathered again on every entry, so missiles spawned since the last trigger are
            // included.
            missileObjects = GameObject.FindGameObjectsWithTag("Missile");
            foreach (GameObject g in missileObjects)
            {
                if (g != null)
                    if (g.activeSelf)
                        g.SendMessage("switchOffMissile");
            }
            
        }
    }
}
