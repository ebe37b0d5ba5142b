/*
 * Timing state is kept between calls. SetLoadingTimeParametersForBattleDataTrack must come before
 * SetBattleStartTimeForBattleDataTrack, which sends load_time as their gap in Time.time seconds
 * and resets the move count. Each move then reports its running count and the seconds since battle
 * start.
 */
using System.Collections.Generic;
using UnityEngine;

// Reports the battle's load and start times, the moves the player uses and chat to the analytics service.
public class WPAnalyticsManager
{
	public static readonly WPAnalyticsManager Instance = new WPAnalyticsManager();

	public readonly AnalyticsService Service = new AnalyticsService();

	private float loadStartTime;
	private float battleStartTime;
	private int battlePlayerMovesUsed;

	public void SetLoadingTimeParametersForBattleDataTrack()
	{
		loadStartTime = Time.time;
	}

	public void SetBattleStartTimeForBattleDataTrack()
	{
		battleStartTime = Time.time;
		battlePlayerMovesUsed = 0;
		Service.TrackEvent("battle_start", new Dictionary<string, object> { { "load_time", battleStartTime - loadStartTime } });
	}

	public void AddBattlePlayerMovesUsed()
	{
		++battlePlayerMovesUsed;
		Service.TrackEvent("battle_move_used", new Dictionary<string, object> { { "moves_used", battlePlayerMovesUsed }, { "battle_time", Time.time - battleStartTime } });
	}

	public void TrackChat(string chatType, string message)
	{
		// Only the message length is sent, not its text.
		Service.TrackEvent("chat", new Dictionary<string, object> { { "type", chatType }, { "length", message.Length } });
	}
}
