/*
 * Drives the faction feud chat screen and several faction tiles through the engine host, then
 * reads the printed UI tree and component fields to check what each one shows. The Chat helper
 * resets the host, registers the feud prefab, rebuilds its chat child, pushes the screen and steps
 * one frame, so every chat test starts from a shown screen. Messages enter in two ways: through
 * the input field and OnClickSend as the player would, or by publishing serialized entries
 * straight onto the feud channel as if they came from elsewhere. Listed then reads back, in order,
 * the messages the scroller holds.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection run one at a time, which these need because they all reset
/// and share the one engine host and its Instance managers.
/// </summary>
[Collection("Engine")]
public class FactionTests {
	/// <summary>
	/// The controller is read back from the screen UIManager holds after the push, not from the
	/// registered prefab, and one Step runs before it is returned.
	/// </summary>
	static FactionFeudChatController Chat() {
		EngineHost.Reset();
		FactionFeudController feud = EngineHost.RegisterPrefab("faction_feud", typeof(FactionFeudController)).GetComponent<FactionFeudController>();
		// The stand-in fills placeholders only three levels deep, so the screen's chat is made whole under the prefab.
		UnityEngine.Object.DestroyImmediate(feud.chat.gameObject);
		// The new chat is parented under the prefab and assigned to feud.chat, so the screen
		// pushed next refers to it.
		feud.chat = EngineHost.CreateSceneObject("chat", feud.transform, typeof(FactionFeudChatController)).GetComponent<FactionFeudChatController>();
		UIManager.Instance.QueuePush(feud, new UIScreen.ScreenInfo());
		FactionFeudChatController chat = UIManager.Instance.GetScreen<FactionFeudController>().chat;
		((RectTransform)chat.chatScrollerController.myScroller.scrollRect.transform).sizeDelta = new Vector2(400f, 600f);
		EngineHost.Step();
		return chat;
	}

	/// <summary>
	/// Looked up afresh on each use, so it always returns the channel of the current reset rather
	/// than one held from an earlier test.
	/// </summary>
	static ChatChannel Channel { get { return ChatChannelManager.Instance.GetChannel(ChatChannelType.FACTION_FEUD); } }

	/// <summary>
	/// OnClickSend takes its text from this field, so Send writes here first.
	/// </summary>
	static InputField ChatInput { get { return EngineHost.FindActiveByNameOrPath("chat/chatInput").GetComponent<InputField>(); } }

	static void Send(FactionFeudChatController chat, string text) {
		ChatInput.text = text;
		chat.OnClickSend();
	}

	/// <summary>
	/// UserName is set to the udid, and an empty team and the Chat type are used unless a test
	/// passes others.
	/// </summary>
	static void Post(string udid, string message, string team = "", ChatEntryInfo.EType type = ChatEntryInfo.EType.Chat) {
		Channel.Publish(new ChatEntryInfo { UDID = udid, UserName = udid, Message = message, TeamID = team, Type = type }.Serialize());
	}

	/// <summary>
	/// Each data item is cast to ChatEntryData, so this throws if the scroller ever holds another
	/// data type.
	/// </summary>
	static string[] Listed(FactionFeudChatController chat) {
		return chat.chatScrollerController.GetData().Select(d => ((ChatEntryData)d).chatInfo.Message).ToArray();
	}

	/// <summary>
	/// Reaches public and non-public instance fields so tiles can be wired without a prefab;
	/// GetField returns null for an unknown name, so a misspelt field fails here with a
	/// NullReferenceException.
	/// </summary>
	static void Set(object target, string field, object value) {
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	/// <summary>
	/// Children named name0, name1 and so on are made, each with a RectTransform and a T, parented
	/// without keeping world position; for "Lock" and 3 that is Lock0 to Lock2.
	/// </summary>
	static T[] Children<T>(GameObject parent, string name, int count) where T : Component {
		T[] made = new T[count];
		for (int i = 0; i < count; i++) {
			GameObject g = new GameObject(name + i, typeof(RectTransform), typeof(T));
			g.transform.SetParent(parent.transform, false);
			made[i] = g.GetComponent<T>();
		}
		return made;
	}

	[Fact]
	public void OnTheShownFeudScreenSentMessagesComeBackAsTilesAndABlankOneIsNotSent() {
		FactionFeudChatController chat = Chat();
		// The scroller loads its older pages from the feud channel itself.
		Assert.Same(Channel, chat.chatScrollerController.loadMore);

		Send(chat, "Hello team");
		// Surrounding spaces are trimmed before sending: "  Let's go  " goes out as "Let's go", 8
		// characters, which is the length=8 in the analytics check below; "Hello team" gives
		// length=10.
		Send(chat, "  Let's go  ");
		// A send of only whitespace is dropped, and the input keeps its text, as checked further
		// down.
		Send(chat, "   ");
		EngineHost.Step();

		string screen = EngineHost.PrintScreen(chat.transform);
		// Counting printed lines that name the tile clone shows that exactly two tiles were made,
		// one per real message.
		Assert.Equal(2, screen.Split('\n').Count(line => line.Contains("messageTilePrefab(Clone)")));
		Assert.Contains("messageText \"Hello team\"", screen);
		Assert.Contains("messageText \"Let's go\"", screen);
		Assert.Contains("userName \"Player One\"", screen);
		Assert.Equal("   ", ChatInput.text);
		Assert.Equal(2, Channel.chatEntries.Count(e => e.isUser));
		// The blank send raised no analytics event, so the last two chat events are the two real
		// sends in order.
		Assert.Equal(new[] { "chat type=FactionFeud length=10", "chat type=FactionFeud length=8" }, WPAnalyticsManager.Instance.Service.Events.Where(e => e.StartsWith("chat ")).TakeLast(2));
	}

	[Fact]
	public void ProfanityIsReplacedBeforeSending() {
		FactionFeudChatController chat = Chat();

		// Each flagged word is replaced by one asterisk per letter: "darn" becomes four and
		// "Scumbag" seven, and the capital S doesn't stop the match.
		Send(chat, "you darn Scumbag");

		Assert.Equal(new[] { "you **** *******" }, Listed(chat));
	}

	[Fact]
	public void ASuspendedPlayerOrOneWithoutAFactionNameSendsNothing() {
		FactionFeudChatController chat = Chat();
		// A popup controller must exist in the scene so the suspension message has somewhere to
		// appear.
		EngineHost.CreateSceneObject("Popup", null, typeof(SimplePopupController));
		UserSuspensionManager.Instance.chatSuspendedUntil = TFUtils.ServerTimeUtc.AddHours(1);

		Send(chat, "let me in");

		Assert.Contains("titleText \"Chat Suspended\"", EngineHost.PrintScreen());
		// Setting the end of the suspension to the current server time lifts it, so the second
		// attempt is stopped only by the whitespace faction name.
		UserSuspensionManager.Instance.chatSuspendedUntil = TFUtils.ServerTimeUtc;
		AllianceManager.Instance.PlayerAlliance.Name = " ";
		chat.OnClickSend();
		// Neither blocked attempt added an entry to the channel, and both left the input text in
		// place.
		Assert.Empty(Channel.chatEntries);
		Assert.Equal("let me in", ChatInput.text);
	}

	[Fact]
	public void BlockedAuthorsOtherTeamsAndExpiredNoticesAreLeftOut() {
		FactionFeudChatController chat = Chat();
		// The player's matchup team is "red", so the entry posted for "blue" is left out.
		FactionFeudManager.Instance.curAllianceMatchup = new AllianceMatchup { teamID = "red" };
		Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.BlockedUsers.Add("u-troll");
		long now = TFUtils.ServerTimeUtc.UnixTimestamp();

		Post("u-troll", "spam", "red");
		Post("u-friend", "ours", "red");
		Post("u-spy", "theirs", "blue");
		// For these two notice types the message holds a Unix time in seconds: the ending notice
		// 600 seconds in the past is left out, while the starting notice 3600 seconds ahead stays.
		Post("u-server", (now - 600).ToString(), "red", ChatEntryInfo.EType.FactionFeud_Ending);
		Post("u-server", (now + 3600).ToString(), "red", ChatEntryInfo.EType.FactionFeud_Starting);
		Assert.Equal(new[] { "ours", (now + 3600).ToString() }, Listed(chat));

		// No reload is called: unblocking alone makes the list rebuild, and "spam" returns in its
		// posted place at the front.
		Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.UnblockUser("u-troll");
		Assert.Equal(new[] { "spam", "ours", (now + 3600).ToString() }, Listed(chat));
	}

	[Fact]
	public void ReloadSkipsANullEntry() {
		FactionFeudChatController chat = Chat();
		Post("u-a", "first");
		// A null placed at the head of the channel's entries must be passed over, not turned into
		// a tile or an exception.
		Channel.chatEntries.Insert(0, null);

		chat.ReloadFactionFeudMessageTileList();

		Assert.Equal(new[] { "first" }, Listed(chat));
	}

	[Fact]
	public void EntriesGoInAndOutAtTheTopOrTheBottom() {
		FactionFeudChatController chat = Chat();
		Post("u-a", "middle");

		// The second argument picks the end: -1 adds at the top and 1 at the bottom, and
		// OnFactionFeudChatRemove takes the same values.
		chat.OnFactionFeudChatAdd(new ChatEntryInfo { UDID = "u-a", Message = "older", TeamID = "" }, -1);
		chat.OnFactionFeudChatAdd(new ChatEntryInfo { UDID = "u-a", Message = "newer", TeamID = "" }, 1);
		Assert.Equal(new[] { "older", "middle", "newer" }, Listed(chat));

		chat.OnFactionFeudChatRemove(-1);
		chat.OnFactionFeudChatRemove(1);
		Assert.Equal(new[] { "middle" }, Listed(chat));
	}

	[Fact]
	public void JumpUpLoadsTheOlderPageWithTheSpinnerAndJumpBackReturnsToTheEnd() {
		FactionFeudChatController chat = Chat();
		for (int i = 1; i <= 25; i++)
			Post("u-a", "message " + i);
		// The spinner is switched off first, so finding it active after JumpUp shows that JumpUp
		// turned it on.
		chat.SetLoadingSpinnerActive(false);
		Channel.Subscribe(AllianceManager.Instance.PlayerAlliance.Name);
		RecyclingScroller scroller = chat.chatScrollerController.myScroller;
		// Of the 25 posted entries only 20 are listed before any older page is asked for.
		Assert.Equal(20, Listed(chat).Length);
		// JumpBack sets the scroll position equal to ScrollSize, the end of the list.
		chat.JumpBack();
		Assert.Equal(scroller.ScrollSize, scroller.ScrollPosition);

		// The spinner is up at once; after one Step it is gone, all 25 entries are listed from
		// "message 1", and the view sits at position 0.
		chat.JumpUp();
		Assert.NotNull(EngineHost.FindActiveByNameOrPath("chat/Spinner_Root"));
		EngineHost.Step();

		Assert.Null(EngineHost.FindActiveByNameOrPath("chat/Spinner_Root"));
		Assert.Equal("message 1", Listed(chat)[0]);
		Assert.Equal(25, Listed(chat).Length);
		Assert.Equal(0f, scroller.ScrollPosition);
		Assert.Contains("\"message 1\"", EngineHost.PrintScreen(chat.transform));

		// Back at the end, the tile for "message 25" is printed but "message 1" no longer is.
		chat.JumpBack();
		Assert.Equal(scroller.ScrollSize, scroller.ScrollPosition);
		Assert.Contains("\"message 25\"", EngineHost.PrintScreen(chat.transform));
		Assert.DoesNotContain("\"message 1\"", EngineHost.PrintScreen(chat.transform));
	}

	[Fact]
	public void ASharedTrainerBuildShowsTheWrestlerTrainersAndBoosts() {
		EngineHost.Reset();
		GameObject root = EngineHost.CreateSceneObject("TrainerShare", null, typeof(FactionTrainerShareTileScript));
		FactionTrainerShareTileScript tile = root.GetComponent<FactionTrainerShareTileScript>();
		// The three portraits start inactive, so Portrait2 staying absent shows that Populate
		// leaves an unused slot off.
		Image[] portraits = Children<Image>(root, "Portrait", 3);
		foreach (Image portrait in portraits)
			portrait.gameObject.SetActive(false);
		Set(tile, "trainerSSPortraits", portraits);
		Set(tile, "plusIcons", new GameObject[0]);
		Set(tile, "lockIcons", Children<Transform>(root, "Lock", 3).Select(t => t.gameObject).ToArray());
		GameObject boostPrefab = EngineHost.RegisterPrefab("boostInfo", typeof(BattleSuperstarInfoBoostTileController));
		// The boost tile prefab gets three star children, Star0 to Star2, so a three-star boost
		// shows Star2.
		boostPrefab.GetComponent<BattleSuperstarInfoBoostTileController>().rarityStars = Children<Transform>(boostPrefab, "Star", 3).Select(t => t.gameObject).ToArray();
		Set(tile, "boostInfoPrefab", boostPrefab);
		// The message lists slots separated by commas; the empty middle slot gets no portrait, so
		// the two named trainers fill Portrait0 and Portrait1.
		TrainerBuildsChatEntry entry = new TrainerBuildsChatEntry { Type = ChatEntryInfo.EType.TrainerBuilds_v2, UDID = "u-leader", UserName = "Boss", SSID = "blaze", Message = "rex:3,,vixen:2", TimeOfSubmission = TFUtils.ServerTimeUtc };

		tile.Populate(new FactionMessageTileData(entry));
		EngineHost.Step();

		string screen = EngineHost.PrintScreen(root.transform);
		Assert.Contains("userName \"Boss [Leader]\"", screen);
		// The SSID "blaze" is shown as the wrestler's full name, upper-cased, inside a yellow
		// rich-text colour tag.
		Assert.Contains("titleText \"Shared a trainer build for <color=#FFFF00>BLAZE CORRIGAN\"", screen);
		Assert.Contains("mainSSPortrait [blaze]", screen);
		Assert.Contains("Portrait0 [rex]", screen);
		Assert.Contains("Portrait1 [vixen]", screen);
		Assert.DoesNotContain("Portrait2", screen);
		// The lock icon for the first slot is hidden while the one for the third slot stays shown.
		Assert.DoesNotContain("Lock0", screen);
		Assert.Contains("Lock2", screen);
		// Vixen sits in slot 2, which is locked, so only Rex's boost shows, with his three stars.
		Assert.Contains("benefitText \"Your strike gems hit for 1 more\"", screen);
		Assert.DoesNotContain("block 1 more", screen);
		Assert.Contains("Star2", screen);

		// The tile reused for a build with one helper drops the earlier build's second one.
		entry.Message = "rex:3";
		tile.Populate(new FactionMessageTileData(entry));
		Assert.DoesNotContain("Portrait1", EngineHost.PrintScreen(root.transform));
	}

	[Fact]
	public void TheFactionTileShowsTheFactionAndItsTotalTalent() {
		EngineHost.Reset();
		GameObject root = EngineHost.CreateSceneObject("FactionTile", null, typeof(FactionTileController));
		// The tooltip lives outside the tile, which is why its body text is looked for in the
		// whole printed scene at the end.
		EngineHost.CreateSceneObject("ToolTip", null, typeof(UIToolTipController));
		FactionTileController tile = root.GetComponent<FactionTileController>();

		tile.Populate(new FactionTileData(AllianceManager.Instance.PlayerAlliance));
		tile.OnTapTotalTalent();

		string screen = EngineHost.PrintScreen(root.transform);
		Assert.Contains("factionName \"Iron Fist\"", screen);
		Assert.Contains("level \"7\"", screen);
		// The alliance's power is shown in short form, and the member count against its limit.
		Assert.Contains("power \"1.2M\"", screen);
		Assert.Contains("memberCount \"18/30 Members\"", screen);
		Assert.Contains("logo [AllianceLogo_Fist]", screen);
		Assert.Contains("status \"Open\"", screen);
		// The private ButtonScaller field is read by reflection; after this one-argument Populate
		// its behaviour must be disabled.
		Assert.False(((Behaviour)typeof(FactionTileController).GetField("ButtonScaller", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tile)).enabled);
		Assert.Contains("bodyText \"Total talent of your roster: 1,250,400\"", EngineHost.PrintScreen());
	}

	[Fact]
	public void AFactionLogoWithNoSpriteIsLoadedOnDemand() {
		EngineHost.Reset();
		FactionTileController tile = EngineHost.CreateSceneObject("FactionTile", null, typeof(FactionTileController)).GetComponent<FactionTileController>();
		bool clicked = false;

		// The alliance has no sprite set, only a symbol name, so the tile must load
		// AllianceLogo_EventSkull itself; "request_only" must show as "Request Only".
		tile.Populate(new FactionTileData(new AllianceData { Name = "Skulls", Symbol = "logo_event_skull", RecruitmentStatus = "request_only" }, () => clicked = true), false);
		// Tapping the tile calls the callback handed to FactionTileData, which sets clicked.
		tile.OnClickTile();

		string screen = EngineHost.PrintScreen(tile.transform);
		Assert.Contains("logo [AllianceLogo_EventSkull]", screen);
		// With this Populate call the status text is printed but no statusObject is.
		Assert.DoesNotContain("statusObject", screen);
		Assert.Contains("status \"Request Only\"", screen);
		Assert.True(clicked);
	}

	[Fact]
	public void TheLeaderboardTrophyTileListsItsPrizes() {
		EngineHost.Reset();
		FactionFeudLeaderboardTrophyTileScript tile = EngineHost.CreateSceneObject("Trophy", null, typeof(FactionFeudLeaderboardTrophyTileScript)).GetComponent<FactionFeudLeaderboardTrophyTileScript>();
		// Two spacers are placed under the prize grid before populating, to check where the prize
		// tiles land among them.
		tile.Spacers = Children<Transform>(tile.PrizeGridRoot, "Spacer", 2).Select(t => t.gameObject).ToArray();

		tile.Populate("Gold Trophy", new[] { new RewardEntry { DisplayName = "Gold", Quantity = 500 }, new RewardEntry { DisplayName = "Loot Box", Quantity = 1 } }, true);
		// Three frames give the prize tiles time to spawn and take their places in the grid.
		EngineHost.RunFrames(3);

		string screen = EngineHost.PrintScreen(tile.transform);
		Assert.Contains("val_trophyName \"Gold Trophy\"", screen);
		Assert.Contains("MyFactionFlagRoot", screen);
		Assert.Contains("\"Gold\"", screen);
		Assert.Contains("\"Loot Box\"", screen);
		// One prize tile per reward entry lands between the two spacers, in the order the rewards
		// were given.
		Assert.Equal(new[] { "Spacer0", "frontEnd_prize_button_tile(Clone)", "frontEnd_prize_button_tile(Clone)", "Spacer1" },
			tile.PrizeGridRoot.transform.Cast<Transform>().Select(t => t.name).ToArray());
	}

	[Fact]
	public void TheLiveFeedPlaysEachFightsResult() {
		EngineHost.Reset();
		FactionFeudLiveFeedTileScript feed = EngineHost.CreateSceneObject("LiveFeed", null, typeof(FactionFeudLiveFeedTileScript)).GetComponent<FactionFeudLiveFeedTileScript>();
		EngineHost.Step();

		// Two results are queued: a win worth 25 war score, then a loss worth 0; the portrait
		// path's last segment is what the printed image shows.
		feed.AddToLiveFeed("Iron Fist", "Red Army", "UI/Wrestlers/blaze", "UI/Wrestlers/cinder", true, 25);
		feed.AddToLiveFeed("Iron Fist", "Blue Wave", "UI/Wrestlers/vixen", "UI/Wrestlers/duke", false, 0);
		// After 3.2 seconds the first result alone is on screen, with the victory ticker on.
		EngineHost.RunSeconds(3.2f);

		string screen = EngineHost.PrintScreen(feed.transform);
		Assert.Contains("val_OppName \"Red Army\"", screen);
		Assert.Contains("val_WarScorePlus \"25\"", screen);
		Assert.Contains("AllyPortraitImg [blaze]", screen);
		Assert.True(feed.TickerVictoryRoot.activeSelf);
		Assert.False(feed.TickerDefeatRoot.activeSelf);

		// The feed moves on to the second fight within 8 seconds, and its defeat ticker comes on
		// within 3 more, replacing the victory one.
		Assert.True(EngineHost.RunUntil(() => feed.val_OppName.text == "Blue Wave", 8f));
		Assert.True(EngineHost.RunUntil(() => feed.TickerDefeatRoot.activeSelf, 3f));
		Assert.False(feed.TickerVictoryRoot.activeSelf);
	}

	[Fact]
	public void TheMatchSummaryTileShowsThePlayersHealthAndPortrait() {
		EngineHost.Reset();
		WPGame.Instance.Players[0] = new PlayerState(new WrestlerItem("blaze", 1), PlayerType.User, 0) { HP = 90 };
		FactionFeudMatchSummaryTileScript tile = EngineHost.CreateSceneObject("Summary", null, typeof(FactionFeudMatchSummaryTileScript)).GetComponent<FactionFeudMatchSummaryTileScript>();

		tile.Populate();

		string screen = EngineHost.PrintScreen(tile.transform);
		// Health 90 against a maximum of 150 gives a fill of 90 / 150 = 0.60, and the text shows
		// both as whole numbers.
		Assert.Contains("healthBar fill=0.60", screen);
		Assert.Contains("val_hitPoints \"90/150\"", screen);
		Assert.Contains("wrestlerPortrait [Blaze_Big]", screen);
	}
}
