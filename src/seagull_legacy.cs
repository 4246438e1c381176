/*
 * Moves the object from the keyboard: W advances along vectorDirection at speed, A and D strafe
 * along vectorLateralMovement at half speed, and the arrow keys snap it to one of four headings.
 * Each heading change rewrites both vectors and the rotation and restarts a one-second cooldown.
 */
using UnityEngine;

public class seagull_legacy : MonoBehaviour {
	
	/// <summary>
	/// Time of the last heading change; Update allows another change only after more than one
	/// second has passed.
	/// </summary>
	float lastRotationTime = 0;
	enum direction {left, right, front, back};
	direction currentDirection;
	public float speed = 10;
	public Vector3 vectorDirection = new Vector3(0,0,1);
	public Vector3 vectorLateralMovement = new Vector3(1,0,0);
	
	// Use this for initialization
	void Start () {
		print ("seagull_legacy Class Working");
		lastRotationTime = Time.time;
		currentDirection = direction.front;
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKey (KeyCode.W)) {
			// Scaling by Time.deltaTime makes speed a distance per second rather than per frame.
			transform.position += vectorDirection * speed * Time.deltaTime;
		}
		
		// Because of the else-if, A wins when A and D are both held.
		if (Input.GetKey (KeyCode.A)) {
			transform.position -= vectorLateralMovement * (speed / 2) * Time.deltaTime;
		}
		else if (Input.GetKey (KeyCode.D)) {
			transform.position += vectorLateralMovement * (speed / 2) * Time.deltaTime;
		}
		
		// Only the first held arrow in the order left, right, up, down is checked, and pressing
		// the current heading again does not restart the cooldown.
		if (Input.GetKey (KeyCode.LeftArrow)) {
			if (Time.time > lastRotationTime + 1 && currentDirection != direction.left) {
				change_Seagull_Direction (direction.left);
			}
		} 
		else if (Input.GetKey (KeyCode.RightArrow)) {
			if (Time.time > lastRotationTime + 1 && currentDirection != direction.right) {
				change_Seagull_Direction (direction.right);
			}
		} 
		else if (Input.GetKey (KeyCode.UpArrow)) {
			if (Time.time > lastRotationTime + 1 && currentDirection != direction.front) {
				change_Seagull_Direction (direction.front);
			}
		} 
		else if (Input.GetKey (KeyCode.DownArrow)) {
			if (Time.time > lastRotationTime + 1 && currentDirection != direction.back) {
				change_Seagull_Direction (direction.back);
			}
		}
	}
	
	void change_Seagull_Direction(direction d) {
		if (d == direction.left) {
			vectorDirection = new Vector3 (-1, 0, 0);
			// The lateral vector is set so that D still moves toward the heading's right: when
			// facing -X, right is +Z.
			vectorLateralMovement = new Vector3 (0, 0, 1);
			transform.rotation = Quaternion.Euler (new Vector3 (0, -90, 0));
			lastRotationTime = Time.time;
		}
		else if (d == direction.right) {
			vectorDirection = new Vector3 (1, 0, 0);
			vectorLateralMovement = new Vector3 (0, 0, -1);
			transform.rotation = Quaternion.Euler (new Vector3 (0, 90, 0 ));
			lastRotationTime = Time.time;
		}
		else if (d == direction.front) {
			vectorDirection = new Vector3 (0, 0, 1);
			vectorLateralMovement = new Vector3 (1, 0, 0);
			transform.rotation = Quaternion.identity;
			lastRotationTime = Time.time;
		}
		else if (d == direction.back) {
			vectorDirection = new Vector3 (0, 0, -1);
			vectorLateralMovement = new Vector3 (-1, 0, 0);
			transform.rotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			lastRotationTime = Time.time;
		}
		currentDirection = d;
	}
}
