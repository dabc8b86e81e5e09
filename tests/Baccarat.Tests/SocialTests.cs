/*
 * Tests the lobby's social features: buddies, invitations and the mailbox. Each test signs the
 * client in and signs in extra players with Player.SignIn, who act on the server through raw
 * requests (Ask, Send) while the client is driven by clicks. Results are checked both on screen
 * and in the server's User records. Every direct change to those records is made inside lock
 * (State.Gate), and buddy links made for a test are undone with Unfriend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// Jobs 7, 8 and 9: buddies, inviting Facebook friends, the mailbox. The lobby's buttons open the friend list and the
// mailbox; a buddy is picked by the name it shows.
public class SocialTests
{
	/// <summary>
	/// Matches the friend list entry whose user ID text equals the player's numeric Id, and returns
	/// null while it is not shown, so tests can poll for its arrival or its removal.
	/// </summary>
	static BuddyEntity Buddy(Player p)
	{
		return Player.Shown<BuddyEntity>("friendList").FirstOrDefault(b => b.userInfo.userID == p.Id.ToString());
	}

	/// <summary>
	/// A substring match, so the first shown entry containing the fragment wins; it returns null
	/// when none does.
	/// </summary>
	static MessageEntity Message(string text)
	{
		return Player.Shown<MessageEntity>("messageList").FirstOrDefault(m => m.messageContents.text.Contains(text));
	}

	/// <summary>
	/// Both sides are removed under one lock, so code taking State.Gate never sees a one-sided
	/// link.
	/// </summary>
	static void Unfriend(User a, User b)
	{
		lock (State.Gate)
		{
			a.Buddies.Remove(b.Id);
			b.Buddies.Remove(a.Id);
		}
	}

	[Fact]
	public void Buddy_AcceptedFromTheMailbox_IsListedGetsChipsOnceADayAndIsDeleted()
	{
		Client.SignIn();
		Player ann = Player.SignIn("h10-ann");
		// The other player asks for the buddy link through the server, and the server puts the
		// request in my mailbox.
		Assert.Equal("WPS0000", ann.Ask("buddy/modify", "\"targetUser\":" + Player.Me.Id + ",\"actionCode\":1"));
		Player.Click("messageListButton");
		Assert.True(Client.Until(() => Message(ann.User.Name + " wants to be your buddy") != null), "the request is not in the mailbox");
		Player.Press(Message(ann.User.Name + " wants to be your buddy").acceptButton.gameObject);
		Assert.True(Client.Until(() => Host.ScreenText().Contains(ann.User.Name + " wants to be your buddy.")), "the request's sender is not shown");
		Player.Click("ButtonActYes");
		// The server record is polled, because the link is written only after the dialog's yes
		// reaches the server.
		Assert.True(Client.Until(() => Player.Me.Buddies.Contains(ann.Id)));
		Player.Click("closeButton");	// the mailbox (the dialog's yes closed it)

		Player.Click("friendListButton");
		Assert.True(Client.Until(() => Buddy(ann) != null), "the buddy is not listed");
		Assert.True(Client.Shows(ann.User.Name));
		long chips = Player.Me.Chips;
		Player.Press(Buddy(ann).sendButtonObj.gameObject);
		// The disabled send button marks the gift as done; only then is the chip count read.
		Assert.True(Client.Until(() => !Buddy(ann).sendButtonObj.isEnabled), "the send button stays");
		// A gift costs the sender 1000 chips and lands in the buddy's messages with GiftType 1.
		Assert.Equal(chips - 1000, Player.Me.Chips);
		Assert.Contains(ann.User.Messages, m => m.From == Player.Me.Id && m.GiftType == 1);
		// the buddy's profile, picked by the name shown: chips were sent today
		Player.Click(ann.User.Name);
		UserProfileControl profile = GameObjectProvider.Instance.GetObject("userProfile").GetComponent<UserProfileControl>();
		Assert.True(Client.Until(() => Client.Shows("Lv. 1      " + ann.User.Name) && profile.sendMsgBtn.activeSelf), "the buddy's profile is not shown");
		Assert.False(profile.sendChipBtn.isEnabled);
		Player.Click("closeButton");

		// The delete button is found by its child name under the buddy's entry.
		Player.Press(Buddy(ann).transform.Find("ButtonActDelete").gameObject);
		Player.Click("ButtonActYes");
		FriendListControl list = GameObjectProvider.Instance.GetObject("friendList").GetComponent<FriendListControl>();
		// Requiring loaded list data keeps a list that is not yet drawn from passing as a
		// deletion.
		Assert.True(Client.Until(() => list.friendListData != null && Buddy(ann) == null), "the deleted buddy is still listed");
		Assert.DoesNotContain(ann.Id, Player.Me.Buddies);
		Player.Click("closeButton");	// the deletion's answer
		Client.BackToLobby();
	}

	[Fact]
	public void Buddy_RequestAndMessageFromAProfile_ReachTheirMailbox()
	{
		Client.SignIn();
		Player bob = Player.SignIn("h10-bob");
		// his profile from the leaderboard, which ranks by chips: the most chips put him on its first page
		Player.Richest(bob.User);
		Player.Click("leaderboardButton");
		// Host.Click fails until the name is drawn, so polling it waits for the leaderboard to
		// load.
		Assert.True(Client.Until(() => Host.Click(bob.User.Name)), "he is not on the leaderboard");
		Assert.True(Client.Until(() => Client.Shows("Lv. 1      " + bob.User.Name)), "the profile is not shown");
		Player.Click("requestBuddyBtn");
		Player.Click("ButtonActYes");
		// The request button hides once the request is sent.
		Assert.True(Client.Until(() => !GameObjectProvider.Instance.GetObject("userProfile").GetComponent<UserProfileControl>().requestBuddyBtn.activeSelf));
		Assert.Contains(bob.User.Messages, m => m.RequestType == 1 && m.From == Player.Me.Id);
		Player.Click("closeButton");	// the request's answer

		Player.Click("sendMsgBtn");
		Assert.True(Host.Type("messageInput", "h10 says hello"));
		Player.Click("ButtonActYes");
		Assert.True(Client.Until(() => bob.User.Messages.Any(m => m.Text == "h10 says hello")), "the message did not arrive");
		Assert.True(Client.Until(() => GameObject.Find("sendMessage") == null), "the message window stays");
		Player.Click("closeButton");	// his profile
		Player.Click("closeButton");	// the leaderboard

		// bob accepts: I see him in my list
		long request = bob.User.Messages.First(m => m.RequestType == 1).Id;
		// Acting as the receiving player, this confirms the buddy request by its message id, as
		// his client would.
		Assert.Equal("CMS0000", bob.Ask("message/confirm", "\"clientStatus\":\"CMC0000\",\"id\":" + request));
		Player.Click("friendListButton");
		Assert.True(Client.Until(() => Buddy(bob) != null), "the buddy is not listed");
		Unfriend(Player.Me, bob.User);
		Client.BackToLobby();
	}

	[Fact]
	public void Buddy_AtATable_MoveJoinsTheirTable()
	{
		Client.SignIn();
		Player cid = Player.SignIn("h10-cid");
		// Both sides are linked directly, skipping the request and accept steps.
		lock (State.Gate)
		{
			Player.Me.Buddies.Add(cid.Id);
			cid.User.Buddies.Add(Player.Me.Id);
		}
		// The buddy joins T_1002 by a raw socket message; the next line waits for the server to
		// place him there.
		cid.Send("\"clientStatus\":\"GJC0000\",\"tableId\":\"T_1002\"");
		Assert.True(Client.Until(() => cid.User.Table != null));
		Player.Click("friendListButton");
		// The move button is shown only for a buddy sitting at a table.
		Assert.True(Client.Until(() => Buddy(cid) != null && Buddy(cid).moveBtnObj.activeSelf), "the buddy is not shown online");
		Player.Press(Buddy(cid).moveBtnObj);
		Assert.True(Client.Until(() => Client.Shows("Table T_1002(100/10K)")), "the buddy's table is not shown");
		Player.Click("ButtonActYes");
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.GameMain), "the table was not reached");
		Assert.Equal("T_1002", Player.Me.Table.Id);

		Player.Click("backButton");
		// Leaving a table reached from the friend list returns to the friend list.
		Assert.True(Client.Until(() => GameControl.Instance.GameState == GameState.FriendList), "the friend list was not reached back");
		Client.BackToLobby();
		cid.Dispose();
		Unfriend(Player.Me, cid.User);
	}

	[Fact]
	public void FriendList_EmptyThenPaged_StopsAtTheLastPage()
	{
		Client.SignIn();
		User me = Player.Me;
		// The copy lets Unfriend remove from the set being looped over.
		foreach (long id in me.Buddies.ToList())
			Unfriend(me, State.Find(id));
		FriendListControl list = GameObjectProvider.Instance.GetObject("friendList").GetComponent<FriendListControl>();
		Player.Click("friendListButton");
		Assert.True(Client.Until(() => list.friendListData != null));
		// With no buddies, the empty-list object shows and the page label reads "0 / 0".
		Assert.True(list.noDataObj.activeSelf);
		Assert.Equal("0 / 0", list.pageNum_Label.text);

		// Eleven buddies fill three pages.
		List<User> buddies = Enumerable.Range(1, 11).Select(i => Player.SignIn("h10-page" + i).User).ToList();
		lock (State.Gate)
		{
			foreach (User b in buddies)
			{
				me.Buddies.Add(b.Id);
				b.Buddies.Add(me.Id);
			}
		}
		// out and in again: the list asks the server anew
		Client.BackToLobby();
		Player.Click("friendListButton");
		Assert.True(Client.Until(() => list.pageNum_Label.text == "1 / 3" && list.nextButton.activeSelf));
		Player.Click("nextButton");
		// After the first next, the list holds all 11 entries, so the third page is shown at once,
		// without waiting, on the second next.
		Assert.True(Client.Until(() => list.friendListData.Count == 11), "the third page was not loaded");
		Assert.Equal("2 / 3", list.pageNum_Label.text);
		Player.Click("nextButton");
		Assert.Equal("3 / 3", list.pageNum_Label.text);
		// On the last page only the previous button stays.
		Assert.False(list.nextButton.activeSelf);
		Assert.True(list.prevButton.activeSelf);
		foreach (User b in buddies)
			Unfriend(me, b);
		Client.BackToLobby();
	}

	[Fact]
	public void Invite_AFacebookFriend_PaysThePrizeOnce()
	{
		Client.SignIn();
		Player.SignIn("h10-dee");
		Player.Click("buttonAct_invite");
		Assert.True(Client.Until(() => GameObject.Find("invite1") != null), "the invite list is not shown");
		int invited = Player.Me.Invited.Count;
		long chips = Player.Me.Chips;
		Player.Click("invite1");
		Assert.True(Client.Until(() => GameObject.Find("invitePrize") != null), "the invite prize is not shown");
		// The prize is 1000 chips, and the invitee is added to my invited list.
		Assert.Equal(chips + 1000, Player.Me.Chips);
		Assert.Equal(invited + 1, Player.Me.Invited.Count);
		Assert.True(Client.Shows("C" + Player.Me.Chips.ToString("N0")), "my chips are not updated");
		Player.Click("closeButton");

		Player.Click("invite1");
		// A second tap on the same entry is refused, and no prize is paid.
		Assert.True(Client.Until(() => Client.Shows("Already invited")), "the second invitation is not refused");
		Assert.Equal(chips + 1000, Player.Me.Chips);
		Player.Click("closeButton");
		Client.BackToLobby();

		// The invite list loaded anew: one invitation is sent once.
		GameObjectProvider.Instance.KillObject("invite");
		// A frame runs after the kill, so the next open builds the invite list anew.
		Host.RunFrames(1);
		Player.SignIn("h10-eve");
		Player.Click("buttonAct_invite");
		Assert.True(Client.Until(() => GameObject.Find("invite1") != null), "the invite list is not shown");
		Player.Click("invite1");
		Assert.True(Client.Until(() => GameObject.Find("invitePrize") != null), "the invite prize is not shown");
		// The two-second wait must run out without the refusal appearing.
		Assert.False(Client.Until(() => Client.Shows("Already invited"), 2f), "the invitation was sent twice");
		Player.Click("closeButton");
		Client.BackToLobby();
	}

	[Fact]
	public void Mailbox_GiftsAndMessages_AreAcceptedRefusedReadAndDeleted()
	{
		Client.SignIn();
		User me = Player.Me;
		Player eve = Player.SignIn("h10-eve"), fay = Player.SignIn("h10-fay");
		lock (State.Gate)
		{
			me.Buddies.Add(eve.Id);
			eve.User.Buddies.Add(me.Id);
			// Recording today's chip gift to the buddy is what the server lists as isSendChip for
			// her, and not for the other sender.
			me.ChipSent[eve.Id] = DateTime.Now;
		}
		Assert.Equal("EYS0000", eve.Ask("sendchip/senduserchip", "\"targetUser\":" + me.Id));
		Assert.Equal("EYS0000", fay.Ask("sendchip/senduserchip", "\"targetUser\":" + me.Id));
		// The buddy stores an item, makes a check and sends it, so my mailbox gets a check.
		Assert.Equal("EZS1000", eve.Ask("item/store", "\"itemCode\":\"I_1000039\""));
		Assert.Equal("ERS1000", eve.Ask("check/make", "\"itemCode\":\"I_1000036\""));
		Assert.Equal("ERS2000", eve.Ask("check/send", "\"itemCode\":\"I_1000036\",\"targetUser\":" + me.Id));
		Assert.Equal("SIS0000", eve.Ask("message/send", "\"targetUser\":" + me.Id + ",\"messageDesc\":\"h10 hello\""));
		Player.Click("messageListButton");
		Assert.True(Client.Until(() => Message("h10 hello") != null), "the messages are not listed");
		// whether I sent chips to the sender today, as the server lists it
		Assert.All(ServerControl.Instance.postListData.FindAll(p => p.targetUser == eve.Id || p.targetUser == fay.Id), p => Assert.Equal(p.targetUser == eve.Id, p.isSendChip));

		// chips from a buddy: accepted in the gift's dialog
		long chips = me.Chips;
		Player.Press(Message(eve.User.Name + " sent you chips").acceptButton.gameObject);
		Assert.True(Client.Until(() => Host.ScreenText().Contains(eve.User.Name + " sent you 1000Chips.")), "the gift is not shown");
		Player.Click("ButtonActYes");
		// The accepted gift adds 1000 chips.
		Assert.True(Client.Until(() => me.Chips == chips + 1000));

		// an item (a check): accepted at once
		Player.Press(Message(eve.User.Name + " sent you a check").acceptButton.gameObject);
		Assert.True(Client.Until(() => State.Count(me.Checks, "I_1000036") > 0), "the check was not received");

		// chips from another: refused (once the list is back after the check's reload)
		Assert.True(Client.Until(() => Message(fay.User.Name + " sent you chips") != null), "the gift is not listed");
		Player.Press(Message(fay.User.Name + " sent you chips").refuseButton.gameObject);
		Player.Click("ButtonActRefusal");
		// The hello message must still be listed, so a list emptied by a reload does not pass.
		Assert.True(Client.Until(() => Message(fay.User.Name + " sent you chips") == null && Message("h10 hello") != null), "the refused gift is still listed");
		// The refused gift adds nothing beyond the accepted 1000.
		Assert.Equal(chips + 1000, me.Chips);
		Player.Click("closeButton");	// the refusal's answer

		// a message: read by a click on the text it shows (sender, date, message), then deleted
		Assert.False(Message("h10 hello").deleteButton.isEnabled);
		Player.Click(Message("h10 hello").messageContents.text);
		Assert.True(Client.Until(() => Host.ScreenText().Contains("h10 hello")), "the message is not shown");
		Player.Click("ButtonActYes");
		// Reading the message enables its delete button once the list is shown again.
		Assert.True(Client.Until(() => Message("h10 hello") != null && Message("h10 hello").deleteButton.isEnabled), "the message is not read");
		Player.Press(Message("h10 hello").deleteButton.gameObject);
		Player.Click("ButtonActYes");
		// The check must still be listed, so an emptied list does not pass as a deletion.
		Assert.True(Client.Until(() => Message("h10 hello") == null && Message(eve.User.Name + " sent you a check") != null), "the deleted message is still listed");
		Assert.DoesNotContain(me.Messages, m => m.Text == "h10 hello");
		Player.Click("closeButton");	// the deletion's answer

		// the notices' tab: the welcome gift
		Player.Click("ButtonActNoticeTab");
		Assert.True(Client.Until(() => Message("Welcome! Here are some chips to start.") != null), "the notices are not listed");
		Player.Click("closeButton");
		Unfriend(me, eve.User);
	}

	[Fact]
	public void ErrorStatuses_OfChipsAndMessages_AreShownInAMessagePop()
	{
		Client.SignIn();
		Player hal = Player.SignIn("h10-hal");
		// no screen reaches these errors (a sent gift turns the send buttons off; a user shown exists): asked directly
		bool? done = null;
		// The callback sets done; starting from null, the wait ends only when the first gift's
		// answer arrives.
		ServerControl.Instance.SendUserChipMessage(hal.Id.ToString(), false, ok => done = ok);
		Assert.True(Client.Until(() => done == true));
		// The second gift on the same day fails; waiting for false proves its callback ran.
		ServerControl.Instance.SendUserChipMessage(hal.Id.ToString(), false, ok => done = ok);
		Assert.True(Client.Until(() => done == false));
		Assert.True(Client.Shows("You already sent chips today"));
		Player.Click("closeButton");
		// The pop closes at once on the click, without a wait.
		Assert.False(Client.Shows("You already sent chips today"), "the message pop stays after its close button");

		// A target id with no user gives the "No such user" error.
		ServerControl.Instance.SendPostMessage("999999", "h10 to nobody", ok => done = ok);
		Assert.True(Client.Until(() => Client.Shows("No such user")), "the error is not shown");
		// By the time the error shows, the callback has already set false.
		Assert.False(done);
		Player.Click("closeButton");
	}

	[Fact]
	public void NoteBox_Full_ShowsTheFullNoteWindow()
	{
		Client.SignIn();
		User me = Player.Me;
		Player ivy = Player.SignIn("h10-ivy");
		Table table = State.FindTable("T_2002");
		// The other player joins T_2002, sits in chair 1 and starts play, so the table gets a
		// round in its scores.
		ivy.Send("\"clientStatus\":\"GJC0000\",\"tableId\":\"T_2002\"");
		ivy.Send("\"clientStatus\":\"GSC0000\",\"chairNumber\":1");
		ivy.Send("\"clientStatus\":\"GTC0000\"");
		Assert.True(Client.Until(() => table.Scores.Count > 0), "no round was played");
		TableTests.JoinTable("Bronze", table.Id);
		List<Note> kept;
		lock (State.Gate)
		{
			// The notes are kept for restoring, then filled up to NoteSize with placeholders whose
			// SetIds are distinct negatives: with 3 notes and size 5, -4 and -5 are added.
			kept = me.Notes.ToList();
			while (me.Notes.Count < me.NoteSize)
				me.Notes.Add(new Note { SetId = -me.Notes.Count - 1 });
		}
		Player.Click("buyScoreButton");
		// Buying the table's score with a full note box opens the full note window.
		Player.Click("ButtonActBuyItem");
		Assert.True(Client.Until(() => GameObject.Find("noteIsFull") != null), "the full note window is not shown");
		Assert.Equal("[eeaaff]Table[-] T_2002", GameObject.Find("noteIsFull").GetComponent<NoteIsFullControl>().tableName.text);
		lock (State.Gate)
		{
			// The kept notes are restored before closing, so later tests see the user's own notes.
			me.Notes.Clear();
			me.Notes.AddRange(kept);
		}
		Player.Click("closeButton");
		TableTests.Leave();
		ivy.Dispose();
	}
}
