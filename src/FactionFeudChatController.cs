/*
 * Keeps a scrolling list of chat tiles in step with the faction feud chat channel and sends the
 * player's messages to it. Start hooks input validation and gives the scroller the channel as its
 * load-more source, then Activate subscribes to the channel's add, remove and clear events, the
 * unblock event and the scroller's load status. Incoming entries are filtered by blocked authors,
 * expired start or end notices and team before they become FactionMessageTileData in
 * factionFeudMessageTileList, which is copied into the scroller on each refresh. Outgoing text is
 * cleaned, trimmed, wrapped in a ChatEntryInfo tagged with alliance and team, serialized and
 * published to the same channel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class FactionFeudChatController : MonoBehaviour
{
	#region Members

	[SerializeField] public ChatScrollerController chatScrollerController;
	[SerializeField] GameObject Spinner_Root;
	[SerializeField] InputField chatInput;
	[SerializeField] public UITweenController showChatPopupTween;
	[SerializeField] public UITweenController hideChatPopupTween;

	public AudioClip expandSound;
	public AudioClip collapseSound;
	public AudioClip clickSound;
	public AudioClip clickSound2;

	/// <summary>
	/// Tiles that passed the filters in AddFactionFeudMessageTile; entries added with a negative
	/// position go to the front and all others to the end. Each tile gets OnDestroy called before
	/// the list is cleared.
	/// </summary>
	List<FactionMessageTileData>	factionFeudMessageTileList			= new List<FactionMessageTileData>();
	/// <summary>
	/// Stays true until the first full reload, so only that first reload jumps the scroller to the
	/// end.
	/// </summary>
	bool							firstFactionFeudChatRefresh			  =	true;
	#endregion

	#region Init
	void Start()
	{
		chatInput.onValidateInput += ValidateChatInput;
		// The scroller pulls further messages from the same channel whose events Activate
		// subscribes to.
		chatScrollerController.loadMore = Singleton<ChatChannelManager>.Instance.GetChannel(ChatChannelType.FACTION_FEUD);

		Activate();
	}

	void Update()
	{}

	public void DestroyChatController()
	{
		chatInput.onValidateInput -= ValidateChatInput;

		ClearFactionFeudMessageTileList();
	}
	#endregion

	#region Methods

	public void Activate()
	{
		// Unsubscribing first means repeated Activate calls leave one handler per event instead of
		// stacking duplicate subscriptions.
		Deactivate();

		Singleton<ChatChannelManager>.Instance.GetChannel(ChatChannelType.FACTION_FEUD).OnMessagesClear		+= OnFactionFeudChatClear;
		Singleton<ChatChannelManager>.Instance.GetChannel(ChatChannelType.FACTION_FEUD).OnMessageAdd		+= OnFactionFeudChatAdd;
		Singleton<ChatChannelManager>.Instance.GetChannel(ChatChannelType.FACTION_FEUD).OnMessageRemove		+= OnFactionFeudChatRemove;

		Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.onUnblockUser += OnUnblockUser;

		chatScrollerController.OnLoadStatusChanged += SetLoadingSpinnerActive;

	}

	public void Deactivate()
	{
		// The singletons are checked because Deactivate can run while they are already gone, and
		// Activate's subscriptions are removed only if they still exist.
		if(Singleton<ChatChannelManager>.HasInstance)
		{
			Singleton<ChatChannelManager>.Instance.GetChannel(ChatChannelType.FACTION_FEUD).OnMessagesClear		-= OnFactionFeudChatClear;
			Singleton<ChatChannelManager>.Instance.GetChannel(ChatChannelType.FACTION_FEUD).OnMessageAdd		-= OnFactionFeudChatAdd;
			Singleton<ChatChannelManager>.Instance.GetChannel(ChatChannelType.FACTION_FEUD).OnMessageRemove		-= OnFactionFeudChatRemove;
		}

		if(Singleton<PlayerInfoScript>.HasInstance &&
			Singleton<PlayerInfoScript>.Instance.SaveData != null &&
			Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData != null)
		{
			Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.onUnblockUser -= OnUnblockUser;
		}

		chatScrollerController.OnLoadStatusChanged -= SetLoadingSpinnerActive;

	}

	#region FactionFeudChatMethods
	public void SetChannelChangeFactionFeud()
	{
		if( !Singleton<ChatChannelManager>.Instance.IsSubscribedToFactionFeud() )
		{
			Singleton<ChatChannelManager>.Instance.GetChannel(ChatChannelType.FACTION_FEUD).Subscribe(Singleton<AllianceManager>.Instance.PlayerAlliance.Name);
		}
	}

	void OnFactionFeudChatClear()
	{
		ClearFactionFeudMessageTileList();
		// The empty list is pushed to the scroller at once, then the reload rebuilds it from the
		// channel and refreshes again.
		RefreshChatScroller();
		ReloadFactionFeudMessageTileList();
	}

	public void OnFactionFeudChatAdd(ChatEntryInfo chatInfo, int where)
	{
		bool successful = AddFactionFeudMessageTile(chatInfo, where);

		if( successful )
		{
			// Jumps only for the player's own message or when the view was already near the
			// bottom, so reading older history is not interrupted.
			RefreshChatScroller(chatInfo.isUser || IsScrollerAtBottom(), where);
		}
	}

	public void OnFactionFeudChatRemove(int where)
	{
		// Removes the last tile for a non-negative position and the first for a negative one,
		// whichever tile is at that end.
		RemoveFactionFeudMessageTile(where);
		RefreshChatScroller();
	}

	/// <summary>
	/// Positive where jumps to the end, negative scrolls to the top where prepended entries land,
	/// and zero leaves the position as the reset put it.
	/// </summary>
	public void RefreshChatScroller (bool jumpToEnd = false, int where = 1)
	{
		if(chatScrollerController == null)
		{
			return;
		}

		// The scroller receives an array copy, so later list changes show only after another
		// refresh.
		chatScrollerController.SetData(factionFeudMessageTileList.ToArray());
		chatScrollerController.Reset(true);

		if(jumpToEnd)
		{
			if(where > 0)
			{
				chatScrollerController.myScroller.JumpToEnd();
			}
			else if( where < 0)
			{
				chatScrollerController.myScroller.ScrollPosition = 0;
			}
		}

		AdjustPadding(chatScrollerController);

	}

	void ClearFactionFeudMessageTileList()
	{
		foreach(FactionMessageTileData tile in factionFeudMessageTileList)
		{
			tile.OnDestroy();
		}
		factionFeudMessageTileList.Clear();
	}

	public void ReloadFactionFeudMessageTileList()
	{
		ClearFactionFeudMessageTileList();

		foreach(ChatEntryInfo chatInfo in Singleton<ChatChannelManager>.Instance.GetChannel(ChatChannelType.FACTION_FEUD).chatEntries)
		{
			if(chatInfo == null) continue; // This can become null during the loop; we don't want to crash
			AddFactionFeudMessageTile(chatInfo);
		}

		// Only the first reload jumps to the end; later ones keep the reset position.
		RefreshChatScroller(firstFactionFeudChatRefresh);
		firstFactionFeudChatRefresh = false;
	}

	/// <summary>
	/// Returns false when the entry is filtered out, and callers then skip the scroller refresh.
	/// </summary>
	bool AddFactionFeudMessageTile(ChatEntryInfo chatInfo, int where = 1)
	{
		// skip it if the player blocked the author
		if(Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.IsUserBlocked(chatInfo.UDID))
		{
			return false;
		}

		switch (chatInfo.Type) 
		{
		case ChatEntryInfo.EType.FactionFeud_Starting:
		case ChatEntryInfo.EType.FactionFeud_Ending:
		{
			// For start and end notices the message text holds a Unix timestamp; text that does
			// not parse drops the notice.
			float time = 0f;
			try{
				time = float.Parse(chatInfo.Message);
			}catch(Exception) 
			{
				return false;
			}
				
			// Only display this notification while its time is still ahead of the current server time.
			if(TFUtils.ServerTimeUtc.UnixTimestamp() >= time)
			{
				return false;
			}
			break;
		}
		default :
			break;
		}

		// With no matchup or an empty team ID, only entries without a team are shown; otherwise
		// team IDs must match exactly, so team A sees no entry tagged with team B.
		string myTeamID = (Singleton < FactionFeudManager > .Instance .curAllianceMatchup == null) ? null : Singleton < FactionFeudManager > .Instance .curAllianceMatchup .teamID;
		bool isMyTeamIDEmpty = string.IsNullOrEmpty(myTeamID);
		if (isMyTeamIDEmpty)
		{
			if(!string.IsNullOrEmpty(chatInfo.TeamID))
			{
				return false;
			}
		// Only the corresponding allliance member can see the messages.
		}else if(chatInfo .TeamID != myTeamID)
		{
			return false;
		}
			
		FactionFeudController feudUI = Singleton<UIManager>.Instance.GetScreen<FactionFeudController>();
		// While the feud screen's chat popup is shown, each accepted entry resets the player's
		// faction feud chat stack counter.
		if (feudUI != null && feudUI.chatPopupShown) {
			Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.ResetFactionFeudChatStackCounter();
		}
		
		FactionMessageTileData	tile				= new FactionMessageTileData(chatInfo);

		if( where < 0 )
		{
			factionFeudMessageTileList.Insert(0, tile);
		}
		else
		{

			factionFeudMessageTileList.Add(tile);
		}

		return true;

	}

	/// <summary>
	/// Checks visible cells first and, on a match, removes the entry only after its removal tween
	/// ends; otherwise it looks through the scroller data and removes the first match at once.
	/// </summary>
	bool RemoveFactionFeudMessageTile(ChatEntryInfo.EType type, string UDID)
	{
		GameObject[] chatEntryObjList = chatScrollerController.GetActiveCells();
		foreach(GameObject obj in chatEntryObjList)
		{
			FactionMessageTileController tile = obj.GetComponent<FactionMessageTileController>();
			if( (tile.data.chatInfo.Type == type) && (tile.data.chatInfo.UDID == UDID) )
			{
				tile.PlayRemoveTween(() => {
					RemoveFactionFeudMessageTile(tile.data.chatInfo);
					RefreshChatScroller();
				});
				return true;
			}
		}
		foreach(ScrollerDataBase data in chatScrollerController.GetData())
		{
			ChatEntryData entryData = data as ChatEntryData;
			if( (entryData.chatInfo.Type == type) && (entryData.chatInfo.UDID == UDID) )
			{
				RemoveFactionFeudMessageTile(entryData.chatInfo);
				return true;
			}
		}
		return false;
	}

	bool RemoveFactionFeudMessageTile(ChatEntryInfo chatEntryInfo)
	{
		// Matches with ChatEntryInfo.Equals and removes only the first matching tile.
		int index = factionFeudMessageTileList.FindIndex((FactionMessageTileData tile) => {
			return tile.chatInfo.Equals(chatEntryInfo);
		});
		if( index >= 0 )
		{
			factionFeudMessageTileList.RemoveAt(index);
			return true;
		}
		return false;
	}

	void RemoveFactionFeudMessageTile(int where)
	{
		if((factionFeudMessageTileList.Count > 0))
		{
			// Mirrors the insertion rule in AddFactionFeudMessageTile, so negative positions act
			// on the front of the list.
			factionFeudMessageTileList.RemoveAt(where >= 0 ? factionFeudMessageTileList.Count - 1 : 0);
		}
	}

	#endregion

	public void AdjustPadding (ScrollerController control)
	{
		// A negative ScrollSize becomes top padding of the same size, for example -120 gives 120,
		// which pushes the cells down; any non-negative size gives 0.
		control.myScroller.mPaddingResource.top = (control.myScroller.ScrollSize < 0 ? (int)-control.myScroller.ScrollSize : 0);
	}

	public void SetLoadingSpinnerActive(bool _tf)
	{
		if(Spinner_Root != null)
		{
			Spinner_Root.SetActive(_tf);
		}
	}

	bool IsScrollerAtBottom()
	{
		ChatScrollerController refScroller = chatScrollerController;
		if(refScroller != null &&
			refScroller.myScroller != null &&
			refScroller.myScroller.GetContainer != null &&
			refScroller.myScroller.scrollRect != null )
		{
			// Counts as bottom when there is nothing to scroll or the position is within 5 units
			// of the end, so 797 of 800 passes and 790 does not.
			return ( refScroller.myScroller.ScrollSize <= 0 || refScroller.myScroller.ScrollSize - refScroller.GetScrollerPos() <= 5f);
		}
		return false;
	}
	#endregion

	#region Events
	public void OnClickSend()
	{
		if(Singleton<UserSuspensionManager>.Instance.BlockChatAccessIfRequested() ||
			chatInput == null ||
			!Singleton<AllianceManager>.Instance.PlayerAlliance.hasRealAllianceName() )
		{
			return;
		}

		string newText = chatInput.text;

		// Profanity is replaced before trimming, so the emptiness check sees the filtered text.
		if(DataManager<ProfanityFilterDataManager, ProfanityFilterData>.Instance != null)
		{
			newText = DataManager<ProfanityFilterDataManager, ProfanityFilterData>.Instance.ReplaceProfanity(newText);
		}

		Singleton<LORNETIASoundPlayer>.Instance.PlayOneShot(clickSound2, false);
		
		newText = newText.Trim();

		if(!string.IsNullOrEmpty(newText))
		{
			// The input is cleared only when there is something to send, so whitespace-only text
			// stays in the field.
			chatInput.text = string.Empty;
			SendChat(newText);
		}
	}

	/// <summary>
	/// Static so it can send without a controller instance; it repeats the suspension and
	/// alliance-name checks for that reason.
	/// </summary>
	public static void SendChat(string text)
	{
		if( Singleton<UserSuspensionManager>.Instance.BlockChatAccessIfRequested() ||
			!Singleton<AllianceManager>.Instance.PlayerAlliance.hasRealAllianceName())
		{
			return;
		}

		Player thePlayer					= Singleton<SessionManager>.Instance.theSession.ThePlayer;
		string MultiplayerPlayerName		= Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.MultiplayerPlayerName;
		string udid							= thePlayer.playerId;
		// Send the chat text to yourself and other players
		ChatEntryInfo	chatInfo			= new ChatEntryInfo();
		chatInfo.UDID						= udid;
		chatInfo.UserName					= MultiplayerPlayerName;
		chatInfo.Message					= text;
		chatInfo.TargetAlliance				= Singleton<AllianceManager>.Instance.PlayerAlliance.Name;
		// An empty team ID outside a matchup matches the filter in AddFactionFeudMessageTile,
		// which shows such entries only to players without a team.
		chatInfo.TeamID						= (Singleton<FactionFeudManager>.Instance.curAllianceMatchup == null) ? string.Empty : Singleton<FactionFeudManager>.Instance.curAllianceMatchup.teamID;
		chatInfo.TimeOfSubmission			= TFUtils.ServerTimeUtc;

		string	message						= chatInfo.Serialize();

		// Analytics
		string chatType						= Singleton<ChatChannelManager>.Instance.GetChannel(ChatChannelType.FACTION_FEUD).channelName;
		// Drops the four-letter prefix for analytics, so a channel named "ChatFeud" is tracked as
		// "Feud".
		if(chatType.StartsWith("Chat"))
		{
			chatType = chatType.Substring(4);
		}

		WPAnalyticsManager.Instance.TrackChat(chatType, chatInfo.Message);

		Singleton<ChatChannelManager>.Instance.GetChannel(ChatChannelType.FACTION_FEUD).Publish(message);
	}

	public void JumpUp()
	{
		// Position 0 is the top of the list, where the oldest loaded entries sit.
		chatScrollerController.ScrollToPosition(0);
	}

	public void JumpBack()
	{
		chatScrollerController.ScrollToPosition(chatScrollerController.myScroller.ScrollSize);
	}

	char ValidateChatInput(string text, int charIndex, char addedChar)
	{
		if( char.IsSurrogate(addedChar) )
		{
			// Returning the null character makes the InputField reject the character, so surrogate
			// halves, such as those of most emoji, never enter the text.
			return '\0';
		}
		return addedChar;
	}

	void OnUnblockUser(string uuid)
	{
		// Blocked authors are filtered only when tiles are added, so a full rebuild is needed to
		// show the unblocked user's earlier messages.
		ReloadFactionFeudMessageTileList();
	}
	#endregion

}
