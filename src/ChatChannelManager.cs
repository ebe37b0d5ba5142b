/*
 * Hands out one ChatChannel per channel type. Each is created on its first request, and all of
 * them share a single ChatNetwork; a channel's name comes from the channelNames table.
 */
using System.Collections.Generic;

// The game's chat channels, one per type, over its connection to the chat network.
public class ChatChannelManager : Singleton<ChatChannelManager>
{
	static readonly Dictionary<ChatChannelType, string> channelNames = new Dictionary<ChatChannelType, string> {
		{ ChatChannelType.FACTION_FEUD, "ChatFactionFeud" }
	};

	readonly ChatNetwork network = new ChatNetwork();
	readonly Dictionary<ChatChannelType, ChatChannel> channels = new Dictionary<ChatChannelType, ChatChannel>();

	public ChatChannel GetChannel(ChatChannelType type)
	{
		ChatChannel channel;
		if (!channels.TryGetValue(type, out channel))
			channels[type] = channel = new ChatChannel(network, channelNames[type]);
		return channel;
	}

	public bool IsSubscribedToFactionFeud()
	{
		// The first call creates the channel, which starts out unsubscribed.
		return GetChannel(ChatChannelType.FACTION_FEUD).IsSubscribed;
	}
}
