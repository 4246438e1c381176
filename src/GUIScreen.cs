using UnityEngine;

/// <summary>
/// Base of the menu screens. Its buttons reach it through ButtonHit; entering the Leaving state
/// closes the screen through OnClose.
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
