/*
 * Keeps one persistent instance that activates the Google Play Games platform, signs the local
 * user in through Unity's Social API, and reports achievements. ReportProgress first marks an
 * achievement Finished in local data, then sends it to the service only when the user is signed
 * in. After a later sign-in, coLogin and ShowAchievements go through each key from AKI_1K up to
 * NUM and resend each one stored as Finished. The coroutines show the scene's Indicator while
 * authentication is pending, and poll a flag that the callback sets.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System.Collections;

public class SolbevioLoginAchievement : SingletonMonoBehaviour<SolbevioLoginAchievement> {
    public GameObject loginBtn = null;
    /// <summary>
    /// Only Start reads this flag; when it is set, a sign-in starts in Start if no user is
    /// authenticated yet.
    /// </summary>
    private bool isAutoLogin = false;

    void Awake()
    {

        // 自分のインスタンスが存在しているかをチェック
        //（存在している場合null以外が返ってくる）
        if(this != SingletonMonoBehaviour<SolbevioLoginAchievement>.Instance) {
            Destroy(gameObject);
            return;
        }

        // The object survives scene loads, so later scenes reach this same instance.
        DontDestroyOnLoad(gameObject);

        // Activate makes Play Games the platform behind Social, so this runs before any
        // Social.localUser call, such as the one in Start.
        GooglePlayGames.PlayGamesPlatform.Activate();
    }

    // Use this for initialization
    void Start()
    {
        // isLogin reads Social.localUser.authenticated, so a user who is already signed in is not
        // asked again.
        if (isAutoLogin && !isLogin)
        {
            Login();
        }
    }

    /// <summary>
    /// Only writes the result of an authentication attempt to the log.
    /// </summary>
    void ProcessAuthentication(bool isSuccessed)
    {
        if(isSuccessed)
        {
            Debug.Log("Authenticated.");
        }
        else
        {
            Debug.Log("Failed to authenticated!");
        }

    }

    /// <summary>
    /// ログイン処理を行います。
    /// </summary>
    public void Login()
    {
        // Login returns at once, while the sign-in runs as a coroutine on this object.
        StartCoroutine(coLogin());
    }

    /// <summary>
    /// AndroidでのGoogle Play へのログインをします。
    /// </summary>
    IEnumerator coLogin()
    {
        GameObject goIndicator = GameObject.Find("Indicator");
        // The indicator is optional: if the Indicator object or its component is missing, the
        // value is null and every later use is guarded.
        Indicator indicator = (goIndicator != null) ? goIndicator.GetComponent<Indicator>() : null;
        if (indicator != null)
        {
            indicator.On();
        }

        // The callback captures done, and the loop below polls it once per frame until
        // Authenticate reports back, whether it succeeds or fails.
        bool done = false;
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                // The button is looked up by its scene path only when none was assigned, and it is
                // hidden only if found.
                if (loginBtn == null) {
                    loginBtn = GameObject.Find("TitleScene/Canvas/IconPanel/Login");
                }
                if (loginBtn != null) loginBtn.gameObject.SetActive(false);

                // Achievements finished while logged out are sent now. ReportProgress would skip
                // them as already Finished, so they go to the service directly.
                for (int i = (int)SolbevioAchievement.SolbevioAchievementKey.AKI_1K; i < (int)SolbevioAchievement.SolbevioAchievementKey.NUM; ++i)
                {
                    string androidKey = SolbevioAchievement.getAchievementId((SolbevioAchievement.SolbevioAchievementKey)i);
                    // A key whose id is empty has no service achievement and is skipped.
                    if (SolbevioLocalData.GetAchievementStatus(i) == SolbevioLocalData.SolbevioAchievementStatus.Finished && androidKey != string.Empty)
                    {
                        Garvevik.SocialManager.Instance.ReportProgress(androidKey, 100d, null);
                    }
                }

                done = true;
            }
            else
            {
                Garvevik.Native.ShowDialog("ログイン失敗", "ログインに失敗しました。", null, "CallbackNative");
                // done is set on failure too, so the coroutine still ends and turns the indicator
                // off.
                done = true;
            }
            return;
        });
        while (!done)
        {
            yield return null;
        }

        if (indicator != null)
        {
            indicator.Off();
        }
        
    }

    /// <summary>
    /// AndroidでのGoogle Play へのログインをします。
    /// </summary>
    IEnumerator coLogin2()
    {
        // Follows the same flow as coLogin, but on success it opens the achievements UI instead of
        // resending finished achievements.
        GameObject goIndicator = GameObject.Find("Indicator");
        Indicator indicator = (goIndicator != null) ? goIndicator.GetComponent<Indicator>() : null;
        if (indicator != null)
        {
            indicator.On();
        }

        bool done = false;
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                if (loginBtn == null) {
                    loginBtn = GameObject.Find("TitleScene/Canvas/IconPanel/Login");
                }

                if (loginBtn != null) loginBtn.gameObject.SetActive(false);

                Social.ShowAchievementsUI();

                done = true;
            }
            else
            {
                Garvevik.Native.ShowDialog("ログイン失敗", "ログインに失敗しました。", null, "CallbackNative");
                done = true;
            }
            return;
        });
        while (!done)
        {
            yield return null;
        }

        if (indicator != null)
        {
            indicator.Off();
        }
    }

    /// <summary>
    /// Androidでの実績一覧での表示をします。
    /// </summary>
    public void ShowAchievements()
    {
        // When no one is signed in, the UI opens only inside the callback, after a successful
        // sign-in; a failure shows the native dialog instead.
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    if (loginBtn == null) {
                        loginBtn = GameObject.Find("TitleScene/Canvas/IconPanel/Login");
                    }

                    if (loginBtn != null) loginBtn.gameObject.SetActive(false);

                    // Achievements finished while logged out are sent now, as coLogin does.
                    for (int i = (int)SolbevioAchievement.SolbevioAchievementKey.AKI_1K; i < (int)SolbevioAchievement.SolbevioAchievementKey.NUM; ++i)
                    {
                        string androidKey = SolbevioAchievement.getAchievementId((SolbevioAchievement.SolbevioAchievementKey)i);
                        if (SolbevioLocalData.GetAchievementStatus(i) == SolbevioLocalData.SolbevioAchievementStatus.Finished && androidKey != string.Empty)
                        {
                            Garvevik.SocialManager.Instance.ReportProgress(androidKey, 100d, null);
                        }
                    }

                    Social.ShowAchievementsUI();
                }
                else
                {
                    Garvevik.Native.ShowDialog("ログイン失敗", "ログインに失敗しました。", null, "CallbackNative");
                }
                return;
            });
        }
        else
        {
            // A user who is already signed in sees the list directly, without a resend pass.
            Social.ShowAchievementsUI();
        }
    }

    /// <summary>
    /// ログインしているかどうか。
    /// </summary>
	public bool isLogin
	{
		get
		{
            // Reads the platform's state each time, so no sign-in flag is cached here.
            return Social.localUser.authenticated;
        }
    }

    /// <summary>
    /// 実績のAchievement進捗を報告します
    /// </summary>
    /// <param name="id">SolbevioAchievement SolbevioAchievementKey</param>
    public void ReportProgress(SolbevioAchievement.SolbevioAchievementKey id)
    {
        // An achievement already marked Finished returns here, so this path reports each one at
        // most once; the pass after sign-in covers any stored while signed out.
        if (SolbevioLocalData.GetAchievementStatus((int)id) == SolbevioLocalData.SolbevioAchievementStatus.Finished)
        {
            return;
        }

        // The status is stored before the id and login checks, so it is Finished locally even when
        // nothing is sent.
        SolbevioLocalData.SetAchievementStatus((int)id, SolbevioLocalData.SolbevioAchievementStatus.Finished);


        string androidKey = SolbevioAchievement.getAchievementId(id);
        // An empty id means this key has no service achievement.
        if (androidKey == string.Empty)
        {
            return;
        }

        if (!isLogin)
        {
            return;
        }

        // A progress of 100 marks the achievement fully complete.
        Garvevik.SocialManager.Instance.ReportProgress(androidKey, 100d, null);
    }

    //実績ロード後のコールバック
    void ProcessLoadingAchievements(IAchievement[] achievements)
    {
        // Logs how many achievements were loaded, then each id numbered from 1.
        if (achievements.Length == 0)
        {
            Garvevik.Debug.Log("Warning : no achievements found");
        }
        else
        {
            Garvevik.Debug.Log("Got " + achievements.Length + "achievements");
        }
        int _index = 1;
        foreach (IAchievement achievement in achievements)
        {
            Garvevik.Debug.Log(_index.ToString() + " " + achievement.id);
            _index++;
        }
    }
}
