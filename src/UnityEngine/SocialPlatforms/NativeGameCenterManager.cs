/*
 * Reports achievements either through native iOS functions linked into the player binary or
 * through Unity's Social API, and calls native functions that open the achievement and leaderboard
 * screens.
 */
namespace UnityEngine.SocialPlatforms
{
  public class NativeGameCenterManager  {

    [System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void _ReportAchievement(string achievementID, float progress, bool showsCompletionBanner);

    [System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void _ShowAchievement();

    [System.Runtime.InteropServices.DllImport ("__Internal")]
    private static extern void _ShowLeaderBoard();

    public static void ReportAchievement(string achievementID, float progress, bool showsCompletionBanner)
    {

      // The native call runs only when Game Center is the active platform on iPhone; otherwise
      // Social.ReportProgress runs without a callback.
      if (Social.Active is UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform
          && Application.platform == RuntimePlatform.IPhonePlayer) {
        _ReportAchievement(achievementID, progress, showsCompletionBanner);
      } else {
        Social.ReportProgress(achievementID, progress, null);
      }
    }

    public static void ShowAchievement(){
      _ShowAchievement ();
    }

    public static void ShowLeaderBoard(){
      _ShowLeaderBoard ();
    }

  }
}
