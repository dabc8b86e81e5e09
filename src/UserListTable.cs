/*
 * Lists up to five seated users of the selected table and keeps the rows in step with game socket
 * events. The handlers are attached in Awake and removed in OnDestroy, so they stay live while the
 * object is inactive. InitSetting must run first to capture ServerControl's selected table; before
 * that, UpdateUserTable does nothing. Start and stand events redraw every row, sit events fill
 * only the seat that changed, and out events clear the rows whose seat is empty.
 */
using UnityEngine;
using Baccarat.MessageSet;

public class UserListTable : MonoBehaviour {

    public UserListTableEntity[] userTableEntity;

    TableListData tableData;

    void Awake() {
        Baccarat.Manager.GameSocketManager.OnStartSuccessEvent.OnAction += BettingSuccess;
        Baccarat.Manager.GameSocketManager.OnSitSuccessEvent.OnAction += SitSuccess;
        Baccarat.Manager.GameSocketManager.OnStandSuccessEvent.OnAction += BettingSuccess;
        Baccarat.Manager.GameSocketManager.OnOutSuccessEvent.OnAction += OtherGameOutEvent;
    }

    void OnDestroy() {
        Baccarat.Manager.GameSocketManager.OnStartSuccessEvent.OnAction -= BettingSuccess;
        Baccarat.Manager.GameSocketManager.OnSitSuccessEvent.OnAction -= SitSuccess;
        Baccarat.Manager.GameSocketManager.OnStandSuccessEvent.OnAction -= BettingSuccess;
        Baccarat.Manager.GameSocketManager.OnOutSuccessEvent.OnAction -= OtherGameOutEvent;
    }

    public void InitSetting() {
        tableData = ServerControl.Instance.selectedTable;
    }

    public void UpdateUserTable() {
        if( tableData == null ) return;
        for( int i = 0; i < 5; i++ ) {
            // A seat counts as empty when its userID is null, empty or "0". userList needs at
            // least five entries.
            if( string.IsNullOrEmpty( tableData.userList[i].userID ) || tableData.userList[i].userID == "0" ) {
                userTableEntity[i].InitEntity( null, 0 );
            }
            else {
                userTableEntity[i].InitEntity( tableData.userList[i], tableData.GetUserPlace( tableData.userList[i].userID ), i + 1 );
            }
        }
    }

    public void BettingSuccess(object arg) {
        if (arg == null) return;
        UpdateUserTable();
    }

    void OtherGameOutEvent( object arg ) {
        if( arg == null ) return;

        for( int i = 0; i < 5; i++ ) {
            if( string.IsNullOrEmpty( tableData.userList[i].userID ) || tableData.userList[i].userID == "0" ) {
                userTableEntity[i].InitEntity( null, 0 );
            }
        }
    }

    void SitSuccess( object arg ) { // 업뎃이 아니다..그 자리를 넣는거야..
        if (arg == null) return;


        Res_Sit res = arg as Res_Sit;
        
        int siteNum = ServerControl.Instance.selectedTable.GetUserPlace(res.userId.ToString());

        // A negative place means the sitting user wasn't found, so no row changes.
        if( siteNum < 0 ) return;

        // The place from the selected table is the row index and the shown number; for example,
        // place 2 fills row 2 as "3. name".
        userTableEntity[siteNum].InitEntity( tableData.userList[siteNum], tableData.GetUserPlace( tableData.userList[siteNum].userID ), siteNum + 1 );

    }

    public void UpdateUserInfo(int sit) {
        userTableEntity[sit].InitEntity(null, 0);

    }
    
}
