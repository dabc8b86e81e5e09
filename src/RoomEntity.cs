/*
 * One row in the room list. SetRoomData activates the row, stores the room and redraws its labels,
 * lock marker and gift label; a null room hides the row instead. Clicking the row or its gift
 * button reports the room to RoomListControl.Instance, which decides the highlight and the
 * selection. The gift button also opens a gift box popup.
 */
using UnityEngine;

public class RoomEntity : MonoBehaviour {
	
	private RoomListData roomData;
	public UISprite roomSelected;
	public UILabel level;
	public UILabel title;
	public UILabel tableCount;
	public UILabel userCount;
	public UILabel betting;

	public UILabel giftLabel;
	
	public GameObject lockObject;

	public RoomListData RoomData
	{
		get { return roomData; }
	}
	#region Startup & Update
	void OnEnable()
	{
		// Registers buttonAct_event on the row's UIButton at each enable; the Contains check stops
		// repeated enables from adding the same handler twice.
		UIButton button = base.gameObject.GetComponent<UIButton>();
		EventDelegate dele = new EventDelegate(this, "buttonAct_event");
		if( button.onClick == null || !button.onClick.Contains( dele ) )
			button.onClick.Add( dele );	
	}


	/// <summary>
	/// Called only after roomData is set; the row's highlight follows isSelected.
	/// </summary>
	void UpdateRoomData(bool isSelected = false)
	{
		if( roomData == null )
		{
			base.gameObject.SetActive(false);
			return;
		}


		SelectRoom(isSelected);

		lockObject.SetActive( roomData.isLock );
		level.text = roomData.userGrade.ToString();
		title.text = roomData.titleName;
		tableCount.text = roomData.tableCount.ToString();
		userCount.text = roomData.userCount.ToString();
		// The bet range is shown as min-max, each end shortened by DCUtility.IntToSimple.
		betting.text = string.Format("{0}-{1}", DCUtility.IntToSimple(roomData.minBetting,true), DCUtility.IntToSimple(roomData.maxBetting,true));
		
		Debug.Log ("eventMobileImageUrl:" +roomData.eventMobileImageUrl);
		
		// The event image value doubles as the gift label text; an empty or null value hides the
		// gift label.
		if ( string.IsNullOrEmpty(roomData.eventMobileImageUrl) ) {
			giftLabel.gameObject.SetActive(false);
		} else {
			giftLabel.gameObject.SetActive(true);
			giftLabel.text = roomData.eventMobileImageUrl;
		}
	}
	#endregion

	public void SelectRoom( bool selected )
	{
		roomSelected.gameObject.SetActive( selected );
	}

	public void SetRoomData( RoomListData arg, bool isSelected = false )
	{
		// The row is activated first, so a null room can still hide it again in UpdateRoomData.
		base.gameObject.SetActive(true);
		roomData = arg;
		UpdateRoomData(isSelected);
	}
	
	public void HideRoomData( )
	{
		base.gameObject.SetActive(false);
	}

	
	#region NGUI BUTTON ACT EVENT
	public void buttonAct_event()
	{
		RoomListControl.Instance.SelectRoomEntity( roomData );
	}

	public void ButtonActGiftBox()
	{
		DCUtility.SoundPop("OKButton");
		RoomListControl.Instance.SelectRoomEntity( roomData );
		// The row is selected before the popup opens, and the room's event image value becomes the
		// popup's icon label text.
		GiftBoxControl giftBox = GameObjectProvider.Instance.InstancePrefabNGUI( "presentBoxPopup", null, null, null ).GetComponent<GiftBoxControl>();	
		giftBox.InitEntity(roomData.eventMobileImageUrl, "Gift Box");
	}
	
	public void ButtonActLock()
	{
		DCUtility.SoundPop("OKButton");
		GameObjectProvider.Instance.InstancePrefabNGUI( "unlockAddNote", null, null, null );
	}
	
	#endregion
}
