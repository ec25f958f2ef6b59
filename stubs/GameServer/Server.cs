// Stand-in for the game's server: answers each API path in process from a store file (GAME_SERVER_DATA,
// default ~/.game-server.json) that several game processes may share. Every answer is computed from the
// store; every value in an answer is a string.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
	public static class Server
	{
		private const int RANKING_MAX = 100;

		public static Dictionary<string, object> Handle(string path, string userId, IDictionary<string, object> body)
		{
			// Read, answer and write under an exclusive open, so that processes sharing the store take turns.
			using (FileStream file = OpenStore()) {
				Store store = Read(file);
				Dictionary<string, object> answer = Answer(store, path, userId, body);
				Write(file, store);
				return answer;
			}
		}

		private static Dictionary<string, object> Answer(Store store, string path, string userId, IDictionary<string, object> body)
		{
			switch (path) {
			case "user/sign_up": {
				StoreUser user = new StoreUser { id = store.next_id.ToString(CultureInfo.InvariantCulture) };
				store.next_id++;
				store.users.Add(user);
				return Ok("user_id", user.id);
			}
			case "user/status_check":
				return Ok("user_id", Known(store, userId).id);
			case "user/player_name": {
				StoreUser user = Known(store, userId);
				string name = BodyString(body, "name");
				if (string.IsNullOrEmpty(name)) {
					throw new RefusedException("201", "The name is empty.");
				}
				user.name = name;
				return Ok("name", name);
			}
			case "ranking/send_score": {
				StoreUser user = Known(store, userId);
				int score;
				if (!int.TryParse(BodyString(body, "score"), NumberStyles.Integer, CultureInfo.InvariantCulture, out score)) {
					throw new RefusedException("301", "The score is not a number.");
				}
				if (user.best == null || score > user.best.Value) {
					user.best = score;
				}
				return Ok("my_ranking", Text(Rank(store, user.best.Value)));
			}
			case "ranking/get_list": {
				List<object> rows = new List<object>();
				foreach (StoreUser user in store.users.Where(u => u.best != null).OrderByDescending(u => u.best.Value).Take(RANKING_MAX)) {
					rows.Add(new Dictionary<string, object> {
						{ "rank", Text(Rank(store, user.best.Value)) },
						{ "user_id", user.id },
						{ "score", Text(user.best.Value) },
						{ "name", user.name ?? string.Empty },
					});
				}
				Dictionary<string, object> answer = Ok(null, null);
				answer["ranking_data"] = rows;
				return answer;
			}
			case "app/review_url":
				return Ok("url", store.review_url);
			default:
				throw new RefusedException("404", "Unknown API: " + path);
			}
		}

		// One more than the number of players whose best is strictly higher.
		private static int Rank(Store store, int score)
		{
			return 1 + store.users.Count(u => u.best != null && u.best.Value > score);
		}

		private static StoreUser Known(Store store, string userId)
		{
			StoreUser user = store.users.FirstOrDefault(u => u.id == userId);
			if (string.IsNullOrEmpty(userId) || user == null) {
				throw new RefusedException("101", "Unknown user id: " + userId);
			}
			return user;
		}

		private static Dictionary<string, object> Ok(string key, string value)
		{
			Dictionary<string, object> answer = new Dictionary<string, object> { { "result_code", "0" } };
			if (key != null) {
				answer[key] = value;
			}
			return answer;
		}

		private static string BodyString(IDictionary<string, object> body, string key)
		{
			object value;
			if (body == null || !body.TryGetValue(key, out value) || value == null) {
				return null;
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture);
		}

		private static string Text(int value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		private static FileStream OpenStore()
		{
			string path = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
			if (string.IsNullOrEmpty(path)) {
				path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-server.json");
			}
			string dir = Path.GetDirectoryName(Path.GetFullPath(path));
			Directory.CreateDirectory(dir);
			// Another process holds the store for a moment at most: retry briefly.
			for (int attempt = 0; ; attempt++) {
				try {
					return new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
				}
				catch (IOException) when (attempt < 100) {
					Thread.Sleep(20);
				}
			}
		}

		private static Store Read(FileStream file)
		{
			// A new (empty) store file starts with the defaults of Store.
			if (file.Length == 0) {
				return new Store();
			}
			file.Position = 0;
			return JsonSerializer.Deserialize<Store>(file) ?? new Store();
		}

		private static void Write(FileStream file, Store store)
		{
			file.SetLength(0);
			file.Position = 0;
			JsonSerializer.Serialize(file, store, new JsonSerializerOptions { WriteIndented = true });
			file.Flush();
		}
	}
}
