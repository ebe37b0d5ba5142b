/*
 * Fills its texts from the tile data that the base class sets: the author plus a bracketed faction
 * role when there is one, and the message once. The age is refreshed on every frame.
 */
using System;
using TMPro;
using UnityEngine;

// The tile of a plain chat message: author, text and age.
public class FactionMessageTileController : FactionMessageTileControllerBase
{
	[SerializeField] LORNETIATextMeshProUGUI userName;
	[SerializeField] LORNETIATextMeshProUGUI messageText;
	[SerializeField] LORNETIATextMeshProUGUI timeStamp;
	[SerializeField] UITweenController removeTween;

	protected override void PopulateImpl()
	{
		userName.text = data.RoleInBrackets == null ? data.username : data.username + " " + data.RoleInBrackets;
		messageText.text = data.chatInfo.Message;
	}

	protected override void UpdateImpl()
	{
		timeStamp.text = data.timeAgo;
	}

	/// <summary>
	/// onDone runs when the remove tween ends.
	/// </summary>
	public void PlayRemoveTween(Action onDone)
	{
		removeTween.PlayWithCallback(onDone);
	}
}
