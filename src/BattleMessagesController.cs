/*
 * Writes localized battle messages into fixed text fields, filling the <name>, <amount> and
 * <count> tokens, and spawns a floating damage number over the hit wrestler's HUD portrait; each
 * call overwrites what its field showed before.
 */
using TMPro;
using UnityEngine;

// The battle's message line: who is taking a turn, the damage each hit deals, submission status.
public class BattleMessagesController : Singleton<BattleMessagesController>
{
	public TextMeshProUGUI opponentTakingTurnText;
	public TextMeshProUGUI messageText;
	public TextMeshProUGUI submissionText;
	public TextMeshProUGUI gemCounterText;
	public DamageIndicator damageIndicatorPrefab;

	public void ShowOpponentTakingTurn()
	{
		opponentTakingTurnText.gameObject.SetActive(true);
		opponentTakingTurnText.text = LORNETIALocalization.Get("!!OPPONENT_TAKING_TURN");
	}

	public void HideOpponentTakingTurn()
	{
		opponentTakingTurnText.gameObject.SetActive(false);
	}

	public void ShowDamage(PlayerState player, int amount)
	{
		// Positive amounts use the damage key and zero or negative ones the healing key, with the
		// absolute value shown: -30 prints 30 as healed.
		string key = amount > 0 ? "!!DAMAGE_TAKEN" : "!!HEALED";
		messageText.text = LORNETIALocalization.Get(key).Replace("<name>", player.Wrestler.Form.Name).Replace("<amount>", Mathf.Abs(amount).ToString());
		// The number floats up over the wrestler's portrait and fades.
		Transform target = Singleton<BattleHudController>.Instance.GetHeroPortrait(player.allPlayersIndex).particleTarget;
		Singleton<ParticleCanvasController>.Instance.SpawnVFX(damageIndicatorPrefab.gameObject, target).GetComponent<DamageIndicator>().Setup(player.GetPlayerIndex(), amount);
	}

	public void PlayDamageVFXSpecial(PlayerState player, int amount)
	{
		// Zero or negative amounts show nothing here.
		if (amount > 0)
		{
			ShowDamage(player, amount);
		}
	}

	public void ShowTagIn(PlayerState player)
	{
		messageText.text = LORNETIALocalization.Get("!!TAGS_IN").Replace("<name>", player.Wrestler.Form.Name);
	}

	public void ShowSubmissionMessage(PlayerState player)
	{
		// The line is visible only during a submission, but its text is rewritten either way.
		submissionText.gameObject.SetActive(player.inSubmission);
		submissionText.text = LORNETIALocalization.Get("!!IN_SUBMISSION").Replace("<name>", player.Wrestler.Form.Name).Replace("<count>", ((int)player.pinnedGemCount).ToString());
	}

	public void ShowGemCounter(PZGameGridCell cell, int amount, bool block)
	{
		// block true prints a minus, false a plus: cell X, amount 5, block false gives X +5.
		gemCounterText.text = cell.name + (block ? " -" : " +") + amount;
	}
}
