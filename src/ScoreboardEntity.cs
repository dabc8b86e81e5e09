/*
 * One scoreboard slot in the history list. A null entry switches the slot's tab to state 0 and
 * leaves the labels as they were. Otherwise the slot shows tab state 1 and fills its labels the
 * same way as the single-scoreboard dialog.
 */
using UnityEngine;

public class ScoreboardEntity : MonoBehaviour {

    public DCTabSelect tab;

    public UILabel scoreLabel;
    public UILabel scoreName;
    public UILabel roomName;
    public UILabel tableName;
    public UILabel DateText;
    public UILabel GameName;

    public ScoreboardData data;

    public void InitEntity( ScoreboardData scoreData ) {
        data = scoreData;
        if( data == null ) {
            tab.tabSelect( 0 );
            return;
        }
        
        tab.tabSelect( 1 );

        scoreLabel.text = ServerControl.Instance.GetScoreboard( data.scoreboardString , 30 , 6 , 1 );
        scoreName.text = data.scoreboardName;
        roomName.text = string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000083"), data.roomName);
        tableName.text = string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000084"), data.tableName);
        // dateText needs at least ten characters; only that prefix is shown.
        DateText.text = string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000085"), data.dateText.Substring(0 , 10));
        GameName.text = string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000086"), data.gameName);

    }
}
