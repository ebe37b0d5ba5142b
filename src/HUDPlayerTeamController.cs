using TMPro;
using UnityEngine;

// The user's bench: a tapped portrait tags that wrestler in, and after an elimination the prompt asks for one.
public class HUDPlayerTeamController : HUDCommonTeamController
{
	public GameObject characterChoicePrompt;
	public TextMeshProUGUI characterChoiceText;

	public void OnClickPortrait(HeroPortraitScript portrait)
	{
		WPGame game = Singleton<WPGame>.Instance;
		int index = System.Array.FindIndex(game.UserPlayers, p => p.allPlayersIndex == portrait.allPlayersIndex);
		if (!heroPortraits.Contains(portrait) || !game.PlayerTagClicked(index, game.GetCurrentGameState() == GameState.P1TagSwitchChoice))
		{
			Singleton<BattleMessagesController>.Instance.messageText.text = LORNETIALocalization.Get("!!BATTLE_CHARACTER_WAIT_TO_DEPLOY").Replace("<turns>", game.playerSwitchCounter.ToString());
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
