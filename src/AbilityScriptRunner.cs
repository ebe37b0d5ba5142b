using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Fires an ability: its target cells are chosen (by the AI, or by the player's taps on the board),
// the effect of its trigger script lands on the board with the script's values, and the battle
// takes the move over through WPGame.OnStartAbilitySequence while the board settles.
public class AbilityScriptRunner : Singleton<AbilityScriptRunner>
{
	const float DestroyTime = 0.3f;

	PlayerState player;
	AbilityState ability;
	Action done;
	int cellsToTap;

	public void Run(PlayerState player, AbilityState ability, Action done)
	{
		this.player = player;
		this.ability = ability;
		this.done = done;
		AbilityHelp.Instance.SelectedGridCells.Clear();
		int count = SelectionCount();
		if (count == 0)
		{
			StartCoroutine(Apply());
		}
		else if (Singleton<WPGame>.Instance.IsHuman(player.Type.IntValue))
		{
			// The player taps the cells; swaps wait until the ability is done.
			PZGame.Instance.inputMode = PZGame.InputMode.None;
			int fitting = 0;
			foreach (PZGameGridCell cell in PZGameBoard.Instance.GetGridCells())
			{
				if (Fits(cell))
				{
					fitting++;
				}
			}
			cellsToTap = Mathf.Min(count, fitting);
			if (cellsToTap == 0)
			{
				StartCoroutine(Apply());
			}
		}
		else
		{
			Singleton<WPGame>.Instance.RunSelectGridCellAI(player.Type.IntValue, count, OnCellChosen, null, ability.Item.Form.CType);
		}
	}

	// A tap on a board cell while the player chooses targets; a cell the script cannot take is refused.
	public void OnCellTapped(PZGameGridCell cell)
	{
		if (cellsToTap <= 0)
		{
			return;
		}
		if (!Fits(cell))
		{
			Singleton<LORNETIASoundPlayer>.Instance.PlayErrorSound();
			return;
		}
		OnCellChosen(cell);
		if (--cellsToTap == 0)
		{
			StartCoroutine(Apply());
		}
	}

	// The AI reports each pick, then null once it has chosen.
	void OnCellChosen(PZGameGridCell cell)
	{
		if (cell == null)
		{
			StartCoroutine(Apply());
			return;
		}
		AbilityHelp.Instance.SelectedGridCells.Add(cell);
		if (cell.block != null)
		{
			cell.block.Bounce();
		}
	}

	PZGame.ScriptNames Script
	{
		get { return ability.Item.Form.TriggerScript; }
	}

	// A trigger value at the ability's level.
	int Value(MinMaxVal val)
	{
		return (int)val.GetInterpolatedParamsValue(ability.Item.LevelGrowth);
	}

	// Gems to pick for the gem scripts (the first trigger value), one cell for a column, row or area,
	// none for a script that needs no target.
	int SelectionCount()
	{
		switch (Script)
		{
			case PZGame.ScriptNames.AnythingGoes:
				return 0;
			case PZGame.ScriptNames.ChooseGemsAndDestroy:
			case PZGame.ScriptNames.ChooseModifiedGemAndDestroy:
			case PZGame.ScriptNames.ChooseGemsByColorAndDestroy:
			case PZGame.ScriptNames.ChooseGemsAndModify:
			case PZGame.ScriptNames.ChooseGemsByColorAndModify:
			case PZGame.ScriptNames.ChooseGemsAndSwapColor:
			case PZGame.ScriptNames.ChooseGemsByColorAndSwapColor:
			case PZGame.ScriptNames.GenericSubmission:
			case PZGame.ScriptNames.StealGems:
				return Mathf.Max(1, Value(ability.Item.Form.triggerScriptData.TriggerVal1));
		}
		return 1;
	}

	GemModifier Modifier
	{
		get { return Script == PZGame.ScriptNames.GenericSubmission ? GemModifier.Submission : (GemModifier)(int)ability.Item.Form.triggerScriptData.TriggerVal2.MinVal; }
	}

	bool IsArea
	{
		get { return Script == PZGame.ScriptNames.ChooseAreaAndDestroy || Script == PZGame.ScriptNames.ChooseAreaAndModify || Script == PZGame.ScriptNames.ChooseAreaAndSwapColor || Script == PZGame.ScriptNames.ChooseAreaAndShuffle; }
	}

	// Whether the script can take this cell: a gem not chosen yet, of the ability's colour for the
	// by-colour scripts, one the opponent modified for the modified-gem and steal scripts, one that can
	// take the modifier for the gem-modify and submission scripts.
	bool Fits(PZGameGridCell cell)
	{
		PZGameBlock block = cell.block;
		if (block == null || block.isBeingDestroyed || AbilityHelp.Instance.IsGridCellSelected(cell))
		{
			return false;
		}
		int other = 1 - player.Type.IntValue;
		switch (Script)
		{
			case PZGame.ScriptNames.ChooseGemsByColorAndDestroy:
			case PZGame.ScriptNames.ChooseGemsByColorAndSwapColor:
				return PZGameBlock.DoBlockColorsMatch(block.gemType, ability.Item.Form.CType);
			case PZGame.ScriptNames.ChooseGemsByColorAndModify:
				return PZGameBlock.DoBlockColorsMatch(block.gemType, ability.Item.Form.CType) && block.CanReceiveGemModifier(Modifier);
			case PZGame.ScriptNames.ChooseModifiedGemAndDestroy:
			case PZGame.ScriptNames.StealGems:
				return block.GetGemModifierForOwner(other) != GemModifier.None;
			case PZGame.ScriptNames.ChooseGemsAndModify:
			case PZGame.ScriptNames.GenericSubmission:
				return block.CanReceiveGemModifier(Modifier) && block.gemModifier != GemModifier.Submission;
		}
		return true;
	}

	// The cells a chosen cell stands for: its column, its row, the area it anchors (moved in to fit
	// the board), or itself.
	List<PZGameGridCell> Targets(PZGameGridCell chosen, out int column0, out int row0, out int column1, out int row1)
	{
		PZGameBoard board = PZGameBoard.Instance;
		AbilityData.TriggerScriptData data = ability.Item.Form.triggerScriptData;
		column0 = column1 = chosen.gridColumn;
		row0 = row1 = chosen.gridRow;
		switch (Script)
		{
			case PZGame.ScriptNames.ChooseColumnAndDestroy:
			case PZGame.ScriptNames.ChooseColumnAndModify:
				row0 = 0;
				row1 = board.gridHeight - 1;
				break;
			case PZGame.ScriptNames.ChooseRowAndDestroy:
			case PZGame.ScriptNames.ChooseRowAndModify:
				column0 = 0;
				column1 = board.gridWidth - 1;
				break;
		}
		if (IsArea)
		{
			int width = Mathf.Clamp(Value(data.TriggerVal1), 1, board.gridWidth);
			int height = Mathf.Clamp(Value(data.TriggerVal2), 1, board.gridHeight);
			column0 = Mathf.Min(column0, board.gridWidth - width);
			row0 = Mathf.Min(row0, board.gridHeight - height);
			column1 = column0 + width - 1;
			row1 = row0 + height - 1;
		}
		List<PZGameGridCell> cells = new List<PZGameGridCell>();
		for (int y = row0; y <= row1; y++)
		{
			for (int x = column0; x <= column1; x++)
			{
				PZGameGridCell cell = board.GetGridCell(x, y);
				if (cell.block != null && !cell.block.isBeingDestroyed && !cells.Contains(cell))
				{
					cells.Add(cell);
				}
			}
		}
		return cells;
	}

	// The board waits (not ready) while the effect lands, the battle enters its ability state, then
	// the board destroys what the effect lined up and the battle deals the damage.
	IEnumerator Apply()
	{
		PZGame game = PZGame.Instance;
		PZGameBoard board = PZGameBoard.Instance;
		WPGame wpGame = Singleton<WPGame>.Instance;
		AbilityData.TriggerScriptData data = ability.Item.Form.triggerScriptData;
		int p = player.Type.IntValue;
		List<PZGameGridCell> chosen = new List<PZGameGridCell>(AbilityHelp.Instance.SelectedGridCells);
		AbilityHelp.Instance.SelectedGridCells.Clear();
		cellsToTap = 0;
		game.SetPuzzleState(PZGame.PuzzleState.None);
		wpGame.OnStartAbilitySequence(ability);

		List<PZGameGridCell> targets = new List<PZGameGridCell>();
		int column0 = 0, row0 = 0, column1 = 0, row1 = 0;
		foreach (PZGameGridCell cell in chosen)
		{
			foreach (PZGameGridCell target in Targets(cell, out column0, out row0, out column1, out row1))
			{
				if (!targets.Contains(target))
				{
					targets.Add(target);
				}
			}
		}
		bool shuffled = false;
		switch (Script)
		{
			case PZGame.ScriptNames.ChooseColumnAndDestroy:
			case PZGame.ScriptNames.ChooseRowAndDestroy:
			case PZGame.ScriptNames.ChooseAreaAndDestroy:
			case PZGame.ScriptNames.ChooseGemsAndDestroy:
			case PZGame.ScriptNames.ChooseModifiedGemAndDestroy:
			case PZGame.ScriptNames.ChooseGemsByColorAndDestroy:
				// Each destroyed gem deals its damage as a matched one would.
				foreach (PZGameGridCell target in targets)
				{
					game.TotalGemDamage += target.block.CalculateDamage(player);
					target.block.isBeingDestroyed = true;
					Singleton<BattleHudController>.Instance.InstantiateGemMatchFX(target, PZGameBlock.DestroyType.None);
				}
				yield return new WaitForSeconds(DestroyTime);
				foreach (PZGameGridCell target in targets)
				{
					if (target.block != null)
					{
						target.block.DestroyBlock();
					}
				}
				board.FallAndRefill();
				break;
			case PZGame.ScriptNames.ChooseGemsAndSwapColor:
			case PZGame.ScriptNames.ChooseGemsByColorAndSwapColor:
			case PZGame.ScriptNames.ChooseAreaAndSwapColor:
				GemType color = (GemType)(int)(Script == PZGame.ScriptNames.ChooseAreaAndSwapColor ? data.TriggerVal3 : data.TriggerVal2).MinVal;
				foreach (PZGameGridCell target in targets)
				{
					target.block.ChangeGemType(color);
					target.block.Bounce();
				}
				break;
			case PZGame.ScriptNames.ChooseColumnAndModify:
			case PZGame.ScriptNames.ChooseRowAndModify:
			case PZGame.ScriptNames.ChooseAreaAndModify:
			case PZGame.ScriptNames.ChooseGemsAndModify:
			case PZGame.ScriptNames.ChooseGemsByColorAndModify:
			case PZGame.ScriptNames.GenericSubmission:
				// The modifier comes from the second value, its parameters (a submission gem's turns)
				// from the third; a submission also holds the opponent in it, the second value being
				// its damage a turn.
				GemModifier modifier = Modifier;
				object param1 = Value(data.TriggerVal3);
				int placed = 0;
				foreach (PZGameGridCell target in targets)
				{
					if (target.block.CanReceiveGemModifier(modifier))
					{
						target.block.SetGemModifier(modifier, param1, data.TriggerVal3.MaxVal, ability, p, true);
						placed++;
					}
				}
				if (modifier == GemModifier.Submission && placed > 0)
				{
					wpGame.StartSubmission(wpGame.Players[1 - p], Value(data.TriggerVal2), placed, GemType.Rainbow, GemType.None, GemSelectionType.Manual, GemModifier.Submission, param1, null);
				}
				break;
			case PZGame.ScriptNames.StealGems:
				// The gem's modifier changes sides, with its parameters.
				foreach (PZGameGridCell target in targets)
				{
					PZGameBoard.SavedBlockInfo info = target.block.SaveBlock();
					info.ownerPlayerIndex = p;
					target.block.RestoreBlock(info);
					target.block.Bounce();
				}
				break;
			case PZGame.ScriptNames.ChooseAreaAndShuffle:
				if (chosen.Count > 0)
				{
					game.Shuffle(PZGame.PuzzleState.Ready, column0, row0, column1, row1, false, false, true);
					shuffled = true;
				}
				break;
		}
		if (!shuffled)
		{
			game.SetPuzzleState(PZGame.PuzzleState.DestroyExistingMatches);
		}
		Action finished = done;
		done = null;
		if (finished != null)
		{
			finished();
		}
	}
}
