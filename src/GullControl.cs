using UnityEngine;

/// <summary>
/// The player's position for the enemy birds and the tutorial prompts shown on the player.
/// </summary>
public class GullControl : MonoBehaviour
{
	#region Variables
	public GameObject swiper;
	public GameObject tapper;
	public GameObject powerupLabel;
	#endregion

	public float CurrentRealX
	{
		get { return transform.position.x; }
	}

	public float CurrentRealY
	{
		get { return transform.position.y; }
	}

	public void ActivateSwiper(bool show)
	{
		swiper.SetActive(show);
	}

	public void ActivateTapper(bool show)
	{
		tapper.SetActive(show);
	}

	public void ActivatePowerupLabel(bool show)
	{
		powerupLabel.SetActive(show);
	}
}
