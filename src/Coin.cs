using UnityEngine;

/// <summary>
/// A coin pickup. Pickup counts the coin and plays its sound; a coin also tells the coin streak
/// and the coin mission when the gull takes it.
/// </summary>
public class Coin : Pickup {

	private Scores scoreKeeper;
	private Missions gameMissions;

	protected override void Awake () {
		base.Awake();

		GameObject temp = GameObject.FindGameObjectWithTag("scoreKeeper");
		if(temp != null) {
			scoreKeeper = temp.GetComponent<Scores>();
		}

		temp = GameObject.Find("Missions");
		if(temp != null) {
			gameMissions = temp.GetComponent<Missions>();
		}
	}

	public override void OnTriggerEnter (Collider other) {
		base.OnTriggerEnter(other);

		if(other.gameObject.CompareTag("seagull")) {
			// Streak and mission go by the object's name, e.g. "coin(Clone)".
			if(scoreKeeper != null) {
				scoreKeeper.AddStreak(gameObject.name);
			}
			if(gameMissions != null) {
				gameMissions.CollectionMissions(gameObject.name);
			}
		}
	}
}
