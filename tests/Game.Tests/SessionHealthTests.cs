/*
 * Tests that an unauthorized HTTP reply raises the disconnect indicator's unauthorized notice once
 * until the health monitor is reset. They also check that a reply arriving before any indicator
 * exists is held until a later update finds one, and that disabling the monitor stops it reacting.
 * Both tests reset the engine host and the monitor first, because the monitor is driven through
 * static calls.
 */
using System.Net;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class SessionHealthTests {
	static GameObject Notice() {
		return ICDisconnectIndicator.Instance.UnauthorizedNotice;
	}

	/// <summary>
	/// Records the status, then runs one monitor update. The second test shows the notice appearing
	/// on an Update call after the status was already recorded.
	/// </summary>
	static void Reply(HttpStatusCode status) {
		LORNETIAHttpHealthMonitor.UpdateStatus(status);
		LORNETIAHttpHealthMonitor.Update();
	}

	[Fact]
	public void UnauthorizedReplyShowsTheNoticeOnceUntilReset() {
		EngineHost.Reset();
		EngineHost.CreateSceneObject("DisconnectIndicator", null, typeof(ICDisconnectIndicator));
		LORNETIAHttpHealthMonitor.Reset();

		Reply(HttpStatusCode.OK);
		Reply(HttpStatusCode.InternalServerError);
		// Neither an OK nor a server-error reply raises the notice.
		Assert.False(Notice().activeSelf);

		Reply(HttpStatusCode.Unauthorized);
		Assert.True(Notice().activeSelf);
		Assert.Contains("UnauthorizedNotice", EngineHost.PrintScreen());
		// A later OK reply does not take down a notice that is already raised.
		Reply(HttpStatusCode.OK);
		Assert.True(Notice().activeSelf);

		// After the notice is hidden by hand, a second Unauthorized leaves it hidden, so the
		// monitor reacts once per Reset.
		Notice().SetActive(false);
		Reply(HttpStatusCode.Unauthorized);
		Assert.False(Notice().activeSelf);

		LORNETIAHttpHealthMonitor.Reset();
		Reply(HttpStatusCode.Unauthorized);
		Assert.True(Notice().activeSelf);
	}

	[Fact]
	public void NoticeWaitsUntilItCanBeShownAndDisableStopsMonitoring() {
		EngineHost.Reset();
		LORNETIAHttpHealthMonitor.Reset();
		Reply(HttpStatusCode.Unauthorized);
		// The pending reply must not create an indicator of its own.
		Assert.False(ICDisconnectIndicator.HasInstance);

		EngineHost.CreateSceneObject("DisconnectIndicator", null, typeof(ICDisconnectIndicator));
		LORNETIAHttpHealthMonitor.Update();
		Assert.True(Notice().activeSelf);

		Notice().SetActive(false);
		LORNETIAHttpHealthMonitor.Reset();
		// Reset clears the once-only state, so without Disable this Unauthorized would raise the
		// notice again.
		LORNETIAHttpHealthMonitor.Disable();
		Reply(HttpStatusCode.Unauthorized);
		Assert.False(Notice().activeSelf);
	}
}
