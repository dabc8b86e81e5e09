// Stand-in of the game server: its state, kept in memory (users, sessions, rooms, tables, catalogues). No persistence.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public class Msg
	{
		public long Id;
		public long From;
		public int Box = 100;			// message list tab: 100 requests and gifts, 200 notices, 300 events
		public string Text = "";
		public int RequestType;			// 0 plain or gift, 1 buddy request, 2 chips from a buddy
		public int GiftType;			// 1 chips, 2 gold, 3 item (giftValue is the item code)
		public string GiftValue = "";
		public long Price;				// a table bonus box: chips paid to open it
		public bool Accepted;
		public bool Read;
		public DateTime Date = DateTime.Now;
	}

	public class Note
	{
		public long SetId;
		public string TableId, RoomId, Pattern;
		public DateTime Date;
		public int Level;
		public long Min, Max;
	}

	public class User
	{
		public long Id;
		public string SocialId, Name, Sid = "", Token = "", Cookie = "";
		public long Chips = 100000, Gold = 100, Vip, Bank, Exp, NetWin;
		public int Level = 1, BankLevel = 1, Games, Wins, Ties, Pairs, Streak, BestStreak;
		public Dictionary<string, int> Items = new Dictionary<string, int>();
		public Dictionary<string, int> Checks = new Dictionary<string, int>();
		public Dictionary<string, DateTime> ItemsInUse = new Dictionary<string, DateTime>();
		public HashSet<string> Sets = new HashSet<string> { "E_01" };
		public HashSet<string> Rewarded = new HashSet<string>();
		public HashSet<string> Coupons = new HashSet<string>();
		public HashSet<string> Invited = new HashSet<string>();
		public HashSet<string> Unlocked = new HashSet<string>();
		public HashSet<long> Buddies = new HashSet<long>();
		public Dictionary<long, DateTime> ChipSent = new Dictionary<long, DateTime>();
		public List<Msg> Messages = new List<Msg>();
		public List<Note> Notes = new List<Note>();
		public int NoteSize = 3;
		public int Sound = 1, PushNotice = 1, PushBuddy = 1, PushSendChip = 1;
		public string Language = "English";
		public DateTime BonusAt = DateTime.Now;
		public int LuckyCount = 1;
		public DateTime LuckyDay = DateTime.Today;
		public string LuckyKey = "";
		public long[] LevelGift;		// pending level-up reward: chips, gold, vip points
		public string BankCode = "";
		public string PurchaseKey = "";
		public int AttendDays;
		public DateTime AttendLast = DateTime.MinValue;
		public HashSet<int> AttendRewarded = new HashSet<int>();
		// at a table
		public Table Table;
		public int Chair;				// 1..5 when seated, 0 when watching
		public long[] Bets = new long[5];	// Player, Banker, Tie, PlayerPair, BankerPair
		public bool Ready;
		public long TableResult;
		public string Insurance = "";
		public GameSocket.Conn Conn;

		public int Grade { get { return Math.Min(5, (Level - 1) / 10); } }
		public long NeedExp { get { return Level * 100L; } }
		public string Image { get { return State.HttpUrl + "/userimage/" + Id; } }
	}

	public class Room
	{
		public string Id, Title, EventId = "";
		public int Level, Grade;
		public long Min, Max;
		public List<Table> Tables = new List<Table>();
	}

	public class Table
	{
		public string Id;
		public Room Room;
		public bool Locked;
		public User[] Seats = new User[6];		// chairs 1..5
		public List<User> Observers = new List<User>();
		public string State = "READY";
		public int Round;						// rounds dealt from this shoe
		public int RoundId;						// rounds started (guards timers)
		public long SetId;
		public DateTime SetDate = DateTime.Now;
		public List<string> Scores = new List<string>();	// score road of this shoe: "1P8" player, "-1N7" banker, "0B" tie; N/P/B/D/J pairs
		public Note Previous;
		public List<string> Shoe = new List<string>();
		public string[] P = { "", "", "" }, B = { "", "", "" };
		public List<object> Hands = new List<object>();
		public List<object> JackpotPlayers = new List<object>();
		public string JackpotCards = "";
		public DateTime BetEnd;

		public IEnumerable<User> Seated { get { return Seats.Where(s => s != null); } }
		public IEnumerable<User> Everyone { get { return Seated.Concat(Observers); } }
		public long PairMax { get { return Room.Max / 10; } }
	}

	public class Achievement
	{
		public string No, Name, Desc;
		public Func<User, long> Value;
		public long Goal;
		public int GiftType;
		public long Gift;
	}

	public static class State
	{
		public static readonly object Gate = new object();
		public static readonly Random Rng = new Random();
		public static int BetSeconds = 5, ShuffleSeconds = 1;
		public static string HttpUrl = "http://127.0.0.1:9000", HttpsUrl = "https://127.0.0.1:8443", WsUrl = "ws://127.0.0.1:9000/websocket";
		public static string Notice = "Welcome to Baccarat!";
		public static long JackpotPool = 1000000;
		public static List<Dictionary<string, object>> JackpotWins = new List<Dictionary<string, object>>();
		public static Dictionary<long, User> Users = new Dictionary<long, User>();
		public static List<Room> Rooms = MakeRooms();
		static long nextUser = 1000, nextMsg, nextSet;

		// catalogues: code, name, price type (1 chips, 2 gold), price, unit
		public static readonly object[][] GameItems =
		{
			new object[] { "I_1000000", "Old score viewer", 2, 5, 1 },
			new object[] { "GND30", "Pair stop", 2, 10, 1 },
			new object[] { "I_1000039", "Check paper (10K)", 1, 500, 1 },
			new object[] { "I_1000040", "Check paper (100K)", 1, 2000, 1 },
			new object[] { "I_1000041", "Check paper (1M)", 1, 10000, 1 },
		};
		// check code, paper code, value
		public static readonly object[][] CheckKinds =
		{
			new object[] { "I_1000036", "I_1000039", 10000L },
			new object[] { "I_1000037", "I_1000040", 100000L },
			new object[] { "I_1000038", "I_1000041", 1000000L },
		};
		public const int ExchangeFee = 5;
		// emoticon set id, name, buy type (1 chips, 2 gold), cost, days
		public static readonly object[][] EmoticonSets =
		{
			new object[] { "E_01", "Basic", 1, 0L, 0 },
			new object[] { "E_02", "Funny", 1, 50000L, 30 },
			new object[] { "E_03", "Royal", 2, 50L, 30 },
		};
		// shop packs: code, name, type (1 chips, 2 gold), amount, price
		public static readonly object[][] Packs =
		{
			new object[] { "P_1100", "Chips 100K", 1, 100000L, 0.99 },
			new object[] { "P_1101", "Chips 600K", 1, 600000L, 4.99 },
			new object[] { "P_1102", "Chips 1.5M", 1, 1500000L, 9.99 },
			new object[] { "P_2100", "Gold 10", 2, 10L, 0.99 },
			new object[] { "P_2101", "Gold 60", 2, 60L, 4.99 },
			new object[] { "P_2102", "Gold 150", 2, 150L, 9.99 },
		};
		// bank level: limit, charge %, upgrade cost in gold
		public static readonly long[][] BankLevels = { new long[] { 1000000, 5, 50 }, new long[] { 10000000, 3, 500 }, new long[] { 100000000, 1, 0 } };
		public const long BankMin = 1000;
		public static readonly Dictionary<string, long> Coupons = new Dictionary<string, long> { { "WELCOME", 10000 }, { "BACCARAT", 50000 } };
		public static readonly Achievement[] Achievements =
		{
			new Achievement { No = "M_001", Name = "First steps", Desc = "Play 10 games", Value = u => u.Games, Goal = 10, GiftType = 1, Gift = 5000 },
			new Achievement { No = "M_002", Name = "Winner", Desc = "Win 5 games", Value = u => u.Wins, Goal = 5, GiftType = 1, Gift = 10000 },
			new Achievement { No = "M_003", Name = "Pretty pair", Desc = "See a pair on your bet", Value = u => u.Pairs, Goal = 1, GiftType = 2, Gift = 5 },
			new Achievement { No = "M_004", Name = "Good company", Desc = "Make a buddy", Value = u => u.Buddies.Count, Goal = 1, GiftType = 1, Gift = 3000 },
			new Achievement { No = "M_005", Name = "Hot hand", Desc = "Win 3 in a row", Value = u => u.BestStreak, Goal = 3, GiftType = 2, Gift = 10 },
		};
		public static readonly long[] AttendGifts = { 1000, 2000, 3000, 5000, 7000, 10000, 20000 };

		static List<Room> MakeRooms()
		{
			var list = new List<Room>();
			object[][] rooms =
			{
				new object[] { "Beginner", 1, 0, 100L, 10000L, "EV_01" },
				new object[] { "Bronze", 1, 1, 1000L, 100000L, "" },
				new object[] { "Silver", 5, 2, 5000L, 500000L, "" },
				new object[] { "Gold", 10, 3, 20000L, 2000000L, "" },
				new object[] { "Diamond", 20, 4, 50000L, 5000000L, "" },
			};
			for (int r = 0; r < rooms.Length; r++)
			{
				var room = new Room { Id = "R_0" + (r + 1), Title = (string)rooms[r][0], Level = (int)rooms[r][1], Grade = (int)rooms[r][2],
					Min = (long)rooms[r][3], Max = (long)rooms[r][4], EventId = (string)rooms[r][5] };
				for (int t = 1; t <= 6; t++)
				{
					room.Tables.Add(new Table { Id = "T_" + (r + 1) + t.ToString("000"), Room = room, Locked = t == 6 });
				}
				list.Add(room);
			}
			return list;
		}

		public static IEnumerable<Table> Tables { get { return Rooms.SelectMany(r => r.Tables); } }

		public static Table FindTable(string id)
		{
			return Tables.FirstOrDefault(t => t.Id == id);
		}

		public static User BySid(string sid)
		{
			return string.IsNullOrEmpty(sid) ? null : Users.Values.FirstOrDefault(u => u.Sid == sid);
		}

		public static User ByCookie(string cookie)
		{
			return string.IsNullOrEmpty(cookie) ? null : Users.Values.FirstOrDefault(u => u.Cookie == cookie);
		}

		public static User Find(long id)
		{
			User u;
			return Users.TryGetValue(id, out u) ? u : null;
		}

		public static string NewKey()
		{
			return Guid.NewGuid().ToString("N");
		}

		public static User SignIn(string socialId)
		{
			User u = Users.Values.FirstOrDefault(x => x.SocialId == socialId);
			if (u == null)
			{
				u = new User { Id = ++nextUser, SocialId = socialId };
				u.Name = "Player" + u.Id;
				Users[u.Id] = u;
				AddMessage(u, new Msg { Box = 200, Text = "Welcome! Here are some chips to start.", GiftType = 1, GiftValue = "5000" });
			}
			u.Sid = NewKey();
			u.Token = "RC" + NewKey().Substring(0, 12);
			return u;
		}

		public static Msg AddMessage(User to, Msg m)
		{
			m.Id = ++nextMsg;
			to.Messages.Add(m);
			return m;
		}

		public static long NewSetId()
		{
			return ++nextSet;
		}

		// gives chips (1), gold (2), experience (4) or VIP points (5)
		public static void Give(User u, int type, long value)
		{
			if (type == 1) u.Chips += value;
			else if (type == 2) u.Gold += value;
			else if (type == 4) u.Exp += value;
			else if (type == 5) u.Vip += value;
		}

		public static int Count(Dictionary<string, int> d, string key)
		{
			int n;
			return key != null && d.TryGetValue(key, out n) ? n : 0;
		}

		public static void Add(Dictionary<string, int> d, string key, int n)
		{
			d[key] = Count(d, key) + n;
		}

		public static int Rank(User u)
		{
			return Users.Values.Count(x => x.Chips > u.Chips) + 1;
		}

		public static bool Online(User u)
		{
			return u.Conn != null;
		}
	}
}
