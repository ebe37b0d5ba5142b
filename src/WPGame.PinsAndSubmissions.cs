/*
 * Handles a battle's moves into pin and submission states, bracketing of ability sequences,
 * rainbow gem spawning and the per-turn working of an active submission, all on the shared WPGame
 * state. Starting a pin or a submission first clears pending extra turns and hides the HUD's combo
 * and gem counters. The pin path picks a gem through the active quest before it calls BeginPin.
 * OnStartAbilitySequence sets the usingAbility and usingAbilityState fields, which
 * OnEndAbilitySequence then clears. OnEndSubmissionTurn re-reads the board's count of
 * submission-modified gems to decide when a submission ends, and AI-vs-AI logging tallies pins and
 * submissions per wrestler.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public partial class WPGame : Singleton<WPGame> {
	private void StartPinEvent(PlayerState player) {
		// A player who is already pinned is left untouched, so the pin state and HUD counters are
		// not reset a second time.
		if (player.pinned) {
			return;
		}
		inPinEvent = true;
		extraTurnCount = 0;
		SetBroadcastExtraTurn(false);

		pinnedAccumulatedDamage = 0;

		QuestData questData = Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest;
		string randomGemId = PZGameBoard.ChooseRandomGemID(true, questData.EasyPin, true, null);
		// If the quest-based pick gives null or empty, a second pick is made with the EasyPin
		// argument forced false; if the gem data still comes back null, no pin begins, though the
		// HUD counters below are still hidden.
		if (string.IsNullOrEmpty(randomGemId)) randomGemId = PZGameBoard.ChooseRandomGemID(true, false, true, null);
		GemData randomGem = DataManager<GemDataManager, GemData>.Instance.GetData(randomGemId, true);
		if (randomGem != null) {
			// Pin damage is the original calculated damage plus this player's accumulated damage,
			// truncated to int; for example, 120.5 + 30 gives 150.
			player.BeginPin(3, GemType.Rainbow, (int)(origCalculatedDamage + accumulatedDamage[player.Type.IntValue]));

			Singleton<BattleHudController>.Instance.DisplayPinnedGemCount = 0;
			Singleton<BattleHudController>.Instance.PinnedTotalFillAmount = 0;

			// The pinned icon is refreshed only while the player still has HP.
			if (player.HP > 0) {
				Singleton<BattleHudController>.Instance.UpdatePinnedIcon();
			}

			UITweenController tween = player == Players[0] ? player1pinned : player2pinned;
			if (tween != null) {
				tween.Play();
			}

			if (enableAIvsAILogging) {
				AIvsAIWrestlerStats wrestlerStats = GetAIvsAIWrestlerStats(player);
				if (wrestlerStats != null) {
					// The bounds check keeps writes inside pinHP, while pinnedCount still
					// increments past the array length so the total stays right; negative HP is
					// logged as 0.
					if (wrestlerStats.pinnedCount >= 0 && wrestlerStats.pinnedCount < wrestlerStats.pinHP.Length) {
						int hp = player.HP;
						wrestlerStats.pinHP[wrestlerStats.pinnedCount] = (hp >= 0) ? hp : 0;
					}
					++wrestlerStats.pinnedCount;
				}
			}
		}

		Singleton<BattleHudController>.Instance.HideComboCounters();
		Singleton<BattleHudController>.Instance.HideGemCounters();
		Singleton<BattleHudController>.Instance.UpdateTurnCounterBig();
		
		// Negative HP is clamped to zero after the pin setup, whether or not a pin began.
		if (player.HP <= 0) player.HP = 0;
	}

	public void StartSubmission(PlayerState player, int submissionDamage, int submissionGemCount, GemType submissionGemType, GemType replacedGemType, GemSelectionType selectionType, GemModifier replaceModifier, object replaceModifierParam1, object replaceModifierParam2) {
		extraTurnCount = 0;
		SetBroadcastExtraTurn(false);

		player.BeginSubmission(submissionDamage, submissionGemCount, submissionGemType, replacedGemType, selectionType, replaceModifier, replaceModifierParam1, replaceModifierParam2);
		Singleton<BattleHudController>.Instance.UpdatePinnedIcon();
		Singleton<BattleHudController>.Instance.OnStartSubmission();

		Singleton<BattleHudController>.Instance.HideComboCounters();
		Singleton<BattleHudController>.Instance.HideGemCounters();
		
		// Only blocks that already carry the Submission modifier and have a highlight tween play
		// it; null slots are skipped.
		foreach (PZGameBlock block in PZGameBoard.Instance.Blocks) {
			if (block != null && block.gemModifier == GemModifier.Submission && block.submissionHighlightTween != null) {
				block.submissionHighlightTween.Play();
			}
		}

		if (enableAIvsAILogging) {
			AIvsAIWrestlerStats wrestlerStats = GetAIvsAIWrestlerStats(player);
			if (wrestlerStats != null) {
				++wrestlerStats.submissionCount;
			}
		}
	}

	/// <summary>
	/// Returns true only for the six listed colours; Rainbow and every other type give false.
	/// </summary>
	public static bool IsColoredGem(GemType gemType) {
		switch (gemType) {
			case GemType.Black:
			case GemType.Red:
			case GemType.Blue:
			case GemType.Green:
			case GemType.Yellow:
			case GemType.Purple:
				return true;
		}
		return false;
	}

	public void OnStartAbilitySequence(AbilityState abilityState) {
		outcomeTrigger = OutcomeTrigger.ability;

		PZGame.Instance.SwappedGridCells[0] = null;
		PZGame.Instance.SwappedGridCells[1] = null;

		// A turn or playing-move state maps to that player's ability state; any other state falls
		// back to the current player, where User means player 1.
		switch (mGameState) {
			case GameState.P1Turn:
			case GameState.P1PlayingMove:
				SetGameState(GameState.P1Ability);
				break;

			case GameState.P2AI:
			case GameState.P2PlayingMove:
				SetGameState(GameState.P2Ability);
				break;

			default:
				if (currentPlayer.Type == PlayerType.User) SetGameState(GameState.P1Ability);
				else SetGameState(GameState.P2Ability);
				break;

		}

		usingAbilityState = abilityState;
		usingAbility = true;
	}

	void OnEndAbilitySequence(int playerIndex) {
		Singleton<BattleHudController>.Instance.SelectedSlot = -1;
		// Without a matching start call, usingAbilityState is null and only the flags are reset.
		if (usingAbilityState != null) {
			ClearIncreasedAbilityLevel(playerIndex, usingAbilityState.Item.Form.CType);
			usingAbilityState = null;
		}
		usingAbility = false;
	}
	
	public void SpawnRainbowGem(int col, int row) {
		PZGameGridCell gridCell = PZGameBoard.Instance.GetGridCell(col, row);
		if (gridCell != null) {
			if (gridCell.block != null) {
				gridCell.block.DestroyBlock();
			}

			// Re-checked after DestroyBlock: if a block is still there, no rainbow gem spawns and
			// rainbowGemCount is unchanged.
			if (gridCell.block == null) {
				PZGameBoard boardInstance = PZGameBoard.Instance;
				// World position is the board's transform position plus the column or row offset.
				float x = boardInstance.transform.position.x + boardInstance.GetBlockX(gridCell.gridColumn);
				float y = boardInstance.transform.position.y + boardInstance.GetBlockY(gridCell.gridRow);
				PZGameBoard.Instance.SpawnBlock(gridCell.gridColumn, gridCell.gridRow, x, y, null, GemType.Rainbow);

				PZGame.Instance.SetPuzzleState(PZGame.PuzzleState.DestroyExistingMatches);
				++rainbowGemCount;
			}
		}
	}
	
	public void OnEndSubmissionTurn() {
		if (currentPlayer != null && currentPlayer.inSubmission) {
			// An extra turn uses up this submission turn, so no damage or countdown happens.
			if (extraTurnCount > 0) {
				DecrementExtraTurnCount();
				Singleton<BattleHudController>.Instance.ShowExtraTurnBanner(currentPlayer.Type.IntValue, 1);

			} else {
				++currentPlayer.submissionTurnCount;
				currentPlayer.pinnedGemCount = PZGameBoard.Instance.GetModifiedGemCount(GemModifier.Submission);
				// In the ladder UI the opponent gets ApplyDamage with -1, and the submission ends
				// once the opponent's HP reaches MaxHP; otherwise the submitting player takes
				// submissionDamage.
				if (IsUsingLadderUI()) {
					PlayerState oppState = currentPlayer == Players[0] ? Players[1] : Players[0];
					ApplyDamage(oppState, -1);
					if (oppState.HP >= oppState.MaxHP) {
						currentPlayer.inSubmission = false;
						currentPlayer.pinnedGemCount = 0;
						Singleton<BattleHudController>.Instance.UpdatePinnedIcon();
					}
				}
				else 
				{
					ApplyDamage(currentPlayer, currentPlayer.submissionDamage);
					Singleton<BattleMessagesController>.Instance.PlayDamageVFXSpecial(currentPlayer, currentPlayer.submissionDamage);
				}

				// With no submission gems left the submission ends; otherwise, unless the game is
				// over, the gems count down and the count is read again, since the countdown can
				// clear them.
				if (currentPlayer.pinnedGemCount <= 0) {
					currentPlayer.pinnedGemCount = 0;
					currentPlayer.inSubmission = false;
					Singleton<BattleHudController>.Instance.UpdatePinnedIcon();

				} else if (!IsEndGame(currentPlayer.Type.IntValue)) {
					PZGameBoard.Instance.ProcessCountdownSubmissionGems();

					currentPlayer.pinnedGemCount = PZGameBoard.Instance.GetModifiedGemCount(GemModifier.Submission);

					if (currentPlayer.pinnedGemCount <= 0) {
						currentPlayer.pinnedGemCount = 0;
						currentPlayer.inSubmission = false;
						Singleton<BattleHudController>.Instance.UpdatePinnedIcon();
					}
				}
			}
		}
	}
	
	public void RunSelectGridCellAI(int playerIndex, int selectionCount, Action<PZGameGridCell> callback, Action updateCallback, GemType matchGemType) {
		// Returns at once; the selection runs as a coroutine and reports through the callbacks.
		StartCoroutine(PlayerAI_SelectGridCell(playerIndex, selectionCount, callback, updateCallback, matchGemType));
	}
}
