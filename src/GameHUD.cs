using UnityEngine;

/// <summary>
/// The in-flight HUD's widgets, set in the scene; Scores writes to them.
/// </summary>
public class GameHUD : MonoBehaviour
{
	public UILabel[] streakNotes = new UILabel[3];
	public UILabel scoreText;
	public UISprite frame;
	public UILabel ScoreAdd_1;
}
