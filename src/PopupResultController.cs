/*
 * Fills in the result popup's rank, score and high score texts and collects its normal and icon
 * buttons in Awake, so callers can write the values and fetch buttons by enum. Each setter checks
 * its cached component and does nothing when the matching child was not found.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PopupResultController : MonoBehaviour{

	public enum E_BTN_TYPE{
		RANKING = 0,
		TITLE,
		RETRY,
		NUM,
	};
	
	public enum E_ICON_TYPE{
		TWITTER = 0,
		LINE,
		NUM,
	};

	private	Text	m_txtRank;
	private	Text	m_txtScore;
	private	Text	m_txtHiScore;
	private	GameObject	m_goBadge;
	private ButtonNormalSet[] m_btnNormals;
	private ButtonIconSet[] m_btnIcons;

	/// <summary>
	/// Order matches E_BTN_TYPE: RANKING, TITLE, RETRY.
	/// </summary>
	private	string[] strBtnNormal = {
		"Ranking",
		"Title",
		"Retry",
	};

	private	string[] strBtnIcon = {
		"Twitter",
		"LINE",
	};

	// Use this for initialization
	void Awake(){

		Transform trScorePanel = transform.Find("ScorePanel");
		if(trScorePanel == null){
			// Returning here also skips InitButtonIcon and InitButtonNormal, so without ScorePanel
			// neither button array is created.
			return;
		}

		Transform trTotalRank = trScorePanel.Find("TotalRankItem");
		if(trTotalRank){
			Transform trTotalRankText = trTotalRank.Find("Rank");
			if(trTotalRankText){
				m_txtRank = trTotalRankText.gameObject.GetComponent<Text>();
			}
		}

		Transform trScore = trScorePanel.Find("ScoreItem");
		if(trScore){
			Transform trScoreText = trScore.Find("Score");
			if(trScoreText){
				m_txtScore = trScoreText.gameObject.GetComponent<Text>();
			}
			
			Transform trScoreText_New = trScore.Find("BadgeNewScore");
			if(trScoreText_New){
				m_goBadge = trScoreText_New.gameObject;
			}
		}

		Transform trHiScore = trScorePanel.Find("HiScoreItem");
		if(trHiScore){
			Transform trHiScoreText = trHiScore.Find("Score");
			if(trHiScoreText){
				m_txtHiScore = trHiScoreText.gameObject.GetComponent<Text>();
			}
		}

		InitButtonIcon();
		InitButtonNormal();
	}

	void Start () {

	}
	
	void Update () {
	
	}

	// Argv[] rank 順位
	public void SetRank( string rank )
	{
		if(m_txtRank){
			int iRank;
			if(int.TryParse( rank, out iRank)){
				// A rank that parses as an int is shown at 40px with a 36px suffix, e.g. "7"
				// becomes "<size=40px>7</size><size=36px>位</size>"; any other string shows the
				// fixed 40px label.
				m_txtRank.text = "<size=" + 40 + "px>" + rank + "</size>" + "<size=" + 36 + "px>位</size>";
			}
			else{
				m_txtRank.text = "<size=" + 40 + "px>未登録　</size>";
			}
		}
	}
	
	// Argv[] score 総スコア
	public void SetScore( int score, bool bShowBadge = false )
	{
		if(m_txtScore){
			if(bShowBadge){
				// With the badge flag set, the score is wrapped in an opaque red color tag, so 120
				// becomes "<color=#ff0000ff>120</color>".
				m_txtScore.text = "<color=#ff0000ff>" + score.ToString() + "</color>";
			}
			else{
				m_txtScore.text = score.ToString();
			}
		}

		if(m_goBadge){
			// Shows the new score badge only when bShowBadge is true and hides it otherwise, so a
			// later call with false clears an earlier badge.
			m_goBadge.SetActive( bShowBadge );
		}
	}
	
	// Argv[] score ハイスコア
	public void SetHiScore( int score, bool bShowBadge = false )
	{
		if(m_txtHiScore){
			if(bShowBadge){
				// Same red highlight as SetScore, but no badge object is toggled for the high
				// score.
				m_txtHiScore.text = "<color=#ff0000ff>" + score.ToString() + "</color>";
			}
			else{
				m_txtHiScore.text = score.ToString();
			}
		}
	}

	void InitButtonNormal()
	{
		Transform trButtonArea = transform.Find("ButtonPanel");
		if(trButtonArea == null){
			return;
		}

		m_btnNormals = new ButtonNormalSet[strBtnNormal.Length];
		for(int i=0;i<strBtnNormal.Length;i++){
			Transform trButtonNormal = trButtonArea.Find( strBtnNormal[i] );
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
	
	/// <summary>
	/// Icons are looked up under IconPanel, in the order of E_ICON_TYPE; a missing child or
	/// component leaves a null slot.
	/// </summary>
	void InitButtonIcon()
	{
		Transform iconArea = transform.Find("IconPanel");
		if(iconArea == null){
			return;
		}
		
		m_btnIcons = new ButtonIconSet[strBtnIcon.Length];
		for(int i=0;i<strBtnIcon.Length;i++){
			Transform trButtonIcon = iconArea.Find( strBtnIcon[i] );
			if(trButtonIcon == null){
				continue;
			}
			
			ButtonIconSet btnIcon = trButtonIcon.gameObject.GetComponent<ButtonIconSet>();
			if(btnIcon == null){
				continue;
			}
			
			m_btnIcons[ i ] = btnIcon;
		}
	}

	public ButtonNormalSet GetButtonNormal( E_BTN_TYPE type )
	{
		ButtonNormalSet ret = null;
		// Reads the slot directly by enum value, so it returns null for a button that was not
		// found in Awake.
		ret = m_btnNormals[ (int)type ];
		return ret;
	}
	public ButtonIconSet GetButtonIcon( E_ICON_TYPE type )
	{
		ButtonIconSet ret = null;
		ret = m_btnIcons[ (int)type ];
		return ret;
	}
}
