/*
 * One user row showing name, chips, wins, winning streak and win ratio. A missing user, or one
 * with an empty ID, blanks the labels but keeps the name color. Otherwise positionColor picks both
 * the name color and the index into the shared result arrays.
 */
using UnityEngine;

public class UserListTableEntity : MonoBehaviour {

    public UILabel nameLabel;
    public UILabel winsLabel;
    public UILabel winnginStreakLabel;
    public UILabel winRatioLabel;
    public DCNumLabel chipsLabel;

    UserInfo userData;

    public void InitEntity( UserInfo user, int positionColor, int num = -1 ) {
        userData = user;
        if( userData == null || string.IsNullOrEmpty( userData.userID ) ) {
            nameLabel.text = winRatioLabel.text = winnginStreakLabel.text = winsLabel.text = nameLabel.text = string.Empty;
            chipsLabel.Text = string.Empty;
        }
        else {
            // A positive num prefixes the name, so 3 gives "3. name".
            nameLabel.text = num > 0 ? string.Format( "{0}. {1}", num, userData.userName ) : userData.userName;
            nameLabel.color = ServerControl.Instance.GetPositionColor( positionColor );
            chipsLabel.Val = ServerControl.Instance.resultData.userWinChips[positionColor];

            int win = ServerControl.Instance.resultData.winCount[positionColor];
            int total = ServerControl.Instance.resultData.totalGameCount[positionColor];

            // Wins and total games are shown as wins/total, each number in its own color tag.
            winsLabel.text = string.Format( "[ffee55]{0}[-]/[77ff55]{1}[-]", win, total );
            winnginStreakLabel.text = ServerControl.Instance.resultData.winningStreak[positionColor] + "";
            // Zero games show a dash. Otherwise P0 formatting rounds the ratio, so 7 wins out of 9
            // games shows about 78 percent in parentheses.
            winRatioLabel.text = total == 0 ?  "-" : string.Format( "({0:P0})", ( float ) win / ( float ) total);
        }
    }

}
