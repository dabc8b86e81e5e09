/*
 * Dialog that shows the details of one scoreboard. Startup clears the labels, shows the wait
 * overlay and asks the server for scoreboard data. DataRecieve hides the overlay and fills the
 * score, name, room, table, date and game labels. Each info line starts with a localized caption
 * inside a color tag.
 */
using UnityEngine;

public class NoteIsFullControl : DCAnimateClose {

    
    public UILabel scoreLabel;
    public UILabel scoreName;
    public UILabel roomName;
    public UILabel tableName;
    public UILabel DateText;
    public UILabel GameName;

    public override void Startup() {
        base.Startup();

        InitDisplay();

        GameObjectProvider.Instance.StartupObject("waitMessage");

        ServerControl.Instance.GetScoreboardInfo(DataRecieve);
    }

    void InitDisplay() {
        scoreLabel.text = string.Empty;
        scoreName.text = string.Empty;
        roomName.text = string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000083"), string.Empty);
        tableName.text = string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000084"), string.Empty);
        DateText.text = string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000085"), string.Empty);
        GameName.text = string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000086"), string.Empty);
    }

    void DataRecieve( ScoreboardData data ) {
        GameObjectProvider.Instance.QuitObject("waitMessage");

        // The scoreboard string is rendered by the server helper with the arguments 30, 6 and 1,
        // the same values the other scoreboard views pass.
        scoreLabel.text = ServerControl.Instance.GetScoreboard( data.scoreboardString , 30 , 6 , 1 );
        scoreName.text = data.scoreboardName;
        roomName.text = string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000083"), data.roomName);
        tableName.text = string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000084"), data.tableName);
        // Only the first ten characters of dateText are shown, so the string must be at least ten
        // characters long or Substring throws.
        DateText.text = string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000085"), data.dateText.Substring(0 , 10));
        GameName.text = string.Format("[eeaaff]{0}[-] {1}", Localization.Get("1000086"), data.gameName);
    }

    public void ButtonActBuyItem() {

    }
}
