using UnityEngine;

/// <summary>
/// Plays the game's sound effects: one clip per SoundEffects value, set in the scene in enum order.
/// </summary>
public class AudioController : MonoBehaviour
{
	#region Variables
	public static AudioController instance;

	/// <summary>
	/// Indexed by (int)SoundEffects.
	/// </summary>
	public AudioClip[] soundEffects;
	#endregion

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Plays the effect's clip on this object's AudioSource; callers that follow the sound setting
	/// check it themselves.
	/// </summary>
	public void playSoundEffect(SoundEffects effect)
	{
		audio.PlayOneShot(soundEffects[(int)effect]);
	}
}
