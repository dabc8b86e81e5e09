/*
 * Shows a page of saved scoreboards and switches between a standard tab and a locked additional
 * tab. Enabling the object selects tab 0, shows the wait overlay and requests scoreboard data from
 * the server. The callback stores the reply in data, hides the overlay, sets the lock icon and
 * fills the entity slots. Tab switches and deletes reuse the stored data, so they expect the first
 * load to have finished. Both tabs read standardData, and the additional tab shows it offset by
 * three entries.
 */
using UnityEngine;
using System.Collections.Generic;

public class HistoryNoteControl : DCAnimateClose {
    
    public ScoreboardEntity[] scoreboardEntity;
    public DCButtonColorSelect tabSelect;

    public int currentTab = 0;
    public GameObject lockIcon;

    private UserScoreboardData data;

    void OnEnable() {
        LoadScoreboardList( 0 );
    }

    /// <summary>
    /// Unlocks the additional tab locally after a successful purchase, without reloading from the
    /// server.
    /// </summary>
    public void OpenTabUpdate() {
        lockIcon.SetActive( false );
        data.additionActive = true;
    }
    
    void LoadScoreboardList( int page ) {
        currentTab = page;
        tabSelect.tabSelect( currentTab );

        GameObjectProvider.Instance.StartupObject( "waitMessage" );

        ServerControl.Instance.GetLoadScoreboardInfo( InitEntity );
    }

    void InitEntity( UserScoreboardData userScoreData ) {
        GameObjectProvider.Instance.QuitObject( "waitMessage" );

        data = userScoreData;

        lockIcon.SetActive( !userScoreData.additionActive );

        UpdateEntity( userScoreData.standardData, currentTab == 0 ? false : true );
    }

    void UpdateEntity( List<ScoreboardData> scoreData, bool type ) {

        // Example: with 5 entries and type true, startNum is 3. Slots 0 and 1 then show entries 3
        // and 4, and every later slot is cleared with null.
        int startNum = type ? 3 : 0;

        for( int i = 0; i < scoreboardEntity.Length; i++ ) {
            if( i >= scoreData.Count - startNum ) {
                scoreboardEntity[i].InitEntity( null );
            }
            else {
                Debug.Log( i + "-startNum = " + ( i - startNum ) );
                scoreboardEntity[i].InitEntity( scoreData[i + startNum] );
            }
        }
    }

    private void selectTab( int tab ) {
        currentTab = tab;

        // Falls back to tab 0 while the additional tab is still locked.
        if( !data.additionActive && currentTab > 0 ) {
            currentTab = 0;
        }

        tabSelect.tabSelect( currentTab );

        if( currentTab == 0 ) {
            UpdateEntity( data.standardData, false );
        }
        else {
            UpdateEntity( data.standardData, true );
        }
    }

    public void SelectTabStandard() {
        selectTab( 0 );
    }

    public void SelectTabAdditional() {
        if( !data.additionActive ) {
            GameObjectProvider.Instance.InstancePrefabNGUI( "unlockAddNote" );
        }
        else {
            selectTab( 1 );
        }
    }

    public void ButtonActDeleteNote( object arg ) {
        if (arg == null) return;

        ScoreboardData sbData = arg as ScoreboardData;

        GameObjectProvider.Instance.StartupObject("waitMessage");

        ServerControl.Instance.GetDeleteNote(sbData.gameSetId, ( bool success ) => {
            GameObjectProvider.Instance.QuitObject("waitMessage");

            if (success) {
                Debug.Log("delete succes : " + sbData.gameSetId);

                // Reloads the same tab so the removed note disappears. On failure only the wait
                // overlay is hidden.
                LoadScoreboardList(currentTab);
            }
        });
    }
}
