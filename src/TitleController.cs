/*
 * Runs the title scene: the Start coroutine checks free storage, then goes through sign-up or
 * status check, player-name entry, high-score upload and ranking download, with each step waiting
 * on a flag that its server callback sets. Success and error callbacks both set the step's flag,
 * so the coroutine resumes whichever way a request ends. A network failure while sending the name
 * sets bNetworkError, and the later server steps are skipped. After that it starts OmotePlugin
 * session tracking and ads, shows the icon panel and only then wires the Start and Ranking
 * buttons. Native dialogs report back by method name, so the callback methods must keep their
 * names.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Garvevik;
using Debug = Garvevik.Debug;


public class TitleController : SolbevioScene {
    private const string ERROR_POPUP_TITLE = "Error";
    private const string OUT_OF_STORAGE_SPACE = "ストレージの空き容量が不足しています。\n空き容量を増やしてから\nアプリを再起動してください。";

    private const long BYTE_MB = 1024 * 1024;
    /// <summary>
    /// isStorageFreeEnough checks each of three storage paths against this floor of 1,048,576
    /// bytes.
    /// </summary>
    private const long STORAGE_FREE_NEED = 1 * BYTE_MB;    // 必要な空き容量：1MB以上

    public Text CFwVersion;
    public Text OmotenashiSDKVersion;
    public Text AppVersion;
    public TextAsset VersionText;
    public GameObject CursorParticle;

    // -------------------------------------------------------
    Garvevik.SocialManager socialManager;

    /// <summary>
    /// Indexed by E_ICON_TYPE and filled by InitIconPanel; a slot stays null if its child wasn't
    /// found.
    /// </summary>
    GameObject[] m_goIcons;

    /// <summary>
    /// Indexed by E_BTN_TYPE and filled by InitButtonPanel, which runs only at the end of Start.
    /// </summary>
    GameObject[] m_goButtons;

    /// <summary>
    /// Child names under Canvas/IconPanel; their order must match E_ICON_TYPE and the delegate
    /// array in InitIconPanel.
    /// </summary>
    private string[] s_strIcons = {
		"Setting",
		"Login"
	};

    private GameObject IconPanelObj;

    /// <summary>
    /// Child names under Canvas/ButtonPanel; their order must match E_BTN_TYPE and the delegate
    /// array in InitButtonPanel.
    /// </summary>
    private string[] s_strButtons = {
		"Start",
		"Ranking"
	};





    // -------------------------------------------------------
    delegate void DelegateInitPopup(Transform trPopup);

    // -------------------------------------------------------
    bool getRankingDone = false;

    /// <summary>
    /// Start waits until getRankingDone or getRankingError is true; OnGetRanking sets the first
    /// even when result_code isn't "0", and OnErrorGetRanking sets the second.
    /// </summary>
    bool getRankingError = false;

    private bool bSendScore;

    private bool bSendName;

    private bool bSendNameError;

    /// <summary>
    /// Set only by OnErrorPlayerName when the error has no result_code; once true, the name loop
    /// ends and the score and ranking requests are skipped for this run of Start.
    /// </summary>
    private bool bNetworkError;

    /// <summary>
    /// Public copy of SolbevioLocalData.send_hiscore, refreshed in Start and in every Update.
    /// </summary>
    public bool sendScore;

    /// <summary>
    /// Kept from the last error whose url_flg opened a two-button native dialog.
    /// </summary>
    public GarvevikWWWERROR mGarvevikWWWError;

    /// <summary>
    /// Values index m_goButtons, s_strButtons and the delegates in InitButtonPanel, and NUM sizes
    /// the array, so a new button goes before NUM and at the same position in each list.
    /// </summary>
    enum E_BTN_TYPE {
        START = 0,   // スタートボタン
        RANKING,     // ランキングボタン
        NUM,         // ボタンの数

    }

    /// <summary>
    /// Same index contract as E_BTN_TYPE, applied to m_goIcons, s_strIcons and the delegates in
    /// InitIconPanel.
    /// </summary>
    enum E_ICON_TYPE {
        SETTING = 0,    // 設定ボタン
        LOGIN,          // ログイン ボタン
        NUM,            // ボタンの数
    }

    /// <summary>
    /// SceneID is assigned before base.Awake runs. The ringer and headset listeners are registered
    /// only when the sound manager is in use, and both handlers just log the new mode.
    /// </summary>
    public override void Awake() {
        SceneID = SCENE_ID.TITLE;
        base.Awake();

        if (GarvevikSystem.UseSoundManager) {
            SingletonMonoBehaviour<MuteModeListener>.Instance.registerRingerModeChangeListener(Call_OnRingerModeChanged);
            SingletonMonoBehaviour<MuteModeListener>.Instance.registerHeadsetModeChangeListener(Call_OnHeadsetModeChanged);
        }

        SetAppVersion();
        SetCFwVersion();
        SetOmotenashiSDKVersion();
    }


    /// <summary>
    /// Slot 0 holds the top banner and is removed in OnDestroy; slot 1 holds the popup ad and is
    /// removed when Start is pressed. Both stay null until Start has finished its server steps.
    /// </summary>
    public AdViewPromise[] promise = new AdViewPromise[2];

    IEnumerator Start()
    {
        // ==========================================

        // -------------    popup 初期化
        popupMan = GetComponent<PopupManager>();
        // Popups are set up first because name entry, the ranking popup and the button handlers
        // all go through popupMan.
        popupMan.InitPopupGroup();
        popupMan.InitPopupError();
        // If storage is low, the game waits for the native OK dialog to call back and then quits.
        if (!isStorageFreeEnough())
        {
            // Reset before the dialog opens so a flag left over from before can't end the wait
            // early; the native side calls showDialogCallback by name.
            isShowDialogCallbackCalled = false;
            Garvevik.Native.ShowDialogWithOKCannback(ERROR_POPUP_TITLE, OUT_OF_STORAGE_SPACE, gameObject, "showDialogCallback");
            yield return null;
            while (!isShowDialogCallbackCalled)
            {
                yield return null;
            }
            // yield break keeps the rest of Start from running while the quit takes effect.
            Application.Quit();
            yield break;
        }

        sendScore = SolbevioLocalData.send_hiscore;

        if (GarvevikSystem.UseSoundManager) {
            SoundID.Init();
        }

        // ---------- サウンドのOnOF
        SingletonMonoBehaviour<SoundManager>.Instance.SetMute(SolbevioLocalData.sound_setting_toggle);

        // InitIconPanel must run before InitSignIn and SetIconPanelActive, which read m_goIcons
        // and IconPanelObj. The panel stays hidden until the server steps below are finished.
        InitIconPanel();

        InitSignIn();
        SetIconPanelActive(false);

        // -------------- Android戻るキー　設定
        SetAndroidBackKeyEvent(BackKeyAction);

        // Runs only while sign-up isn't done: with no saved user_id a new account is requested,
        // otherwise the saved id is shown and checked. The indicator stays on until near the end
        // of Start.
        if (!SingletonMonoBehaviour<GameData>.Instance.signUpDone) {
            indicator.On();

            Debug.Log("[Solbevio:TitleController.Start()] SolbevioLocalData.user_id " + SaveDataManager.user_id);

            if (string.IsNullOrEmpty(SaveDataManager.user_id)) {
                Debug.Log("[Solbevio:] SolbevioServerAPI.SignUp()");
                SolbevioServerAPI.SignUp(OnSignUp);
            }
            else {
                SetIdText(SaveDataManager.user_id);
                Debug.Log("[Solbevio:] SolbevioServerAPI.StatusCheck()");
                SolbevioServerAPI.StatusCheck(OnStatusCheck);
            }

            // Ends on success or on signUpError; after an error signUpDone stays false, so the
            // name, score and ranking steps below are skipped.
            while (!SingletonMonoBehaviour<GameData>.Instance.signUpDone && !SolbevioServerAPI.signUpError) {
                yield return null;
            }
        }
        else {
            SetIdText(SaveDataManager.user_id);
        }

        if (SingletonMonoBehaviour<GameData>.Instance.signUpDone) {
            // Repeats until a name is accepted: a rejected or failed send clears player_name, so
            // the entry popup opens again. A network error ends the loop without a name.
            while (string.IsNullOrEmpty(SolbevioLocalData.player_name) && !bNetworkError) {
                // Cleared on each pass so an error from the previous attempt can't end the next
                // wait at once.
                bSendNameError = false;

                indicator.Off();
                popupMan.OpenPopupNameEntry();

                // Polls until player_name is non-empty, which is the only way this wait ends.
                while (string.IsNullOrEmpty(SolbevioLocalData.player_name)) {
                    yield return 0;
                }

                indicator.On();
                // Cleared before sending so only this request's reply ends the wait below.
                bSendName = false;

                Debug.Log("[Solbevio:] SolbevioServerAPI.PlayerName()");
                ServerAPI.PlayerName(SolbevioLocalData.player_name, OnPlayerName, OnErrorPlayerName);
                while (!bSendName && !bSendNameError && !bNetworkError) {
                    yield return 0;
                }
            }
        }

        // Uploads only when the local high score is flagged as unsent. Both callbacks set
        // bSendScore, so the wait ends on success or error; after an error send_hiscore remains
        // set.
        if (SolbevioLocalData.send_hiscore && SingletonMonoBehaviour<GameData>.Instance.signUpDone && !bNetworkError) {
            bSendScore = false;

            Debug.Log("[Solbevio:] SolbevioServerAPI.SendScore()");
            SolbevioServerAPI.SendScore(SolbevioLocalData.high_score_local_0, OnSendScore, OnErrorSendScore);
            while (!bSendScore) {
                yield return 0;
            }
        }

        // Runs after the score step, so a successful upload, which clears RankingDataAvailable,
        // makes this fetch a fresh list. A list cached by an earlier visit skips the request.
        if (SingletonMonoBehaviour<GameData>.Instance.signUpDone && !GameData.RankingDataAvailable && !bNetworkError) {
            getRankingDone = false;
            getRankingError = false;

            Debug.Log("[Solbevio:] SolbevioServerAPI.GetRanking()");
            SolbevioServerAPI.GetRanking(OnGetRanking, OnErrorGetRanking);

            while (!getRankingDone && !getRankingError) {
                yield return null;
            }
        }
        // ==================================================
        //		Omote Insight
        // ==================================================

        // デバック表示
        bool debugMode = false;
        debugMode = false;
        OmotePlugin.SetDebugMode(debugMode);

        // ユーザID取得
        string viewerId = SaveDataManager.user_id;
        OmotePlugin.SendConversion((string)viewerId);

        OmotePlugin.SendSession();
        // Waits with no time limit until OmotePlugin reports a local install id; the ads are
        // requested only after that.
        while (string.IsNullOrEmpty(OmotePlugin.GetInstallIdLocal())) {
            yield return null;
        }
        promise[0] = OmotePlugin.ShowAdAutoSize("BANNER", "TOP", 3, 1);
        promise[1] = OmotePlugin.ShowAdAutoSize("POPUP", string.Empty, 1, 1);

        // The indicator turns off only here, after every network step.
        indicator.Off();

        SetIconPanelActive(true);

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE(7);

        // Start and Ranking get their handlers only here, after all the steps above.
        InitButtonPanel();
    }


    /// <summary>
    /// Removes the banner ad in slot 0 and stops sound effects when this object is destroyed.
    /// </summary>
    void OnDestroy() {
        if (promise[0] != null)
            promise[0].Remove();

        SingletonMonoBehaviour<SoundManager>.Instance.StopSE();
    }

    /// <summary>
    /// On resume, reports a new session to OmotePlugin after the base handling.
    /// </summary>
    void OnApplicationPause(bool pause) {
        base.OnApplicationPause(pause);

        if (!pause) {
            OmotePlugin.SendSession();
        }
    }

    /// <summary>
    /// Keeps sendScore in step with send_hiscore, which OnSendScore clears after a successful
    /// upload.
    /// </summary>
    public override void Update() {
        base.Update();

        sendScore = SolbevioLocalData.send_hiscore;
    }

    public void Call_OnRingerModeChanged(MuteModeListener.SoundMode mode) {
        Debug.Log("Call_OnRingerModeChanged mode is " + mode);
    }

    public void Call_OnHeadsetModeChanged(MuteModeListener.HeadsetMode mode) {
        Debug.Log("Call_OnHeadsetModeChanged mode is " + mode);
    }



    /// <summary>
    /// Android 戻るキー
    /// </summary>
    public void BackKeyAction() {
        // ------------ ゲームを終了しますかポップアップ
        Native.ShowDialogWithOKCacel("ゲームを終了しますか ？", string.Empty, gameObject, "CallbackBackKey");
    }

    /// <summary>
    /// Called by name from the OK/Cancel dialog opened in BackKeyAction; only the value "1" quits,
    /// and any other value leaves the game running.
    /// </summary>
    public void CallbackBackKey(string param) {
        if ("1".Equals(param)) {
            Application.Quit();
        }
    }

    private void SetAppVersion()
    {
        if (AppVersion == null)
        {
            return;
        }

        AppVersion.text = "Version:" + Native.GetAppVersion();
    }

    private void SetCFwVersion()
    {
        if (VersionText == null)
        {
            return;
        }

        string[] versionList = VersionText.text.Split(',');

        if (versionList.Length >= 2)
        {
            if (CFwVersion != null)
            {
                CFwVersion.text = string.Empty;
            }
        }
    }

    private void SetOmotenashiSDKVersion()
    {
        if (OmotenashiSDKVersion != null) {
            OmotenashiSDKVersion.text = string.Empty;
        }
    }
    /// <summary>
    /// 通信応答 - PlayerName
    /// </summary>
    public void OnPlayerName(IDictionary jsonList)
    {
        Debug.Log("[solbevio: ] OnPlayerName ...");

        if (jsonList == null) {
            Debug.Log("[solbevio: ] OnPlayerName() jsonList == null");
        }
        else {
            Debug.Log("[solbevio: ] OnPlayerName() jsonList != null && result_code: " + jsonList["result_code"].ToString());
        }

        // Success needs a non-null reply whose result_code reads "0". Any other reply clears the
        // stored name, so Start's loop opens name entry again; bSendName is set either way to end
        // the wait.
        if (!(jsonList != null && jsonList["result_code"].ToString().Equals("0"))) {
            // エラー
            Debug.Log("[solbevio: ] OnPlayerName() error");
            UnityEngine.Debug.LogError("error");

            SolbevioLocalData.player_name = string.Empty;
            SolbevioLocalData.DeletePlayerName();
        }
        bSendName = true;
    }

    /// <summary>
    /// エラー通知 - PlayerName
    /// </summary>
    public void OnErrorPlayerName(GarvevikWWWERROR err)
    {
        Debug.Log("[Solbevio:] SolbevioServerAPI.PlayerName Error:" + err.message);
        // With url_flg the error brings its own button labels and is kept in mGarvevikWWWError;
        // otherwise a plain dialog shows the message.
        if (err.url_flg) {
            // ------------ 通信エラー（リトライ）ポップアップ
            Native.ShowDialogWithOKCacelCustomButtonLabel(string.Empty, err.message, gameObject, "CB_OnErroPlayerName", err.url_button, err.cancel_button);
            mGarvevikWWWError = err;
        }
        else {
            SolbevioServerAPI.ShowDialog(err.message);
        }
        UnityEngine.Debug.Log(err.message);

        SolbevioLocalData.player_name = string.Empty;
        SolbevioLocalData.DeletePlayerName();
        // An empty result_code counts as a network error: Start stops retrying the name and skips
        // the score and ranking steps.
        if (string.IsNullOrEmpty(err.result_code)) {
            // 通信エラー
            bNetworkError = true;
        }
        bSendNameError = true;
    }

    /// <summary>
    /// Set by showDialogCallback and polled by Start while the low-storage dialog is open.
    /// </summary>
    private bool isShowDialogCallbackCalled = false;

    /// <summary>
    /// 通信応答 - SendScore
    /// </summary>
    public void OnSendScore(IDictionary jsonList)
    {
        Debug.Log("[solbevio: ] OnStatusCheck ...");

        if (jsonList == null) {
            Debug.Log("[solbevio: ] OnStatusCheck() jsonList == null");
        }
        else {
            Debug.Log("[solbevio: ] OnStatusCheck() jsonList != null && result_code: " + jsonList["result_code"].ToString());
        }

        // On result_code "0" the returned rank is stored, the score is marked as sent, and the
        // cached ranking is marked stale so Start fetches it again.
        if (jsonList != null && jsonList["result_code"].ToString().Equals("0")) {
            Debug.Log("[solbevio: ] OnStatusCheck() my_ranking: " + jsonList["my_ranking"]);

            SolbevioLocalData.ranking = jsonList["my_ranking"].ToString();
            SolbevioLocalData.send_hiscore = false;
            GameData.RankingDataAvailable = false;
        }
        else {
            // エラー
            Debug.Log("[solbevio: ] OnStatusCheck() error");
            UnityEngine.Debug.LogError("error");
        }
        // Set on both paths so Start's wait ends; OnErrorSendScore does the same.
        bSendScore = true;
    }

    /// <summary>
    /// エラー通知 - SendScore
    /// </summary>
    public void OnErrorSendScore(GarvevikWWWERROR err)
    {
        if (err.url_flg) {
            Native.ShowDialogWithOKCacelCustomButtonLabel(string.Empty, err.message, gameObject, "CB_OnError_StatusCheck", err.url_button, err.cancel_button);
            mGarvevikWWWError = err;
            // ------------ 通信エラー（スコア更新失敗、リトライ）ポップアップ
        }
        else {
            SolbevioServerAPI.ShowDialog(err.message);
        }
        UnityEngine.Debug.Log(err.message);

        // send_hiscore is left as it was, so the score stays flagged as unsent.
        bSendScore = true;
    }

    /// <summary>
    /// 通信応答 - GetRanking
    /// </summary>
    public void OnGetRanking(IDictionary jsonList)
    {
        Debug.Log("[solbevio: ] OnGetRanking ...");

        if (jsonList == null) {
            Debug.Log("[solbevio: ] OnGetRankingp() jsonList == null");
        }
        else {
            Debug.Log("[solbevio: ] OnGetRanking() jsonList != null && result_code: " + jsonList["result_code"].ToString());
        }

        if (jsonList != null && jsonList["result_code"].ToString().Equals("0")) {
            //{"result_code":0,      
            //“ranking_data”:[{“rank":"1","user_id":"123456","score":"200"},
            //                {"rank":"2","user_id":"123457","score":"189"},
            //                {"rank":"3","user_id":"123457","score":"178"}
            //                ]
            //}

            GameData.ClearRankingList();
            // Entries are read in array order and stored at the same index, with each field cast
            // to string. score goes through Int32.Parse, which throws on text that isn't an
            // integer.
            IList rankList = (IList)jsonList["ranking_data"];
            for (int i = 0; i < rankList.Count; i++) {
                IDictionary rank = (IDictionary)rankList[i];
                string rankIndex = (string)rank["rank"];
                string userId = (string)rank["user_id"];
                string score = (string)rank["score"];
                string name = (string)rank["name"];
                // With a saved user_id of "123457" and the sample data above, the rank "2" entry
                // sets ranking to "2", and then the rank "3" entry overwrites it with "3": the
                // last match wins.
                if (SaveDataManager.user_id == userId) {
                    SolbevioLocalData.ranking = rankIndex;
                }
                GameData.SetRankingList(i, name, System.Int32.Parse(score));
            }

            // Marks the list as cached so later runs of Start skip GetRanking; OnSendScore clears
            // the flag after an upload.
            GameData.RankingDataAvailable = true;
        }
        else {
            // エラー
            Debug.Log("[solbevio: ] OnGetRanking() error");
            UnityEngine.Debug.LogError("error");
        }
        // Set even when result_code isn't "0", so Start's wait also ends on a failed reply.
        getRankingDone = true;
    }

    /// <summary>
    /// エラー通知 - GetRanking
    /// </summary>
    public void OnErrorGetRanking(GarvevikWWWERROR err)
    {
        if (err.url_flg) {
            // ------------ 通信エラーポップアップアラート
            Native.ShowDialogWithOKCacelCustomButtonLabel(string.Empty, err.message, gameObject, "CB_OnError_StatusCheck", err.url_button, err.cancel_button);
            mGarvevikWWWError = err;
        }
        else {
            SolbevioServerAPI.ShowDialog(err.message);
        }
        UnityEngine.Debug.Log(err.message);

        // Ends Start's ranking wait; RankingDataAvailable is left false.
        getRankingError = true;
    }

    /// <summary>
    /// 初期化 ログインアイコン
    /// </summary>
    private void InitSignIn()
    {
        if (m_goIcons == null) {
            return;
        }

        if (m_goIcons[(int)E_ICON_TYPE.LOGIN] == null) {
            return;
        }

        // The login icon ends up shown only while isLogin is false and hidden once the user is
        // logged in. The state is read once, when Start calls this.
        bool setActive = true;
        if (!SingletonMonoBehaviour<SolbevioLoginAchievement>.Instance.isLogin) {
            setActive = false;
        }

        bool ac_value = (setActive ? false : true);
        m_goIcons[(int)E_ICON_TYPE.LOGIN].SetActive(ac_value);
    }

    /// <summary>
    /// 初期化 アイコン
    /// </summary>
    private void InitIconPanel()
    {
        // If Canvas/IconPanel is missing, nothing here is set and IconPanelObj stays null.
        Transform parPanel = transform.Find("Canvas/IconPanel");
        if (parPanel == null) {
            return;
        }
        IconPanelObj = parPanel.gameObject;

        // 生成
        m_goIcons = new GameObject[E_ICON_TYPE.NUM.GetHashCode()];
        if (m_goIcons == null) {
            return;
        }

        // The array length is the value of NUM, 2, so s_strIcons and the delegate list below must
        // not have more entries than that.
        for (int i = 0; i < s_strIcons.Length; ++i) {
            Transform trIcon = parPanel.Find(s_strIcons[i]);
            if (trIcon == null) {
                continue;
            }

            m_goIcons[i] = trIcon.gameObject;
        }

        // ボタン実行
        ButtonIconSet.ButtonExecution[] be_buttons = {
			ButtonExecutionSettingIcon,
			ButtonExecutionSignInIcon
		};

        // 初期化
        for (int i = 0; i < be_buttons.Length; ++i) {
            if (m_goIcons[i] == null) {
                continue;
            }

            // Children without a ButtonIconSet get no handler; the others get the delegate at the
            // same index, 0 for settings and 1 for login.
            ButtonIconSet cmp_icon = m_goIcons[i].GetComponent<ButtonIconSet>();
            if (cmp_icon == null) {
                continue;
            }

            cmp_icon.SetButtonExecution(be_buttons[i]);
        }
    }

    /// <summary>
    /// アイコンパネル表示 設定
    /// </summary>
    private void SetIconPanelActive(bool value)
    {
        // Needs IconPanelObj, which is set only when InitIconPanel has found Canvas/IconPanel.
        IconPanelObj.SetActive(value);
    }

    /// <summary>
    /// 初期化 ボタン
    /// </summary>
    private void InitButtonPanel()
    {
        // トランスフォーム検索
        Transform parPanel = transform.Find("Canvas/ButtonPanel");
        // Same pattern as InitIconPanel, but for ButtonNormalSet buttons: index 0 is Start and
        // index 1 is Ranking.
        if (parPanel == null) {
            return;
        }

        // 生成
        m_goButtons = new GameObject[E_BTN_TYPE.NUM.GetHashCode()];
        if (m_goButtons == null) {
            return;
        }

        for (int i = 0; i < s_strButtons.Length; ++i) {
            Transform trButton = parPanel.Find(s_strButtons[i]);
            if (trButton == null) {
                continue;
            }

            m_goButtons[i] = trButton.gameObject;
        }

        // ボタン実行
        ButtonNormalSet.ButtonExecution[] be_buttons = {
			ButtonExecutionStart,
			ButtonExecutionRanking
		};

        // 初期化
        for (int i = 0; i < be_buttons.Length; ++i) {
            if (m_goButtons[i] == null) {
                continue;
            }

            ButtonNormalSet cmp_btn = m_goButtons[i].GetComponent<ButtonNormalSet>();
            if (cmp_btn == null) {
                continue;
            }

            cmp_btn.SetButtonExecution(be_buttons[i]);
        }
    }


    /// <summary>
    /// スタートボタン 押下時の処理
    /// </summary>
    private void ButtonExecutionStart()
    {
        // Ignored while popupMan.CheckPopup reports the ranking popup.
        if (popupMan.CheckPopup(PopupGroupController.E_POPUP_TYPE.RANKING)) {
            return;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.StopBGM();

        // シーン切り替え時は、キーイベントを無効にすること
        SetAndroidBackKeyEvent(null);

        // Removes the popup ad before leaving the scene; the banner in slot 0 is left to
        // OnDestroy.
        if (promise[1] != null)
            promise[1].Remove();

        Application.LoadLevel("treasure");
    }


    /// <summary>
    /// ランキングボタン 押下時の処理
    /// </summary>
    private void ButtonExecutionRanking()
    {
        // The back key is pointed at ClosePopup before the popup opens, so pressing it closes the
        // ranking instead of opening the quit dialog.
        SetAndroidBackKeyEvent(popupMan.ClosePopup);
        popupMan.OpenPopupRanking();
    }


    /// <summary>
    /// 設定アイコン 押下時の処理
    /// </summary>
    private void ButtonExecutionSettingIcon()
    {
        popupMan.OpenPopupSetting();
    }


    /// <summary>
    /// ログインアイコン 押下時の処理
    /// </summary>
    private void ButtonExecutionSignInIcon()
    {
        SingletonMonoBehaviour<SolbevioLoginAchievement>.Instance.Login();
    }

    #region // ================= Storageの容量チェックに追記

    /// <summary>
    /// Start names this method in its ShowDialogWithOKCannback call and the dialog reaches it by
    /// name; if it is renamed, Start keeps waiting.
    /// </summary>
    void showDialogCallback() {
        isShowDialogCallbackCalled = true;
    }

    /// <summary>
    /// Each of the three paths needs at least STORAGE_FREE_NEED bytes. For example, 900 KB free
    /// under temporaryCachePath fails the check even if the other paths have gigabytes. The log
    /// uses integer division by 1024 twice, so 900 KB prints as 0MB.
    /// </summary>
    bool isStorageFreeEnough() {
        long dataFolderIsFree = storageFreeSize(Application.dataPath);
        long persistentFolderFree = storageFreeSize(Application.persistentDataPath);
        long temporaryCacheFree = storageFreeSize(Application.temporaryCachePath);
        bool result = (
            dataFolderIsFree >= STORAGE_FREE_NEED &&
            persistentFolderFree >= STORAGE_FREE_NEED &&
            temporaryCacheFree >= STORAGE_FREE_NEED
            );
        Debug.Log("[★solbevio: ] 空き容量 = " + dataFolderIsFree / 1024 / 1024 + "MB + " +
            persistentFolderFree / 1024 / 1024 + "MB + " +
            temporaryCacheFree / 1024 / 1024 + "MB");

        return result;

    }

    /**
     * 指定されたフォルダのあるストレージの空き容量（バイト）
     */
    long storageFreeSize(string path) {
        // パスからストレージの統計情報を読み取る
        AndroidJavaObject stat = new AndroidJavaObject("android.os.StatFs", path);
        // 利用可能なブロック数
        int availableBlocks = stat.Call<int>("getAvailableBlocks");
        // ブロックサイズ
        int blockSize = stat.Call<int>("getBlockSize");
        // 「空きバイト ＝ 空きブロック × ブロックサイズ」
        long result = (long)availableBlocks * (long)blockSize;
        // Both ints are widened before the multiplication above: 2,000,000 blocks of 4,096 bytes
        // is 8,192,000,000, which is past int's limit of 2,147,483,647.
        return result;
    }
    /**
     * ゲーム画面に戻ってきたときに呼び出される
     */
    public void OnApplicationFocus(bool focusStatus) {
        base.OnApplicationFocus(focusStatus);
        Debug.Log("[★solbevio: ] OnApplicationFocus:" + (focusStatus ? "true" : "false"));

        // Runs on every focus change. On regaining focus, low storage quits at once with no
        // dialog, unlike the check in Start.
        if (focusStatus && !isStorageFreeEnough())
        {
            Application.Quit();
        }
    }

    #endregion
}
