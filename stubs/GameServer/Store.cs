// Stand-in for the game's server: the store file's contents (JSON), the users, the next id to issue and
// the review URL.
using System.Collections.Generic;

namespace GameServer
{
	internal class Store
	{
		public long next_id { get; set; } = 1;
		public string review_url { get; set; } = "https://games.example/review";
		public List<StoreUser> users { get; set; } = new List<StoreUser>();
	}

	internal class StoreUser
	{
		public string id { get; set; }
		public string name { get; set; }
		// The player's best score; null until a score is sent.
		public int? best { get; set; }
	}
}
