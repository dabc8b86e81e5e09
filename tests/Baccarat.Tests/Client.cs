// Test helper: the game server stand-in in this process, and the client's first scene (example/'s Scene) on top of it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Client
{
	/// <summary>
	/// Kept across tests for the whole run. luckyBoxShown stops later sign-ins from waiting five
	/// seconds for a lucky box that only the run's first lobby opens.
	/// </summary>
	static bool loaded, luckyBoxShown;

	// The server stand-in and the client's scene, once per test run.
	public static void Start()
	{
		if (loaded)
			return;
		// BACCARAT_TEST_HOST: another loopback address (127.0.0.2 ...) lets two test runs share this machine.
		string host = Environment.GetEnvironmentVariable("BACCARAT_TEST_HOST") ?? "127.0.0.1";
		// The server host reads these settings as it starts, so they have to be set before
		// StartAsync.
		Environment.SetEnvironmentVariable("GameServer__Host", host);
		Environment.SetEnvironmentVariable("BACCARAT_SERVER_URL", "http://" + host + ":9000/");
		Environment.SetEnvironmentVariable("GameServer__BetSeconds", "2");
		GameServer.GameServerHost.StartAsync().GetAwaiter().GetResult();
		Scene.Load();
		loaded = true;
	}

	// Signed in as the Facebook stand-in's user and in the lobby shown in full (back from where an earlier test left
	// off): a list opened at once would stop the lobby's requests under way (HttpManager.StopAllHtml). The run's first
	// lobby opens the day's lucky box: closed.
	public static void SignIn()
	{
		Start();
		if (GameControl.Instance.GameState == GameState.Login)
		{
			Assert.True(Until(() => Host.Click("facebookLoginButton")), "the Facebook login button is not enabled");
			Assert.True(Until(() => GameControl.Instance.GameState == GameState.TitleDraw), "the lobby was not reached");
			// luckyBoxShown only becomes true once the box is seen. If it does not show within 5
			// seconds, the next sign-in from the login screen looks for it again.
			if (!luckyBoxShown && (luckyBoxShown = Until(() => GameObject.Find("luckyBox") != null, 5f)))
				Assert.True(Host.Click("closeButton"));
		}
		BackToLobby();
	}

	// Back to the lobby as a player goes: the back button until the lobby shows, then my chips (the profile asked
	// again on the way) on screen.
	public static void BackToLobby()
	{
		// This takes at most five back steps. A state deeper than that fails the Equal check below
		// rather than looping.
		for (int i = 0; i < 5 && GameControl.Instance.GameState != GameState.TitleDraw; i++)
		{
			GameState at = GameControl.Instance.GameState;
			Assert.True(Until(() => Host.Click("backButton")), "no back button");
			// The state is read before the click, so a back button that leaves the state unchanged
			// fails here instead of counting as a step.
			Assert.True(Until(() => GameControl.Instance.GameState != at), "the back button did not lead back from " + at);
		}
		Assert.Equal(GameState.TitleDraw, GameControl.Instance.GameState);
		Assert.True(Until(() => Shows("C" + ServerControl.Instance.playerInfo.userChips.ToString("N0"))), "my chips are not on screen");
	}

	public static bool Until(Func<bool> done, float seconds = 20f)
	{
		return Host.RunUntil(done, seconds);
	}

	// What the client logs while the test runs (Debug.Log writes to the console); the caller puts old back.
	public static StringWriter Capture(out TextWriter old)
	{
		old = Console.Out;
		StringWriter log = new StringWriter();
		// Synchronized so log lines written from more than one thread go through a single locked
		// writer.
		Console.SetOut(TextWriter.Synchronized(log));
		return log;
	}

	public static bool Shows(string text)
	{
		// This is a substring match: a label with more text around the given text also counts.
		return Host.ScreenText().Any(t => t.Contains(text));
	}
}
