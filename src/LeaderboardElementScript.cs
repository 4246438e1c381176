using UnityEngine;

/// <summary>
/// One row of the leaderboard: rank, name and points.
/// </summary>
public class LeaderboardElementScript : MonoBehaviour
{
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel pointsLabel;

	public void SetInfoUp(string rank, string playerName, string points)
	{
		rankLabel.text = rank;
		nameLabel.text = playerName;
		pointsLabel.text = points;
	}
}
