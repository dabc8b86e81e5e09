// Stand-in of the game server: the game WebSocket and the round at a table (join, sit, start, betting time, bets,
// cards from a shuffled shoe by the Baccarat drawing rules, payout, broadcasts). A reply echoes the request's requestCode;
// a broadcast carries an empty requestCode, so the client hands it to GameSocketManager.OnUnMatchingMessageReceived.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace GameServer
{
	public static class GameSocket
	{
		public class Conn
		{
			public WebSocket Ws;
			public Channel<string> Out = Channel.CreateUnbounded<string>();
			public User User;

			public void Post(Dictionary<string, object> message)
			{
				Out.Writer.TryWrite(JsonSerializer.Serialize(message));
			}
		}

		static readonly string[] BetNames = { "Player", "Banker", "Tie", "PlayerPair", "BankerPair" };
		static readonly Table Nowhere = new Table { Id = "", Room = new Room { Id = "", Title = "" } };
		static readonly User Nobody = new User { Name = "" };
		public const long UnlockFee = 10000;

		public static async Task Serve(HttpContext ctx)
		{
			CancellationToken stopping = ctx.RequestServices.GetRequiredService<IHostApplicationLifetime>().ApplicationStopping;
			using (var cancel = CancellationTokenSource.CreateLinkedTokenSource(stopping, ctx.RequestAborted))
			using (WebSocket ws = await ctx.WebSockets.AcceptWebSocketAsync())
			{
				var c = new Conn { Ws = ws };
				lock (State.Gate)
				{
					// the client's socket tells its user in the handshake headers "secureId" and "Cookie"; a message's securedUserId also does
					c.User = State.BySid(ctx.Request.Headers["secureId"].ToString()) ?? State.ByCookie(ctx.Request.Cookies["JSESSIONID"]);
					if (c.User != null)
					{
						c.User.Conn = c;
					}
				}
				Task writer = Write(c, cancel.Token);
				var buffer = new byte[8192];
				var text = new MemoryStream();
				try
				{
					while (ws.State == WebSocketState.Open)
					{
						WebSocketReceiveResult r = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), cancel.Token);
						if (r.MessageType == WebSocketMessageType.Close)
						{
							break;
						}
						text.Write(buffer, 0, r.Count);
						if (r.EndOfMessage)
						{
							string json = Encoding.UTF8.GetString(text.ToArray());
							text.SetLength(0);
							lock (State.Gate)
							{
								Handle(c, json);
							}
						}
					}
				}
				catch (Exception)
				{
				}
				lock (State.Gate)
				{
					if (c.User != null && c.User.Conn == c)
					{
						c.User.Conn = null;
						Leave(c.User);
					}
				}
				c.Out.Writer.TryComplete();
				await writer;
				try
				{
					if (ws.State == WebSocketState.Open || ws.State == WebSocketState.CloseReceived)
					{
						await ws.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None);
					}
				}
				catch (Exception)
				{
				}
			}
		}

		static async Task Write(Conn c, CancellationToken cancel)
		{
			try
			{
				while (await c.Out.Reader.WaitToReadAsync(cancel))
				{
					string s;
					while (c.Out.Reader.TryRead(out s))
					{
						await c.Ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(s)), WebSocketMessageType.Text, true, cancel);
					}
				}
			}
			catch (Exception)
			{
			}
		}

		static void Handle(Conn c, string json)
		{
			JsonElement q;
			try
			{
				q = JsonDocument.Parse(json).RootElement;
			}
			catch (JsonException)
			{
				return;
			}
			string code = Json.Str(q, "clientStatus");
			string rc = Json.Str(q, "requestCode");
			User u = State.BySid(Json.Str(q, "securedUserId"));
			if (u == null)
			{
				string failed = code == "GJC0000" ? "GJS0001" : code == "GJC1000" ? "GJS1001" : code == "GSC0000" ? "GSS0004"
					: code == "GTC0000" ? "GTS0003" : code == "GBC0000" ? "GBS0002" : code.StartsWith("GCC") ? "GCS0003"
					: code == "GRC0000" ? "GRS0004" : code == "GNC0000" ? "GNS0001" : code == "GOC0000" ? "GOS0002" : "SDS0001";
				c.Post(Full(null, null, failed, rc, "Unknown user"));
				return;
			}
			if (u.Conn != c)
			{
				u.Conn = c;
				c.User = u;
			}
			switch (code)
			{
				case "GJC0000": Join(c, u, q, rc); break;
				case "GJC1000": c.Post(Full(u.Table, u, u.Table != null && u.Table.Id == Json.Str(q, "tableId") ? "GJS1000" : "GJS1001", rc)); break;
				case "GSC0000": Sit(c, u, Json.Int(q, "chairNumber"), rc); break;
				case "GTC0000": Start(c, u, rc); break;
				case "GBC0000": Bet(c, u, Json.Str(q, "betType"), Json.Long(q, "betChip"), rc); break;
				case "GCC0000":
				case "GCC1000": Clear(c, u, rc); break;
				case "GRC0000": Ready(c, u, rc); break;
				case "GNC0000": Stand(c, u, rc); break;
				case "GOC0000": c.Post(Full(u.Table, u, u.Table == null ? "GOS0002" : "GOS0000", rc)); Leave(u); break;
				case "SDC0000": Chat(c, u, Json.Str(q, "chatMessage"), rc); break;
				case "PSC0000": c.Post(Full(u.Table, u, "PSS0000", rc)); break;
				default: c.Post(Full(u.Table, u, "GENERAL", rc, "Unknown request " + code)); break;
			}
		}

		// every field that the socket answers read (Res_Join, Res_Sit, Res_Start, Res_Bet, Res_BetClear, Res_BetComplete,
		// Res_Stand, Res_Out, Res_Ready, Res_Chat, Res_PlayerStatus); the user is the one the message is about
		static Dictionary<string, object> Full(Table t, User u, string status, string rc, string desc = "")
		{
			t = t ?? Nowhere;
			u = u ?? Nobody;
			return new Dictionary<string, object>
			{
				{ "serverStatus", status }, { "requestCode", rc }, { "statusDesc", desc }, { "message", desc },
				{ "responseDate", Json.Now() }, { "securedUserId", "" }, { "userId", u.Id }, { "name", u.Name }, { "userName", u.Name },
				{ "imageUrl", u.Id == 0 ? "" : u.Image }, { "chairNumber", u.Chair }, { "userChip", u.Chips }, { "buyinChip", u.Chips },
				{ "giftChip", u.Chips }, { "betType", "" }, { "betChip", 0L }, { "chatMessage", "" }, { "tableId", t.Id },
				{ "remainBetSeconds", Remain(t) }, { "gameRoundCount", t.Round }, { "roundCount", t.Round }, { "scores", string.Join(",", t.Scores) },
				{ "minBetValue", t.Room.Min }, { "maxBetValue", t.Room.Max }, { "minBetPairValue", t.Room.Min }, { "maxBetPairValue", t.PairMax },
				{ "roomId", t.Room.Id }, { "minUserLevel", t.Room.Level }, { "gameSetId", t.SetId }, { "createDate", Json.Date(t.SetDate) },
				{ "tableDetail", Detail(t) }, { "tableUserDetails", t.Seated.Select(UserDetail).ToList<object>() },
				{ "tableObserverDetails", t.Observers.Select(UserDetail).ToList<object>() }, { "scoreDetail", ScoreDetail(t.Scores) },
			};
		}

		public static int Remain(Table t)
		{
			return t.State == "BET_START" ? Math.Max(0, (int)Math.Ceiling((t.BetEnd - DateTime.Now).TotalSeconds)) : 0;
		}

		static Dictionary<string, object> Detail(Table t)
		{
			return new Dictionary<string, object>
			{
				{ "gameRoundCount", t.Round }, { "gameState", t.State }, { "playerHandCard01", t.P[0] }, { "playerHandCard02", t.P[1] },
				{ "playerHandCard03", t.P[2] }, { "bankerHandCard01", t.B[0] }, { "bankerHandCard02", t.B[1] }, { "bankerHandCard03", t.B[2] },
				{ "jackpotCards", t.JackpotCards }, { "gameResultHands", t.Hands }, { "jackpotPlayers", t.JackpotPlayers },
			};
		}

		static object UserDetail(User u)
		{
			return new Dictionary<string, object>
			{
				{ "chairNumber", u.Chair }, { "userId", u.Id }, { "userChip", u.Chips }, { "userLevel", u.Level }, { "userGrade", u.Grade },
				{ "name", u.Name }, { "imageUrl", u.Image }, { "isPlaying", u.Chair > 0 }, { "isReady", u.Ready }, { "isVirtual", false },
				{ "insuranceItem", u.Insurance == "" ? null : u.Insurance }, { "playerBetChip", u.Bets[0] }, { "bankerBetChip", u.Bets[1] },
				{ "tieBetChip", u.Bets[2] }, { "playerPairBetChip", u.Bets[3] }, { "bankerPairBetChip", u.Bets[4] },
				{ "winningStreakCount", u.Streak }, { "gameCount", u.Games }, { "winCount", u.Wins }, { "resultChips", u.TableResult },
			};
		}

		// a score road entry: winner (0 player, 1 banker, 2 tie as BaccaratScoreType), player pair, banker pair
		public static int[] Parse(string score)
		{
			char pair = score[0] == '-' ? score[2] : score[1];
			return new[] { score[0] == '1' ? 0 : score[0] == '-' ? 1 : 2, "PDJ".IndexOf(pair) >= 0 ? 1 : 0, "BDJ".IndexOf(pair) >= 0 ? 1 : 0 };
		}

		public static Dictionary<string, object> ScoreDetail(IEnumerable<string> scores)
		{
			List<int[]> s = scores.Select(Parse).ToList();
			return new Dictionary<string, object>
			{
				{ "tieCount", s.Count(x => x[0] == 2) }, { "playerCount", s.Count(x => x[0] == 0) }, { "bankerCount", s.Count(x => x[0] == 1) },
				{ "pPairCount", s.Count(x => x[1] == 1) }, { "bPairCount", s.Count(x => x[2] == 1) },
			};
		}

		// to everyone at the table but one, each message made for its receiver
		static void ToTable(Table t, User except, Func<User, Dictionary<string, object>> make)
		{
			foreach (User x in t.Everyone.ToList())
			{
				if (x != except && x.Conn != null)
				{
					x.Conn.Post(make(x));
				}
			}
		}

		public static void ToTable(Table t, Dictionary<string, object> message)
		{
			ToTable(t, null, x => message);
		}

		static void Join(Conn c, User u, JsonElement q, string rc)
		{
			Table t = State.FindTable(Json.Str(q, "tableId"));
			if (t == null)
			{
				c.Post(Full(null, u, "GJS0001", rc, "No such table"));
				return;
			}
			if (u.Table == t)
			{
				c.Post(Full(t, u, u.Chair > 0 ? "GJS0004" : "GJS0000", rc));
				return;
			}
			if (u.Level < t.Room.Level)
			{
				c.Post(Full(t, u, "GJS0001", rc, "Your level is too low for this table"));
				return;
			}
			if (t.Locked && !u.Unlocked.Contains(t.Id))
			{
				if (!Json.Bool(q, "isTableUnlock"))
				{
					c.Post(Full(t, u, "GJS0001", rc, "This table is locked"));
					return;
				}
				if (u.Chips < UnlockFee)
				{
					c.Post(Full(t, u, "GJS0002", rc, "Not enough chips to unlock this table"));
					return;
				}
				u.Chips -= UnlockFee;
				u.Unlocked.Add(t.Id);
			}
			if (u.Chips < t.Room.Min)
			{
				c.Post(Full(t, u, "GJS0002", rc, "Not enough chips for this table"));
				return;
			}
			Leave(u);
			t.Observers.Add(u);
			u.Table = t;
			u.Chair = 0;
			c.Post(Full(t, u, "GJS0000", rc));
		}

		static void Sit(Conn c, User u, int chair, string rc)
		{
			Table t = u.Table;
			if (t == null)
			{
				c.Post(Full(null, u, "GSS0004", rc, "You are not at this table"));
				return;
			}
			if (u.Chair > 0)
			{
				c.Post(Full(t, u, "GSS0000", rc));
				return;
			}
			if (u.Chips < t.Room.Min)
			{
				c.Post(Full(t, u, "GSS0002", rc, "Not enough chips to sit"));
				return;
			}
			if (chair < 1 || chair > 5 || t.Seats[chair] != null)
			{
				chair = Enumerable.Range(1, 5).FirstOrDefault(i => t.Seats[i] == null);
			}
			if (chair == 0)
			{
				c.Post(Full(t, u, "GSS0003", rc, "The table is full"));
				return;
			}
			t.Observers.Remove(u);
			t.Seats[chair] = u;
			u.Chair = chair;
			u.Ready = false;
			u.TableResult = 0;
			Array.Clear(u.Bets, 0, 5);
			c.Post(Full(t, u, "GSS0000", rc));
			ToTable(t, u, x => Full(t, u, "GSS0000", ""));
		}

		static void Start(Conn c, User u, string rc)
		{
			Table t = u.Table;
			if (t == null || u.Chair == 0)
			{
				c.Post(Full(t, u, "GTS0003", rc, "You are not seated"));
			}
			else if (t.State == "BET_START")
			{
				c.Post(Full(t, u, "GTS0001", rc, "BET_START"));
			}
			else if (t.State == "CREATE_SHOE")
			{
				c.Post(Full(t, u, "GTS0000", rc, "CREATE_SHOE"));
			}
			else if (t.Shoe.Count < 52)
			{
				NewShoe(t);
				t.State = "CREATE_SHOE";
				int id = ++t.RoundId;
				c.Post(Full(t, u, "GTS0000", rc, "CREATE_SHOE"));
				ToTable(t, null, x => Full(t, x, "GTS0000", "", "CREATE_SHOE"));		// everyone, the starter too, sees the shuffle
				Later(State.ShuffleSeconds, t, id, () => BeginBetting(t, null, null, ""));
			}
			else
			{
				++t.RoundId;
				BeginBetting(t, c, u, rc);
			}
		}

		static void NewShoe(Table t)
		{
			if (t.Scores.Count > 0)
			{
				t.Previous = new Note { SetId = t.SetId, TableId = t.Id, RoomId = t.Room.Id, Pattern = string.Join(",", t.Scores), Date = t.SetDate,
					Level = t.Room.Level, Min = t.Room.Min, Max = t.Room.Max };
			}
			t.Shoe.Clear();
			for (int deck = 0; deck < 8; deck++)
			{
				foreach (char rank in "A23456789TJQK")
				{
					foreach (char suit in "cdsh")
					{
						t.Shoe.Add("" + rank + suit);
					}
				}
			}
			for (int i = t.Shoe.Count - 1; i > 0; i--)
			{
				int j = State.Rng.Next(i + 1);
				string s = t.Shoe[i];
				t.Shoe[i] = t.Shoe[j];
				t.Shoe[j] = s;
			}
			t.Scores.Clear();
			t.Round = 0;
			t.SetId = State.NewSetId();
			t.SetDate = DateTime.Now;
		}

		static void Later(double seconds, Table t, int id, Action action)
		{
			Task.Delay(TimeSpan.FromSeconds(seconds)).ContinueWith(_ =>
			{
				lock (State.Gate)
				{
					if (t.RoundId == id)
					{
						action();
					}
				}
			});
		}

		static void BeginBetting(Table t, Conn c, User starter, string rc)
		{
			foreach (User broke in t.Seated.Where(s => s.Chips < t.Room.Min).ToList())
			{
				int chair = broke.Chair;
				t.Seats[chair] = null;
				broke.Chair = 0;
				t.Observers.Add(broke);
				var m = Full(t, broke, "GNS0002", "", "Not enough chips to play");
				m["chairNumber"] = chair;
				ToTable(t, m);
			}
			t.State = "BET_START";
			t.BetEnd = DateTime.Now.AddSeconds(State.BetSeconds);
			t.P = new[] { "", "", "" };
			t.B = new[] { "", "", "" };
			t.Hands = new List<object>();
			t.JackpotPlayers = new List<object>();
			t.JackpotCards = "";
			foreach (User s in t.Seated)
			{
				s.Ready = false;
			}
			if (c != null)
			{
				c.Post(Full(t, starter, "GTS0001", rc, "BET_START"));
			}
			ToTable(t, starter, x => Full(t, x, "GTS0001", "", "BET_START"));
			Later(State.BetSeconds, t, t.RoundId, () => Deal(t));
		}

		static void Bet(Conn c, User u, string type, long chip, string rc)
		{
			Table t = u.Table;
			int i = Array.IndexOf(BetNames, type);
			if (i < 0)
			{
				i = Array.IndexOf(new[] { "P", "B", "T", "PP", "BB" }, type);
			}
			string status = "GBS0000", desc = "";
			if (t == null || u.Chair == 0)
			{
				status = "GBS0002"; desc = "You are not seated";
			}
			else if (i < 0 || chip <= 0)
			{
				status = "GBS0006"; desc = "Wrong bet";
			}
			else if (t.State != "BET_START")
			{
				status = "GBS0001"; desc = "Betting is closed";
			}
			else if (chip > u.Chips)
			{
				status = "GBS0005"; desc = "Not enough chips";
			}
			else if (u.Bets[i] + chip > (i >= 3 ? t.PairMax : t.Room.Max))
			{
				status = "GBS0003"; desc = "Over the maximum bet";
			}
			else if (u.Bets[i] + chip < t.Room.Min)
			{
				status = "GBS0004"; desc = "Under the minimum bet";
			}
			else
			{
				u.Chips -= chip;
				u.Bets[i] += chip;
				State.JackpotPool += chip / 100;
			}
			var m = Full(t, u, status, rc, desc);
			m["betType"] = i < 0 ? type : BetNames[i];
			m["betChip"] = i < 0 ? 0 : u.Bets[i];
			c.Post(m);
			if (status == "GBS0000")
			{
				var other = new Dictionary<string, object>(m);
				other["requestCode"] = "";
				ToTable(t, u, x => other);
			}
		}

		static void Clear(Conn c, User u, string rc)
		{
			Table t = u.Table;
			if (t == null || u.Chair == 0)
			{
				c.Post(Full(t, u, "GCS0003", rc, "You are not seated"));
				return;
			}
			long back = u.Bets.Sum();
			if (t.State != "BET_START" && back > 0)
			{
				c.Post(Full(t, u, "GCS0002", rc, "The bets can not be cleared now"));
				return;
			}
			u.Chips += back;
			Array.Clear(u.Bets, 0, 5);
			c.Post(Full(t, u, "GCS0000", rc));
			if (back > 0)
			{
				ToTable(t, u, x => Full(t, u, "GCS0000", ""));
			}
		}

		static void Ready(Conn c, User u, string rc)
		{
			Table t = u.Table;
			if (t == null || u.Chair == 0)
			{
				c.Post(Full(t, u, "GRS0004", rc, "You are not seated"));
				return;
			}
			if (t.State != "BET_START")
			{
				c.Post(Full(t, u, "GRS0005", rc, "Betting is closed"));
				return;
			}
			u.Ready = true;
			c.Post(Full(t, u, "GRS0000", rc));
			if (t.Seated.All(s => s.Ready))
			{
				Deal(t);
			}
		}

		static void Stand(Conn c, User u, string rc)
		{
			Table t = u.Table;
			if (t == null || u.Chair == 0)
			{
				c.Post(Full(t, u, "GNS0001", rc, "You are not seated"));
				return;
			}
			int chair = u.Chair;
			StandUp(u);
			var m = Full(t, u, "GNS0000", rc);
			m["chairNumber"] = chair;
			c.Post(m);
			ToTable(t, u, x =>
			{
				var other = Full(t, u, "GNS0000", "");
				other["chairNumber"] = chair;
				return other;
			});
		}

		static void StandUp(User u)
		{
			Table t = u.Table;
			if (t.State == "BET_START")
			{
				u.Chips += u.Bets.Sum();
			}
			Array.Clear(u.Bets, 0, 5);
			t.Seats[u.Chair] = null;
			u.Chair = 0;
			u.Ready = false;
			t.Observers.Add(u);
		}

		// leaves the table the user is at (out, socket closed, or joining another table)
		public static void Leave(User u)
		{
			Table t = u.Table;
			if (t == null)
			{
				return;
			}
			if (u.Chair > 0)
			{
				StandUp(u);
			}
			t.Observers.Remove(u);
			u.Table = null;
			ToTable(t, u, x => Full(t, u, "GOS0000", ""));
			if (t.State == "BET_START" && t.Seated.Any() && t.Seated.All(s => s.Ready))
			{
				Deal(t);
			}
		}

		static void Chat(Conn c, User u, string text, string rc)
		{
			Table t = u.Table;
			var m = Full(t, u, t == null ? "SDS0001" : "SDS0000", rc, t == null ? "You are not at a table" : "");
			m["chatMessage"] = text;
			c.Post(m);
			if (t != null)
			{
				var other = new Dictionary<string, object>(m);
				other["requestCode"] = "";
				ToTable(t, u, x => other);
			}
		}

		// A counts 1, 2 to 9 their number, T J Q K nothing
		static int Value(string card)
		{
			return "A23456789".IndexOf(card[0]) + 1;
		}

		static string Draw(Table t)
		{
			string card = t.Shoe[t.Shoe.Count - 1];
			t.Shoe.RemoveAt(t.Shoe.Count - 1);
			return card;
		}

		static bool BankerDraws(int banker, int third)
		{
			switch (banker)
			{
				case 0: case 1: case 2: return true;
				case 3: return third != 8;
				case 4: return third >= 2 && third <= 7;
				case 5: return third >= 4 && third <= 7;
				case 6: return third == 6 || third == 7;
				default: return false;
			}
		}

		static void Deal(Table t)
		{
			if (t.State != "BET_START")
			{
				return;
			}
			t.RoundId++;
			t.P = new[] { Draw(t), "", "" };
			t.B = new[] { Draw(t), "", "" };
			t.P[1] = Draw(t);
			t.B[1] = Draw(t);
			int p = (Value(t.P[0]) + Value(t.P[1])) % 10, b = (Value(t.B[0]) + Value(t.B[1])) % 10;
			if (p < 8 && b < 8)
			{
				if (p <= 5)
				{
					t.P[2] = Draw(t);
					p = (p + Value(t.P[2])) % 10;
					if (BankerDraws(b, Value(t.P[2])))
					{
						t.B[2] = Draw(t);
					}
				}
				else if (b <= 5)
				{
					t.B[2] = Draw(t);
				}
				if (t.B[2] != "")
				{
					b = (b + Value(t.B[2])) % 10;
				}
			}
			int winner = p > b ? 0 : b > p ? 1 : 2;
			bool pPair = t.P[0][0] == t.P[1][0], bPair = t.B[0][0] == t.B[1][0], jackpot = pPair && bPair;
			t.Hands = new List<object> { winner == 0 ? "PlayerWin" : winner == 1 ? "BankerWin" : "Tie" };
			if (pPair) t.Hands.Add("PlayerPair");
			if (bPair) t.Hands.Add("BankerPair");
			if (jackpot) t.Hands.Add("jackpot");
			string pair = jackpot ? "J" : pPair ? "P" : bPair ? "B" : "N";
			t.Scores.Add(winner == 0 ? "1" + pair + p : winner == 1 ? "-1" + pair + b : "0" + pair);
			t.Round++;
			t.State = "RESULT";
			List<User> bettors = t.Seated.Where(s => s.Bets.Sum() > 0).ToList();
			long share = jackpot && bettors.Count > 0 ? State.JackpotPool / 10 / bettors.Count : 0;
			if (jackpot)
			{
				t.JackpotCards = string.Join(" ", t.P[0], t.P[1], t.B[0], t.B[1]);
			}
			var staked = new Dictionary<User, long>();
			foreach (User u in bettors)
			{
				long[] bet = u.Bets;
				staked[u] = bet.Sum();
				long paid = winner == 0 ? bet[0] * 2 : winner == 1 ? bet[1] + bet[1] * 95 / 100 : bet[2] * 9 + bet[0] + bet[1];
				paid += (pPair ? bet[3] * 12 : 0) + (bPair ? bet[4] * 12 : 0);
				long net = paid - bet.Sum();
				u.Chips += paid;
				u.TableResult += net;
				u.NetWin += net;
				u.Games++;
				u.Wins += net > 0 ? 1 : 0;
				u.Streak = net > 0 ? u.Streak + 1 : net < 0 ? 0 : u.Streak;
				u.BestStreak = Math.Max(u.BestStreak, u.Streak);
				u.Ties += winner == 2 ? 1 : 0;
				u.Pairs += (pPair && bet[3] > 0) || (bPair && bet[4] > 0) ? 1 : 0;
				if (share > 0)
				{
					State.JackpotPool -= share;
					u.Chips += share;
					t.JackpotPlayers.Add(new Dictionary<string, object> { { "userId", u.Id.ToString() }, { "chairNumber", u.Chair }, { "winChip", share }, { "betType", BetNames[winner == 1 ? 1 : 0] } });
					State.JackpotWins.Insert(0, new Dictionary<string, object> { { "userId", u.Id }, { "userName", u.Name }, { "userLevel", u.Level }, { "userImage", u.Image },
						{ "giftChip", share }, { "createDate", Json.Date(DateTime.Now) }, { "jackpotCards", t.JackpotCards } });
				}
			}
			ToTable(t, null, x => Full(t, x, "GGS0000", ""));
			ToTable(t, null, x => Full(t, x, "GTS0011", ""));
			foreach (User u in bettors)
			{
				Array.Clear(u.Bets, 0, 5);
				HttpApi.GainExp(u, 10 + staked[u] / 1000);
				if (u.Games % 5 == 0)
				{
					HttpApi.TableBox(u);
				}
				if (share > 0)
				{
					foreach (User any in State.Users.Values.Where(x => x.Conn != null))
					{
						any.Conn.Post(HttpApi.Notice("JACKPOT", u.Name + " won " + share + " chips from the jackpot!", null, ""));
					}
				}
			}
			t.State = "END";
		}
	}
}
