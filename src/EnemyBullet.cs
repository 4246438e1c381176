using UnityEngine;

/// <summary>
/// The bomb an enemy bird drops: it falls straight down at bulletSpeed.
/// </summary>
public class EnemyBullet : MonoBehaviour {

	public float bulletSpeed;

	void Update () {
		transform.position += Vector3.down * (bulletSpeed * Time.deltaTime);
	}
}
