using UnityEngine;

/// <summary>
/// Base of the menu screens. Its buttons reach it through ButtonHit; a screen put in the Leaving
/// state closes through OnClose on its next frame.
/// </summary>
public class GUIScreen : MonoBehaviour
{
	#region Enum
	public enum MenuState { Open, Leaving, Closed };
	#endregion

	#region Variables
	protected MenuState state;
	#endregion

	void OnEnable()
	{
		state = MenuState.Open;
	}

	public void ChangeState(MenuState newState)
	{
		state = newState;
	}

	/// <summary>
	/// A leaving screen closes on the next frame, after the button's command has been kept.
	/// </summary>
	void Update()
	{
		if (state == MenuState.Leaving)
		{
			OnClose();
		}
	}

	/// <summary>
	/// Called with the pressed button's name; screens override it to act on their buttons.
	/// </summary>
	protected virtual void ButtonHit(string ButtonName)
	{
	}

	/// <summary>
	/// Hides the screen.
	/// </summary>
	protected virtual void OnClose()
	{
		state = MenuState.Closed;
		gameObject.SetActive(false);
	}
}
