using UnityEngine;

/// <summary>
/// Play services ids, loaded with Resources.Load&lt;GooglePlaySetting&gt;("GooglePlaySetting").
/// achievementIds is indexed by SolbevioAchievement.SolbevioAchievementKey.
/// </summary>
public class GooglePlaySetting : ScriptableObject {

	public string[] leaderboardIds;
	public string[] achievementIds;

	public string GetLeaderboardId(int index)
	{
		return GetId(leaderboardIds, index);
	}

	public string GetAchievementId(int index)
	{
		return GetId(achievementIds, index);
	}

	/// <summary>
	/// string.Empty for an index outside the array or an unset id.
	/// </summary>
	private static string GetId(string[] ids, int index)
	{
		if (ids == null || index < 0 || ids.Length <= index || ids[index] == null) {
			return string.Empty;
		}
		return ids[index];
	}
}
