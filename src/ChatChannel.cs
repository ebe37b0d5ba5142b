using System;
using System.Collections.Generic;

// One chat channel: the entries of the network channel it is subscribed to, oldest first. New
// messages join at the bottom (the oldest drops out past MaxEntries); older pages load in at the top.
public class ChatChannel
{
	const int MaxEntries = 100;
	const int PageSize = 20;

	readonly ChatNetwork network;
	public readonly string channelName;
	public readonly List<ChatEntryInfo> chatEntries = new List<ChatEntryInfo>();

	string subscribedTo;
	int fetched;

	public event Action OnMessagesClear;
	public event Action<ChatEntryInfo, int> OnMessageAdd;
	public event Action<int> OnMessageRemove;

	public ChatChannel(ChatNetwork network, string channelName)
	{
		this.network = network;
		this.channelName = channelName;
	}

	public bool IsSubscribed { get { return subscribedTo != null; } }

	string Key { get { return channelName + "/" + subscribedTo; } }

	// Leaves the current room, joins the named one and lists its latest page of history.
	public void Subscribe(string room)
	{
		if (IsSubscribed)
			network.Unsubscribe(Key, Receive);
		subscribedTo = room;
		network.Subscribe(Key, Receive);
		chatEntries.Clear();
		foreach (KeyValuePair<string, DateTime> message in network.History(Key, 0, PageSize))
			chatEntries.Add(ToEntry(message.Key, message.Value));
		fetched = chatEntries.Count;
		if (OnMessagesClear != null)
			OnMessagesClear();
	}

	public void Publish(string message)
	{
		if (IsSubscribed)
			network.Publish(Key, message);
	}

	// Adds the page before the oldest entry at the top; false when there was none.
	public bool LoadMore()
	{
		if (!IsSubscribed)
			return false;
		List<KeyValuePair<string, DateTime>> older = network.History(Key, fetched, PageSize);
		fetched += older.Count;
		for (int i = older.Count - 1; i >= 0; i--)
		{
			ChatEntryInfo entry = ToEntry(older[i].Key, older[i].Value);
			chatEntries.Insert(0, entry);
			if (OnMessageAdd != null)
				OnMessageAdd(entry, -1);
		}
		return older.Count > 0;
	}

	void Receive(string message, DateTime serverTime)
	{
		fetched++;
		if (chatEntries.Count >= MaxEntries)
		{
			chatEntries.RemoveAt(0);
			if (OnMessageRemove != null)
				OnMessageRemove(-1);
		}
		ChatEntryInfo entry = ToEntry(message, serverTime);
		chatEntries.Add(entry);
		if (OnMessageAdd != null)
			OnMessageAdd(entry, 1);
	}

	static ChatEntryInfo ToEntry(string message, DateTime serverTime)
	{
		ChatEntryInfo entry = ChatEntryInfo.Deserialize(message);
		entry.TimeOfSubmission = serverTime;
		entry.isUser = entry.UDID == Singleton<SessionManager>.Instance.theSession.ThePlayer.playerId;
		return entry;
	}
}
