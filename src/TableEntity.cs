/*
 * Draws one table card in a table list: five seat portraits, the betting range, a scoreboard, seat
 * markers, the user count and a lock icon, all taken from a TableListData. SetTableData shows the
 * card and fills it, and a null argument hides it instead. Clicking a card either goes through the
 * locked-table flow or stores the table as the selected one and opens the table-info popup.
 */
using UnityEngine;
using Baccarat.MessageSet;

public class TableEntity : MonoBehaviour {

	private TableListData tableData;

	public DCTabSelect	indicatorTab;
	public UITexture[]	userTexture;
	public UILabel		betting;
	public UILabel		tableLevel;
	public UILabel		score;
	public UILabel		seatUser;
	public UILabel		userCount;
	public GameObject	lockObject;


	void OnEnable ()
	{
		UIButton buttonControl = gameObject.GetComponent<UIButton>();
		EventDelegate clickDelegate = new EventDelegate(this, "buttonAct_event");
		// The Contains check stops the same click handler from being added again each time the
		// card is re-enabled.
		if(buttonControl.onClick == null || !buttonControl.onClick.Contains(clickDelegate)){
			buttonControl.onClick.Add(clickDelegate);
		}
	}

	void UpdateTableData (){
		if(tableData == null){
			gameObject.SetActive(false);
			return;
		}
		indicatorTab.tabSelect(0);
		// Assumes userList and userTexture each hold at least five entries, one per seat.
		for(int i=0;i<5;i++){
			if(tableData.userList[i] != null && !string.IsNullOrEmpty(tableData.userList[i].userID)){
				userTexture[i].enabled = true;
				Texture tex = UserInfoCache.GetUserPicture(tableData.userList[i].userID);
				// When the picture is not cached it is loaded asynchronously. The seat index goes
				// along with the request, so the callback fills the matching texture even though
				// the loop has already moved on.
				if(tex == null){
					ServerControl.Instance.LoadImageCoroutine(tableData.userList[i].userPicUrl,tableData.userList[i].userID,i,delegate(int number, Texture tex2){
						userTexture[number].mainTexture = tex2;	
					});
				}else{
					userTexture[i].mainTexture = tex;
				}
			}else{
				userTexture[i].enabled = false;
			}
		}
		betting.text = string.Format("{0}-{1}",DCUtility.IntToSimple(tableData.minBetting,true),DCUtility.IntToSimple(tableData.maxBetting,true));
		score.text = ServerControl.Instance.GetScoreboard(tableData.scoreboardString,7,5,0);
		seatUser.text = GetSeatUserString();
		userCount.text = string.Format("+{0}",tableData.userCount.ToString());
		lockObject.SetActive(tableData.isLock);
	}

	//# 테이블 seat으로 변경.
	string GetSeatUserString(){
		// Only the number of occupied seats counts, not which seats they are. Full markers come
		// first, so users in seats 0 and 3 give "[F][F][E][E][E]".
		int seatCount = 0;
		for(int i=0;i<5;i++){
			if(tableData.userList[i] != null && !string.IsNullOrEmpty(tableData.userList[i].userID)){
				seatCount++;
			}
		}
		string seratDataString = string.Empty;
		for(int i=0;i<5;i++){
			seratDataString += i < seatCount ? "[F]" : "[E]";
		}
		return seratDataString;
	}

	public void SetTableData (TableListData arg)
	{
		gameObject.SetActive(true);
		tableData = arg;
		UpdateTableData();
	}

	public void HideTableData ()
	{
		gameObject.SetActive(false);
	}

	public void buttonAct_event (){
		// Locked tables with lockType 3 only show a no-admittance popup. Any other lock type
		// fetches unlock info behind the wait indicator and passes it to the unlock popup.
		if(tableData.isLock){
			// # 초대요청 및 비밀번호 입력팝업
			if(tableData.lockType == 3){
				GameObjectProvider.Instance.InstancePrefabNGUI("noAdmittance");
			}else{
				GameObjectProvider.Instance.StartupObject("waitMessage");
                ServerControl.Instance.GetUnlockTableInfo(tableData.tableID, data =>{
                    GameObjectProvider.Instance.QuitObject("waitMessage");
                    GameObjectProvider.Instance.InstancePrefabNGUI("unlockRoom", data);
				});
			}
		}else{
			// TableInfoControl reads selectedTable when it is enabled, so it must be set before
			// the tableInfo popup is created.
			ServerControl.Instance.selectedTable = tableData;
			GameObjectProvider.Instance.InstancePrefabNGUI("tableInfo");
		}
		// The sound plays on every branch, locked or not.
		DCUtility.SoundPop("OKButton");
	}
}
