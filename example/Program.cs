// The start: the host's part of a Unity player and no more. It creates the first scene's root objects, runs frames
// and reads input lines: click <object, shown text or GUI button caption>, type <object> <text>, screen, quit.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public static class Scene
{
	// The first scene's root objects: the window registry, the server link and the screen state machine,
	// which opens the login screen.
	public static void Load()
	{
		GameObject provider = new GameObject("GameObjectProvider");
		provider.AddComponent<GameObjectProvider>();
		// win-rate colours of the level badge: 90% and over first, under 45% last
		LevelImgColor levelColor = provider.AddComponent<LevelImgColor>();
		levelColor.colorList = new Color[12];
		for (int i = 0; i < 12; i++)
			levelColor.colorList[i] = new Color(1f, 1f - i / 12f, i / 12f);

		GameObject server = new GameObject("ServerControl");
		server.SetActive(false);
		ServerControl control = server.AddComponent<ServerControl>();
		control.gameBonusControl = GameObjectProvider.Instance.GetObject("bonusChips").GetComponent<BonusChipsControl>();
		control.bettingControl = GameObjectProvider.Instance.GetObject("bettingBar").GetComponent<BettingControl>();
		control.gradeColor = new Color[] { new Color(1f, 1f, 1f), new Color(0.8f, 0.5f, 0.2f), new Color(0.75f, 0.75f, 0.75f), new Color(1f, 0.84f, 0f), new Color(0.7f, 0.9f, 1f) };
		control.positionColor = new Color[] { new Color(1f, 1f, 1f), new Color(1f, 0.3f, 0.3f), new Color(0.3f, 1f, 0.3f), new Color(0.3f, 0.3f, 1f), new Color(1f, 1f, 0.3f) };
		control.chattingMaxLine = 30;
		// the leaderboard's periods, by the names LeaderboardListControl reads
		control.rankListData = new RankListData[] { new RankListData { name = "allTime", rankInfo = new List<UserInfo>() }, new RankListData { name = "week", rankInfo = new List<UserInfo>() }, new RankListData { name = "today", rankInfo = new List<UserInfo>() } };
		control.currentScoreboard = new ScoreboardData[] { new ScoreboardData(), new ScoreboardData() };
		control.userScoreboardData = new UserScoreboardData { standardData = new List<ScoreboardData>() };
		control.cardData = new List<CardData> { new CardData(), new CardData(), new CardData(), new CardData(), new CardData(), new CardData() };
		server.AddComponent<WebViewControl>();
		server.SetActive(true);

		new GameObject("GameControl").AddComponent<GameControl>();
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		BlockingCollection<string> lines = new BlockingCollection<string>();
		new Thread(() => {
			string line;
			while ((line = Console.ReadLine()) != null)
				lines.Add(line);
			lines.Add("quit");
		}) { IsBackground = true }.Start();

		Scene.Load();
		// The server test panel (a test scene's object), only on request (`-- test`): its GUI.Button captions answer `click <caption>` too.
		if (args.Length > 0 && args[0] == "test")
			new GameObject("TestServerMainPanel").AddComponent<TestServerMainPanel>();
		while (true)
		{
			Host.Frame();
			string line;
			if (!lines.TryTake(out line, 33))
				continue;
			string[] words = line.Trim().Split(new char[] { ' ' }, 3);
			switch (words[0])
			{
				case "quit":
					return;
				case "screen":
					foreach (string text in Host.ScreenText())
						Console.WriteLine("| " + text);
					Console.WriteLine("buttons: " + string.Join(", ", Host.Buttons()));
					break;
				case "click":
					string name = line.Trim().Substring(5).Trim();
					if (!Host.Click(name))
						Host.ClickGui(name);
					break;
				case "type":
					if (words.Length < 3 || !Host.Type(words[1], words[2]))
						Console.WriteLine("no such active input");
					break;
				default:
					Console.WriteLine("commands: click <object or text>, type <object> <text>, screen, quit");
					break;
			}
		}
	}
}
