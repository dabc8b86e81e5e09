using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

// Jobs 19, 27, 28, 29 and the rest of job 1: settings, log out, the guest button, a server that is down, the heartbeat
// and the server test panel.
public class AccountTests
{
	/// <summary>
	/// Looked up on each use rather than held, so every check sees the window's current state.
	/// </summary>
	static GameObject LoginFailed { get { return GameObjectProvider.Instance.GetObject("loginFailed"); } }

	static User Me()
	{
		// The server's user for the client's current UID, or null when the server does not know
		// that id.
		return State.Find(ServerControl.Instance.masterManager.UID);
	}

	// From the lobby: the settings' log out, confirmed, closes the settings with it.
	static void SignOut()
	{
		Client.BackToLobby();
		OpenSetting();
		Assert.True(Host.Click("ButtonActLogout"));
		Assert.True(Host.Click("ButtonActYes"));
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.Login), "the login screen was not reached");
		Assert.False(GameObjectProvider.Instance.GetObject("logout").activeSelf, "the logout window stays open");
		Assert.False(GameObjectProvider.Instance.GetObject("setting").activeSelf, "the settings window stays open");
	}

	static void InLobby()
	{
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.TitleDraw), "the lobby was not reached");
	}

	static int Count(StringWriter log, string pattern)
	{
		return Regex.Matches(log.ToString(), pattern).Count;
	}

	// The settings window from the lobby's top bar, once it has read the settings (closing it sends what it shows).
	static SettingControl OpenSetting()
	{
		SettingControl setting = GameObjectProvider.Instance.GetObject("setting").GetComponent<SettingControl>();
		// Cleared first so that the wait below can tell when the window has filled in the language
		// from the server.
		setting.languagePopupList.value = "";
		Assert.True(Host.Click("settingButton"));
		Assert.True(Client.Until(() => setting.languagePopupList.value != ""), "the settings were not read");
		return setting;
	}

	[Fact]
	public void Settings_AreReadFromTheServerAndChangesSentOnClose()
	{
		Client.SignIn();
		User me = Me();
		SettingControl setting = OpenSetting();
		bool sound = me.Sound == 1;
		Assert.Equal(sound, setting.soundToggle.value);
		// The notice toggle is inverted: it is on when PushNotice is 0, and turning it on saves 0.
		Assert.Equal(me.PushNotice == 0, setting.noticeToggle.value);

		Assert.True(Host.Click("soundToggle"));
		// The sound toggle changes the volume at once, before the window is closed.
		Assert.Equal(sound ? 0f : 1f, NGUITools.soundVolume);
		Assert.True(Host.Click("selectAllToggle"));
		// Read after the click because the starting state is not fixed; PushNotice and
		// PushSendChip both follow this one toggle.
		bool all = setting.selectAllToggle.value;
		setting.languagePopupList.value = "Thai";
		Assert.True(Host.Click("closeButton"));

		// The popup shows "Thai", but the server stores the code "th".
		Assert.True(Client.Until(() => me.Language == "th"), "the settings were not sent");
		Assert.Equal(sound ? 0 : 1, me.Sound);
		Assert.Equal(all ? 0 : 1, me.PushNotice);
		Assert.Equal(all ? 0 : 1, me.PushSendChip);

		// The saved language: shown when the settings open again, and taken by a lobby's first game info (a lobby
		// loaded anew: the day's lucky box taken).
		setting = OpenSetting();
		Assert.Equal("Thai", setting.languagePopupList.value);
		// Saved so that the finally block can restore it for later tests.
		int lucky = me.LuckyCount;
		lock (State.Gate)
			me.LuckyCount = 0;
		GameObject lobby = GameObjectProvider.Instance.InstancePrefabNGUI("bonusChips");
		try
		{
			Assert.True(Client.Until(() => lobby.GetComponent<BonusChipsControl>().bonusChipsLabel.text != ""), "no game info came");
			Assert.Equal("Thai", Localization.language);
		}
		finally
		{
			GameObjectProvider.Instance.KillObject(lobby);
			lock (State.Gate)
				me.LuckyCount = lucky;
			// Back to English so that later tests find their English captions, such as "Beginner"
			// and the login failure text.
			Localization.language = "English";
			setting.languagePopupList.value = "English";
			Assert.True(Host.Click("closeButton"));
		}
		Assert.True(Client.Until(() => me.Language == "en"), "the settings were not sent");
	}

	[Fact]
	public void Logout_FromSettings_ReturnsToTheLoginScreenAndSignsInAgain()
	{
		Client.SignIn();
		string sid = ServerControl.Instance.masterManager.SID;
		SignOut();
		// Logging out ends the session at the server, so the old sid no longer finds a user.
		Assert.Null(State.BySid(sid));

		// Facebook is still signed in: the login screen signs in again by itself.
		InLobby();
		Assert.True(Client.Until(() => Client.Shows("Beginner")), "the room list is not on screen");
	}

	[Fact]
	public void GuestButton_AfterLogout_SignsInToTheLobbyAsAGuest()
	{
		Client.SignIn();
		// Signing out of Facebook first keeps the login screen from signing in again by itself,
		// which leaves the guest button usable.
		ServerControl.Instance.masterManager.FBLogout();
		SignOut();
		Assert.True(Client.Until(() => Host.Click("GuestLoginButton")), "the guest button is not enabled");
		InLobby();
		User guest = Me();
		Assert.Equal("YOUR_FACEBOOK_GUEST_USER_ID", guest.SocialId);
		Assert.True(Client.Until(() => Client.Shows(guest.Name)));

		// Signs in again as a normal user so the next test does not start as the guest.
		SignOut();
		Client.SignIn();
	}

	[Fact]
	public void SignIn_WithATokenOfFormCharacters_ReachesTheLobby()
	{
		Client.SignIn();
		ServerControl.Instance.masterManager.FBLogout();
		SignOut();
		// a social sign-in's answer as HttpManager hands it on, with a base64 token that the sign-in form must escape
		Player other = Player.SignIn("h10-form");
		lock (State.Gate)
			other.User.Token = "RC+a/b==";
		ServerControl.Instance.masterManager.OnSocialSignInSuccess("RC+a/b==", other.Sid, State.WsUrl, "");
		InLobby();
		Assert.Equal(other.Id, ServerControl.Instance.masterManager.UID);
		SignOut();
		Client.SignIn();
	}

	[Fact]
	public void ServerDown_SignInEndsInTheLoginFailedWindow()
	{
		Client.SignIn();
		// The variable must be set, or Replace throws.
		string url = Environment.GetEnvironmentVariable("BACCARAT_SERVER_URL");
		// Nothing is expected to listen on 9009, so the sign-in that follows the logout fails.
		Environment.SetEnvironmentVariable("BACCARAT_SERVER_URL", url.Replace(":9000", ":9009"));
		SignOut();
		// Restored at once so that ReSign below reaches the real server.
		Environment.SetEnvironmentVariable("BACCARAT_SERVER_URL", url);
		Assert.True(Client.Until(() => LoginFailed.activeSelf), "loginFailed did not open");
		Assert.True(Client.Shows("Could not reach the game server"));
		Assert.Equal(GameState.Login, GameControl.Instance.GameState);

		Assert.True(Host.Click("closeButton"));
		Assert.False(LoginFailed.activeSelf, "loginFailed stays open");
		ServerControl.Instance.masterManager.ReSign();	// as the login screen does when it is shown again
		InLobby();
	}

	[Fact]
	public void Heartbeat_IsSentEachInterval_AndALostSessionOpensLoginFailed()
	{
		Client.SignIn();
		Baccarat.Manager.MiscellaneousManager misc = ServerControl.Instance.masterManager.miscellaneousManager;
		TextWriter old;
		StringWriter log = Client.Capture(out old);
		try
		{
			misc.StartHeartBeat();
			// No heartbeat after 59 seconds, but one after 59 + 2 = 61, so the interval falls
			// between the two.
			misc.Update(59f);
			Host.RunFrames(3);
			Assert.Equal(0, Count(log, "/heartbeat"));
			misc.Update(2f);
			Assert.True(Client.Until(() => Count(log, "\talive") == 1), "no heartbeat after the interval");

			// The session ends at the server: three heartbeats answer "expired", then loginFailed opens.
			WWW end = new WWW(State.HttpUrl + "/signout", Encoding.UTF8.GetBytes("{\"securedUserId\":\"" + ServerControl.Instance.masterManager.SID + "\"}"), null);
			Assert.True(Client.Until(() => end.isDone));
			// One more interval so that the heartbeats meet the ended session.
			misc.Update(61f);
			Assert.True(Client.Until(() => Count(log, "\texpired") == 3 && LoginFailed.activeSelf), "loginFailed did not open");

			// Any other request answers the broken session status AAS0011: loginFailed again.
			Assert.True(Host.Click("closeButton"));
			ServerControl.Instance.GetGameInfo(data => { });
			Assert.True(Client.Until(() => Count(log, "AAS0011") > 0 && LoginFailed.activeSelf), "AAS0011 did not open loginFailed");
		}
		finally
		{
			// Console output is restored even when an assertion fails.
			Console.SetOut(old);
		}
		Assert.True(Host.Click("closeButton"));
		ServerControl.Instance.RequestLogout();	// the session is lost: the settings could not be read to log out
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.Login), "the login screen was not reached");
		InLobby();
	}

	[Fact]
	public void TestPanel_EachGuiButtonReachesTheServerAndLogsItsAnswer()
	{
		Client.SignIn();
		TestServerMainPanel panel = new GameObject("TestServerMainPanel").AddComponent<TestServerMainPanel>();
		// One frame lets the new component start before it is called.
		Host.RunFrames(1);
		panel.OnSocketLoginSuccess();
		// The socket buttons act at the table joined (the panel's "join" button does nothing).
		TableTests.JoinTable("Beginner", "T_1004");
		TextWriter old;
		StringWriter log = Client.Capture(out old);
		try
		{
			foreach (string caption in new[] { "Get UserProfile", "Get Roomlist", "Get RankingList", "Get buddylist", "Get invitefriendlist",
				"Get Messagelist", "Get TableList", "Get Scoreinfo", "Get noticeinfo", "Get invateReward", "Get luckbox", "Get luckboxReward",
				"Get purchaseList", "Get scorelist", "Get scoreadd", "Websocket - init", "sit", "start", "bet", "betClear", "ready", "stand", "out" })
			{
				// Counted before each click so that only a new answer passes; the match ignores
				// case.
				int answers = Count(log, "(?i)recv");
				Host.ClickGui(caption);
				Assert.True(Client.Until(() => Count(log, "(?i)recv") > answers, 5f), caption + " got no answer");
			}
		}
		finally
		{
			Console.SetOut(old);
			UnityEngine.Object.Destroy(panel.gameObject);
		}
		Client.BackToLobby();
	}
}
