/*
 * Switches which named windows are shown as the game moves between screen states. Each GameState
 * maps to a fixed list of window names. ChangeState quits the old state's windows that are missing
 * from the new list and closes the table's sub-windows when leaving GameMain. It then starts the
 * background with the state number and each new window through GameObjectProvider, whose Instance
 * must already exist. EventState and NaviBackState pick the next state, using stateHistory as a
 * back stack that PushState fills.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 화면 상태 관리: 상태마다 화면(GameObjectProvider 의 이름)을 열고, 이전 상태로 돌아간다.
/// </summary>
public class GameControl : MonoBehaviour
{
	public static GameControl Instance;

	public bool isConnectServer;
	public UserData userData = new UserData();

	GameState gameState = GameState.Login;
	/// <summary>
	/// Back stack of states; only PushState adds to it, and never Login or GameMain, so going back
	/// never lands on those.
	/// </summary>
	List<GameState> stateHistory = new List<GameState>();

	// 게임 테이블을 떠날 때 닫는 화면 (게임 상단에서 연 창 포함)
	static readonly string[] gameSubWindows = { "cardDraw", "scoreHistory", "timeGauge", "bettingPlace", "waitMsg", "waitDrawMsg",
		"checkShuffleMsg", "chatting", "emoticon", "historyNote", "buyScore", "gameItemList" };

	public GameState GameState
	{
		get { return gameState; }
	}

	// 이전 상태를 남기지 않고 바로 전환 (로그인 후 로비)
	public GameState GameStateTransition
	{
		set
		{
			// Clearing first means going back from the new state leads to the lobby, not to
			// earlier screens.
			stateHistory.Clear();
			ChangeState(value);
		}
	}

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		// Going from Login to Login quits nothing and starts the background and the login window.
		ChangeState(gameState);
	}

	static string[] GetWindows(GameState state)
	{
		switch (state)
		{
			case GameState.Login:		return new string[] { "login" };
			case GameState.TitleDraw:	return new string[] { "topMain", "roomList", "subMenu", "buttomSubMenu", "bonusChips", "jackpot", "noticeLine" };
			case GameState.TableList:	return new string[] { "topMain", "tableList", "noticeLine" };
			case GameState.GameMain:	return new string[] { "gameTop", "gameTable", "dealer", "chipDraw", "bettingBar", "noticeLine" };
			case GameState.Shop:		return new string[] { "topMain", "shop" };
			case GameState.Invite:		return new string[] { "topMain", "invite" };
			case GameState.FriendList:	return new string[] { "topMain", "friendList" };
			default:					return new string[0];
		}
	}

	void ChangeState(GameState next)
	{
		List<string> nextWindows = new List<string>(GetWindows(next));

		foreach (string name in GetWindows(gameState))
		{
			// Windows kept by both states are not quit, though every window of the new list is
			// started again below.
			if (!nextWindows.Contains(name))
				GameObjectProvider.Instance.QuitObject(name);
		}
		if (gameState == GameState.GameMain && next != GameState.GameMain)
		{
			foreach (string name in gameSubWindows)
				GameObjectProvider.Instance.QuitObject(name);
		}

		DCUtility.Log("GameState : " + gameState + " -> " + next);
		gameState = next;

		// The background gets the state's numeric value as its Startup argument.
		GameObjectProvider.Instance.StartupObject("background", (int)next);
		foreach (string name in nextWindows)
			GameObjectProvider.Instance.StartupObject(name, null);
	}

	// 다음 상태로 (돌아올 상태를 남긴다: 로그인과 게임 테이블은 남기지 않는다)
	void PushState(GameState next)
	{
		// Example: in TableList, SHOP stores TableList and going back from Shop returns to it;
		// pushing the current state again stores nothing.
		if (gameState != GameState.Login && gameState != GameState.GameMain && gameState != next)
			stateHistory.Add(gameState);
		ChangeState(next);
	}

	public void EventState(string eventName)
	{
		switch (eventName)
		{
			case "LOGIN":
				stateHistory.Clear();
				ChangeState(GameState.Login);
				break;
			case "LOBBY":
				stateHistory.Clear();
				ChangeState(GameState.TitleDraw);
				break;
			case "ROOM_SELECT":
				PushState(GameState.TableList);
				break;
			case "QUICKSTART":
				PushState(GameState.GameMain);
				break;
			case "SHOP":
				if (gameState == GameState.GameMain)
				{
					// 테이블에서 나간 뒤 상점으로
					ServerControl.Instance.CloseSocketAndShop((success) => {
						// The state changes only in this callback and only on success; otherwise
						// the table stays shown.
						if (success)
							PushState(GameState.Shop);
					});
				}
				else
				{
					PushState(GameState.Shop);
				}
				break;
			case "INVITE":
				PushState(GameState.Invite);
				break;
			case "FRIEND_LIST":
				PushState(GameState.FriendList);
				break;
			default:
				DCUtility.LogWarning("Unknown event state : " + eventName);
				break;
		}
	}

	public void NaviBackState()
	{
		// 테이블에 남아 있으면 먼저 나간다: 나가기 응답이 다시 NaviBackState 를 부른다.
		if (gameState == GameState.GameMain && ServerControl.Instance.selectedTable != null
			&& !string.IsNullOrEmpty(ServerControl.Instance.selectedTable.tableID))
		{
			ServerControl.Instance.CloseSocket();
			return;
		}

		if (stateHistory.Count == 0)
		{
			// With no history, going back leads to the lobby, except from Login or the lobby
			// itself, where it does nothing.
			if (gameState != GameState.Login && gameState != GameState.TitleDraw)
				ChangeState(GameState.TitleDraw);
			return;
		}

		GameState prev = stateHistory[stateHistory.Count - 1];
		stateHistory.RemoveAt(stateHistory.Count - 1);
		ChangeState(prev);
	}

	public void musicVolChange(float vol)
	{
		NGUITools.soundVolume = vol;
		// Any positive volume turns sound on; zero turns it off.
		userData.enableSound = vol > 0f;
	}
}
