using UnityEngine;

/// <summary>
/// The missions menu's widgets, set in the scene; Missions fills them.
/// </summary>
public class MissionLabels : MonoBehaviour
{
	public UILabel missionOne, missionTwo, missionThree;
	public UISprite menuOneProgress, menuTwoProgress, menuThreeProgress;
	public UISprite menuOneCompletion, menuTwoCompletion, menuThreeCompletion;
	public GameObject missionOneMenu, missionTwoMenu, missionThreeMenu;
	public UIButton forward, back;
	public UILabel currentCoins;
}
