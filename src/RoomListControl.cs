/*
 * Drives the room list screen. Enabling resets the sort to ascending betting and requests the
 * list. Every request goes through DataUpdate, which clears the selected room, disables the enter
 * button and shows a wait overlay before asking the server. DataRecieve destroys the old rows,
 * creates one listItem row per room under the grid and lays them out. Rows report clicks through
 * the static Instance to SelectRoomEntity, which highlights the matching row and stores the room
 * in ServerControl.
 */
using UnityEngine;
using System.Collections.Generic;
using Baccarat.MessageSet;

public class RoomListControl : MonoBehaviour {

	public int startPage;
	public int entityPerPage;
	public UILabel pageNum_Label;
	public UILabel gradeLabel;
	public UILabel userLabel;
	public UILabel bettingLabel;

	public GameObject anchor;
	public GameObject listItem;
	public UIScrollView scrollView;
	public UIGrid grid;
	public UIButton enterRoomButton;

	private int fullPage;
	private string currentType;
	List<RoomListData> roomListData;

	/// <summary>
	/// Assigned in Awake, so the most recently awakened list is the one rows report to.
	/// </summary>
	public static RoomListControl Instance;

	public UISprite bettingSprite;
	public UISprite gradeSprite;
	public UISprite userSprite;

	/// <summary>
	/// Each flag means the next press on that column sorts descending; only betting starts true,
	/// matching the BETTING_ASC request made on enable.
	/// </summary>
	bool isBetting;
	bool isGrade;
	bool isUser;

	void OnEnable()
	{
		enterRoomButton.isEnabled = false;
		isBetting = true;
		isGrade = isUser = false;

		bettingSprite.spriteName = "icon-up";
		gradeSprite.spriteName = "icon-down";
		userSprite.spriteName = "icon-down";

		// Highlights the betting header to match the initial betting sort.
		SelectSearchType(0);
		DataUpdate("BETTING_ASC");
	}


	void Awake()
	{
		Instance = this;
	}

	public void DataUpdate( string searchQuery = null )
	{
		// Stored so ButtonActReload can repeat the same sort; a null query is passed on to the
		// server as is.
		currentType = searchQuery;

		Debug.Log("roomlist searchQuery : " + searchQuery);

		// Clearing the selection and disabling enter first means no room from the old list can be
		// entered while the new one loads.
		ServerControl.Instance.selectedRoom =  null;
		enterRoomButton.isEnabled = false;

		roomListData = null;
		startPage = 0;

		GameObjectProvider.Instance.StartupObject("waitMessage");
		ServerControl.Instance.GetRoomListData( DataRecieve, searchQuery, entityPerPage );
	}

	void DataRecieve( List<RoomListData> data, int totalPage )
	{
		// Old rows go before new ones are added, and the grid and scroll view are reset again
		// after the new rows exist.
		RemoveList();
		scrollView.ResetPosition();
		grid.Reposition();
		GameObjectProvider.Instance.QuitObject("waitMessage");

		fullPage = totalPage;
		roomListData = data;



		GameObject ga;
		int count = roomListData.Count;
		for (int i = 0; i < count; ++i) {
			// Each row is parented to the grid and then given unit local scale, since changing the
			// parent keeps the world scale.
			ga = Instantiate (listItem, grid.transform.position, Quaternion.identity) as GameObject;
			ga.transform.parent = grid.transform;
			ga.transform.localScale = new Vector3 (1f, 1f, 1f);
			ga.GetComponent<RoomEntity> ().SetRoomData (roomListData [i]);
		}
		grid.Reposition();
		scrollView.ResetPosition();

	}
	private void RemoveList(){
		// Rows are detached and deactivated at once because Destroy takes effect only at the end
		// of the frame, and the grid is repositioned right after.
		List<Transform> ts = grid.GetChildList();
		int count = ts.Count;
		for (int i = count-1; i >= 0; --i) {
			ts[i].parent = null;
			ts[i].gameObject.SetActive(false);
			NGUITools.Destroy(ts[i].gameObject);
		}

	}
	RoomListData GetData( int num )
	{
		if( roomListData == null )
		{
			return null;
		}

		if( num >= roomListData.Count || num < 0 )
		{
			return null;
		}

		return roomListData[num];
	}


	bool UpdateEntityList( GameObject anchor, int dataOffset )
	{
		if( GetData(dataOffset) == null )
		{
			anchor.SetActive(false);
			return false;
		}
		
		anchor.SetActive(true);
		int i = 0;
		foreach( Transform cl in anchor.transform )
		{
			RoomEntity entity = cl.GetComponent<RoomEntity>();
			if( entity == null )
				continue;

			entity.SetRoomData( GetData(dataOffset+i), ServerControl.Instance.selectedRoom == entity.RoomData );
			++i;
		}
		return true;
	}



	public void SelectRoomEntity( RoomListData data )
	{
		Debug.Log("select");
			
		// A locked room is ignored entirely: highlights and the stored selection stay as they
		// were.
		if( data != null && data.isLock )
			return;
			
		foreach( Transform cl in grid.transform )
		{
			Debug.Log("grid");
				
			RoomEntity entity = cl.GetComponent<RoomEntity>();
			if( entity == null )
				continue;
				Debug.Log("rt");
				
			// Each row is highlighted exactly when its room equals the selected one, which also
			// clears the previous highlight.
			entity.SelectRoom( entity.RoomData == data );
		}
		ServerControl.Instance.selectedRoom = data;
		// Enter stays disabled for a room with an empty roomID.
		enterRoomButton.isEnabled = string.IsNullOrEmpty(data.roomID) ? false : true;	
	}

	void HideEntity( GameObject anchor )
	{
		int i = 0;
		foreach( Transform cl in anchor.transform )
		{
			RoomEntity entity = cl.GetComponent<RoomEntity>();
			if( entity == null )
				continue;

			entity.HideRoomData();
			++i;
		}
	}

	void SelectSearchType( int type )
	{
		// All three headers go back to white and then only the chosen one is tinted green; an
		// unknown type leaves all white.
		bettingLabel.color = new Color(1f,1f,1f,1f);
		gradeLabel.color = new Color(1f,1f,1f,1f);
		userLabel.color = new Color(1f,1f,1f,1f);

		switch( type )
		{
		case 0:
			bettingLabel.color = new Color(0f,1f,0.5f,1f);
			break;
		case 1:
			gradeLabel.color = new Color(0f,1f,0.5f,1f);
			break;
		case 2:
			userLabel.color = new Color(0f,1f,0.5f,1f);
			break;
		}
	}

	#region NGUI BUTTON
	public void ButtonActReload()
	{
		// Repeats the last query, including a null one.
		DataUpdate( currentType );
	}


	public void ButtonAct_EnterRoom()
	{
		GameControl.Instance.EventState( "ROOM_SELECT" );		
	}

	/// <summary>
	/// The first press after enable asks for BETTING_DESC because the list opened ascending; the
	/// sprite shows the direction just requested.
	/// </summary>
	public void ButtonActBetting()
	{
		Debug.Log("isBetting : " +isBetting);
		SelectSearchType(0);

		if( isBetting)
		{
			DataUpdate("BETTING_DESC");
			bettingSprite.spriteName = "icon-down";

		}
		else
		{
			DataUpdate("BETTING_ASC");
			bettingSprite.spriteName = "icon-up";
		}

		isBetting = !isBetting;
		Debug.Log("isBetting : " +isBetting);
	}

	public void ButtonActGrade()
	{
		// isGrade starts false, so the first press asks for GRADE_ASC; each column keeps its own
		// flag, so switching columns does not reset the others.
		SelectSearchType(1);
		
		if( isGrade)
		{
			DataUpdate("GRADE_DESC");
			gradeSprite.spriteName = "icon-down";
		}
		else
		{
			DataUpdate("GRADE_ASC");
			gradeSprite.spriteName = "icon-up";
		}
		
		isGrade = !isGrade;
	}

	public void ButtonActUser()
	{
		// Same toggle as grade: the first press after enable asks for USER_ASC.
		SelectSearchType(2);
		
		if( isUser)
		{
			DataUpdate("USER_DESC");
			userSprite.spriteName = "icon-down";
		}
		else
		{
			DataUpdate("USER_ASC");
			userSprite.spriteName = "icon-up";
		}
		
		isUser = !isUser;
	}

	#endregion

	public void SendInviteMessage( UserInfo inviteData )
	{
		Debug.Log("send invite Message " + inviteData.userID);
		// Reloads with the default null query, so the current sort is not kept.
		DataUpdate();
	}
}
