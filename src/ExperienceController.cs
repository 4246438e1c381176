using UnityEngine;

/// <summary>
/// Saved experience: one point per completed mission. Every three points (a full mission set)
/// raise the score multiplier by one.
/// </summary>
public class ExperienceController : MonoBehaviour
{
	#region Variables
	public int baseMultiplier = 1;
	private int experience;
	#endregion

	void Awake()
	{
		experience = PlayerPrefs.GetInt("Experience");
		baseMultiplier = 1 + experience / 3;
	}

	public void MissionComplete()
	{
		experience++;
		PlayerPrefs.SetInt("Experience", experience);
		PlayerPrefs.Save();
		baseMultiplier = 1 + experience / 3;
	}
}
