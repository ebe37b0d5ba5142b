// Stand-in for the chat network (a hosted publish/subscribe service): in memory, each message published on a channel goes to that channel's subscribers with the server's time.
using System;
using System.Collections.Generic;

public class ChatNetwork
{
	static readonly DateTime serverStart = new DateTime(2019, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	readonly Dictionary<string, List<Action<string, DateTime>>> subscribers = new Dictionary<string, List<Action<string, DateTime>>>();
	readonly Dictionary<string, List<KeyValuePair<string, DateTime>>> history = new Dictionary<string, List<KeyValuePair<string, DateTime>>>();

	// The server's clock runs with the simulated game clock from a fixed start.
	public static DateTime ServerTimeUtc { get { return serverStart.AddSeconds(UnityEngine.Time.time); } }

	public void Subscribe(string channel, Action<string, DateTime> onMessage)
	{
		if (!subscribers.ContainsKey(channel)) subscribers[channel] = new List<Action<string, DateTime>>();
		subscribers[channel].Add(onMessage);
	}

	public void Unsubscribe(string channel, Action<string, DateTime> onMessage)
	{
		if (subscribers.ContainsKey(channel)) subscribers[channel].Remove(onMessage);
	}

	public void Publish(string channel, string message)
	{
		KeyValuePair<string, DateTime> sent = new KeyValuePair<string, DateTime>(message, ServerTimeUtc);
		if (!history.ContainsKey(channel)) history[channel] = new List<KeyValuePair<string, DateTime>>();
		history[channel].Add(sent);
		if (subscribers.ContainsKey(channel))
			foreach (Action<string, DateTime> onMessage in subscribers[channel].ToArray()) onMessage(sent.Key, sent.Value);
	}

	// Up to count messages published on the channel before the given number of newest ones, oldest first.
	public List<KeyValuePair<string, DateTime>> History(string channel, int skipNewest, int count)
	{
		List<KeyValuePair<string, DateTime>> all;
		if (!history.TryGetValue(channel, out all)) return new List<KeyValuePair<string, DateTime>>();
		int end = Math.Max(0, all.Count - skipNewest);
		int start = Math.Max(0, end - count);
		return all.GetRange(start, end - start);
	}
}
