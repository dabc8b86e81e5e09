using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

// Another player: signs in through the server's own HTTP API and acts there as another client would.
public class Player : IDisposable
{
	/// <summary>
	/// A single HttpClient serves every player's requests.
	/// </summary>
	static readonly HttpClient http = new HttpClient();
	public long Id;
	public string Sid;
	ClientWebSocket socket;

	public static Player SignIn(string socialId)
	{
		JsonElement r = Post("socialsignin", "{\"socialId\":\"" + socialId + "\"}");
		// userId keys the server's user; securedUserId goes with every later request and the
		// socket's header.
		return new Player { Id = r.GetProperty("userId").GetInt64(), Sid = r.GetProperty("securedUserId").GetString() };
	}

	public User User { get { return State.Find(Id); } }

	public static User Me { get { return State.Find(ServerControl.Instance.masterManager.UID); } }

	// the most chips: the leaderboard, which ranks by chips, shows that user on its first page
	public static void Richest(User user)
	{
		// The user gets one more chip than the richest, so that user ranks first even when tied at
		// the top.
		lock (State.Gate)
			user.Chips = State.Users.Values.Max(u => u.Chips) + 1;
	}

	static JsonElement Post(string path, string json)
	{
		// Blocks the test thread until the server answers.
		string text = http.PostAsync(State.HttpUrl + "/" + path, new StringContent(json)).Result.Content.ReadAsStringAsync().Result;
		return JsonDocument.Parse(text).RootElement;
	}

	// an HTTP request of this player: the given fields and its securedUserId
	public string Ask(string path, string fields)
	{
		return Post(path, "{\"securedUserId\":\"" + Sid + "\"," + fields + "}").GetProperty("serverStatus").GetString();
	}

	// a game socket message of this player (the socket opens at the first, Leave closes it)
	public void Send(string fields)
	{
		if (socket == null)
		{
			socket = new ClientWebSocket();
			// The header is sent with the connect request, so it has to be set before
			// ConnectAsync.
			socket.Options.SetRequestHeader("secureId", Sid);
			socket.ConnectAsync(new Uri(State.WsUrl), CancellationToken.None).Wait();
		}
		byte[] bytes = Encoding.UTF8.GetBytes("{\"securedUserId\":\"" + Sid + "\",\"requestCode\":\"x\"," + fields + "}");
		socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
	}

	public void Dispose()
	{
		// Abort drops the socket without a close handshake.
		if (socket != null)
			socket.Abort();
	}

	// the active components of that kind in a window
	public static List<T> Shown<T>(string window) where T : Component
	{
		List<T> list = new List<T>();
		Collect(GameObjectProvider.Instance.GetObject(window).transform, list);
		return list;
	}

	static void Collect<T>(Transform t, List<T> list) where T : Component
	{
		// An inactive object ends the walk: components under an inactive parent are never listed.
		if (!t.gameObject.activeInHierarchy)
			return;
		T c = t.GetComponent<T>();
		if (c != null)
			list.Add(c);
		foreach (Transform child in t)
			Collect(child, list);
	}

	// a click on that button, as NGUI's camera sends it
	public static void Press(GameObject button)
	{
		Assert.True(button.activeInHierarchy && button.GetComponent<UIButton>().isEnabled, button.name + " cannot be clicked");
		// Runs the button's onClick handlers directly. Nothing checks what lies over the button on
		// screen.
		EventDelegate.Execute(button.GetComponent<UIButton>().onClick);
	}

	public static void Click(string name)
	{
		Assert.True(Host.Click(name), name + " cannot be clicked");
	}
}
