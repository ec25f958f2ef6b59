using UnityEngine;

public class SoundID
{
    public enum SE_ID {
	    DEAD,
	    TREASURE_GET,
	    GIMMICK,
	    GAMEOVER,
	    TIME_STOP,
	    BUTTON_PUSH,
	    GAME_START,
	    TITLE,
	    MAX
    };

    public enum BGM_ID {
	    TITLE=1,
	    MAX
    };

    private static string[] arrStrBGMName = {
	    "Sound/BGM/title"
    };

    private static string[] arrStrSEName = {
	    "Sound/SE/se_dead",
	    "Sound/SE/se_treasure_get",
	    "Sound/SE/se_gimmick",
	    "Sound/SE/se_gameover",
	    "Sound/SE/se_time_stop",
	    "Sound/SE/se_button_push",
	    "Sound/SE/game_start",
	    "Sound/BGM/title"
    };

    public static void Init()
    {
	    // The enum value MAX sizes the arrays; slot i of the SE names is loaded into index i.
	    int SE_COUNT = (int)SE_ID.MAX;
	    int BGM_COUNT = (int)BGM_ID.MAX;

	    SoundManager.Instance.Init(SE_COUNT, BGM_COUNT);

	    // BGM_ID starts at TITLE (1), so the first name goes to index 1.
	    for (int i = 0; i < arrStrBGMName.Length; i++) {
		    SoundManager.LoadBGM(i + (int)BGM_ID.TITLE, arrStrBGMName[i]);
	    }

	    for (int i = 0; i < arrStrSEName.Length; i++) {
		    SoundManager.LoadSE(i, arrStrSEName[i]);
	    }
    }
}
