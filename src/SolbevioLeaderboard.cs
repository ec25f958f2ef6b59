/*
 * Maps each leaderboard key to an ID read from the GooglePlaySetting resource; the static
 * constructor fills the map once before any lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class SolbevioLeaderboard  {
	// List of Leader Board
	//--------------------------------------------------------------
	public enum SolbevioLeaderboardKey {
		LeaderboardKey1
	};

	static Dictionary<SolbevioLeaderboardKey, string> leaderboards;

	public SolbevioLeaderboard() {
	}

	static SolbevioLeaderboard() {
		setLeaderboards();
	}

	private static void setLeaderboards() {
		//Load from GooglePlaySetting
		leaderboards = new Dictionary<SolbevioLeaderboardKey, string>();
		GooglePlaySetting resource = Resources.Load<GooglePlaySetting>("GooglePlaySetting");
		// Only LeaderboardKey1 is added, using the setting's first leaderboard ID (index 0).
		leaderboards.Add (SolbevioLeaderboardKey.LeaderboardKey1, resource.GetLeaderboardId(0));
	}

	public static string getLeaderboardId(SolbevioLeaderboardKey leaderboardKey) {
			// Throws KeyNotFoundException for a key that setLeaderboards did not add.
			return leaderboards [leaderboardKey];
	}
}
