/*
 * Shows a Steam leaderboard in pages of ten rows, with the local player's own rank and score
 * below. While LoadLeaderboard has set it active, Update polls SteamManager.Leaderboards every
 * frame and rebuilds all labels from the latest result, showing a status message while busy or on
 * failure. The button handlers only change the board index, the request type (global or friends)
 * and the page offset, and the next Update picks up the change.
 */
using UnityEngine;
using Steamworks;

[System.Serializable]
public class LeaderboardPanel : MonoBehaviour {

	public GameObject coursePanel;
	public UILabel courseText;	
	public UILabel rankText;
	public UILabel nameText;
	public UILabel scoreText;
	public UILabel playerRankText;
	public UILabel playerNameText;
	public UILabel playerScoreText;	
	public UILabel requestTypeText;
	public UIButtonKeys[] stepBtns;
	public UILabel playerInputScore;

	private Leaderboard m_eCurrentLeaderboard;
	private ELeaderboardDataRequest m_eCurrentRequestType = ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
	private int m_nOffset;
	private int m_nEntryCount;
	private Menu menu;
	
	public void Awake () {
		menu = (Menu)FindObjectOfType(typeof(Menu));
		
		courseText.text = "Loading course...";	
		rankText.text = nameText.text = scoreText.text = string.Empty;
		playerRankText.text = "--";
		playerNameText.text = "-------------------------------";
		playerScoreText.text = "--";
	}
	
	/// <summary>
	/// Set by LoadLeaderboard and cleared by ClosePanel; gates the per-frame polling in Update.
	/// </summary>
	private bool leaderboardActive;
	public void LoadLeaderboard () {
		leaderboardActive = true;		
	}
	
	public void Update () {		
		if(!leaderboardActive) return;
		courseText.text = SteamManager.Leaderboards.k_LeaderboardNames[(int)m_eCurrentLeaderboard];			
		rankText.text = nameText.text = scoreText.text = string.Empty;
		playerRankText.text = "--";
		playerNameText.text = SteamFriends.GetFriendPersonaName(SteamUser.GetSteamID());		
		playerScoreText.text = "--";
		
        LeaderboardEntry_t[] leaderboardEntries = null;
        LeaderboardEntry_t[] userEntries = null;
        
        EResult eResult = SteamManager.Leaderboards.GetLeaderboard(m_eCurrentLeaderboard, m_eCurrentRequestType, m_nOffset, ref leaderboardEntries, ref userEntries);
        // Any result other than busy, IO failure or fail is read as a successful fetch.
        if(eResult == EResult.k_EResultBusy) {
        	nameText.text = "Requesting Leaderboard...";
        } else if(eResult == EResult.k_EResultIOFailure) {
        	nameText.text = "A connection to the Steam Database could not be made.";
        } else if (eResult == EResult.k_EResultFail) {
       		nameText.text = "Steamworks is not enabled.";
        } else {
	        int nIndex = 1;
	        for(int i = 0; i < leaderboardEntries.Length; i++) {
	        	// Only the first nine rows get a trailing newline, so ten rows fit with no blank
	        	// line after the last.
	        	bool b = nIndex < 10;
	        	rankText.text += leaderboardEntries[i].m_nGlobalRank.ToString() + ((!b) ? string.Empty : "\n");
	            nameText.text += SteamFriends.GetFriendPersonaName(leaderboardEntries[i].m_steamIDUser) + ((!b) ? string.Empty : "\n");                    
	            scoreText.text += Utility.NumberToGolfScore(leaderboardEntries[i].m_nScore) + ((!b) ? string.Empty : "\n");
	            nIndex++;
	        }
	        
	        // nIndex still being 1 means no entries came back; the leading newlines push the
	        // message down the panel.
	        if(nIndex == 1 && m_eCurrentRequestType == ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends) nameText.text = "\n\n\n\n No friends ranked yet on this leaderboard";
	
	        // The user entries array is indexed by board number; a rank of 0 leaves the --
	        // placeholders.
	        if(userEntries != null && userEntries[(int)m_eCurrentLeaderboard].m_nGlobalRank != 0) {
	        	playerRankText.text = userEntries[(int)m_eCurrentLeaderboard].m_nGlobalRank.ToString();
	        	playerScoreText.text = Utility.NumberToGolfScore(userEntries[(int)m_eCurrentLeaderboard].m_nScore);
           	}
	        
	        requestTypeText.text = m_eCurrentRequestType == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal ? "Global" : "Friends";
	        m_nEntryCount = SteamManager.Leaderboards.GetLeaderboardEntryCount(m_eCurrentLeaderboard);
        }
	}
	
	public void OpenPanel () { LoadLeaderboard(); }
	
	public void ClosePanel () { 
		leaderboardActive = false;
		if(menu) menu.OutFromScreen(); 
	}
	
	public void ActivateGUI () { coursePanel.SetActiveRecursively(true); }
	public void DeactivateGUI () { coursePanel.SetActiveRecursively(false); }

	public void ButtonBack (bool val) {	ClosePanel();	}	
	public void ButtonFirst (bool val) { m_nOffset = 0; }
	public void ButtonPrev (bool val) {
		m_nOffset -= 10;
		if(m_nOffset < 0) m_nOffset = 0;
	}
	
	public void ButtonNext (bool val) {
		m_nOffset += 10;
		// Clamps to the last page start. For example, with 35 entries, 30 + 10 = 40 exceeds 25, so
		// the offset becomes floor(34/10) × 10 = 30.
		if(m_nOffset > (m_nEntryCount-10)) m_nOffset = Mathf.FloorToInt((m_nEntryCount-1)/10) * 10;
	}
	
	public void ButtonLast (bool val) {
		// Jumps to the next multiple of 100 above the offset, then clamps like ButtonNext. From 0
		// with 350 entries it goes to 100; with 35 entries it ends at 30.
		m_nOffset = Mathf.CeilToInt((m_nOffset + 0.5f)/100) * 100;
		if(m_nOffset > (m_nEntryCount-10)) m_nOffset = Mathf.FloorToInt((m_nEntryCount-1)/10) * 10;
	}
	
	public void ButtonPrevCourse (bool val) {
		m_eCurrentLeaderboard--;
		// Wraps from the first board to the last; switching boards restarts at the first page.
		if((int)m_eCurrentLeaderboard == -1) m_eCurrentLeaderboard = Leaderboard.k_ELeaderboardNames_Length - 1;
		m_nOffset = 0;
	}

	public void ButtonNextCourse (bool val) {
		m_eCurrentLeaderboard++;
		if(m_eCurrentLeaderboard == Leaderboard.k_ELeaderboardNames_Length) m_eCurrentLeaderboard = 0;
		m_nOffset = 0;
	}
	
	public void ButtonToggleRequestType (bool val) {
		m_eCurrentRequestType = (m_eCurrentRequestType == ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal) ? ELeaderboardDataRequest.k_ELeaderboardDataRequestFriends : ELeaderboardDataRequest.k_ELeaderboardDataRequestGlobal;
		m_nOffset = 0;
	}
	
	public void ButtonUpdate (bool val) {
		// Submits the typed number as a score for the board shown.
		int n = UnityScript.Lang.UnityBuiltins.parseInt(playerInputScore.text);
		SteamManager.Leaderboards.UpdateLeaderboard(m_eCurrentLeaderboard, n);
	}
	
	public void TestUpdate () {
		// Submits a fixed score of -23 to the PinhoePark board.
		SteamManager.Leaderboards.UpdateLeaderboard(Leaderboard.PinhoePark, -23);
	}
}
