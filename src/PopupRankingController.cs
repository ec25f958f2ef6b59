/*
 * Drives the ranking popup, which has a personal info panel and two tab pages, one listing the
 * player's own scores and one listing the total ranking. Awake caches the personal info Text
 * components, the tab page roots and the Back button, then shows the tab chosen in edit_TabType.
 * Outside code fills the page through the SetPInfo and ranking setters, and GetButtonNormal
 * exposes the Back button. Each frame Update raycasts a mouse release against the inactive tab's
 * hit area and switches pages when that area is hit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System.Security.Cryptography;

public class PopupRankingController : MonoBehaviour{
	private const int SELF_RANKING_NUM = 10;

	// Inspector上でも操作できるようにしとく
	public enum E_TAB_TYPE{
		RANKING_SELF = 0,
		RANKING_TOTAL,
		NUM,
	};

	/// <summary>
	/// Indexes into m_textPInfoItems, so its order must match strPathPInfoItems: SCORE is
	/// "HiScore/Score", RANK is "Ranking/Rank" and USER_NAME is "UserName".
	/// </summary>
	private enum E_PINFO_ITEM_TYPE{
		SCORE = 0,
		RANK,
		USER_NAME,
		NUM,
	};
	
	public enum E_BTN_TYPE{
		BACK = 0,
		NUM,
	};

	private	Transform[]		m_trTabPages;
	private	Text[]			m_textPInfoItems;
	private ButtonNormalSet[] m_btnNormals;

	private	string[] strTabPages = {
		"Self",
		"Total",
	};

	/// <summary>
	/// Names of the graphics that take clicks for each tab, indexed by E_TAB_TYPE, and matched
	/// against raycast hits in IsHitTabPage.
	/// </summary>
	private	string[] strHitAreaTabPages = {
		"tab_self_off",
		"tab_total_off",
	};
	private	string[] strPathPInfoItems = {
		"HiScore/Score",
		"Ranking/Rank",
		"UserName",
	};

	private	string[] strBtnNormal = {
		"Back",
	};

	/// <summary>
	/// Public so the starting tab can be set in the Inspector; Update overwrites it with the tab
	/// the player switches to.
	/// </summary>
	public E_TAB_TYPE edit_TabType = E_TAB_TYPE.RANKING_SELF;

	void Awake()
	{
		Transform rankingRoot = transform.Find("RankingRoot");

		// パーソナルデータ
		Transform pInfo = rankingRoot.Find("PersonalInfo");
		// A path that is not found leaves its slot null, and the SetPInfo setters then return
		// without writing anything.
		m_textPInfoItems = new Text[ strPathPInfoItems.Length ];
		for (int i = 0; i < strPathPInfoItems.Length; i++) {
			Transform tr = pInfo.Find( strPathPInfoItems[i] );
			if(tr == null){
				continue;
			}
			m_textPInfoItems[i] = tr.gameObject.GetComponent<Text>();
		}

		// スコア
		Transform trRanking = rankingRoot.Find("Ranking");

		Transform trTabPages = trRanking.Find("TabPages");
		// Slots follow E_TAB_TYPE, with "Self" at RANKING_SELF and "Total" at RANKING_TOTAL.
		m_trTabPages = new Transform[strTabPages.Length];
		for(int i=0;i<strTabPages.Length;i++){
			m_trTabPages[ i ] = trTabPages.Find( strTabPages[i] );
		}

		// バックボタン
		InitButtonNormal();
		
		// Runs after the pages are cached, because SwitchTabPage walks m_trTabPages to activate
		// only the starting tab.
		SwitchTabPage(edit_TabType);
	}
	
	// Use this for initialization
	void Start ()
	{
	}

	public void SetPInfoScore( int score )
	{
		int idxScore = (int)E_PINFO_ITEM_TYPE.SCORE;
		Text textScore = m_textPInfoItems[ idxScore ];
		if(textScore == null){
			return;
		}
		
		textScore.text = score.ToString();
	}
	
	public void SetPInfoRank( int rank )
	{
		int idxRank = (int)E_PINFO_ITEM_TYPE.RANK;
		Text textRank = m_textPInfoItems[ idxRank ];
		if(textRank == null){
			return;
		}
		
		// Rich text draws the number at 32px followed by a 28px rank suffix, so a rank of 3
		// becomes "<size=32px>3</size><size=28px>位</size>".
		textRank.text = "<size=" + 32 + "px>" + rank.ToString() + "</size>" + "<size=" + 28 + "px>位</size>";
	}
	
	public void SetPInfoRankByString( string rank )
	{
		int idxRank = (int)E_PINFO_ITEM_TYPE.RANK;
		Text textRank = m_textPInfoItems[ idxRank ];
		if(textRank == null){
			return;
		}

		int iRank;
		// Only a string that parses as an int is shown as a rank; anything else, including null or
		// an empty string, shows the fixed 32px label instead.
		if(int.TryParse( rank, out iRank)){
			textRank.text = "<size=" + 32 + "px>" + rank + "</size>" + "<size=" + 28 + "px>位</size>";
		}
		else{
			textRank.text = "<size=" + 32 + "px>未登録</size>" + "<size=" + 28 + "px></size>";
		}
	}
	
	public void SetPInfoUserName( string user_name )
	{
		int idxUserName = (int)E_PINFO_ITEM_TYPE.USER_NAME;
		Text textUserName = m_textPInfoItems[ idxUserName ];
		if(textUserName == null){
			return;
		}
		
		textUserName.text = user_name;
	}

	public void SetSelfRankingNode( int idxRank, int score, bool bActive = true)
	{
		Transform trNodeList = m_trTabPages[(int)E_TAB_TYPE.RANKING_SELF].Find("NodeList");
		if(trNodeList == null){
			return;
		}
		
		// Nodes under NodeList are named by the zero-based index, "0", "1" and so on, while the
		// text shows idxRank+1, so index 0 reads as rank 1.
		Transform trRankingNode = trNodeList.Find( idxRank.ToString() );
		if(trRankingNode == null){
			return;
		}

		// ノードが範囲外なら非アクティブにして終了
		if(!bActive){
			// bActive is false here, so this hides the node and leaves its old text unchanged.
			trRankingNode.gameObject.SetActive( bActive );
			return;
		}
		
		// ランキングの設定
		Transform trRankBase = trRankingNode.Find("RankBase");
		if(trRankBase){
			Transform trRank = trRankBase.Find("Rank");
			if(trRank){
				Text textRank = trRank.gameObject.GetComponent<Text>();
				if(textRank){
					textRank.text = "<size=" + 32 + "px>" + (idxRank+1).ToString() + "</size>" + "<size=" + 28 + "px>位</size>";
				}
			}
		}

		// スコアの設定
		Transform trScore = trRankingNode.Find("Score");
		if(trScore){
			Text textScore = trScore.gameObject.GetComponent<Text>();
			if(textScore){
				textScore.text = score.ToString();
			}
		}
		
	}

	public void SetTotalRanking( ScrollController.RankingData[] list )
	{
		Transform trScrollView = m_trTabPages[(int)E_TAB_TYPE.RANKING_TOTAL].Find("ScrollView");
		if(trScrollView == null){
			return;
		}

		Transform trContent = trScrollView.Find("Content");
		if(trContent == null){
			return;
		}

		ScrollController scrollCtrl = trContent.GetComponent<ScrollController>();
		if(scrollCtrl == null){
			return;
		}

		// The list is passed on only while GameData reports ranking data as available; otherwise
		// the scroll view keeps its current entries.
		if(!GameData.RankingDataAvailable){
			return;
		}

		// スクロールにリストを渡してスクロールビューに情報を追加している
		scrollCtrl.SetList( list );
	}

	// 指定したタブ以外を非アクティブにしている
	void SwitchTabPage( E_TAB_TYPE type )
	{
		for(int i=0;i<m_trTabPages.Length;i++){
			if(m_trTabPages[ i ] == null){
				continue;
			}
			
			// A type at or beyond NUM falls back to RANKING_SELF, so exactly one cached page is
			// active afterwards.
			bool bState = ( i == (int)((type >= E_TAB_TYPE.NUM) ? E_TAB_TYPE.RANKING_SELF : type) );
			m_trTabPages[ i ].gameObject.SetActive( bState );
		}
	}

	// タブ切り替えボタンを押した場合はtrue
	bool IsHitTabPage( E_TAB_TYPE type )
	{
		bool ret = false;

		// PushUp
		bool bPushUp = Input.GetMouseButtonUp(0);
		// Only the frame in which the left mouse button is released counts as a tab press.
		if(!bPushUp){
			return ret;
		}

		// 指定したTabに無効
		bool bHitTest = 0 <= type && type < E_TAB_TYPE.NUM;
		if(!bHitTest){
			return ret;
		}

		// ヒットテスト開始
		Vector2 pos = Input.mousePosition;
		PointerEventData eventData = new PointerEventData( EventSystem.current );
		eventData.position = pos;
		List<RaycastResult> result = new List<RaycastResult>();
		
		EventSystem.current.RaycastAll(eventData, result);
		
		if(result.Count == 0){
			return ret;
		}

		for (int i = 0; i < result.Count; ++i) {

			// ヒットしていなければ次のオブジェクトを調べる
			if(result[i].gameObject.name != strHitAreaTabPages[ (int)type ]) {
				continue;
			}

			ret = true;
			break;
		}

		return ret;
	}
	
	void Update ()
	{
		for(int i=0;i<(int)E_TAB_TYPE.NUM;i++){

			E_TAB_TYPE tab = (E_TAB_TYPE)i;

			// The tab already shown is skipped, so only the other tab's hit area is tested each
			// frame.
			if(edit_TabType == tab){
				continue;
			}			
			bool bIsHitTabPage = IsHitTabPage( tab );
			if(!bIsHitTabPage){
				continue;
			}
			
			SwitchTabPage( tab );
			
			edit_TabType = tab;
			break;
		}
	}

	void InitButtonNormal()
	{
		m_btnNormals = new ButtonNormalSet[strBtnNormal.Length];
		for(int i=0;i<strBtnNormal.Length;i++){
			// Unlike the other popups, the Back button is searched as a direct child of this
			// object, not under a button panel.
			Transform trButtonNormal = transform.Find( strBtnNormal[i] );
			if(trButtonNormal == null){
				continue;
			}
			
			ButtonNormalSet btnNormal = trButtonNormal.gameObject.GetComponent<ButtonNormalSet>();
			if(btnNormal == null){
				continue;
			}
			
			m_btnNormals[ i ] = btnNormal;
		}
	}

	public ButtonNormalSet GetButtonNormal( E_BTN_TYPE type )
	{
		ButtonNormalSet ret = null;
		ret = m_btnNormals[ (int)type ];
		return ret;
	}
}
