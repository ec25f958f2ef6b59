/*
 * Sets up and runs the game's popups. InitPopupGroup walks every popup type held by
 * PopupGroupController and passes each popup's Transform to a matching initializer, which attaches
 * button callbacks, toggle states and bale actions. Callers then open and close popups through
 * OpenPopup and ClosePopup, and several Open... methods also register a back-key callback with
 * GarvevikSystem, so the key leads to the screen the popup was reached from. Slower actions
 * (sharing, opening web pages, sign-up before the contact form, scene loads) run as coroutines
 * guarded by the shared working flag, so a second press is ignored until the first one finishes.
 * InitPopupGroup must run before the open, close and setup methods, which return early while
 * controllerPopupGroup is null.
 */
using UnityEngine;
using System.Collections;
using Garvevik;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using Debug = UnityEngine.Debug;

public class PopupManager : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake from the same GameObject; it supplies the score, the pause flag and the
    /// SceneID that the back-navigation choices depend on.
    /// </summary>
    private SolbevioScene CurrentScene;

    /// <summary>
    /// Both share messages are appended after "スコア" and the score, e.g. a score of 1200 gives
    /// "スコア1200" followed by this text.
    /// </summary>
    private string  TwitterMessage = "点取ったよ！すごい？";
    private string  LineMessage = "点取ったよ！エッヘン！！";
    /// <summary>
    /// Single busy flag shared by every coroutine-backed button in this class. While one action is
    /// running, any other guarded button returns at once.
    /// </summary>
    private bool    working = false;

    /// <summary>
    /// Shuffled copy of tblNameList, rebuilt by InitAutoNameData each time the name-entry popup
    /// opens; stays null until that first call.
    /// </summary>
    private List<string> shuffleNameData;
    /// <summary>
    /// Read position in shuffleNameData; GetShuffleName advances it and wraps it back to 0.
    /// </summary>
    private int nameIndex;
    /// <summary>
    /// Pool of names for the auto-input button; InitAutoNameData copies it, so the array itself is
    /// never reordered.
    /// </summary>
    private string[] tblNameList = { "AFURO", "camel","DARUMA",   "Diva",  "dodger","Glory","Jacky","Lucy","oracle",
        "OTAKARA","pluto","ripper","RYOFU","SKULL","Tシャツ","あああああ","アーノルド",
        "アイリス","あおい","アシュリー","あすか","アニキ","あべ","アレックス","あんみつ",
        "インディ","ウォーナー","ウォッチ","うさぎ","エミリー","おさむ","オシャレメガネ","オパール","お金大好き","お宝もりお","カーリー","カウボーイ",
        "かおり","かずや","かな","かなこ","かぶきもの",
        "から元気","キャミィ","くにお","クラッカー","クリス",
        "クロエ","けい","ケルベロス","ゲンドウ","こういち","コブラー","サマンサ","サム",
        "サラー","ジェシカ","ジャスティン","しゃちほこ","ジャック","しょうた"
        ,"ジョージ","ジョーンズ","ショコラ","ジラフ","ステラ","スパイラル","そばっしー","たかひろ"
        ,"たぴおか","たろう","タンブラー","ちくわ","ちょびヒゲ","ツヴァイ","つばさ","とかげ","トム","ぬこ","ぬすっと"
        ,"ノア","はまち","はやた","ハリー","ハンター","ヒサオ","ピスタチオ","ひろし","ファラオ","フォントルロイ","フリーク",
        "フロイト","ヘモグロ","ヘルマン","マーカス","まい","マイクロファイバ","マイケル","マリオン",
        "みき","ミネルヴァ","モリー","モンタナ","モンティホール","ヤス","やまと","ヤミツキ",
        "ヤングマン","ゆうこ","らいむみんと","ラングドン","リーゼント","りょう","ルーカス","ローガン","ローラ",
        "悪魔神官","山岸","会心の一撃","館長","教授","考古学者","寝不足くん","森下さん","脱出博士",
        "茶柱","墓荒らし","小川","魔法使い","無理ゲー","名無し","命知らずの冒険家"
    };

    /// <summary>
    /// Runs before any Start, so CurrentScene is available to all popup callbacks that later read
    /// it.
    /// </summary>
    private void Awake()
    {
        CurrentScene = transform.GetComponent<SolbevioScene>();
        working = false;
    }

    /// <summary>
    /// Signature shared by the per-popup initializers, so they can be stored in one table and
    /// indexed by popup type.
    /// </summary>
    private delegate void DelegateInitPopup (Transform trPopup);
    public void InitPopupGroup () {
        // The table is indexed by (int)E_POPUP_TYPE, so entry i must handle enum value i; adding
        // or reordering popup types requires the same change here. With the listed order, CONTACT
        // maps to 0 and NAME_ENTRY to 6.
        DelegateInitPopup[] fncInitPopup = new DelegateInitPopup[] {
            InitPopupGroupContact,
            InitPopupGroupHelp,
            InitPopupGroupSetting,
            InitPopupGroupPause,
            InitPopupGroupResult,
            InitPopupGroupRanking,
            InitPopupGroupNameEntry,
        };

        // The group controller is cached here; every later open, close and setup call depends on
        // this assignment having succeeded.
        if ( edit_goPopupGroup == null ) return;
        
        controllerPopupGroup = edit_goPopupGroup.GetComponent<PopupGroupController>();
        if ( controllerPopupGroup == null ) return;

        // Popup types whose Transform is missing are skipped, so a scene can leave out some popups
        // without breaking initialization of the rest.
        for ( int i = 0 ; i < (int)PopupGroupController.E_POPUP_TYPE.NUM ; i++ ) {
            PopupGroupController.E_POPUP_TYPE type = (PopupGroupController.E_POPUP_TYPE)i;
            
            Transform trPopup = controllerPopupGroup.GetPopup( type );
            if ( trPopup == null ) continue;

            DelegateInitPopup fncInit = fncInitPopup[ (int)type ];
            if ( fncInit == null ) continue;
            fncInit( trPopup );
        }
    }

    /// <summary>
    /// After this call the error popup is left inactive, and controllerPopupError stays null if the
    /// object has no PopupErrorController.
    /// </summary>
    public void InitPopupError () {
        if ( edit_goPopupError == null ) return;

        // 初期化のためにはじめて一度だけActiveにする処理
        bool bActive = true;
        // Unity only runs Awake on components of an inactive object once it is first activated,
        // which is why the object is switched on and then off again.
        edit_goPopupError.SetActive( bActive );
        bActive = false;
        edit_goPopupError.SetActive( bActive );

        controllerPopupError = edit_goPopupError.GetComponent<PopupErrorController>();
        if ( controllerPopupError == null ) return;
    }

    /// <summary>
    /// Fetches the result popup fresh through edit_goPopupGroup rather than through the cached
    /// controller. The displayed score comes from CurrentScene.Score, and only the high score is
    /// passed in; newRecord is forwarded to both setters.
    /// </summary>
    public void UpdateResultScore(int hiScore, bool newRecord ) {
       PopupGroupController controller = edit_goPopupGroup.GetComponent<PopupGroupController>();
       if ( controller == null ) return;
        Transform trPopup = controller.GetPopup( PopupGroupController.E_POPUP_TYPE.RESULT );
        if ( trPopup == null ) return;
        PopupResultController controllerResult = trPopup.gameObject.GetComponent<PopupResultController>();
        if ( controllerResult == null ) return;
        controllerResult.SetScore( CurrentScene.Score, newRecord    );
        controllerResult.SetHiScore( hiScore , newRecord        );
        controllerResult.SetRank( SolbevioLocalData.ranking     );
    }

    /// <summary>
    /// Called after every OpenPopup. It tells the bale controller obtained with E_BALE_TYPE.NUM
    /// which popup type is now current.
    /// </summary>
    public void SetBaleCurrentPopupType (PopupGroupController.E_POPUP_TYPE type) {
        if ( edit_goPopupGroup == null ) return;
        if ( controllerPopupGroup == null ) return;
        PopupBaleController controllerBale = controllerPopupGroup.GetBaleController( PopupGroupController.E_BALE_TYPE.NUM );
        if ( controllerBale == null ) return;
        controllerBale.SetButtonExecutionCurrentType( type );
    }

    /// <summary>
    /// bModal defaults to true and is passed straight to the group controller. The bale is then
    /// updated so that it matches the popup just opened.
    /// </summary>
    public void OpenPopup (PopupGroupController.E_POPUP_TYPE type, bool bModal = true) {
        if ( edit_goPopupGroup == null ) return;
        if ( controllerPopupGroup == null ) return;
        controllerPopupGroup.OpenPopup( type, bModal );
        SetBaleCurrentPopupType( type );
    }

    /// <summary>
    /// Before closing, the back-key callback is reset to suit the screen underneath. In the title
    /// scene, closing RANKING or SETTING hands the key back to TitleController.BackKeyAction. In
    /// the game scene, closing PAUSE makes the key reopen the pause popup.
    /// </summary>
    public void ClosePopup () {
        if ( edit_goPopupGroup == null ) return;
        if ( controllerPopupGroup == null ) return;
        SolbevioScene solbevioScene = transform.GetComponent<SolbevioScene>();
        // The scene kind is detected by which controller component sits on this GameObject, not by
        // SceneID.
        if ( transform.GetComponent<TitleController>() != null ) {
            if ( controllerPopupGroup.type == PopupGroupController.E_POPUP_TYPE.RANKING || controllerPopupGroup.type == PopupGroupController.E_POPUP_TYPE.SETTING ) {
                solbevioScene.SetAndroidBackKeyEvent(new Garvevik.AndroidBackKeyEvent.AndroidBackKeyCallback (transform.GetComponent<TitleController>().BackKeyAction));
            }
        } else if ( transform.GetComponent<GameManager>() != null ) {
            if ( controllerPopupGroup.type == PopupGroupController.E_POPUP_TYPE.PAUSE ) {
                solbevioScene.SetAndroidBackKeyEvent(new Garvevik.AndroidBackKeyEvent.AndroidBackKeyCallback ( OpenPopupPause ));
            }
        }
        // The current type was read above, before this close call, so the check sees the popup
        // that is being closed.
        controllerPopupGroup.ClosePopup( PopupGroupController.E_POPUP_TYPE.NUM );
    }

    // --------------------------------------------------------------------------------
    // ゲーム中ポーズ
    // --------------------------------------------------------------------------------
    #region POPUP_PAUSE
    private void ButtonExecutionPauseResume () {
        // The callback is cleared first. In the game scene ClosePopup then sees PAUSE and
        // registers OpenPopupPause, so after resuming, the back key pauses again.
        SetAndroidBackKeyEvent(null);
        CurrentScene.pause = false;
        ClosePopup();
    }

    /// <summary>
    /// Loads the title scene directly; nothing here resets pause or the back-key callback first.
    /// </summary>
    private void ButtonExecutionPauseTitle () {
		Application.LoadLevel( "title" );
    }

    private void ButtonExecutionPauseHelp () {
        OpenPopupHelp();
    }

    /// <summary>
    /// The pause button is wired before the popup null check, so it still opens the pause popup
    /// even when the pause popup Transform is missing.
    /// </summary>
    public void InitPopupGroupPause (Transform trPopup) {
        // ゲーム中のポーズはボタンからポップアップを開く処理のため、ここでボタン実行関数を登録する
        if ( edit_goPauseButton != null ) {
            // ポーズボタンはポーズボタンの同位置に固定のため、前提としてゲーム中のみ .
            ButtonPause buttonPause = edit_goPauseButton.GetComponent<ButtonPause>();
            if ( buttonPause != null ) {
                buttonPause.SetButtonExecution( OpenPopupPause );    // ボタンが押されたらポップアップを開く
            }
        }

        // ポーズポップアップ
        if ( trPopup == null ) return;

        PopupPauseController controllerPopup = trPopup.gameObject.GetComponent<PopupPauseController>();
        if ( controllerPopup == null ) return;
        // Order must match PopupPauseController.E_BTN_TYPE, because element i is bound to button
        // type i: resume, title, help.
        ButtonNormalSet.ButtonExecution[] fncBtnPopup = new ButtonNormalSet.ButtonExecution[] {
            ButtonExecutionPauseResume,
            ButtonExecutionPauseTitle,
            ButtonExecutionPauseHelp,
        };

        for ( int i = 0; i < (int)PopupPauseController.E_BTN_TYPE.NUM ; i++ ) {
            PopupPauseController.E_BTN_TYPE type = (PopupPauseController.E_BTN_TYPE)i;
            
            ButtonNormalSet btn = controllerPopup.GetButtonNormal( type );
            if ( btn == null ) continue;

            ButtonNormalSet.ButtonExecution fnc = fncBtnPopup[ i ];
            btn.SetButtonExecution( fnc );
        }
    }
    #endregion


    // --------------------------------------------------------------------------------
    // 設定オープン用の他ポップアップからの間接ボタン
    // --------------------------------------------------------------------------------
    #region POPUP_MEDIATION

    public void OpenPopupSetting () {

        // From settings the back key simply closes the popup, and ClosePopup then restores the
        // title screen's own handler.
        SetAndroidBackKeyEvent(new Garvevik.AndroidBackKeyEvent.AndroidBackKeyCallback ( ClosePopup ));
        OpenPopup( PopupGroupController.E_POPUP_TYPE.SETTING );   // 設定ポップアップを開く
    }

    public void OpenPopupContact() {

	    // Back from the contact form returns to settings, not to the screen below it.
	    SetAndroidBackKeyEvent(new Garvevik.AndroidBackKeyEvent.AndroidBackKeyCallback   ( OpenPopupSetting ));
	    OpenPopup (PopupGroupController.E_POPUP_TYPE.CONTACT);   // お問い合わせポップアップを開く
    }

    /// <summary>
    /// Help can be reached from pause in the game scene or from settings elsewhere, so the back key
    /// returns to whichever one applies. ButtonExecutionHelpBale makes the same choice and should
    /// stay in step with this.
    /// </summary>
    public void OpenPopupHelp() {
    	if ( CurrentScene.SceneID == SolbevioScene.SCENE_ID.TREASURE )
	    {
	    	SetAndroidBackKeyEvent(new Garvevik.AndroidBackKeyEvent.AndroidBackKeyCallback   ( OpenPopupPause ));
	    }
	    else
	    {
	    	SetAndroidBackKeyEvent(new Garvevik.AndroidBackKeyEvent.AndroidBackKeyCallback   ( OpenPopupSetting ));
	    }
        OpenPopup( PopupGroupController.E_POPUP_TYPE.HELP );   // ヘルプポップアップを開く
    }

    /// <summary>
    /// Sets the pause flag before opening, so the game is already paused when the popup appears. No
    /// back key is registered here; ClosePopup sets it when the pause popup closes.
    /// </summary>
    public void OpenPopupPause() {
        CurrentScene.pause = true;
        OpenPopup( PopupGroupController.E_POPUP_TYPE.PAUSE );   // ポーズポップアップを開く
    }

    public void OpenPopupResult() {
        OpenPopup( PopupGroupController.E_POPUP_TYPE.RESULT );   // リザルトポップアップを開く
    }

    /// <summary>
    /// Fills the ten local ranking rows from the stored high scores in slot order.
    /// </summary>
    public void OpenPopupRankingSetupLocalRanking () {
        if ( controllerPopupGroup == null ) return;
        Transform trPopup = controllerPopupGroup.GetPopup( PopupGroupController.E_POPUP_TYPE.RANKING );
        if ( trPopup == null ) return;
        PopupRankingController controllerRanking = trPopup.gameObject.GetComponent<PopupRankingController>();
        if ( controllerRanking == null ) return;

        ObscuredInt[] list = {
            SolbevioLocalData.high_score_local_0,
            SolbevioLocalData.high_score_local_1,
            SolbevioLocalData.high_score_local_2,
            SolbevioLocalData.high_score_local_3,
            SolbevioLocalData.high_score_local_4,
            SolbevioLocalData.high_score_local_5,
            SolbevioLocalData.high_score_local_6,
            SolbevioLocalData.high_score_local_7,
            SolbevioLocalData.high_score_local_8,
            SolbevioLocalData.high_score_local_9,
        };
        for ( int i = 0 ; i < list.Length ; i++ ) {
            // A zero score is treated as an empty slot: for example, scores 1200, 800, 0, … mark
            // rows 0 and 1 as filled and rows 2 to 9 as empty.
            controllerRanking.SetSelfRankingNode( i, list[i], (list[i] == 0) ? false : true );
        }
    }

    public void OpenPopupRankingSetupTotalRanking () {
        if ( controllerPopupGroup == null ) return;
        Transform trPopup = controllerPopupGroup.GetPopup( PopupGroupController.E_POPUP_TYPE.RANKING );
        if ( trPopup == null ) return;
        PopupRankingController controllerRanking = trPopup.gameObject.GetComponent<PopupRankingController>();
        if ( controllerRanking == null ) return;

        // The total ranking comes from GameData.GetRankingList as it is now; nothing here
        // refreshes it first.
        controllerRanking.SetTotalRanking( GameData.GetRankingList() );
    }

    /// <summary>
    /// The player panel uses slot 0 of the local scores as the player's best score, plus the stored
    /// ranking string and the player name.
    /// </summary>
    public void OpenPopupRankingSetup () {
        if ( controllerPopupGroup == null ) return;
        Transform trPopup = controllerPopupGroup.GetPopup( PopupGroupController.E_POPUP_TYPE.RANKING );
        if ( trPopup == null ) return;
        PopupRankingController controllerRanking = trPopup.gameObject.GetComponent<PopupRankingController>();
        if ( controllerRanking == null ) return;

        controllerRanking.SetPInfoScore( SolbevioLocalData.high_score_local_0 );
        controllerRanking.SetPInfoRankByString( SolbevioLocalData.ranking );
        // An empty or null stored name is shown as a fixed placeholder label instead.
        if (!string.IsNullOrEmpty(SolbevioLocalData.player_name)) {
            controllerRanking.SetPInfoUserName( SolbevioLocalData.player_name );
        } else {
            controllerRanking.SetPInfoUserName( "未設定" );
        }
        // The local list is filled before the total list, both after the player panel.
        OpenPopupRankingSetupLocalRanking();
        OpenPopupRankingSetupTotalRanking();
    }

    /// <summary>
    /// On the title screen the back key closes ranking; in any other scene it returns to the result
    /// popup.
    /// </summary>
    public void OpenPopupRanking() {
        if ( CurrentScene.GetComponent<SolbevioScene>().SceneID == SolbevioScene.SCENE_ID.TITLE )
        {
            SetAndroidBackKeyEvent(new Garvevik.AndroidBackKeyEvent.AndroidBackKeyCallback ( ClosePopup ));
        }
        else
        {
            SetAndroidBackKeyEvent(new Garvevik.AndroidBackKeyEvent.AndroidBackKeyCallback ( OpenPopupResult ));
        }
        // ポップアップデータを更新
        OpenPopupRankingSetup();
        // Data is set up before opening, so the popup never shows stale values when it appears.
        OpenPopup( PopupGroupController.E_POPUP_TYPE.RANKING );   // ランキングポップアップを開く
    }

    /// <summary>
    /// The name list is reshuffled every time, so the auto-input sequence starts over at a new
    /// random order for each name-entry visit.
    /// </summary>
    public void OpenPopupNameEntry() {
        InitAutoNameData();

        OpenPopup( PopupGroupController.E_POPUP_TYPE.NAME_ENTRY );   // 名前を入力
    }

    #endregion

    // --------------------------------------------------------------------------------
    // バルーン
    // --------------------------------------------------------------------------------
    #region POPUP_BALE
    public void InitPopupGroupBale ( PopupGroupController.E_POPUP_TYPE type, PopupGroupController.E_BALE_TYPE typeBale = PopupGroupController.E_BALE_TYPE.NUM, PopupBaleController.ButtonExecution executionBale = null ) {
        // E_BALE_TYPE.NUM is the default and means no bale. A call that passes only type does
        // nothing.
        if ( typeBale == PopupGroupController.E_BALE_TYPE.NUM ) return;
        if ( controllerPopupGroup == null ) return;
        // The bale type is recorded for the popup before the controller lookup, so the link is
        // kept even if no bale controller is found.
        controllerPopupGroup.SetBaleType( type, typeBale );
        PopupBaleController controllerBale = controllerPopupGroup.GetBaleController( typeBale );
        if ( controllerBale == null ) return;
        controllerBale.SetButtonExecution( type, executionBale );
    }
    #endregion

    // --------------------------------------------------------------------------------
    // HELP
    // --------------------------------------------------------------------------------
    #region POPUP_HELP
    private void ButtonExecutionHelpBale () {
        // Mirrors the back-key choice made in OpenPopupHelp: pause in the game scene, settings
        // elsewhere.
        if ( CurrentScene.SceneID == SolbevioScene.SCENE_ID.TREASURE )
        {
            OpenPopupPause();
        }
        else
        {
            OpenPopupSetting();
        }
    }

    /// <summary>
    /// Help only needs its black bale wired; its Transform is not used.
    /// </summary>
    public void InitPopupGroupHelp (Transform trPopup) {
        InitPopupGroupBale( PopupGroupController.E_POPUP_TYPE.HELP, PopupGroupController.E_BALE_TYPE.BLACK, ButtonExecutionHelpBale );
    }
    #endregion

    #region POPUP_RESULT
    // ------------------
    // コールバック
    // ------------------
    private void ButtonExecutionResultTwitterIcon() {
        // Guarded by the shared working flag, so repeated taps during the coroutine are dropped.
        if ( working == true ) {
            return;
        }
        working = true;
        StartCoroutine(coTwitter());
    }
    /// <summary>
    /// Waits 0.5 s and then until isPlaySE(5) is false before sharing. After a further 0.5 s the
    /// flag is released, so the guard lasts at least one second.
    /// </summary>
    private IEnumerator coTwitter () {
        yield return new WaitForSeconds(0.5f);
        while( SingletonMonoBehaviour<SoundManager>.Instance.isPlaySE(5)) {
            yield return null;
        }
        // The score is read when the post is made, not when the button was pressed.
        PostTweet( "スコア" + CurrentScene.Score + TwitterMessage );
        // The share achievement is reported once the share call has been made.
        SingletonMonoBehaviour<SolbevioLoginAchievement>.Instance.ReportProgress( SolbevioAchievement.SolbevioAchievementKey.AchievementKey_UseSNSShare_KizunaHunter );
        yield return new WaitForSeconds(0.5f);
        working = false;
    }

    private void ButtonExecutionResultLineIcon() {
        if ( working == true ) {
            return;
        }
        working = true;
        StartCoroutine(coLine());
    }
    /// <summary>
    /// Same timing as coTwitter; only the share call and message differ.
    /// </summary>
    private IEnumerator coLine () {
        yield return new WaitForSeconds(0.5f);
        while( SingletonMonoBehaviour<SoundManager>.Instance.isPlaySE(5)) {
            yield return null;
        }
        PostLine( "スコア" + CurrentScene.Score + LineMessage );
        SingletonMonoBehaviour<SolbevioLoginAchievement>.Instance.ReportProgress( SolbevioAchievement.SolbevioAchievementKey.AchievementKey_UseSNSShare_KizunaHunter );
        yield return new WaitForSeconds(0.5f);
        working = false;
    }

    /// <summary>
    /// The ranking popup opens at once; the coroutine only keeps working set for 0.5 s to absorb
    /// double taps.
    /// </summary>
    private void ButtonExecutionResultRanking() {
        if ( working == true ) {
            return;
        }
        working = true;
        StartCoroutine(coResultRanking());
    }
    private IEnumerator coResultRanking () {
        OpenPopupRanking();
        yield return new WaitForSeconds(0.5f);
        working = false;
    }

    /// <summary>
    /// The scene load only starts when the group's current popup is RESULT; working is set before
    /// that check.
    /// </summary>
    private void ButtonExecutionResultTitle() {
        if ( working == true ) {
            return;
        }
        working = true;
        
        if ( controllerPopupGroup.type == PopupGroupController.E_POPUP_TYPE.RESULT ) {
            StartCoroutine(coResultTitle());
        }
    }
    /// <summary>
    /// The 0.1 s wait lets the current frame finish before the title scene is loaded.
    /// </summary>
    private IEnumerator coResultTitle () {
        yield return new WaitForSeconds(0.1f);
		    Application.LoadLevel( "title" );
        yield return new WaitForSeconds(0.5f);
        working = false;
    }

    /// <summary>
    /// Same pattern as the title button, but reloads the game scene to play again.
    /// </summary>
    private void ButtonExecutionResultRetry() {
        if ( working == true ) {
            return;
        }
        working = true;
        
        if ( controllerPopupGroup.type == PopupGroupController.E_POPUP_TYPE.RESULT ) {
            StartCoroutine(coResultRetry());
        }
    }
    private IEnumerator coResultRetry () {
        yield return new WaitForSeconds(0.1f);
		    Application.LoadLevel( "treasure" );
        yield return new WaitForSeconds(0.5f);
        working = false;
    }

    /// <summary>
    /// Binds the two share icons and the three normal buttons; each array must keep the order of
    /// its enum.
    /// </summary>
    public void InitPopupGroupResult( Transform trPopup ) {
        if ( trPopup == null ) return;
        PopupResultController controllerPopup = trPopup.gameObject.GetComponent<PopupResultController>();
        if ( controllerPopup == null ) return;
        // Order matches PopupResultController.E_ICON_TYPE: share icon 0, then icon 1.
        ButtonIconSet.ButtonExecution[] fncBtnIcon = new ButtonIconSet.ButtonExecution[] {
            ButtonExecutionResultTwitterIcon,
            ButtonExecutionResultLineIcon,
        };

        for ( int i = 0 ; i < (int)PopupResultController.E_ICON_TYPE.NUM ; i++ ) {
            PopupResultController.E_ICON_TYPE type = (PopupResultController.E_ICON_TYPE)i;
            
            ButtonIconSet btn = controllerPopup.GetButtonIcon( type );
            if ( btn == null ) continue;

            ButtonIconSet.ButtonExecution fnc = fncBtnIcon[ i ];
            btn.SetButtonExecution( fnc );
        }

        // Order matches PopupResultController.E_BTN_TYPE: ranking, title, retry.
        ButtonNormalSet.ButtonExecution[] fncBtnNormal = new ButtonNormalSet.ButtonExecution[] {
            ButtonExecutionResultRanking,
            ButtonExecutionResultTitle,
            ButtonExecutionResultRetry,
        };
        for ( int i = 0 ; i < (int)PopupResultController.E_BTN_TYPE.NUM ; i++ ) {
            PopupResultController.E_BTN_TYPE type = (PopupResultController.E_BTN_TYPE)i;
            
            ButtonNormalSet btn = controllerPopup.GetButtonNormal( type );
            if ( btn == null ) continue;

            ButtonNormalSet.ButtonExecution fnc = fncBtnNormal[ i ];
            btn.SetButtonExecution( fnc );
        }
    }
    #endregion

    #region POPUP_RANKING
    /// <summary>
    /// In the game scene, going back from ranking reopens the result popup; elsewhere it just
    /// closes.
    /// </summary>
    private void ButtonExecutionRankingBack() {
        if ( CurrentScene.SceneID == SolbevioScene.SCENE_ID.TREASURE ) {
            OpenPopupResult();
        } else {
            ClosePopup();
        }
    }

    public void InitPopupGroupRanking (Transform trPopup) {
        if ( trPopup == null ) return;
        PopupRankingController controllerPopup = trPopup.gameObject.GetComponent<PopupRankingController>();
        if ( controllerPopup == null ) return;
        // The white bale and the popup's own back button share one handler, so both lead to the
        // same place.
        InitPopupGroupBale( PopupGroupController.E_POPUP_TYPE.RANKING, PopupGroupController.E_BALE_TYPE.WHITE, ButtonExecutionRankingBack );
        ButtonNormalSet btnBack = controllerPopup.GetButtonNormal( PopupRankingController.E_BTN_TYPE.BACK );
        if ( btnBack != null ) btnBack.SetButtonExecution( ButtonExecutionRankingBack );
    }
    #endregion

    #region POPUP_NAME_ENTRY
    /// <summary>
    /// Each press shows the next name in the shuffled order, cycling through the whole list before
    /// any name repeats.
    /// </summary>
    private void ButtonExecutionNameEntryAutoInput() {
        // ランダム送り
        string randomName = GetShuffleName();

        // GameObject.Find only finds active objects by name, so the name-entry popup must already
        // be open with an object called "Input".
        GameObject inputField = GameObject.Find("Input");
        InputField inputTextField = inputField.GetComponent<InputField>();  
        inputTextField.text = randomName;
    }

    /// <summary>
    /// Reads the entered name from a Text object found by the name "Name", not from the InputField
    /// itself.
    /// </summary>
    private void ButtonExecutionNameEntryOK() {
        if ( controllerPopupGroup == null ) return;
        Transform trPopup = controllerPopupGroup.GetPopup( PopupGroupController.E_POPUP_TYPE.NAME_ENTRY );
        if ( trPopup == null ) return;
        PopupNameEntryController controllerPopup = trPopup.gameObject.GetComponent<PopupNameEntryController>();
        if ( controllerPopup == null ) return;

        GameObject nameField = GameObject.Find("Name");
        Text nameText = nameField.GetComponent<Text>();

        // An empty name leaves the popup open and saves nothing.
        if ( string.IsNullOrEmpty(nameText.text) ) {
            return;
        }

        int ret = 0; // 問題がないなら
        if ( ret == 0 ) {
            // The name is stored before closing, so the ranking panel picks it up the next time it
            // is set up.
            SolbevioLocalData.player_name = nameText.text;
            ClosePopup();
        }
    }

    public void InitPopupGroupNameEntry (Transform trPopup) {
        if ( trPopup == null ) return;
        PopupNameEntryController controllerPopup = trPopup.gameObject.GetComponent<PopupNameEntryController>();
        if ( controllerPopup == null ) return;
        // Order matches PopupNameEntryController.E_BTN_TYPE: auto-input, then OK.
        ButtonNormalSet.ButtonExecution[] fncBtnPopup = new ButtonNormalSet.ButtonExecution[] {
            ButtonExecutionNameEntryAutoInput,
            ButtonExecutionNameEntryOK,
        };

        for ( int i = 0; i < (int)PopupNameEntryController.E_BTN_TYPE.NUM ; i++ ) {
            PopupNameEntryController.E_BTN_TYPE type = (PopupNameEntryController.E_BTN_TYPE)i;
            
            ButtonNormalSet btn = controllerPopup.GetButtonNormal( type ); 
            if ( btn == null ) continue;

            ButtonNormalSet.ButtonExecution fnc = fncBtnPopup[ i ];
            btn.SetButtonExecution( fnc );
        }
    }
    #endregion

    /// <summary>
    /// Builds a random order by repeatedly moving a random element out of a working copy. For
    /// ["A","B","C"], Range(0,3) gives 0 to 2; picking 1 moves "B", leaving ["A","C"], and so on
    /// until the copy is empty.
    /// </summary>
    private void InitAutoNameData()
    {
        List<string> nameDatas = new List<string>();
        foreach (string tblName in tblNameList) {
            nameDatas.Add(tblName);
        }

        // The list is reused across visits, so it is created only once and cleared each time.
        if (shuffleNameData == null) {
            shuffleNameData = new List<string>();
        }
        shuffleNameData.Clear();

        while (nameDatas.Count > 0) {
            int ranIndex = UnityEngine.Random.Range(0, nameDatas.Count);
            string tempName = nameDatas[ranIndex];
            shuffleNameData.Add(tempName);
            nameDatas.RemoveAt(ranIndex);
        }
        // Resets the read position so the new order starts from its first name.
        nameIndex = 0;
    }

    /// <summary>
    /// InitAutoNameData must have run first. Otherwise shuffleNameData is null, and the auto-input
    /// button is only reachable after OpenPopupNameEntry has called it.
    /// </summary>
    private string GetShuffleName()
    {
        string name = shuffleNameData[nameIndex];
        nameIndex++;
        // Wraps after the last name: with N names, index N-1 is returned and the next call starts
        // again at 0 in the same order.
        if (nameIndex >= shuffleNameData.Count) {
            nameIndex = 0;
        }

        return name;
    }

    /// <summary>
    /// Passing null clears the callback, as the pause resume handler does.
    /// </summary>
    private void SetAndroidBackKeyEvent( Garvevik.AndroidBackKeyEvent.AndroidBackKeyCallback e )
    {
        SingletonMonoBehaviour<GarvevikSystem>.Instance.SetAndroidBackKeyAction(e);
    }

    // --------------------------------------------------------------------------------
    // Social Media
    // --------------------------------------------------------------------------------
    #region SOCIAL_MEDIA
    // ツイート
    private void PostTweet(string msg) {
        // The title prefix, link, a comma-separated tag string and the scene's screenshot file are
        // added around msg.
        Garvevik.SNSShare snsShare = Garvevik.SNSShare.GetInstance();
        snsShare.TwitterShareWithImage("【おたからハンター】" + msg, "https://games.example/product/hunter", "ゲームスタジオ,おたからハンター", CurrentScene.ScreenShotFileName);
    }

    // ライン
    private void PostLine(string msg) {
        // LINE sharing sends the message and the link only, with no title prefix or image.
        Garvevik.SNSShare snsShare = Garvevik.SNSShare.GetInstance();
        snsShare.LineShare( msg, "https://games.example/product/hunter" );
    }

    #endregion

    // --------------------------------------------------------------------------------
    // 設定
    // --------------------------------------------------------------------------------
    #region POPUP_SETTING
    private void ButtonExecutionSettingContactBack () {
        // Back from the contact form reopens settings, which also resets the back key to closing
        // settings.
        OpenPopupSetting();
    }

    /// <summary>
    /// Guarded by working like the other coroutine buttons, because the sign-up wait can take
    /// several frames.
    /// </summary>
    private void ButtonExecutionSettingContactOK () {
        if ( working == true ) {
            return;
        }
        working = true;

        StartCoroutine(coContact());
    }
    
    /// <summary>
    /// A user id is needed for the contact form. When none is stored, sign-up is started and the
    /// coroutine waits, with the indicator shown, until sign-up reports either done or an error.
    /// </summary>
    private IEnumerator coContact () {
        Indicator indicator = GameObject.Find("Indicator").GetComponent<Indicator>();
        indicator.On();
        if( string.IsNullOrEmpty(SaveDataManager.user_id) ) {
            Garvevik.Debug.Log("[Solbevio:PopupManager.coContact()]");
            SolbevioServerAPI.SignUp( CurrentScene.OnSignUp );
            // Loops until one of the two flags is set; if neither is ever set, working stays true
            // and every guarded button stays disabled.
            while(!GameData.Instance.signUpDone && !SolbevioServerAPI.signUpError) {
                yield return null;
            }
        }
        yield return new WaitForSeconds(0.5f);
        while( SingletonMonoBehaviour<SoundManager>.Instance.isPlaySE(5)) {
            yield return null;
        }
        indicator.Off();
        
        // The form opens only when signUpDone is true, whether or not a sign-up was started above;
        // on an error the indicator is simply removed.
        if(GameData.Instance.signUpDone) {
            DoContact();
        }

        yield return new WaitForSeconds(0.5f);
        working = false;
    }

    public void DoContact() {
        string url = "https://games.example/inquiry/game/form.php?game_id=YOUR_GAME_ID&entry_id=" + WWW.EscapeURL(SaveDataManager.user_id) + "&entry_os=" + WWW.EscapeURL(SystemInfo.operatingSystem) + "&entry_model=" + WWW.EscapeURL(SystemInfo.deviceModel) + "&entry_appli=" + WWW.EscapeURL(Native.GetAppVersion());
        Application.OpenURL(url);
    }

    /// <summary>
    /// Binds back and OK in E_BTN_TYPE order and gives the contact popup a black bale with no bale
    /// action.
    /// </summary>
    private void InitPopupGroupContact( Transform trPopup ) {
        if ( trPopup == null ) return;
        PopupContactController controllerPopup = trPopup.gameObject.GetComponent<PopupContactController>();
        if ( controllerPopup == null ) return;
        ButtonNormalSet.ButtonExecution[] fncBtnPopup = new ButtonNormalSet.ButtonExecution[] {
            ButtonExecutionSettingContactBack,
            ButtonExecutionSettingContactOK,
        };

        for ( int i = 0; i < (int)PopupContactController.E_BTN_TYPE.NUM ; i++ ) {
            PopupContactController.E_BTN_TYPE type = (PopupContactController.E_BTN_TYPE)i;
            
            ButtonNormalSet btn = controllerPopup.GetButtonNormal( type );
            if ( btn == null ) continue;

            ButtonNormalSet.ButtonExecution fnc = fncBtnPopup[ i ];
            btn.SetButtonExecution( fnc );
        }
        InitPopupGroupBale( PopupGroupController.E_POPUP_TYPE.CONTACT, PopupGroupController.E_BALE_TYPE.BLACK, null );
    }

    // サウンドのトグルボタン実行
    private void ButtonExecutionSettingSound () {
        // The flag is flipped first, and the new value is then passed to SetMute, so the mute
        // state always matches the stored setting.
        if ( SolbevioLocalData.sound_setting_toggle == true ) {
            Debug.Log( "ButtonExecutionSettingSound() ON->OFF" );
        } else {
            Debug.Log( "ButtonExecutionSettingSound() OFF->ON" );
        }
        
        // トグル動作
        SolbevioLocalData.sound_setting_toggle = !SolbevioLocalData.sound_setting_toggle;
        
        // サウンド切り替え.
        SingletonMonoBehaviour<SoundManager>.Instance.SetMute( SolbevioLocalData.sound_setting_toggle );
    }
    // Recのトグルボタン実行
    private void ButtonExecutionSettingRec () {
        // Only flips the stored flag; nothing else reacts to it here.
        SolbevioLocalData.rec_setting_toggle = !SolbevioLocalData.rec_setting_toggle;
    }

    /// <summary>
    /// Opens the terms page in the same guarded, sound-aware way as the other web links.
    /// </summary>
    private void ButtonExecutionSettingPolicy () {
         if ( working == true ) {
            return;
        }
        working = true;
        StartCoroutine(coSettingPolicy());
    }

    /// <summary>
    /// The URL is taken from ServerManager when the page is about to open, after the sound wait.
    /// </summary>
    private IEnumerator coSettingPolicy () {
        yield return new WaitForSeconds(0.5f);
        while( SingletonMonoBehaviour<SoundManager>.Instance.isPlaySE(5)) {
            yield return null;
        }
        string kiyakuURL = ServerManager.GetKiyakuURL();
        Application.OpenURL(kiyakuURL);
        yield return new WaitForSeconds(0.5f);
        working = false;
	}

    private void ButtonExecutionSettingReview () {
        if ( working == true ) {
            return;
        }
        working = true;
        StartCoroutine(coSettingReview());
    }

    /// <summary>
    /// Only sends the request; the page is opened later by OnGetReviewURL, or the error is shown by
    /// OnError_GetReviewURL. working is released 0.5 s after the request, whether or not the reply
    /// has arrived.
    /// </summary>
    private IEnumerator coSettingReview () {
        yield return new WaitForSeconds(0.5f);
        while( SingletonMonoBehaviour<SoundManager>.Instance.isPlaySE(5)) {
            yield return null;
        }
		// The two callbacks are bound as method groups, so the reply arrives on this component.
		ServerAPI.GetReviewURL(OnGetReviewURL,OnError_GetReviewURL);
		yield return new WaitForSeconds(0.5f);
        working = false;
	}

	/// <summary>
	/// Succeeds only when the reply is present and its result_code is the string "0". For example,
	/// a reply with result_code "3" only logs result_message.
	/// </summary>
	public void OnGetReviewURL(System.Collections.IDictionary jsonList)
	{
		bool bResult = (jsonList != null) && jsonList["result_code"].ToString().Equals("0");
		Debug.Log ((jsonList != null) ? jsonList["result_code"].ToString () : "null");
		if(bResult){
			string url = jsonList["url"].ToString();
			Debug.Log (url);
			Application.OpenURL(url);
		}else if (jsonList != null){
			Debug.Log (jsonList["result_message"].ToString ());
		}
	}

	/// <summary>
	/// Holds the last error whose dialog offered a link, so the dialog callback can open that link
	/// later.
	/// </summary>
	private Garvevik.GarvevikWWWERROR mGarvevikWWWError;

	/// <summary>
	/// When url_flg is set, a native two-button dialog is shown whose buttons use the labels from
	/// the error. The dialog reports back to this GameObject, naming CB_OnError_GetReviewURL as a
	/// string, so renaming that method breaks the link. Other errors go to the plain server dialog.
	/// </summary>
	private void OnError_GetReviewURL(Garvevik.GarvevikWWWERROR err) {
		if(err.url_flg){
			Native.ShowDialogWithOKCacelCustomButtonLabel(string.Empty, err.message, this.gameObject, "CB_OnError_GetReviewURL", err.url_button, err.cancel_button);
			// Stored after the dialog is shown; the callback only fires on a later user action, so
			// the value is set by then.
			mGarvevikWWWError = err;
		}else{
			SolbevioServerAPI.ShowDialog(err.message);
		}
		Debug.Log (err.message);
    }

	/// <summary>
	/// Only the parameter "1" opens the stored link, and only when the stored url is non-empty.
	/// </summary>
	private void CB_OnError_GetReviewURL(string param) {
		if("1".Equals (param)){
			if(!string.IsNullOrEmpty(mGarvevikWWWError.url)){
				Application.OpenURL(mGarvevikWWWError.url);
			}
		}
	}

    private void ButtonExecutionSettingCopy () {
        if ( working == true ) {
            return;
        }
        working = true;

        StartCoroutine(coSettingCopy());
    }

    private IEnumerator coSettingCopy () {
        yield return new WaitForSeconds(0.5f);
        while( SingletonMonoBehaviour<SoundManager>.Instance.isPlaySE(5)) {
            yield return null;
        }
        string copyrightURL = ServerManager.GetCopyRightURL();
        Application.OpenURL(copyrightURL);
        yield return new WaitForSeconds(0.5f);
        working = false;
    }

    private void ButtonExecutionSettingContact () {
        OpenPopupContact();
    }

    private void ButtonExecutionSettingHelp () {
        OpenPopupHelp();
    }

    /// <summary>
    /// Ranking reached from settings closes on back in the title scene, because OpenPopupRanking
    /// checks for TITLE.
    /// </summary>
    private void ButtonExecutionSettingRankingIcon () {
        OpenPopupRanking();
    }

    private void ButtonExecutionSettingAchievement()
    {
        SingletonMonoBehaviour<SolbevioLoginAchievement>.Instance.ShowAchievements();
    }

    /// <summary>
    /// The settings bale closes the popup, so ClosePopup restores the title scene's back-key
    /// handler.
    /// </summary>
    private void ButtonExecutionSettingBale() {
        ClosePopup();
    }

    /// <summary>
    /// Sets a toggle button's starting state from saved data before its press handler is attached.
    /// </summary>
    private delegate void InitToggleSwitch( ButtonToggleSet btn );
 
    /// <summary>
    /// Maps the saved bool onto the button's ON and OFF switch states.
    /// </summary>
    private static void InitPopupGroupSettingToggleCommon ( ButtonToggleSet btn, bool bSwitch ) {
        ButtonToggleSet.E_SWITCH_STATUS status = ( bSwitch == true ) ? ButtonToggleSet.E_SWITCH_STATUS.ON : ButtonToggleSet.E_SWITCH_STATUS.OFF;
        btn.SetSwitch( status );
    }

    private void InitPopupGroupSettingSoundToggle ( ButtonToggleSet btn ) {
        Debug.Log( "InitPopupGroupSettingSoundToggle" + ((SolbevioLocalData.sound_setting_toggle == true) ? "ON" : "OFF" ) );
        InitPopupGroupSettingToggleCommon( btn, SolbevioLocalData.sound_setting_toggle );
    }
    private void InitPopupGroupSettingRecToggle ( ButtonToggleSet btn ) {
        Debug.Log( "InitPopupGroupSettingRecToggle" + ((SolbevioLocalData.sound_setting_toggle == true) ? "ON" : "OFF" ) );
        InitPopupGroupSettingToggleCommon( btn, SolbevioLocalData.rec_setting_toggle );
    }

    /// <summary>
    /// Sets up, in turn, the toggles, the normal buttons, the ranking icon and the black bale. Each
    /// table is indexed by the matching PopupSettingController enum value.
    /// </summary>
    private void InitPopupGroupSetting (Transform trPopup) {
        if ( trPopup == null ) return;
        PopupSettingController controllerPopup = trPopup.gameObject.GetComponent<PopupSettingController>();
        if ( controllerPopup == null ) return;
        // The two toggle tables are read at the same index, so for each toggle type, entry i of
        // both must belong to the same toggle.
        InitToggleSwitch[] fncTogglesInit = new InitToggleSwitch[] {
            InitPopupGroupSettingSoundToggle,
        };
        ButtonToggleSet.ButtonExecution[] fncToggles = new ButtonToggleSet.ButtonExecution[] {
            ButtonExecutionSettingSound,
        };

        // Each toggle's switch is set from saved data before its handler is attached.
        for ( int i = 0; i < (int)PopupSettingController.E_TOGGLE_TYPE.NUM ; i++ ) {
            PopupSettingController.E_TOGGLE_TYPE type = (PopupSettingController.E_TOGGLE_TYPE)i;
            
            ButtonToggleSet btn = controllerPopup.GetButtonToggle( type );
            if ( btn == null ) continue;

            InitToggleSwitch fncInitToggle = fncTogglesInit[ i ];
            fncInitToggle( btn );

            ButtonToggleSet.ButtonExecution fnc = fncToggles[ i ];
            btn.SetButtonExecution( fnc );
        }

        ButtonNormalSet.ButtonExecution[] fncBtnPopup = new ButtonNormalSet.ButtonExecution[] {
            ButtonExecutionSettingPolicy,
            ButtonExecutionSettingContact,
            ButtonExecutionSettingReview,
            ButtonExecutionSettingCopy,
            ButtonExecutionSettingHelp,
            ButtonExecutionSettingAchievement,
        };

        for ( int i = 0; i < (int)PopupSettingController.E_BTN_TYPE.NUM ; i++ ) {
            PopupSettingController.E_BTN_TYPE type = (PopupSettingController.E_BTN_TYPE)i;
            
            ButtonNormalSet btn = controllerPopup.GetButtonNormal( type );
            if ( btn == null ) continue;

            ButtonNormalSet.ButtonExecution fnc = fncBtnPopup[ i ];
            btn.SetButtonExecution( fnc );
        }
        // Order matches PopupSettingController.E_ICON_TYPE, whose first entry opens ranking.
        ButtonIconSet.ButtonExecution[] fncBtnIcon = new ButtonIconSet.ButtonExecution[] {
            ButtonExecutionSettingRankingIcon,
        };

        for ( int i = 0 ; i < (int)PopupSettingController.E_ICON_TYPE.NUM ; i++ ) {
            PopupSettingController.E_ICON_TYPE type = (PopupSettingController.E_ICON_TYPE)i;
            
            ButtonIconSet btn = controllerPopup.GetButtonIcon( type );
            if ( btn == null ) continue;

            ButtonIconSet.ButtonExecution fnc = fncBtnIcon[ i ];
            btn.SetButtonExecution( fnc );
        }

        InitPopupGroupBale( PopupGroupController.E_POPUP_TYPE.SETTING, PopupGroupController.E_BALE_TYPE.BLACK, ButtonExecutionSettingBale );
    }
    #endregion


    /// <summary>
    /// Both controllers are filled only by InitPopupGroup and InitPopupError; the other methods
    /// check for null and return early until then.
    /// </summary>
    private PopupGroupController controllerPopupGroup;
    private PopupErrorController controllerPopupError;
    /// <summary>
    /// Public GameObject fields are serialized by Unity, so these three are set on the scene
    /// object; the pause button is only present in the game scene.
    /// </summary>
    public GameObject edit_goPauseButton;
    public GameObject edit_goPopupGroup;
    public GameObject edit_goPopupError;

    /// <summary>
    /// Returns false until InitPopupGroup has cached the group controller; otherwise it compares
    /// the group's current popup type with type.
    /// </summary>
    public bool CheckPopup(PopupGroupController.E_POPUP_TYPE type) {
        if ( controllerPopupGroup == null ) {
            return false;
        } 
        return(controllerPopupGroup.type == type);
    }
}
