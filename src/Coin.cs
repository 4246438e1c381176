using UnityEngine;

/// <summary>
/// A coin pickup. Pickup counts the coin, plays its sound and tells the coin mission; a coin also
/// tells the coin streak when the gull takes it.
/// </summary>
public class Coin : Pickup {

	private Scores scoreKeeper;

	protected override void Awake () {
		base.Awake();

		GameObject temp = GameObject.FindGameObjectWithTag("scoreKeeper");
		if(temp != null) {
			scoreKeeper = temp.GetComponent<Scores>();
		}
	}

	public override void OnTriggerEnter (Collider other) {
		base.OnTriggerEnter(other);

		// The streak goes by the object's name, e.g. "coin(Clone)".
		if(other.gameObject.CompareTag("seagull") && scoreKeeper != null) {
			scoreKeeper.AddStreak(gameObject.name);
		}
	}
}
