using UnityEngine;

/// <summary>
/// The player gull ("gull_Player"): flies forward at gullSpeed, takes speed boosts, eats, and each
/// frame hands shooting to the running power (RapidFire or Shout) or to plain Shooting.
/// </summary>
public class GullBehaviour : MonoBehaviour
{
	#region Variables
	public float gullSpeed = 10f;
	public GameObject crosshair;
	public int maxLockons = 3;
	/// <summary>
	/// Screen area where touches charge and fire.
	/// </summary>
	public Rect inputRegion;
	public float maxFood = 100f;

	private float food;
	private bool isBoosting;
	private float boostAmount;
	private float boostTime;
	private int activePowerup;
	private GameController gameController;
	private Shooting shooting;
	private RapidFire rapidFire;
	private Shout shout;
	#endregion

	#region Startup
	void Awake()
	{
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		shooting = GetComponent<Shooting>();
		rapidFire = GetComponent<RapidFire>();
		shout = GetComponent<Shout>();
		food = maxFood;
	}
	#endregion

	void Update()
	{
		transform.position += transform.forward * gullSpeed * Time.deltaTime;

		if (isBoosting)
		{
			boostTime -= Time.deltaTime;
			if (boostTime <= 0)
				EndBoost();
		}

		rapidFire.Step();
		shout.Step();

		IPowerup power = Power;
		// A power ends when its time is spent; then plain shooting takes over.
		if (power != null && power.Enabled && gameController.PowerupTime <= 0)
			power.Activate(false);

		IShooter shooter = shooting;
		if (power != null && power.Enabled)
			shooter = (IShooter)power;

		shooter.HandleShooting(transform.position, transform.rotation, gullSpeed, crosshair, maxLockons, ref inputRegion);
	}

	#region Speed
	/// <summary>
	/// Raises the speed by a fraction of the current speed for a number of seconds.
	/// </summary>
	public void KickupSpeed(float amount, float seconds)
	{
		if (isBoosting)
			gullSpeed -= boostAmount;

		boostAmount = gullSpeed * amount;
		gullSpeed += boostAmount;
		boostTime = seconds;
		isBoosting = true;
		gameController.isInBoost = true;
	}

	private void EndBoost()
	{
		gullSpeed -= boostAmount;
		isBoosting = false;
		gameController.isInBoost = false;
	}

	public float GullSpeed
	{
		get { return gullSpeed; }
	}

	public bool IsBoosting
	{
		get { return isBoosting; }
	}
	#endregion

	#region Powerups
	/// <summary>
	/// The power picked up last (Powerup.PowerupType); RapidFire and Shout are switched on when
	/// chosen, the other one off.
	/// </summary>
	public int ActivePowerup
	{
		get { return activePowerup; }
		set {
			activePowerup = value;
			rapidFire.Activate(value == (int)Powerup.PowerupType.RapidFire);
			shout.Activate(value == (int)Powerup.PowerupType.Scream);
		}
	}

	private IPowerup Power
	{
		get {
			if (activePowerup == (int)Powerup.PowerupType.RapidFire)
				return rapidFire;
			if (activePowerup == (int)Powerup.PowerupType.Scream)
				return shout;
			return null;
		}
	}
	#endregion

	/// <summary>
	/// Restores food, up to maxFood.
	/// </summary>
	public void Eat(int amount)
	{
		food = Mathf.Min(food + amount, maxFood);
	}
}
