/*
 * Tests the UI manager's screen stack and popup frames. They cover pushing queued screens,
 * wrapping popup content in a themed frame, swapping frame themes, popping with outros and routing
 * the Escape key to back calls. Start resets the engine host and registers one frame prefab for
 * each listed theme. Push registers a prefab of the requested type, queues it with an empty info
 * and runs two frames before looking it up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class UIManagerTests {
	static T Push<T>(string prefabName) where T : UIScreen {
		// Registering on every call means each test, after Start's reset, gets a bare prefab of
		// the requested type under the given name.
		UIManager.Instance.QueuePush(EngineHost.RegisterPrefab(prefabName, typeof(T)).GetComponent<T>(), new UIScreen.ScreenInfo());
		EngineHost.RunFrames(2);
		return UIManager.Instance.TryGetScreen<T>();
	}

	static void Start() {
		EngineHost.Reset();
		foreach (PopupFrameController.Theme theme in new[] { PopupFrameController.Theme.Jaeger, PopupFrameController.Theme.Neon, PopupFrameController.Theme.Activate })
			EngineHost.RegisterPrefab(PopupFrameController.GetThemePrefabName(theme), typeof(PopupFrameController));
	}

	[Fact]
	public void FramedPopupGetsItsThemedFrameWithTitleAndButtonsAndClosesWithBack() {
		Start();
		PopupContentScreen prefab = EngineHost.RegisterPrefab("test_popup", typeof(PopupContentScreen)).GetComponent<PopupContentScreen>();
		// The Neon theme produces the thin frame, and showCloseButton turns on the close button
		// while OK stays hidden.
		prefab.theme = PopupFrameController.Theme.Neon;
		prefab.showCloseButton = true;
		UIManager.Instance.QueuePush(prefab, null);
		// GetScreen is called straight after queuing, with no frames run, and still returns the
		// new popup.
		PopupContentScreen popup = UIManager.Instance.GetScreen<PopupContentScreen>();
		// The title is given as a localization key and shows up translated in the frame's title
		// bar.
		popup.SetTitle("!!NAV_TITLE_FIGHT_CLUB", true);
		PopupFrameController frame = popup.GetComponentInChildren<PopupFrameController>();

		Assert.Equal("frontEnd_popupFrame_thin(Clone)", frame.name);
		// The popup's content is reparented under the frame's content root.
		Assert.Same(frame.contentRoot.transform, popup.contentRoot.transform.parent);
		Assert.Equal("Fight Club", frame.titleBarText.text);
		Assert.True(frame.warningBG.activeSelf);
		Assert.True(frame.buttonClose.gameObject.activeSelf);
		Assert.False(frame.buttonOK.gameObject.activeSelf);
		Assert.True(frame.showPopupTween.AnyTweenPlaying());
		bool ok = false;
		// OnClickOK invokes whatever callback is currently assigned to onClickOK.
		frame.onClickOK = () => ok = true;
		frame.OnClickOK();
		Assert.True(ok);

		// Close plays the outro; once it finishes the destroyed popup compares equal to null and
		// is off the stack.
		frame.OnClickClose();
		EngineHost.RunSeconds(1f);
		Assert.True(popup == null);
		Assert.Null(UIManager.Instance.TryGetScreen<PopupContentScreen>());
	}

	[Fact]
	public void PopupFrameHidesDetailsOnShortContentAndChangesTheme() {
		Start();
		PopupContentScreen popup = Push<PopupContentScreen>("test_popup");
		PopupFrameController frame = popup.GetComponentInChildren<PopupFrameController>();
		GameObject detail = new GameObject("detail");
		frame.hideDetailsIfShort = new[] { detail };
		RectTransform content = frame.contentRoot.GetComponent<RectTransform>();

		// At a content height of 200 the detail objects hide, and at 250 they show again. Each
		// Step lets the frame react to the new size.
		content.sizeDelta = new Vector2(400f, 200f);
		EngineHost.Step();
		Assert.False(detail.activeSelf);
		content.sizeDelta = new Vector2(400f, 250f);
		EngineHost.Step();
		Assert.True(detail.activeSelf);

		GameObject holder = new GameObject("holder");
		// Changing the theme builds an Activate frame, destroys the old one and retitles the new
		// one. It also moves the content under the new frame and makes the new frame's hide tween
		// the screen's outro.
		PopupFrameController changed = PopupFrameController.ChangeScreenFrameTheme(PopupFrameController.Theme.Activate, popup, holder, popup.contentRoot, popup.frameRoot, "!!PVP_TOURNAMENT_RULES");
		EngineHost.Step();
		Assert.Equal("frontEnd_popupFrame_activate(Clone)", popup.GetComponentInChildren<PopupFrameController>().name);
		Assert.True(frame == null);
		Assert.Equal("Tournament Rules", changed.titleBarText.text);
		Assert.Same(changed.contentRoot.transform, popup.contentRoot.transform.parent);
		Assert.Same(changed.hidePopupTween, popup.OutroTween);
	}

	[Fact]
	public void FightClubRulesPopupShowsItsTitleAndBackRemovesIt() {
		Start();
		// The prefab gets the default frame and its own title without any SetTitle call from the
		// test.
		FightClubRulesScript rules = Push<FightClubRulesScript>("fight_club_rules");

		string screen = EngineHost.PrintScreen();
		Assert.Contains("frontEnd_popupFrame(Clone)", screen);
		Assert.Contains("titleBarText \"Fight Club Rules\"", screen);

		rules.Back();
		EngineHost.RunSeconds(1f);
		Assert.DoesNotContain("Fight Club Rules", EngineHost.PrintScreen());
	}

	[Fact]
	public void TournamentRulesPopupShowsItsTitleAndLoadsTheThreeBelts() {
		Start();
		PVPTournamentRulesScript rules = Push<PVPTournamentRulesScript>("pvp_tournament_rules");

		Assert.Equal("Tournament Rules", rules.GetComponentInChildren<PopupFrameController>().titleBarText.text);
		// The three belt images load their sprites while the screen is set up.
		Assert.Equal("Belt_PVPLeague_03", rules.beltImage1.sprite.name);
		Assert.Equal("Belt_PVPLeague_06", rules.beltImage2.sprite.name);
		Assert.Equal("Belt_PVPLeague_07", rules.beltImage3.sprite.name);
	}

	[Fact]
	public void PushRunsSetupThenPostPushAndQueuesTheNextPush() {
		Start();
		FightClubRulesScript prefab = EngineHost.RegisterPrefab("fight_club_rules", typeof(FightClubRulesScript)).GetComponent<FightClubRulesScript>();
		UIManager.Instance.QueuePush(prefab, null);
		// Queuing the same prefab twice sets up both copies in one step. The later copy is the top
		// screen, and both play their intro.
		UIManager.Instance.QueuePush(prefab, null);
		EngineHost.Step();

		FightClubRulesScript[] screens = UIManager.Instance.GetComponentsInChildren<FightClubRulesScript>();
		Assert.Equal(2, screens.Length);
		Assert.Same(screens[1], UIManager.Instance.TryGetScreen<FightClubRulesScript>());
		Assert.All(screens, s => Assert.Equal("Fight Club Rules", s.GetComponentInChildren<PopupFrameController>().titleBarText.text));
		Assert.All(screens, s => Assert.True(s.IntroTween.AnyTweenPlaying()));
	}

	[Fact]
	public void BackPopsTheTopScreenAfterItsOutroAndFocusesTheOneBelow() {
		Start();
		PVEPrepScreenController below = Push<PVEPrepScreenController>("below");
		FactionWarehouseController top = Push<FactionWarehouseController>("top");
		// InTransition is set on the lower screen so the test can see the pop clear it.
		below.InTransition = true;

		top.Back();
		// The top screen stays on the stack while its outro plays and leaves within a second. The
		// screen below then leaves transition and replays its intro.
		Assert.True(top.OutroTween.AnyTweenPlaying());
		Assert.Same(top, UIManager.Instance.TryGetScreen<FactionWarehouseController>());
		Assert.True(EngineHost.RunUntil(() => UIManager.Instance.TryGetScreen<FactionWarehouseController>() == null, 1f));
		Assert.True(top == null);
		Assert.False(below.InTransition);
		Assert.True(below.IntroTween.AnyTweenPlaying());
	}

	[Fact]
	public void BackKeyCallsOnlyTheNewestBackCallAndNothingWithNoneRegistered() {
		Start();
		FactionWarehouseController first = Push<FactionWarehouseController>("first");
		PVEPrepScreenController second = Push<PVEPrepScreenController>("second");
		BackButtonManager backButton = BackButtonManager.Instance;

		// With no back call registered, Escape closes nothing.
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunSeconds(1f);
		Assert.NotNull(UIManager.Instance.TryGetScreen<PVEPrepScreenController>());

		// Of two registered back calls only the newest runs, closing the second screen and leaving
		// the first.
		backButton.AddBackCall(first.CloseScreen);
		backButton.AddBackCall(second.CloseScreen);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.RunSeconds(1f);
		Assert.Null(UIManager.Instance.TryGetScreen<PVEPrepScreenController>());
		Assert.NotNull(UIManager.Instance.TryGetScreen<FactionWarehouseController>());
	}
}
