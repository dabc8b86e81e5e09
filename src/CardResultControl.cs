/*
 * Shows round results. Pair and win messages are spawned under anchor points, the matching road
 * marker is switched on and a win-chip effect is added through the chipDraw object's
 * ChipDrawControl. Every spawned message is tracked in msgMarkList so HideAllEventMsg can remove
 * them together, which is why InitResult must run before ShowPair or ShowWinner.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardResultControl : MonoBehaviour {

	public GameObject playerPairRoad;
	public GameObject bankerPairRoad;
	public GameObject tieRoad;
	public GameObject playerRoad;
	public GameObject BankerRoad;

	public GameObject playerPairPoint;
	public GameObject bankerPairPoint;
	public GameObject tiePoint;
	public GameObject playerPoint;
	public GameObject BankerPoint;

	public GameObject playerPairObj;
	public GameObject bankerPairObj;

	List<GameObject> msgMarkList;

	public void InitResult()
	{
		msgMarkList = new List<GameObject>();
	}

	/// <summary>
	/// Keeps the spawned pair message so that a later win message for the same hand can move it
	/// aside.
	/// </summary>
	public void ShowPair(bool isPlayerPiar)
	{
		if(isPlayerPiar)
		{
			playerPairObj = GameObjectProvider.Instance.InstancePrefabNGUI("msgPair",null,null,playerPairPoint);
			msgMarkList.Add(playerPairObj);
			playerPairRoad.SetActive(true);
			GameObjectProvider.Instance.GetObject("chipDraw").GetComponent<ChipDrawControl>().AddChipEffect("ptcWinChip",BettingType.PlayerPair);
		}
		else
		{
			bankerPairObj = GameObjectProvider.Instance.InstancePrefabNGUI("msgPair",null,null,bankerPairPoint);
			msgMarkList.Add(bankerPairObj);
			bankerPairRoad.SetActive(true);
			GameObjectProvider.Instance.GetObject("chipDraw").GetComponent<ChipDrawControl>().AddChipEffect("ptcWinChip",BettingType.BankerPair);
		}
	}

	/// <summary>
	/// A win of 0 is a tie, 1 is the player and 2 is the banker; any other value shows nothing. A
	/// win message spawns under the same anchor as that side's pair message, so an existing pair
	/// message is moved 146 units left for the player or right for the banker.
	/// </summary>
	public void ShowWinner(int win)
	{
		switch(win)
		{
		case 0:
			GameObject tieObj = GameObjectProvider.Instance.InstancePrefabNGUI("msgTie",null,null,tiePoint);
			msgMarkList.Add(tieObj);
			tieRoad.SetActive(true);
			GameObjectProvider.Instance.GetObject("chipDraw").GetComponent<ChipDrawControl>().AddChipEffect("ptcWinChip",BettingType.Tie);
			break;
		case 1:
			if(playerPairObj != null)
				playerPairObj.transform.localPosition = new Vector3(-146,0,0);

			GameObject playerObj = GameObjectProvider.Instance.InstancePrefabNGUI("msgWin",null,null,playerPairPoint);
			msgMarkList.Add(playerObj);
			playerRoad.SetActive(true);
			GameObjectProvider.Instance.GetObject("chipDraw").GetComponent<ChipDrawControl>().AddChipEffect("ptcWinChip",BettingType.Player);
			break;
		case 2:
			if(bankerPairObj != null)
				bankerPairObj.transform.localPosition = new Vector3(146,0,0);

			GameObject bankerObj = GameObjectProvider.Instance.InstancePrefabNGUI("msgWin",null,null,bankerPairPoint);
			msgMarkList.Add(bankerObj);
			BankerRoad.SetActive(true);
			GameObjectProvider.Instance.GetObject("chipDraw").GetComponent<ChipDrawControl>().AddChipEffect("ptcWinChip",BettingType.Banker);
			break;
		}
	}

	/// <summary>
	/// Kills every tracked message and empties the list, while playerPairObj and bankerPairObj keep
	/// their references.
	/// </summary>
	public void HideAllEventMsg()
	{
		foreach(GameObject obj in msgMarkList)
		{
			GameObjectProvider.Instance.KillObject(obj);
		}

		msgMarkList.Clear();
	}
}
