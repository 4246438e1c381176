using UnityEngine;

/// <summary>
/// The friends' scores panel; ScoreFBController holds a reference to it.
/// </summary>
public class FacebookScores : MonoBehaviour
{
}
