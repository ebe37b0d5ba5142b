/*
 * What a tap on a bench portrait does depends on the game state. Outside P1TagSwitchChoice, it
 * opens a character card for that player. In that state, it asks WPGame to tag in the matching
 * user player and shows the turns left when the tag is refused. When a card closes, the choice
 * prompt follows the same state.
 */
using TMPro;
using UnityEngine;

// The user's bench: a tapped portrait opens the wrestler's card, a tap on which tags them in; after an
// elimination the prompt asks for one, and a tapped portrait picks it.
public class HUDPlayerTeamController : HUDCommonTeamController
{
	public GameObject characterChoicePrompt;
	public TextMeshProUGUI characterChoiceText;
	public GameObject characterFlyoutPrefab;
	public Transform characterFlyoutParent;

	private HUDCharacterFlyoutScript characterFlyout;

	public void OnClickPortrait(HeroPortraitScript portrait)
	{
		WPGame game = Singleton<WPGame>.Instance;
		if (game.GetCurrentGameState() != GameState.P1TagSwitchChoice)
		{
			Singleton<BattleHudController>.Instance.HideHoloHUDFlyouts();
			characterFlyout = characterFlyoutParent.InstantiateAsChild(characterFlyoutPrefab).GetComponent<HUDCharacterFlyoutScript>();
			characterFlyout.Populate(game.GetPlayer(portrait.allPlayersIndex));
			characterFlyout.Show();
			return;
		}
		// This maps the portrait's all-players index to its position in UserPlayers.
		// Array.FindIndex gives -1 when no player matches.
		int index = System.Array.FindIndex(game.UserPlayers, p => p.allPlayersIndex == portrait.allPlayersIndex);
		// If the portrait is not on this bench, PlayerTagClicked is never called. In that case,
		// and when WPGame refuses the tag, the battle message becomes the wait text with <turns>
		// filled from playerSwitchCounter.
		if (!heroPortraits.Contains(portrait) || !game.PlayerTagClicked(index, game.GetCurrentGameState() == GameState.P1TagSwitchChoice))
		{
			Singleton<BattleMessagesController>.Instance.messageText.text = LORNETIALocalization.Get("!!BATTLE_CHARACTER_WAIT_TO_DEPLOY").Replace("<turns>", game.playerSwitchCounter.ToString());
		}
	}

	public void CloseCharacterFlyout()
	{
		if (characterFlyout != null)
		{
			characterFlyout.Hide();
			characterFlyout = null;
		}
	}

	public void ShowCharacterChoicePrompt(bool show)
	{
		characterChoicePrompt.SetActive(show);
		characterChoiceText.text = show ? LORNETIALocalization.Get("!!BATTLE_CHOOSE_CHARACTER") : "";
	}

	public void OnCloseCharacterFlyout()
	{
		ShowCharacterChoicePrompt(Singleton<WPGame>.Instance.GetCurrentGameState() == GameState.P1TagSwitchChoice);
	}
}
