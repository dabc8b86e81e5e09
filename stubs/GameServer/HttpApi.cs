// Stand-in of the game server: the HTTP endpoints (each TargetUrl of src/Baccarat/MessageSet). JSON bodies in and out;
// every answer carries every field that the matching Res_* class reads, from the state in memory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
	public static class Json
	{
		public static string Str(JsonElement e, string name)
		{
			JsonElement v;
			if (e.ValueKind != JsonValueKind.Object || !e.TryGetProperty(name, out v) || v.ValueKind == JsonValueKind.Null)
			{
				return "";
			}
			return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
		}

		public static long Long(JsonElement e, string name)
		{
			double d;
			return double.TryParse(Str(e, name), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? (long)d : 0;
		}

		public static int Int(JsonElement e, string name)
		{
			return (int)Long(e, name);
		}

		public static bool Bool(JsonElement e, string name)
		{
			string s = Str(e, name).ToLowerInvariant();
			return s == "true" || s == "1";
		}

		public static string Now()
		{
			return DateTime.Now.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture);
		}

		public static string Date(DateTime d)
		{
			return d.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}

	public static class HttpApi
	{
		public class Req
		{
			public JsonElement Body;
			public User User;
			public string Str(string name) { return Json.Str(Body, name); }
			public long Long(string name) { return Json.Long(Body, name); }
			public int Int(string name) { return Json.Int(Body, name); }
			public string Rc { get { return Str("requestCode"); } }
			public string Code { get { return Str("clientStatus"); } }
		}

		const long BonusChips = 2000, SendChips = 1000, InviteChips = 1000, NoteCost = 1, NotePrice = 10, LuckyFee = 5, EmoticonFee = 100;
		static readonly TimeSpan BonusEvery = TimeSpan.FromMinutes(10);

		public static void Map(WebApplication app)
		{
			app.Map("/socialsignin", ctx => Answer(ctx, false, SocialSignin));
			app.Map("/signinprocess", SignIn);
			app.Map("/signout", SignOut);
			app.Map("/heartbeat", Heartbeat);
			app.Map("/initgame", ctx => Answer(ctx, false, q => R(q, "AAS0000", "OK")));
			app.Map("/loginlog", ctx => ctx.Response.WriteAsync("OK"));
			var api = new Dictionary<string, Func<Req, Dictionary<string, object>>>
			{
				{ "user/profile", Profile }, { "user/gameinfo", GameInfo }, { "setting/change", Setting },
				{ "game/roomlist", RoomList }, { "game/tablelist", TableList }, { "game/tabledetail", TableDetail },
				{ "game/tableunlock", TableUnlock }, { "game/quickstart", QuickStart }, { "game/smartsheat", SmartSheet },
				{ "game/rankinglist", Ranking }, { "game/scoreinfo", ScoreInfo }, { "game/noticeinfo", NoticeInfo }, { "test/notice", TestNotice },
				{ "buddy/list", BuddyList }, { "buddy/modify", BuddyModify }, { "sendchip/senduserchip", SendChip },
				{ "message/list", MessageList }, { "message/send", MessageSend }, { "message/confirm", MessageConfirm },
				{ "facebook/invitefriendlist", InviteList }, { "facebook/invitefriendresult", InviteResult },
				{ "jackpot/list", JackpotList }, { "levelup/reward", LevelReward }, { "bonustime/chip", Bonus },
				{ "luckybox/dailyinfo", LuckyInfo }, { "luckybox/dailyreceive", LuckyReceive }, { "giftbox/info", GiftBox },
				{ "check/list", CheckList }, { "check/make", CheckMake }, { "check/send", CheckSend }, { "check/exchange", CheckExchange },
				{ "item/list", ItemList }, { "item/store", ItemBuy }, { "item/use", ItemUse }, { "itemstore/coupon", Coupon },
				{ "purchase/purchaseitemlist", PackList }, { "purchase/purchaseitem", PackBuy },
				{ "achievement/list", AchieveList }, { "achievement/receive", AchieveReceive },
				{ "emoticon/list", EmoticonList }, { "emoticon/buy", EmoticonBuy }, { "emoticon/send", EmoticonSend },
				{ "userbank/getbankmoney", BankGet }, { "userbank/putbankmoney", BankPut },
				{ "score/add", ScoreAdd }, { "score/delete", ScoreDelete }, { "score/list", ScoreList }, { "score/oldscore", OldScore },
				{ "score/notepurchase", NotePurchase }, { "userbank/bankinfo", BankInfo }, { "itemstore/list", StoreList }, { "itemstore/buy", StoreBuy },
				{ "minislot/info", MiniSlot }, { "attendance/info", Attendance }, { "attendance/reward", AttendanceReward },
			};
			foreach (KeyValuePair<string, Func<Req, Dictionary<string, object>>> e in api)
			{
				Func<Req, Dictionary<string, object>> handler = e.Value;
				app.Map("/" + e.Key, ctx => Answer(ctx, true, handler));
			}
		}

		static async Task<string> Body(HttpContext ctx)
		{
			using (var reader = new StreamReader(ctx.Request.Body))
			{
				return await reader.ReadToEndAsync();
			}
		}

		static JsonElement Parse(string body)
		{
			try
			{
				return JsonDocument.Parse(string.IsNullOrWhiteSpace(body) ? "{}" : body).RootElement;
			}
			catch (JsonException)
			{
				return JsonDocument.Parse("{}").RootElement;
			}
		}

		static Task Send(HttpContext ctx, Dictionary<string, object> answer)
		{
			ctx.Response.ContentType = "application/json";
			return ctx.Response.WriteAsync(JsonSerializer.Serialize(answer));
		}

		// the user is found by the body's securedUserId, else by the session cookie; none gives "AAS0011" (broken session)
		static async Task Answer(HttpContext ctx, bool needUser, Func<Req, Dictionary<string, object>> handler)
		{
			var q = new Req { Body = Parse(await Body(ctx)) };
			Dictionary<string, object> answer;
			lock (State.Gate)
			{
				q.User = State.BySid(q.Str("securedUserId")) ?? State.ByCookie(ctx.Request.Cookies["JSESSIONID"]);
				answer = needUser && q.User == null ? R(q, "AAS0011", "Your session has ended. Please sign in again.") : handler(q);
			}
			await Send(ctx, answer);
		}

		public static Dictionary<string, object> R(Req q, string status, string message, params object[] pairs)
		{
			var d = new Dictionary<string, object>
			{
				{ "requestCode", q.Rc }, { "serverStatus", status }, { "statusDesc", message }, { "message", message },
				{ "responseDate", Json.Now() }, { "userId", q.User == null ? 0L : q.User.Id }, { "securedUserId", q.User == null ? "" : q.User.Sid },
			};
			for (int i = 0; i + 1 < pairs.Length; i += 2)
			{
				d[(string)pairs[i]] = pairs[i + 1];
			}
			return d;
		}

		static List<object> Page<T>(IEnumerable<T> all, int page, int per, Func<T, object> make, out int pages)
		{
			List<T> list = all.ToList();
			per = per <= 0 ? 10 : per;
			page = page <= 0 ? 1 : page;
			pages = (list.Count + per - 1) / per;
			return list.Skip((page - 1) * per).Take(per).Select(make).ToList();
		}

		static IEnumerable<T> Sort<T>(IEnumerable<T> all, string sort, Func<T, long> bet, Func<T, long> grade, Func<T, long> players)
		{
			Func<T, long> key = sort.StartsWith("UserGrade") ? grade : sort.StartsWith("PlayerCount") ? players : bet;
			return sort.EndsWith("DESC") ? all.OrderByDescending(key) : all.OrderBy(key);
		}

		// ---- sign-in chain ----

		static Dictionary<string, object> SocialSignin(Req q)
		{
			string social = q.Str("socialId");
			User u = social == "" ? null : State.SignIn(social);
			return R(q, u == null ? "AAS1001" : "AAS1000", u == null ? "A social id is needed" : "OK", "requestCode", u == null ? "" : u.Token, "userId", u == null ? 0 : u.Id,
				"securedUserId", u == null ? "" : u.Sid, "currentProfile", "", "httpUrl", State.HttpUrl, "websocketUrl", State.WsUrl,
				"maintanenceRemainTime", 0, "eventMobileImageUrl", "");
		}

		// form sign-in: userName is the securedUserId, password the requestCode from social sign-in; sets the session cookie
		static async Task SignIn(HttpContext ctx)
		{
			var form = (await Body(ctx)).Split('&').Select(p => p.Split(new[] { '=' }, 2))
				.ToDictionary(p => Uri.UnescapeDataString(p[0]), p => p.Length > 1 ? Uri.UnescapeDataString(p[1].Replace('+', ' ')) : "");
			string name, password;
			form.TryGetValue("userName", out name);
			form.TryGetValue("password", out password);
			var q = new Req { Body = Parse("{}") };
			string status;
			lock (State.Gate)
			{
				User u = State.BySid(name);
				status = u != null && u.Token == password ? "AAS0000" : "AAS0010";
				if (u != null && status == "AAS0000")
				{
					u.Cookie = State.NewKey();
					ctx.Response.Headers.Append("Set-Cookie", "JSESSIONID=" + u.Cookie + "; Path=/");
					q.User = u;
				}
			}
			await Send(ctx, R(q, status, status == "AAS0000" ? "OK" : "Sign-in failed", "requestCode", password ?? ""));
		}

		static async Task SignOut(HttpContext ctx)
		{
			var q = new Req { Body = Parse(await Body(ctx)) };
			lock (State.Gate)
			{
				User u = State.ByCookie(ctx.Request.Cookies["JSESSIONID"]) ?? State.BySid(q.Str("securedUserId"));
				if (u != null)
				{
					GameSocket.Leave(u);
					u.Sid = "";
					u.Cookie = "";
				}
			}
			await Send(ctx, R(q, "AAS0013", "Signed out"));
		}

		// "alive" while the session lives; a cookie of an ended session answers "expired" (plain text, as "alive": no status)
		static Task Heartbeat(HttpContext ctx)
		{
			string cookie = ctx.Request.Cookies["JSESSIONID"];
			bool ended;
			lock (State.Gate)
			{
				ended = !string.IsNullOrEmpty(cookie) && State.ByCookie(cookie) == null;
			}
			return ctx.Response.WriteAsync(ended ? "expired" : "alive");
		}

		// ---- profile, settings ----

		static Dictionary<string, object> Profile(Req q)
		{
			User me = q.User;
			long target = q.Long("targetUser");
			User u = target == 0 ? me : State.Find(target);
			bool found = u != null;
			u = u ?? new User { Name = "" };
			int friend = me.Buddies.Contains(u.Id) ? 3 : u.Messages.Any(m => m.RequestType == 1 && m.From == me.Id && !m.Accepted) ? 1 : 0;
			var items = u.Items.Where(i => i.Value > 0).Select(i => (object)new Dictionary<string, object> { { "itemCode", i.Key }, { "itemName", ItemName(i.Key) } }).ToList();
			int rank = State.Rank(u);
			return R(q, found ? "WDS0000" : "WDS0001", found ? "OK" : "No such user", "userId", u.Id, "userChip", u.Chips, "userGold", u.Gold,
				"userImage", u.Image, "userName", u.Name, "userLevel", u.Level, "userExperience", u.Exp, "totalExperience", u.NeedExp,
				"gameCount", u.Games, "winCount", u.Wins, "isOnline", State.Online(u) ? 2 : 1, "allRanking", rank, "weeklyRanking", rank,
				"todayRanking", rank, "isFriend", friend, "isFacebookFriend", me.Invited.Contains(u.SocialId ?? "") ? 1 : 0, "userGrade", u.Grade,
				"userBuddyCount", u.Buddies.Count, "tieCount", u.Ties, "pairCount", u.Pairs, "winningStreak", u.Streak,
				"facebookUrl", "https://www.facebook.com/" + u.SocialId, "isSendChip", SentToday(me, u.Id) ? 1 : 0,
				"tableId", u.Table == null ? "" : u.Table.Id, "items", items);
		}

		static Dictionary<string, object> GameInfo(Req q)
		{
			User u = q.User;
			return R(q, "WDS1000", "OK", "newMessageCount", u.Messages.Count(m => !m.Read), "remainBonusTime", Remain(u.BonusAt),
				"jackpotChip", State.JackpotPool, "luckyBoxType", Lucky(u) > 0 ? 1 : 0, "achieveGiftCount", State.Achievements.Count(a => Done(u, a) && !u.Rewarded.Contains(a.No)),
				"tableId", u.Table == null ? "" : u.Table.Id, "bonusChip", BonusChips, "userChip", u.Chips, "userGold", u.Gold, "userLevel", u.Level,
				"userGrade", u.Grade, "userExperience", u.Exp, "totalExperience", u.NeedExp, "isSoundOn", u.Sound, "language", u.Language,
				"pushNotice", u.PushNotice, "pushBuddy", u.PushBuddy, "pushSendChip", u.PushSendChip,
				"isAttendanceReward", u.AttendLast.Date == DateTime.Today && u.AttendRewarded.Contains(u.AttendDays) ? 3 : 1);
		}

		static Dictionary<string, object> Setting(Req q)
		{
			User u = q.User;
			u.Sound = q.Int("isSoundOn");
			u.Language = q.Str("language") == "" ? u.Language : q.Str("language");
			u.PushNotice = q.Int("pushNotice");
			u.PushBuddy = q.Int("pushBuddy");
			u.PushSendChip = q.Int("pushSendChip");
			return R(q, "ZQS0000", "OK", "isSoundOn", u.Sound, "language", u.Language, "pushNotice", u.PushNotice, "pushBuddy", u.PushBuddy, "pushSendChip", u.PushSendChip);
		}

		static long Remain(DateTime when)
		{
			return Math.Max(0, (long)Math.Ceiling((when - DateTime.Now).TotalSeconds));
		}

		// ---- rooms and tables ----

		static bool Locked(User u, Table t)
		{
			return t.Locked && !u.Unlocked.Contains(t.Id);
		}

		static Dictionary<string, object> RoomList(Req q)
		{
			User u = q.User;
			int pages;
			var rooms = Page(Sort(State.Rooms, q.Str("gameSortType"), r => r.Min, r => r.Grade, r => r.Tables.Sum(t => t.Everyone.Count())),
				q.Int("pageNumber"), q.Int("rowCount"), r => (object)new Dictionary<string, object>
				{
					{ "roomId", r.Id }, { "roomTitle", r.Title }, { "minUserLevel", r.Level }, { "tableCount", r.Tables.Count },
					{ "minBettingChip", r.Min }, { "maxBettingChip", r.Max }, { "playerCount", r.Tables.Sum(t => t.Everyone.Count()) },
					{ "userGrade", r.Grade }, { "eventId", r.EventId }, { "eventImageUrl", "" }, { "eventMobileImageUrl", r.EventId == "" ? "" : "giftbox_" + r.EventId }, { "isLock", u.Level < r.Level },
				}, out pages);
			return R(q, "WAS0000", "OK", "pageNumber", Math.Max(1, q.Int("pageNumber")), "totalPage", pages, "roomList", rooms);
		}

		static Dictionary<string, object> TableList(Req q)
		{
			User u = q.User;
			Room room = State.Rooms.FirstOrDefault(r => r.Id == q.Str("roomId"));
			int pages;
			var tables = Page(Sort(room == null ? new List<Table>() : room.Tables, q.Str("gameSortType"), t => t.Room.Min, t => t.Room.Grade, t => t.Seated.Count()),
				q.Int("pageNumber"), q.Int("rowCount"), t => (object)new Dictionary<string, object>
				{
					{ "tableId", t.Id }, { "minBettingChip", t.Room.Min }, { "maxBettingChip", t.Room.Max }, { "userGrade", t.Room.Grade },
					{ "isLock", Locked(u, t) }, { "lockType", Locked(u, t) ? 1 : 0 }, { "scores", string.Join(",", t.Scores) }, { "minUserLevel", t.Room.Level },
					{ "userList", string.Join(".<,", t.Seated.Select(s => s.Id + ".`," + s.Image + ".`," + s.Name)) },
				}, out pages);
			return R(q, room == null ? "WAS0003" : "WAS0002", room == null ? "No such room" : "OK", "pageNumber", Math.Max(1, q.Int("pageNumber")),
				"totalPage", pages, "tableList", tables);
		}

		static Dictionary<string, object> TableDetail(Req q)
		{
			Table t = State.FindTable(q.Str("tableId"));
			var detail = t == null ? null : new Dictionary<string, object>
			{
				{ "roomId", t.Room.Id }, { "minUserLevel", t.Room.Level }, { "tableId", t.Id }, { "userGrade", t.Room.Grade }, { "minBettingChip", t.Room.Min },
				{ "maxBettingChip", t.Room.Max }, { "scorePattern", string.Join(",", t.Scores) }, { "roundCount", t.Round },
			};
			var users = t == null ? new List<object>() : t.Seated.Select(s => (object)new Dictionary<string, object>
			{
				{ "chairNumber", s.Chair }, { "userId", s.Id }, { "userName", s.Name }, { "userImage", s.Image }, { "userChip", s.Chips }, { "userLevel", s.Level },
			}).ToList();
			return R(q, t == null ? "WAS1001" : "WAS1000", t == null ? "No such table" : "OK", "tableUser", t == null ? 0 : t.Everyone.Count(),
				"gameUser", t == null ? 0 : t.Seated.Count(), "tableDetail", detail, "users", users,
				"scoreDetail", GameSocket.ScoreDetail(t == null ? new List<string>() : t.Scores));
		}

		static Dictionary<string, object> TableUnlock(Req q)
		{
			Table t = State.FindTable(q.Str("tableId"));
			bool locked = t != null && Locked(q.User, t);
			return R(q, locked ? "WAS2000" : "WAS2001", locked ? "OK" : "This table is not locked", "tableId", q.Str("tableId"), "feeType", "1",
				"fee", GameSocket.UnlockFee.ToString(), "itemCount", 0, "count", 0, "eventImageUrl", "", "eventMobileImageUrl", "",
				"buyItemType", 1, "buyItemPrice", GameSocket.UnlockFee);
		}

		static Dictionary<string, object> QuickStart(Req q)
		{
			User u = q.User;
			long min = q.Long("minBettingChip");
			Table t = State.Tables.Where(x => x.Room.Level <= u.Level && !Locked(u, x) && x.Room.Min <= u.Chips && (min <= 0 || x.Room.Min == min)
				&& x.Seated.Count() < 5).OrderByDescending(x => x.Seated.Count()).ThenByDescending(x => x.Room.Min).FirstOrDefault();
			return R(q, t == null ? "GLS0001" : "GLS0000", t == null ? "No table to join now" : "OK", "tableId", t == null ? "" : t.Id);
		}

		static Dictionary<string, object> SmartSheet(Req q)
		{
			User u = q.User;
			List<Room> rooms = State.Rooms.Where(r => r.Level <= u.Level && r.Min <= u.Chips).ToList();
			return R(q, rooms.Count == 0 ? "GMS0001" : "GMS0000", rooms.Count == 0 ? "No room to join now" : "OK",
				"minBettingChips", rooms.Select(r => (object)r.Min).ToList(), "maxBettingChips", rooms.Select(r => (object)r.Max).ToList());
		}

		static Dictionary<string, object> Ranking(Req q)
		{
			User me = q.User;
			int pages;
			List<User> sorted = State.Users.Values.OrderByDescending(u => u.Chips).ToList();
			var list = Page(sorted, q.Int("pageNumber"), q.Int("pagePerUser"), u => (object)new Dictionary<string, object>
			{
				{ "userId", u.Id }, { "userName", u.Name }, { "userImage", u.Image }, { "userRanking", sorted.IndexOf(u) + 1 }, { "userChip", u.Chips },
				{ "friend", me.Buddies.Contains(u.Id) }, { "userLevel", u.Level }, { "getUserChip", u.NetWin },
			}, out pages);
			return R(q, "WUS0000", "OK", "pageNumber", Math.Max(1, q.Int("pageNumber")), "pagePerUser", q.Int("pagePerUser"), "periodType", q.Int("periodType"),
				"pageCount", pages, "rankingList", list);
		}

		static Dictionary<string, object> ScoreInfo(Req q)
		{
			Table t = q.User.Table;
			int round = 0;
			var list = t == null ? new List<object>() : t.Scores.Select(s => GameSocket.Parse(s)).Select(s => (object)new Dictionary<string, object>
			{
				{ "round", ++round }, { "winner", s[0] }, { "playerPair", s[1] == 1 }, { "bankerPair", s[2] == 1 },
			}).ToList();
			return R(q, list.Count == 0 ? "ESS0001" : "ESS0000", list.Count == 0 ? "No score yet" : "OK", "scoreList", list);
		}

		// ---- notices ----

		public static Dictionary<string, object> Notice(string type, string description, object message, object requestCode)
		{
			return new Dictionary<string, object>
			{
				{ "serverStatus", "NIS0000" }, { "requestCode", requestCode }, { "statusDesc", type }, { "responseDate", Json.Now() },
				{ "message", message }, { "noticeType", type }, { "description", description }, { "colorType", "FFFFFF" },
				{ "displayTime", 5 }, { "clientPlatform", "ALL" }, { "isAll", false }, { "userId", 0L },
			};
		}

		static Dictionary<string, object> NoticeInfo(Req q)
		{
			return R(q, "NIS0000", "OK", "description", State.Notice);
		}

		// asks for a notice of the given type: TABLE_EVENT gives a table bonus box, LEVELUP the experience to the next level,
		// any other type (ADMIN, JACKPOT) sends its text; the notice comes over the game socket
		static Dictionary<string, object> TestNotice(Req q)
		{
			User u = q.User;
			string type = q.Str("noticeType") == "" ? "ADMIN" : q.Str("noticeType");
			if (type == "TABLE_EVENT")
			{
				TableBox(u);
			}
			else if (type == "LEVELUP")
			{
				GainExp(u, u.NeedExp - u.Exp);
			}
			else if (u.Conn != null)
			{
				u.Conn.Post(Notice(type, State.Notice, State.Notice, ""));
			}
			return R(q, "NIS0000", "OK", "description", State.Notice, "noticeType", type, "colorType", "FFFFFF", "displayTime", 5,
				"clientPlatform", "ALL", "isAll", false);
		}

		public static void GainExp(User u, long exp)
		{
			u.Exp += exp;
			while (u.Exp >= u.NeedExp)
			{
				u.Exp -= u.NeedExp;
				u.Level++;
				long[] gift = { u.Level * 1000L, u.Level, u.Level };
				u.LevelGift = u.LevelGift == null ? gift : new[] { u.LevelGift[0] + gift[0], u.LevelGift[1] + gift[1], u.LevelGift[2] + gift[2] };
				if (u.Conn != null)
				{
					u.Conn.Post(Notice("LEVELUP", "Level up!", new Dictionary<string, object>
					{
						{ "gameLevel", u.Level }, { "giftChip", gift[0] }, { "giftGold", gift[1] }, { "gameExperience", u.Exp },
						{ "totalLevelPoint", u.NeedExp }, { "giftVipPoint", gift[2] },
					}, ""));
				}
			}
		}

		// a table bonus box: a message in the events tab, told over the socket; opening it costs its price and gives chips
		public static void TableBox(User u)
		{
			Msg box = State.AddMessage(u, new Msg { Box = 300, Text = "Table bonus box", GiftType = 1, GiftValue = (State.Rng.Next(2, 11) * 1000).ToString(), Price = 1000 });
			if (u.Conn != null)
			{
				u.Conn.Post(Notice("TABLE_EVENT", "Table bonus box", new Dictionary<string, object>
				{
					{ "boxIcon", "tablebox_01" }, { "boxName", "Table bonus box" }, { "boxDescription", "Open it to win chips" },
					{ "boxTime", Json.Date(box.Date) }, { "boxPrice", box.Price }, { "boxItemCount", 1 },
				}, box.Id));
			}
		}

		// ---- buddies, messages, invitations ----

		static bool SentToday(User from, long to)
		{
			DateTime when;
			return from.ChipSent.TryGetValue(to, out when) && when.Date == DateTime.Today;
		}

		static Dictionary<string, object> BuddyList(Req q)
		{
			User me = q.User;
			int pages;
			List<User> buddies = me.Buddies.Select(State.Find).Where(b => b != null).ToList();
			var list = Page(buddies, q.Int("pageNumber"), q.Int("pagePerUser"), b => (object)new Dictionary<string, object>
			{
				{ "userId", b.Id }, { "userName", b.Name }, { "userImage", b.Image }, { "userChip", b.Chips }, { "userLevel", b.Level },
				{ "userGrade", b.Grade }, { "isOnline", State.Online(b) ? 2 : 1 }, { "isSendChip", SentToday(me, b.Id) ? 1 : 0 },
				{ "socialId", b.SocialId }, { "isFriend", me.Invited.Contains(b.SocialId) ? 1 : 0 }, { "tableId", b.Table == null ? "" : b.Table.Id },
			}, out pages);
			return R(q, "WOS0000", "OK", "pageNumber", Math.Max(1, q.Int("pageNumber")), "pagePerUser", q.Int("pagePerUser"),
				"userCount", buddies.Count, "pageCount", pages, "buddyList", list);
		}

		// actionCode 1 asks to be buddies (a request message to the target), 2 deletes the buddy
		static Dictionary<string, object> BuddyModify(Req q)
		{
			User me = q.User;
			User target = State.Find(q.Long("targetUser"));
			int action = q.Int("actionCode");
			string status;
			if (target == null || target == me)
			{
				status = "WPS9999";
			}
			else if (action == 2)
			{
				me.Buddies.Remove(target.Id);
				target.Buddies.Remove(me.Id);
				status = "WPS0001";
			}
			else
			{
				if (!me.Buddies.Contains(target.Id) && !target.Messages.Any(m => m.RequestType == 1 && m.From == me.Id && !m.Accepted))
				{
					State.AddMessage(target, new Msg { From = me.Id, RequestType = 1, Text = me.Name + " wants to be your buddy." });
				}
				status = "WPS0000";
			}
			return R(q, status, status == "WPS9999" ? "No such user" : status == "WPS0001" ? "Buddy deleted" : "Buddy request sent",
				"targetUser", q.Long("targetUser"), "actionCode", action);
		}

		static Dictionary<string, object> SendChip(Req q)
		{
			User me = q.User;
			User target = State.Find(q.Long("targetUser"));
			string status = target == null || target == me ? "EYS0002" : SentToday(me, target.Id) ? "EYS0003" : me.Chips < SendChips ? "EYS0001" : "EYS0000";
			if (status == "EYS0000")
			{
				me.Chips -= SendChips;
				me.ChipSent[target.Id] = DateTime.Now;
				State.AddMessage(target, new Msg { From = me.Id, RequestType = 2, GiftType = 1, GiftValue = SendChips.ToString(), Text = me.Name + " sent you chips." });
			}
			return R(q, status, status == "EYS0002" ? "No such user" : status == "EYS0003" ? "You already sent chips today" : status == "EYS0001" ? "Not enough chips" : "Chips sent",
				"sendUser", me.Id, "targetUser", q.Long("targetUser"), "sendChip", status == "EYS0000" ? SendChips : 0, "userChip", me.Chips);
		}

		static Dictionary<string, object> MessageList(Req q)
		{
			User me = q.User;
			int type = q.Int("messageType") == 0 ? 100 : q.Int("messageType");
			int pages;
			var list = Page(me.Messages.Where(m => m.Box == type).OrderByDescending(m => m.Id), q.Int("pageNumber"), q.Int("pagePerUser"), m =>
			{
				User from = State.Find(m.From);
				return (object)new Dictionary<string, object>
				{
					{ "id", m.Id }, { "targetUser", m.From }, { "userName", from == null ? "Baccarat" : from.Name }, { "userImage", from == null ? "" : from.Image },
					{ "userLevel", from == null ? 0 : from.Level }, { "userComment", m.Text }, { "isAccept", m.Accepted ? 1 : 0 }, { "sendDate", Json.Date(m.Date) },
					{ "requestType", m.RequestType }, { "giftType", m.GiftType }, { "giftValue", m.GiftValue }, { "isRead", m.Read ? 1 : 0 },
					{ "isSendChip", SentToday(me, m.From) ? 1 : 0 },
				};
			}, out pages);
			return R(q, "WKS0000", "OK", "pageNumber", Math.Max(1, q.Int("pageNumber")), "pagePerUser", q.Int("pagePerUser"), "pageCount", pages,
				"messageType", type, "messageList", list);
		}

		static Dictionary<string, object> MessageSend(Req q)
		{
			User me = q.User;
			User target = State.Find(q.Long("targetUser"));
			if (target != null)
			{
				State.AddMessage(target, new Msg { From = me.Id, Text = q.Str("messageDesc") });
			}
			return R(q, target == null ? "SIS0001" : "SIS0000", target == null ? "No such user" : "Message sent", "targetUser", q.Long("targetUser"),
				"messageDesc", q.Str("messageDesc"), "writeDate", Json.Date(DateTime.Now));
		}

		// CMC0000 accepts (a gift, a buddy request, a table box; rewardType 2 pays the box price), CMC0001 deletes
		static Dictionary<string, object> MessageConfirm(Req q)
		{
			User me = q.User;
			Msg m = me.Messages.FirstOrDefault(x => x.Id == q.Long("id"));
			string status;
			var rewards = new List<object>();
			if (m == null)
			{
				status = "CMS0003";
			}
			else if (q.Code == "CMC0001")
			{
				me.Messages.Remove(m);
				status = "CMS0001";
			}
			else if (m.Accepted)
			{
				status = "CMS0002";
			}
			else if (m.Price > 0 && q.Int("rewardType") == 2 && me.Chips < m.Price)
			{
				status = "CMS0004";
			}
			else
			{
				if (m.Price > 0 && q.Int("rewardType") == 2)
				{
					me.Chips -= m.Price;
				}
				if (m.RequestType == 1)
				{
					User from = State.Find(m.From);
					if (from != null)
					{
						me.Buddies.Add(from.Id);
						from.Buddies.Add(me.Id);
					}
				}
				if (m.GiftType == 3)
				{
					bool check = State.CheckKinds.Any(k => (string)k[0] == m.GiftValue);
					State.Add(check ? me.Checks : me.Items, m.GiftValue, 1);
				}
				else if (m.GiftType > 0)
				{
					State.Give(me, m.GiftType, long.Parse(m.GiftValue));
				}
				m.Accepted = true;
				m.Read = true;
				status = "CMS0000";
				if (m.GiftType > 0)
				{
					rewards.Add(new Dictionary<string, object>
					{
						{ "itemType", m.GiftType }, { "itemValue", m.GiftValue }, { "itemDesc", m.GiftType == 3 ? ItemName(m.GiftValue) : m.GiftValue + (m.GiftType == 1 ? " chips" : " gold") },
						{ "userChip", me.Chips }, { "userMoney", me.Gold },
					});
				}
			}
			return R(q, status, status == "CMS0003" ? "No such message" : status == "CMS0002" ? "Already received" : status == "CMS0004" ? "Not enough chips" : "OK",
				"userChip", me.Chips, "userGold", me.Gold, "rewards", rewards);
		}

		// the people one may invite: users of the game known here who are not buddies yet and not invited yet
		static Dictionary<string, object> InviteList(Req q)
		{
			User me = q.User;
			int pages;
			List<User> people = State.Users.Values.Where(u => u != me && !me.Buddies.Contains(u.Id) && !me.Invited.Contains(u.SocialId)).ToList();
			var list = Page(people, q.Int("pageNumber"), q.Int("pagePerUser"), u => (object)new Dictionary<string, object>
			{
				{ "userName", u.Name }, { "userImage", u.Image }, { "userProviderId", u.SocialId },
			}, out pages);
			return R(q, "EJS0000", "OK", "pageNumber", Math.Max(1, q.Int("pageNumber")), "pagePerUser", q.Int("pagePerUser"), "pageCount", pages,
				"userCount", people.Count, "facebookFriends", list);
		}

		static Dictionary<string, object> InviteResult(Req q)
		{
			User me = q.User;
			string friend = q.Str("friendSocialId");
			// after a Facebook app request the client sends base64(its securedUserId + the friend's id)
			try
			{
				string plain = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(friend));
				friend = me.Sid != "" && plain.StartsWith(me.Sid) ? plain.Substring(me.Sid.Length) : friend;
			}
			catch (FormatException)
			{
			}
			string status = friend == "" ? "EKS0002" : me.Invited.Contains(friend) ? "EKS0001" : "EKS0000";
			if (status == "EKS0000")
			{
				me.Invited.Add(friend);
				me.Chips += InviteChips;
			}
			return R(q, status, status == "EKS0000" ? "Thanks for the invitation!" : status == "EKS0001" ? "Already invited" : "Nobody to invite",
				"userChip", me.Chips, "giftChip", status == "EKS0000" ? InviteChips : 0);
		}

		// ---- rewards ----

		static Dictionary<string, object> JackpotList(Req q)
		{
			User me = q.User;
			int pages;
			var wins = State.JackpotWins.Where(w => q.Code != "EOC1000" || me.Buddies.Contains((long)w["userId"]) || (long)w["userId"] == me.Id).ToList();
			var list = Page(wins, q.Int("pageNumber"), q.Int("pagePerUser"), w => (object)w, out pages);
			return R(q, wins.Count == 0 ? "EOS0001" : "EOS0000", wins.Count == 0 ? "No jackpot yet" : "OK", "pageNumber", Math.Max(1, q.Int("pageNumber")),
				"totalPage", pages, "jackpotChip", State.JackpotPool, "jackpotCards", wins.Count == 0 ? "" : wins[0]["jackpotCards"],
				"jackpotDesc", "A player pair and a banker pair in one hand win the jackpot.", "jackpotUsers", list);
		}

		static Dictionary<string, object> LevelReward(Req q)
		{
			User u = q.User;
			long[] gift = u.LevelGift ?? new long[3];
			if (u.LevelGift != null)
			{
				u.Chips += gift[0];
				u.Gold += gift[1];
				u.Vip += gift[2];
				u.LevelGift = null;
			}
			return R(q, gift[0] > 0 ? "EHS0000" : "EHS0001", gift[0] > 0 ? "OK" : "No level-up reward to collect", "giftChip", gift[0], "giftGold", gift[1],
				"giftVipPoint", gift[2], "userChip", u.Chips, "userGold", u.Gold, "userVipPoint", u.Vip);
		}

		static Dictionary<string, object> Bonus(Req q)
		{
			User u = q.User;
			bool ready = DateTime.Now >= u.BonusAt;
			if (ready)
			{
				u.Chips += BonusChips;
				u.BonusAt = DateTime.Now + BonusEvery;
			}
			return R(q, ready ? "SFS0000" : "SFS0001", ready ? "OK" : "The bonus is not ready yet", "userChip", u.Chips, "remainTime", Remain(u.BonusAt),
				"bonusChip", ready ? BonusChips : 0);
		}

		static int Lucky(User u)
		{
			if (u.LuckyDay != DateTime.Today)
			{
				u.LuckyDay = DateTime.Today;
				u.LuckyCount = 1;
			}
			return u.LuckyCount;
		}

		// the answer's message is the key that the receive call sends back as uniqueId; again=1 buys one more box for gold
		static Dictionary<string, object> LuckyInfo(Req q)
		{
			User u = q.User;
			string status = "EMS0000";
			if (Lucky(u) == 0 && q.Int("again") == 1)
			{
				if (u.Gold < LuckyFee)
				{
					status = "EMS0003";
				}
				else
				{
					u.Gold -= LuckyFee;
					u.LuckyCount++;
				}
			}
			else if (u.LuckyCount == 0)
			{
				status = "EMS0001";
			}
			u.LuckyKey = State.NewKey();
			var d = R(q, status, "", "userChip", u.Chips, "userMoney", u.Gold, "rewardCount", u.LuckyCount, "tryAgainFeeType", 2, "tryAgainFee", LuckyFee);
			d["message"] = status == "EMS0000" ? u.LuckyKey : status == "EMS0003" ? "Not enough gold" : "No lucky box left today";
			return d;
		}

		static Dictionary<string, object> LuckyReceive(Req q)
		{
			User u = q.User;
			string status = Lucky(u) == 0 ? "ENS0001" : q.Str("uniqueId") != u.LuckyKey ? "ENS0002" : "ENS0000";
			var items = new List<object>();
			int won = 0, type = 0;
			long value = 0;
			if (status == "ENS0000")
			{
				won = State.Rng.Next(1, 4);
				for (int i = 1; i <= 3; i++)
				{
					int t = State.Rng.Next(2) + 1;
					long v = t == 1 ? State.Rng.Next(1, 11) * 1000 : State.Rng.Next(1, 6);
					items.Add(new Dictionary<string, object> { { "itemId", i }, { "itemType", t }, { "itemCode", "" }, { "itemName", v + (t == 1 ? " chips" : " gold") }, { "itemValue", v } });
					if (i == won)
					{
						type = t;
						value = v;
					}
				}
				State.Give(u, type, value);
				u.LuckyCount--;
				u.LuckyKey = State.NewKey();
			}
			return R(q, status, status == "ENS0001" ? "No lucky box left today" : status == "ENS0002" ? "This lucky box has expired" : "OK",
				"title", "Lucky box", "desc", "Pick a box!", "itemNumber", won, "giftType", type, "giftValue", value, "userChip", u.Chips, "userMoney", u.Gold,
				"tryAgainFeeType", 2, "tryAgainFee", LuckyFee, "rewardCount", u.LuckyCount, "reDesc", "", "nextItemNumber", 0, "uniqueId", u.LuckyKey, "items", items);
		}

		static Dictionary<string, object> GiftBox(Req q)
		{
			Room room = State.Rooms.FirstOrDefault(r => r.EventId != "" && r.EventId == q.Str("eventId"));
			var boxes = room == null ? new List<object>() : Enumerable.Range(1, 3).Select(i => (object)new Dictionary<string, object>
			{
				{ "itemCode", "" }, { "itemId", i }, { "itemType", 1 }, { "itemName", i * 5000 + " chips" }, { "itemValue", i * 5000L },
			}).ToList();
			return R(q, room == null ? "EFS0001" : "EFS0000", room == null ? "No gift box in this room" : "OK", "boxDetails", boxes);
		}

		static bool Done(User u, Achievement a)
		{
			return a.Value(u) >= a.Goal;
		}

		static Dictionary<string, object> AchieveList(Req q)
		{
			User u = q.User;
			var list = State.Achievements.Select(a => (object)new Dictionary<string, object>
			{
				{ "missionNo", a.No }, { "missionName", a.Name }, { "missionDesc", a.Desc }, { "completeCount", a.Goal },
				{ "resultCount", Math.Min(a.Value(u), a.Goal) }, { "giftType", a.GiftType }, { "giftValue", a.Gift.ToString() },
				{ "isSuccess", Done(u, a) ? 1 : 0 }, { "isReward", u.Rewarded.Contains(a.No) ? 1 : 0 }, { "missionIcon", "mission_" + a.No },
			}).ToList();
			return R(q, "WGS0000", "OK", "achievementLists", list);
		}

		static Dictionary<string, object> AchieveReceive(Req q)
		{
			User u = q.User;
			Achievement a = State.Achievements.FirstOrDefault(x => x.No == q.Str("missionNo"));
			string status = a == null || !Done(u, a) ? "WHS0001" : u.Rewarded.Contains(a.No) ? "WHS0002" : "WHS0000";
			if (status == "WHS0000")
			{
				u.Rewarded.Add(a.No);
				State.Give(u, a.GiftType, a.Gift);
			}
			return R(q, status, status == "WHS0001" ? "Not completed yet" : status == "WHS0002" ? "Already received" : "OK",
				"giftType", a == null ? 0 : a.GiftType, "giftValue", a == null ? "0" : a.Gift.ToString(), "userChip", u.Chips, "userMoney", u.Gold);
		}

		static Dictionary<string, object> Coupon(Req q)
		{
			User u = q.User;
			string code = q.Str("couponCode").Trim().ToUpperInvariant();
			long chips;
			string status = !State.Coupons.TryGetValue(code, out chips) ? "ICS0001" : u.Coupons.Contains(code) ? "ICS0002" : "ICS0000";
			if (status == "ICS0000")
			{
				u.Coupons.Add(code);
				u.Chips += chips;
			}
			return R(q, status, status == "ICS0001" ? "Wrong coupon code" : status == "ICS0002" ? "This coupon is already used" : "You got " + chips + " chips", "userChip", u.Chips);
		}

		// ---- checks ----

		static object[] CheckKind(string code)
		{
			return State.CheckKinds.FirstOrDefault(k => (string)k[0] == code || (string)k[1] == code);
		}

		static object[] Item(string code)
		{
			return State.GameItems.FirstOrDefault(i => (string)i[0] == code);
		}

		static string ItemName(string code)
		{
			object[] item = Item(code);
			object[] check = CheckKind(code);
			return item != null ? (string)item[1] : check != null && (string)check[0] == code ? "Check " + check[2] : code;
		}

		static Dictionary<string, object> CheckList(Req q)
		{
			User u = q.User;
			var list = State.CheckKinds.Select(k => (object)new Dictionary<string, object>
			{
				{ "itemCode", k[0] }, { "checkCount", State.Count(u.Checks, (string)k[0]) }, { "itemValue", k[2] },
				{ "checkPaperCount", State.Count(u.Items, (string)k[1]) }, { "exchangeFee", State.ExchangeFee }, { "needPaper", 1 },
				{ "buyItemType", Item((string)k[1])[2] }, { "buyItemPrice", Item((string)k[1])[3] }, { "buyItemCount", 1 },
			}).ToList();
			return R(q, "ERS0000", "OK", "checkLists", list);
		}

		static Dictionary<string, object> CheckMake(Req q)
		{
			User u = q.User;
			object[] k = CheckKind(q.Str("itemCode"));
			string status = k == null ? "ERS1002" : State.Count(u.Items, (string)k[1]) < 1 ? "ERS1003" : u.Chips < (long)k[2] ? "ERS1001" : "ERS1000";
			if (status == "ERS1000")
			{
				u.Chips -= (long)k[2];
				State.Add(u.Items, (string)k[1], -1);
				State.Add(u.Checks, (string)k[0], 1);
			}
			return R(q, status, status == "ERS1002" ? "No such check" : status == "ERS1003" ? "You need a check paper" : status == "ERS1001" ? "Not enough chips" : "The check is made",
				"userChip", u.Chips, "itemCode", k == null ? q.Str("itemCode") : k[0], "checkCount", k == null ? 0 : State.Count(u.Checks, (string)k[0]),
				"checkPaperCount", k == null ? 0 : State.Count(u.Items, (string)k[1]));
		}

		static Dictionary<string, object> CheckSend(Req q)
		{
			User u = q.User;
			object[] k = CheckKind(q.Str("itemCode"));
			User target = State.Find(q.Long("targetUser"));
			string status = target == null || !u.Buddies.Contains(target.Id) ? "ERS2002" : k == null || State.Count(u.Checks, (string)k[0]) < 1 ? "ERS2001" : "ERS2000";
			if (status == "ERS2000")
			{
				State.Add(u.Checks, (string)k[0], -1);
				State.AddMessage(target, new Msg { From = u.Id, GiftType = 3, GiftValue = (string)k[0], Text = u.Name + " sent you a check." });
			}
			return R(q, status, status == "ERS2002" ? "You can send checks to buddies only" : status == "ERS2001" ? "You have no such check" : "The check is sent",
				"sendUser", u.Id, "targetUser", q.Long("targetUser"), "itemCode", q.Str("itemCode"), "checkCount", k == null ? 0 : State.Count(u.Checks, (string)k[0]));
		}

		static Dictionary<string, object> CheckExchange(Req q)
		{
			User u = q.User;
			object[] k = CheckKind(q.Str("itemCode"));
			string status = k == null || State.Count(u.Checks, (string)k[0]) < 1 ? "ERS3001" : "ERS3000";
			if (status == "ERS3000")
			{
				State.Add(u.Checks, (string)k[0], -1);
				u.Chips += (long)k[2] * (100 - State.ExchangeFee) / 100;
			}
			return R(q, status, status == "ERS3001" ? "You have no such check" : "The check is exchanged", "userChip", u.Chips,
				"checkCount", k == null ? 0 : State.Count(u.Checks, (string)k[0]));
		}

		// ---- game items ----

		static long Purse(User u, int type)
		{
			return type == 1 ? u.Chips : u.Gold;
		}

		static Dictionary<string, object> ItemList(Req q)
		{
			User u = q.User;
			var list = State.GameItems.Select(i =>
			{
				DateTime until;
				long left = u.ItemsInUse.TryGetValue((string)i[0], out until) ? Remain(until) : 0;
				return (object)new Dictionary<string, object>
				{
					{ "itemCode", i[0] }, { "itemName", i[1] }, { "itemDesc", i[1] }, { "itemCondition", left }, { "buyItemType", i[2] },
					{ "buyItemPrice", i[3] }, { "buyItemCount", i[4] }, { "isUsingItem", left > 0 ? 1 : 0 }, { "count", State.Count(u.Items, (string)i[0]) },
					{ "remainTime", left }, { "itemImage", "item_" + i[0] }, { "itemIconImage", "icon_" + i[0] },
				};
			}).ToList();
			return R(q, "EZS0000", "OK", "itemLists", list);
		}

		static Dictionary<string, object> ItemBuy(Req q)
		{
			User u = q.User;
			object[] i = Item(q.Str("itemCode"));
			string status = i == null ? "EZS1001" : Purse(u, (int)i[2]) < (int)i[3] ? "EZS1002" : "EZS1000";
			if (status == "EZS1000")
			{
				State.Give(u, (int)i[2], -(int)i[3]);
				State.Add(u.Items, (string)i[0], (int)i[4]);
			}
			return R(q, status, status == "EZS1001" ? "No such item" : status == "EZS1002" ? "Not enough chips or gold" : "OK", "itemCode", q.Str("itemCode"),
				"itemType", i == null ? 0 : i[2], "itemPrice", i == null ? 0 : i[3], "userChip", u.Chips, "userMoney", u.Gold, "itemCount", State.Count(u.Items, q.Str("itemCode")));
		}

		static Dictionary<string, object> ItemUse(Req q)
		{
			User u = q.User;
			string code = q.Str("itemCode");
			DateTime until;
			bool inUse = u.ItemsInUse.TryGetValue(code, out until) && until > DateTime.Now;
			string status = State.Count(u.Items, code) < 1 ? "EZS2001" : inUse ? "EZS2002" : "EZS2000";
			if (status == "EZS2000")
			{
				State.Add(u.Items, code, -1);
				u.ItemsInUse[code] = until = DateTime.Now.AddHours(1);
				if (code == "GND30")
				{
					u.Insurance = code;
				}
			}
			return R(q, status, status == "EZS2001" ? "You have no such item" : status == "EZS2002" ? "This item is already in use" : "OK", "itemCode", code,
				"itemCondition", status == "EZS2001" ? 0 : Remain(until));
		}

		// ---- chip and gold shop ----

		static Dictionary<string, object> PackList(Req q)
		{
			User u = q.User;
			u.PurchaseKey = State.NewKey();
			var list = State.Packs.Where(p => (int)p[2] == (q.Int("itemType") == 0 ? 1 : q.Int("itemType"))).Select(p => (object)new Dictionary<string, object>
			{
				{ "itemCode", p[0] }, { "itemName", p[1] }, { "itemImage", "pack_" + p[0] }, { "purchaseCount", p[3] }, { "itemPrice", p[4] },
				{ "discountRate", 0 }, { "discountItemPrice", p[4] }, { "bonusRate", 0 }, { "totalPurchaseCount", p[3] }, { "addEffect", 0 },
				{ "addChip", 0 }, { "addGold", 0 }, { "addExperience", 0 }, { "addItemName", "" }, { "addItemCount", "" }, { "addVIPPoint", 0 }, { "addItemDesc", "" },
			}).ToList();
			return R(q, "WBS0000", "OK", "itemFlag", q.Int("itemFlag"), "purchaseKey", u.PurchaseKey, "items", list);
		}

		// a purchase needs a receipt (store signature, MOL pin or iOS receipt) that the store verifies; the stand-in reaches
		// no store, so no receipt is verified and nothing is credited
		static Dictionary<string, object> PackBuy(Req q)
		{
			User u = q.User;
			return R(q, "WCS0002", "The purchase could not be verified", "userChip", u.Chips, "userGold", u.Gold, "itemCode", q.Str("itemCode"),
				"userExperience", u.Exp, "userTotalExperience", u.NeedExp, "userVipPoint", u.Vip, "purchaseKey", u.PurchaseKey);
		}

		// ---- emoticons ----

		static Dictionary<string, object> EmoticonList(Req q)
		{
			User u = q.User;
			var icons = State.EmoticonSets.SelectMany(s => Enumerable.Range(1, 4).Select(i => (object)new Dictionary<string, object>
			{
				{ "emoticonSetId", s[0] }, { "emoticonId", s[0] + "_0" + i }, { "emoticonName", s[1] + " " + i }, { "emoticonImage", "emo_" + s[0] + "_0" + i },
				{ "lockType", u.Sets.Contains((string)s[0]) ? 0 : 2 },
			})).ToList();
			var sets = State.EmoticonSets.Select(s => (object)new Dictionary<string, object>
			{
				{ "emoticonSetId", s[0] }, { "emoticonSetName", s[1] }, { "emoticonSetIcon", "emoset_" + s[0] }, { "useTime", s[4] }, { "buyType", s[2] },
				{ "buyCost", s[3] }, { "iconCount", 4 }, { "lockType", u.Sets.Contains((string)s[0]) ? 0 : 2 },
			}).ToList();
			return R(q, "GES0000", "OK", "emoticons", icons, "emoticonSets", sets);
		}

		static Dictionary<string, object> EmoticonBuy(Req q)
		{
			User u = q.User;
			object[] s = State.EmoticonSets.FirstOrDefault(x => (string)x[0] == q.Str("emoticonSetId"));
			string status = s == null || u.Sets.Contains((string)s[0]) ? "GES2001" : Purse(u, (int)s[2]) < (long)s[3] ? ((int)s[2] == 1 ? "GES2002" : "GES2003") : "GES2000";
			if (status == "GES2000")
			{
				State.Give(u, (int)s[2], -(long)s[3]);
				u.Sets.Add((string)s[0]);
			}
			return R(q, status, status == "GES2001" ? "This set can not be bought" : status == "GES2000" ? "OK" : "Not enough chips or gold",
				"emoticonSetId", q.Str("emoticonSetId"), "useTime", s == null ? 0 : s[4], "userChip", u.Chips, "userGold", u.Gold);
		}

		// to oneself it is free, to another player at the table it costs chips; the table sees it over the socket (GES1000)
		static Dictionary<string, object> EmoticonSend(Req q)
		{
			User u = q.User;
			Table t = u.Table;
			string id = q.Str("emoticonId");
			object[] set = State.EmoticonSets.FirstOrDefault(s => id.StartsWith((string)s[0] + "_"));
			User target = State.Find(q.Long("targetUser"));
			long cost = target != null && target != u ? EmoticonFee : 0;
			string status = t == null ? "GES1003" : set == null || !u.Sets.Contains((string)set[0]) ? "GES1002" : target == null || target.Table != t ? "GES1004"
				: u.Chips < cost ? "GES1001" : "GES1000";
			Dictionary<string, object> detail = null;
			if (status == "GES1000")
			{
				u.Chips -= cost;
				detail = new Dictionary<string, object>
				{
					{ "sendUserId", u.Id }, { "targetUserId", target.Id }, { "emoticonId", id }, { "emoticonImage", "emo_" + id }, { "emoticonName", id },
					{ "userChip", u.Chips }, { "userMoney", u.Gold }, { "userExperience", u.Exp }, { "targetUserChip", target.Chips },
					{ "targetUserMoney", target.Gold }, { "targetUserExperience", target.Exp }, { "usePointType", 1 }, { "usePoint", cost },
					{ "getPointType", 0 }, { "getPoint", 0L }, { "givePointType", 0 }, { "givePoint", 0L },
				};
				var told = R(q, "GES1000", "OK", "sendEmoticonDetail", detail);
				told["requestCode"] = "";
				told["securedUserId"] = "";
				GameSocket.ToTable(t, told);
			}
			return R(q, status, status == "GES1003" ? "You are not at a table" : status == "GES1002" ? "You do not have this emoticon" : status == "GES1004" ? "The player is not at your table"
				: status == "GES1001" ? "Not enough chips" : "OK", "sendEmoticonDetail", detail);
		}

		// ---- bank ----

		static long[] BankLevel(User u)
		{
			return State.BankLevels[u.BankLevel - 1];
		}

		static Dictionary<string, object> BankGet(Req q)
		{
			User u = q.User;
			long v = q.Long("getValue");
			string status = q.Str("checkCode") != u.BankCode ? "BCS0002" : v <= 0 || v > u.Bank ? "BCS0001" : "BCS0000";
			if (status == "BCS0000")
			{
				u.Bank -= v;
				u.Chips += (v * (100 - BankLevel(u)[1]) + 99) / 100;
			}
			u.BankCode = State.NewKey();
			return R(q, status, status == "BCS0002" ? "Please open the bank again" : status == "BCS0001" ? "Not enough chips in the bank" : "OK",
				"userBoxNum", (long)u.BankLevel, "getValue", v, "bankValue", u.Bank, "userChip", u.Chips, "userGold", u.Gold, "userPoint", u.Vip, "chkCode", u.BankCode);
		}

		static Dictionary<string, object> BankPut(Req q)
		{
			User u = q.User;
			long v = q.Long("putValue");
			string status = q.Str("checkCode") != u.BankCode ? "BBS0002" : v < State.BankMin || v > u.Chips || u.Bank + v > BankLevel(u)[0] ? "BBS0001" : "BBS0000";
			if (status == "BBS0000")
			{
				u.Bank += v;
				u.Chips -= v;
			}
			u.BankCode = State.NewKey();
			return R(q, status, status == "BBS0002" ? "Please open the bank again" : status == "BBS0001" ? "This amount can not be deposited" : "OK",
				"userBoxNum", (long)u.BankLevel, "putValue", v, "bankValue", u.Bank, "userChip", u.Chips, "userGold", u.Gold, "userPoint", u.Vip, "chkCode", u.BankCode);
		}

		// BAC0000 tells the bank; BAC1000 upgrades it for gold
		static Dictionary<string, object> BankInfo(Req q)
		{
			User u = q.User;
			string status = "BAS0000";
			if (q.Code == "BAC1000")
			{
				status = u.BankLevel >= State.BankLevels.Length ? "BAS0001" : u.Gold < BankLevel(u)[2] ? "BAS0002" : "BAS0000";
				if (status == "BAS0000")
				{
					u.Gold -= BankLevel(u)[2];
					u.BankLevel++;
				}
			}
			u.BankCode = State.NewKey();
			long[] now = BankLevel(u), next = u.BankLevel < State.BankLevels.Length ? State.BankLevels[u.BankLevel] : null;
			return R(q, status, status == "BAS0001" ? "Your bank is at the top level" : status == "BAS0002" ? "Not enough gold to upgrade the bank" : "OK",
				"userBoxNum", (long)u.BankLevel, "boxType", u.BankLevel, "minValue", State.BankMin, "limitValue", now[0], "charge", now[1], "bankValue", u.Bank,
				"bizUserId", u.Id, "checkCode", u.BankCode, "upgradeMoney", next == null ? 0 : now[2], "upgradeLimitValue", next == null ? 0 : next[0],
				"upgradeCharge", next == null ? 0 : next[1], "userMoney", u.Gold);
		}

		// ---- item store, mini slot, attendance ----

		static Dictionary<string, object> StoreList(Req q)
		{
			var list = State.GameItems.Select(i => (object)new Dictionary<string, object>
			{
				{ "itemCode", i[0] }, { "itemName", i[1] }, { "itemImage", "item_" + i[0] }, { "buyItemType", i[2] }, { "buyItemPrice", i[3] }, { "buyItemCount", i[4] },
			}).ToList();
			return R(q, "IAS0000", "OK", "tabIndex", q.Int("tabIndex"), "storeItems", list);
		}

		static Dictionary<string, object> StoreBuy(Req q)
		{
			Dictionary<string, object> d = ItemBuy(q);
			string status = (string)d["serverStatus"];
			d["serverStatus"] = status == "EZS1000" ? "IBS0000" : status == "EZS1001" ? "IBS0001" : "IBS0002";
			d["userGold"] = q.User.Gold;
			return d;
		}

		// three reels of five symbols: three alike pay ten times the bet, two alike twice
		static Dictionary<string, object> MiniSlot(Req q)
		{
			User u = q.User;
			long bet = q.Long("betChip");
			int[] reels = { State.Rng.Next(5), State.Rng.Next(5), State.Rng.Next(5) };
			int alike = reels.GroupBy(r => r).Max(g => g.Count());
			long win = bet <= 0 || bet > u.Chips ? 0 : alike == 3 ? bet * 10 : alike == 2 ? bet * 2 : 0;
			string status = bet <= 0 ? "MSS0002" : bet > u.Chips ? "MSS0001" : "MSS0000";
			if (status == "MSS0000")
			{
				u.Chips += win - bet;
			}
			return R(q, status, status == "MSS0002" ? "Place a bet first" : status == "MSS0001" ? "Not enough chips" : win > 0 ? "You won " + win + " chips!" : "No luck this time",
				"betChip", bet, "winChip", win, "slotResult", string.Join(",", reels), "userChip", u.Chips, "userGold", u.Gold);
		}

		// counts the days in a row that the user came; each day of the week has its reward
		static Dictionary<string, object> Attendance(Req q)
		{
			User u = q.User;
			if (u.AttendLast.Date != DateTime.Today)
			{
				u.AttendDays = u.AttendLast.Date == DateTime.Today.AddDays(-1) && u.AttendDays < State.AttendGifts.Length ? u.AttendDays + 1 : 1;
				if (u.AttendDays == 1)
				{
					u.AttendRewarded.Clear();
				}
				u.AttendLast = DateTime.Now;
			}
			return R(q, "ATS0000", "Day " + u.AttendDays + " in a row", "attendanceCount", u.AttendDays,
				"rewards", State.AttendGifts.Select((g, i) => (object)new Dictionary<string, object> { { "day", i + 1 }, { "giftChip", g }, { "isReward", u.AttendRewarded.Contains(i + 1) ? 1 : 0 } }).ToList());
		}

		static Dictionary<string, object> AttendanceReward(Req q)
		{
			User u = q.User;
			int day = q.Int("attendanceCount");
			string status = day < 1 || day > u.AttendDays || u.AttendLast.Date != DateTime.Today ? "ATS1001" : u.AttendRewarded.Contains(day) ? "ATS1002" : "ATS1000";
			if (status == "ATS1000")
			{
				u.AttendRewarded.Add(day);
				u.Chips += State.AttendGifts[day - 1];
			}
			return R(q, status, status == "ATS1001" ? "Not attended yet" : status == "ATS1002" ? "Already received" : "You got " + State.AttendGifts[day - 1] + " chips",
				"attendanceCount", day, "userChip", u.Chips);
		}

		// ---- score notes ----

		static Dictionary<string, object> ScoreAdd(Req q)
		{
			User u = q.User;
			Table t = State.FindTable(q.Str("tableId")) ?? u.Table;
			Note note = t == null ? null : q.Code == "SCC0002" ? t.Previous : t.Scores.Count == 0 ? null : new Note
			{
				SetId = t.SetId, TableId = t.Id, RoomId = t.Room.Id, Pattern = string.Join(",", t.Scores), Date = t.SetDate, Level = t.Room.Level, Min = t.Room.Min, Max = t.Room.Max,
			};
			string status = note == null ? "SCS0002" : u.Notes.Any(n => n.SetId == note.SetId) ? "SCS0001" : u.Notes.Count >= u.NoteSize ? "SCS0004"
				: u.Gold < NoteCost ? "SCS0003" : "SCS0000";
			if (status == "SCS0000")
			{
				u.Gold -= NoteCost;
				u.Notes.Add(note);
			}
			return R(q, status, status == "SCS0002" ? "No score to save" : status == "SCS0001" ? "This score is already saved" : status == "SCS0004" ? "Your note is full"
				: status == "SCS0003" ? "Not enough gold" : "The score is saved", "userGold", u.Gold);
		}

		static Dictionary<string, object> ScoreDelete(Req q)
		{
			User u = q.User;
			int removed = u.Notes.RemoveAll(n => n.SetId == q.Long("gameSetId"));
			return R(q, removed > 0 ? "SMS0000" : "SDS0001", removed > 0 ? "OK" : "No such score", "gameSetId", q.Long("gameSetId"));
		}

		static Dictionary<string, object> ScoreList(Req q)
		{
			User u = q.User;
			var list = u.Notes.Select(n => (object)new Dictionary<string, object>
			{
				{ "tableId", n.TableId }, { "roomId", n.RoomId }, { "createDate", Json.Date(n.Date) }, { "pattern", n.Pattern }, { "gameSetId", n.SetId.ToString() },
				{ "minUserLevel", n.Level }, { "minBettingChip", n.Min }, { "maxBettingChip", n.Max },
			}).ToList();
			return R(q, "SLS0000", "OK", "historyNoteSize", u.NoteSize, "scoreList", list);
		}

		static Dictionary<string, object> OldScore(Req q)
		{
			Table t = State.FindTable(q.Str("tableId")) ?? q.User.Table;
			Note n = t == null ? null : t.Previous;
			string pattern = n == null ? "" : n.Pattern;
			return R(q, n == null ? "SLS1001" : "SLS1000", n == null ? "No earlier score at this table" : "OK", "scorePattern", pattern,
				"roomId", n == null ? "" : n.RoomId, "minUserLevel", n == null ? 0 : n.Level, "tableId", n == null ? q.Str("tableId") : n.TableId,
				"minBettingChip", n == null ? 0 : n.Min, "maxBettingChip", n == null ? 0 : n.Max, "createDate", n == null ? "" : Json.Date(n.Date),
				"gameSetId", n == null ? 0 : n.SetId, "roundCount", pattern == "" ? 0 : pattern.Split(',').Length,
				"scoreDetail", GameSocket.ScoreDetail(pattern == "" ? new string[0] : pattern.Split(',')));
		}

		static Dictionary<string, object> NotePurchase(Req q)
		{
			User u = q.User;
			string status = u.NoteSize >= 6 ? "SNS0002" : u.Gold < NotePrice ? "SNS0001" : "SNS0000";
			if (status == "SNS0000")
			{
				u.Gold -= NotePrice;
				u.NoteSize = 6;
			}
			return R(q, status, status == "SNS0002" ? "Your note has the most space already" : status == "SNS0001" ? "Not enough gold" : "Your note has more space now",
				"userGold", u.Gold);
		}
	}
}
