/*
 * Panel showing the scoreboard and round counts for the current game, with a button that switches
 * to an older scoreboard and back. At the end of the enter animation, once per enable, the
 * anchor-pos child is re-activated and the current data is loaded. Both loads clear the labels,
 * show the wait overlay and request data from the server. The replies hide the overlay, refresh
 * the user table and fill the counters. isCurrentScore records which board is shown and decides
 * what buttonAct loads next; the button icon is turned 180 degrees while the old board is shown.
 */
using UnityEngine;

public class ScoreHistoryControl : MonoBehaviour {

    public UISprite userInfoBtnSprite;
    public UISprite frameSprite;

    public GameObject userInfoAnchor;
    
    public UILabel scoreLabel;
    public UILabel roundCountLabel;
    public UILabel bankerCountLabel;
    public UILabel playerCountLabel;
    public UILabel bPairCountLabel;
    public UILabel pPairCountLabel;
    public UILabel tieCountLabel;

    public UserListTable userListTable;

    public GameObject oldButtonIcon;

    /// <summary>
    /// Set on enable and cleared on first use, so AniEnterEnd runs its setup only once per
    /// activation.
    /// </summary>
    bool isOpen;

    bool isCurrentScore = true;

    void OnEnable() {
        isOpen = true;
    }

    private void OnDisable() {
        isOpen = false;
    }

    public void AniEnterEnd() {

        if (!isOpen) return;

        isOpen = false;

        Debug.Log( "AniEnterEnd_ScoreHistoryControl" );
        GameObject anchorPos = transform.Find( "anchor-pos" ).gameObject;

        // Turning the child off and back on makes Unity fire its disable and enable callbacks
        // again.
        anchorPos.SetActive( false );
        anchorPos.SetActive( true );
        
        InitSetting();
    }

    public void InitSetting() {
        isCurrentScore = true;

        oldButtonIcon.transform.eulerAngles = new Vector3( 0, 0, 0 );

        InitDisplay();
        
        GameObjectProvider.Instance.StartupObject( "waitMessage" );
        ServerControl.Instance.GetCurrentScoreboardInfo(DataRecieve);
    }

    void InitOldSetting() {
        InitDisplay();

        GameObjectProvider.Instance.StartupObject( "waitMessage" );
        ServerControl.Instance.GetOldScoreboardInfo( OldDataRecieve );
    }

    void InitDisplay() {
        scoreLabel.text = string.Empty;
        roundCountLabel.text = "0";
        bankerCountLabel.text = "0";
        playerCountLabel.text = "0";
        tieCountLabel.text = "0";
        bPairCountLabel.text = "0";
        pPairCountLabel.text = "0";
	}

    void OldDataRecieve( ScoreboardData data ) {
        GameObjectProvider.Instance.QuitObject( "waitMessage" );

        // With no old board, the current board is loaded again instead.
        if( data == null ) {
            InitSetting();
            isCurrentScore = true;
            return;
        }

        oldButtonIcon.transform.eulerAngles = new Vector3( 0, 0, 180 );

        isCurrentScore = false;

        DataRecieve( data );
    }

    void DataRecieve( ScoreboardData data ) {
        GameObjectProvider.Instance.QuitObject( "waitMessage" );

        if( data == null ) {
            InitDisplay();
            isCurrentScore = true;
            return;
        }

        userListTable.InitSetting();

        OpenUserInfo();

        scoreLabel.text = ServerControl.Instance.GetScoreboard( data.scoreboardString , 30 , 6 , 1 );
        // Rounds are the sum of tie, player and banker results, for example 3 + 10 + 12 = 25. Pair
        // counts are not included.
        roundCountLabel.text = ( data.tieCount + data.playerCount + data.bankerCount ) + "";
        bankerCountLabel.text = data.bankerCount + "";
        playerCountLabel.text = data.playerCount + "";
        tieCountLabel.text = data.tieCount + "";
        bPairCountLabel.text = data.bPairCount + "";
        pPairCountLabel.text = data.pPairCount + "";
    }

    public void ToggleUserInfo() {
        if( !userInfoAnchor.activeSelf ) {
            OpenUserInfo();
        }
        else {
            CloseUserInfo();
        }

    }
    public void UserInfoUpdate() {
        // Reads the UserListTable on userInfoAnchor itself, not the userListTable field.
        UserListTable tableEntityArr = userInfoAnchor.GetComponent<UserListTable>();
        tableEntityArr.UpdateUserTable();
    }
    void OpenUserInfo() {
        userInfoAnchor.SetActive( true );
        userInfoBtnSprite.flip = UIBasicSprite.Flip.Nothing;

        // Screens wider than 16:10 scale the frame with the aspect ratio. At 1920x1080 the ratio
        // is about 1.778, giving floor(800 * 1.778) = 1422. A 16:10 or narrower screen uses 1280.
        float ratio = ( float ) Screen.width / ( float ) Screen.height;
        float def = 16f / 10f;
        frameSprite.width = ratio > def ? Mathf.FloorToInt( 800f * ratio ) : 1280;
    }

    void CloseUserInfo() {
        userInfoAnchor.SetActive( false );
        userInfoBtnSprite.flip = UIBasicSprite.Flip.Horizontally;
        // The collapsed frame width is fixed at 778, whatever the screen shape.
        frameSprite.width = 778;
    }

    void UpdateScore() {

    }

    public void buttonAct() {
        // Shows the old board when the current one is displayed, and the current board otherwise.
        if( isCurrentScore ) {
            InitOldSetting();
        }
        else {
            InitSetting();
        }

    }
}
