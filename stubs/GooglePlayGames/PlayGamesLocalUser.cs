// Stand-in for the phone's games service: the signed-in user. Once accepted, the
// sign-in stays.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesLocalUser : ILocalUser
	{
		public bool authenticated { get; private set; }

		public void Authenticate(System.Action<bool> callback)
		{
			if (authenticated) {
				callback(true);
				return;
			}
			EnginePlayer.Print("[sign-in] Sign in to the games service? answer 1 to accept, 0 to refuse");
			EnginePlayer.Ask((string answer) => {
				if (answer == "1") {
					authenticated = true;
					callback(true);
				}
				else {
					callback(false);
				}
			});
		}
	}
}
