/*
 * Picks grid cells for an AI-controlled player while an ability asks for targets, running as a
 * Unity coroutine on the WPGame singleton. On each of selectionCount passes it branches on the
 * selected ability's trigger script and scores candidate cells, rows, columns or areas. Scoring
 * uses GemMatch AI priorities or trial board matches, and a random pick is made among the
 * best-scoring ties. Several modify scripts hand off to PlayerAI_SelectGridCellForChooseAndModify
 * and read its result field. When nothing is chosen, a random unselected cell with a block is
 * used; each pick goes to the callback followed by a pause, and a final null callback marks the
 * end after game state and input mode are reset.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public partial class WPGame : Singleton<WPGame>
{
	/// <summary>
	/// Coroutine where playerIndex 0 or 1 selects the hero or villain states. selectionCount sets
	/// how many picks are attempted; zero gives none but still runs the closing reset and the null
	/// callback. matchGemType narrows the by-color scripts, and GemType.None turns that narrowing
	/// off.
	/// </summary>
	private IEnumerator PlayerAI_SelectGridCell(int playerIndex, int selectionCount, Action<PZGameGridCell> callback, Action updateCallback, GemType matchGemType)
	{
		// Raised for the whole selection and cleared only after the closing callback, so it stays
		// set across every yield below.
		runningAI = true;
		
		// Each side enters its own "choose first" state.
		mGameState = (playerIndex == 0) ? GameState.HEROPlayerAIChooseFirst : GameState.VILLAINPlayerAIChooseFirst;

		PlayerState player = Players[playerIndex];
		// Any index other than 0 maps the opponent to 0; the result is used to read gem modifiers
		// as the opponent owns them.
		int otherPlayerIndex = (playerIndex == 0) ? 1 : 0;
		// Read once before the loop, so every pass scores against the same ability; a null ability
		// skips straight to the random fallback.
		AbilityState ability = GetSelectedAbilityState();
		PZGameBoard board = PZGameBoard.Instance;
		
		for (int loop = 0; loop < selectionCount; ++loop)
		{
			// Stays null when the script is unhandled or no candidate scored, which sends this
			// pass to the random fallback below.
			PZGameGridCell selectedGridcell = null;
			if (ability != null)
			{
				switch (ability.Item.Form.TriggerScript)
				{
					case PZGame.ScriptNames.ChooseColumnAndDestroy:
					{
						// Ignore already selected blocks in the ai calculation algorithm
						List<PZGameBlock> ignoredBlocks = new List<PZGameBlock>();
						// Collected fresh on each pass, so whatever AbilityHelp holds as selected
						// at that moment is excluded from scoring.
						foreach (PZGameGridCell cell in AbilityHelp.Instance.SelectedGridCells)
						{
							if (cell != null && cell.block != null)
								ignoredBlocks.Add(cell.block);
						}
						
						// Maps a priority to the columns that reached it. A column is stored only
						// when its score is at least the running maximum, so the list under the
						// final maximum holds every column that tied at it; lists under lower keys
						// are left behind and never read. Example: scores 5, 7, 7, 3 store column
						// 0 under 5 and columns 1 and 2 under 7, and 7 is read.
						Dictionary<int, List<int>> columnsByPriority = new Dictionary<int, List<int>>();
						// int.MinValue guarantees the first scored column is stored whatever its
						// priority.
						int maxPriority = int.MinValue;
						for (int x = 0; x < board.gridWidth; ++x)
						{
							// The whole column, minus selected and empty cells, is scored as one
							// GemMatch rather than as real three-in-a-row matches.
							GemMatch match = new GemMatch(false);

							for (int y = 0; y < board.gridHeight; ++y)
							{
								PZGameGridCell gridCell = board.GetGridCell(x, y);
								if (gridCell != null && gridCell.block != null && !AbilityHelp.Instance.IsGridCellSelected(gridCell))
									match.Add(gridCell);
							}

							// A column with no eligible blocks is never a candidate.
							if (match.matches.Count > 0)
							{
								match.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission, ignoredBlocks, null);
								int collectionPriority = match.CachedAIPriority;
								if (collectionPriority >= maxPriority)
								{
									maxPriority = collectionPriority;
									if (columnsByPriority.ContainsKey(maxPriority))
									{
										columnsByPriority[maxPriority].Add(x);
									}
									else
									{
										List<int> columns = new List<int>();
										columns.Add(x);
										columnsByPriority[maxPriority] = columns;
									}
								}
							}
						}
						if (columnsByPriority.Count > 0)
						{
							// Only the list under the final maximum is used, and the pick among
							// tied columns is random.
							List<int> columns = columnsByPriority[maxPriority];
							selectedGridcell = board.GetGridCell(columns[LORNETIARandom.GetRandomIndex(columns.Count)], 0); // Choose the first block of the column.
						}
						break;
					}
					case PZGame.ScriptNames.ChooseColumnAndModify:
					{
						// The shared helper runs as its own coroutine; yield return StartCoroutine
						// waits until it finishes, and only then is its result field read on the
						// next line. These flags select column mode.
						yield return StartCoroutine(PlayerAI_SelectGridCellForChooseAndModify(playerIndex, true, false, false, 0, 0, false, GemType.None));
						selectedGridcell = PlayerAI_SelectGridCellForChooseAndModify_selectedGridcell;
						break;
					}
					case PZGame.ScriptNames.ChooseGemsAndDestroy:
					case PZGame.ScriptNames.ChooseModifiedGemAndDestroy:
					case PZGame.ScriptNames.ChooseGemsByColorAndDestroy:
					{
						// One case body serves three scripts, and these flags turn on the modifier
						// filter or the color filter.
						bool onlyModifiedGems = (ability.Item.Form.TriggerScript == PZGame.ScriptNames.ChooseModifiedGemAndDestroy);
						bool matchByColor = (ability.Item.Form.TriggerScript == PZGame.ScriptNames.ChooseGemsByColorAndDestroy);
						if (matchGemType == GemType.None)
							matchByColor = false; // Nothing to match!

						// Ignore already selected blocks in the ai calculation algorithm
						List<PZGameBlock> ignoredBlocks = new List<PZGameBlock>();
						foreach (PZGameGridCell cell in AbilityHelp.Instance.SelectedGridCells)
						{
							if (cell != null && cell.block != null)
								ignoredBlocks.Add(cell.block);
						}
						Dictionary<int, List<PZGameGridCell>> blocksByPriority = new Dictionary<int, List<PZGameGridCell>>();
						int maxPriority = int.MinValue;
						for (int x = 0; x < board.gridWidth; ++x)
						{
							for (int y = 0; y < board.gridHeight; ++y)
							{
								PZGameGridCell gridCell = board.GetGridCell(x, y);
								if (gridCell != null && gridCell.block != null)
								{
									// With onlyModifiedGems set, a block qualifies only when it
									// carries a modifier as seen for the opponent.
									if (onlyModifiedGems == false || gridCell.block.GetGemModifierForOwner(otherPlayerIndex) != GemModifier.None)
									{
										if (matchByColor == false || PZGameBlock.DoBlockColorsMatch(gridCell.block.gemType, matchGemType)) // Only one color
										{
											if (!AbilityHelp.Instance.IsGridCellSelected(gridCell)) // Don't double select
											{
												// Each candidate is scored alone as a one-cell
												// GemMatch, with already selected blocks passed as
												// ignored.
												GemMatch match = new GemMatch(false);
												match.Add(gridCell);
												match.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission, ignoredBlocks, null);
												int collectionPriority = match.CachedAIPriority;
												if (collectionPriority >= maxPriority)
												{
													maxPriority = collectionPriority;
													if (blocksByPriority.ContainsKey(maxPriority))
													{
														blocksByPriority[maxPriority].Add(gridCell);
													}
													else
													{
														List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
														gridCells.Add(gridCell);
														blocksByPriority[maxPriority] = gridCells;
													}
												}
											}
										}
									}
								}
							}
						}
						if (blocksByPriority.Count > 0)
						{
							List<PZGameGridCell> gridCells = blocksByPriority[maxPriority];
							selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
						}
						break;
					}
					case PZGame.ScriptNames.ChooseGemsAndModify:
					case PZGame.ScriptNames.ChooseGemsByColorAndModify:
					{
						// Color matching is requested only for the by-color script and only when a
						// color was given.
						bool shouldMatchColor = (ability.Item.Form.TriggerScript == PZGame.ScriptNames.ChooseGemsByColorAndModify);
						if (matchGemType == GemType.None)
							shouldMatchColor = false; // Nothing to match!

						// These flags select plain gem mode, and matchGemType is passed through
						// for the color filter.
						yield return StartCoroutine(PlayerAI_SelectGridCellForChooseAndModify(playerIndex, false, false, false, 0, 0, shouldMatchColor, matchGemType));
						selectedGridcell = PlayerAI_SelectGridCellForChooseAndModify_selectedGridcell;
						break;
					}
					case PZGame.ScriptNames.ChooseGemsAndSwapColor:
					case PZGame.ScriptNames.ChooseGemsByColorAndSwapColor:
					{
						bool matchByColor = (ability.Item.Form.TriggerScript == PZGame.ScriptNames.ChooseGemsByColorAndSwapColor);
						if (matchGemType == GemType.None)
							matchByColor = false; // Nothing to match!

						MinMaxVal rawVal2 = ability.Item.Form.triggerScriptData.TriggerVal2;
						// TriggerVal2's MinVal is cast to the color that the swap turns gems into.
						GemType desiredGemType = (GemType)((int)rawVal2.MinVal);

						// Temporarily cache the current blocks so that we can change colors an examine the resulting matches, which can help determine the best result.
						List<PZGameBlock> cachedBlocks = new List<PZGameBlock>();
						// Cells already selected are recolored to the target color for the whole
						// scan, so trial matches account for swaps already chosen. Their old
						// colors are kept index-aligned in these two lists and written back after
						// the scan.
						List<GemType> cachedGemTypes = new List<GemType>();
						foreach (PZGameGridCell cell in AbilityHelp.Instance.SelectedGridCells)
						{
							if (cell != null && cell.block != null)
							{
								cachedBlocks.Add(cell.block);
								cachedGemTypes.Add(cell.block.gemType);
								cell.block.gemType = desiredGemType;
							}
						}

						Dictionary<int, List<PZGameGridCell>> blocksByPriority = new Dictionary<int, List<PZGameGridCell>>();
						int maxPriority = int.MinValue;
						List<GemMatch> matches = new List<GemMatch>();
						for (int x = 0; x < board.gridWidth; ++x)
						{
							for (int y = 0; y < board.gridHeight; ++y)
							{
								PZGameGridCell gridCell = board.GetGridCell(x, y);
								// Cells already of the target color are skipped, since recoloring
								// them changes nothing.
								if (gridCell != null && gridCell.block != null && !AbilityHelp.Instance.IsGridCellSelected(gridCell) && gridCell.block.gemType != desiredGemType)
								{
									if (matchByColor == false || PZGameBlock.DoBlockColorsMatch(gridCell.block.gemType, matchGemType)) // Only one color
									{
										// Trial swap: recolor one cell, ask the board for the
										// matches that result, then put the old color back after
										// scoring.
										GemType oldGemType = gridCell.block.gemType;
										gridCell.block.gemType = desiredGemType;
										matches.Clear();
										// The board fills the list from the current trial colors,
										// with 3, false and the lookahead level passed as they
										// stand. Scoring uses only the first returned match's
										// cached priority, and a trial that yields no match is
										// never a candidate.
										PZGameBoard.Instance.FillListWithMatches(matches, 3, false, player.GetAILookaheadLevel());
										if (matches.Count > 0)
										{
											int collectionPriority = matches[0].CachedAIPriority;
											if (collectionPriority >= maxPriority)
											{
												maxPriority = collectionPriority;
												if (blocksByPriority.ContainsKey(maxPriority))
												{
													blocksByPriority[maxPriority].Add(gridCell);
												}
												else
												{
													List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
													gridCells.Add(gridCell);
													blocksByPriority[maxPriority] = gridCells;
												}
											}
										}
										// Restored before the next candidate, so each trial
										// changes just one cell on top of the selected ones; no
										// yield happens between the recolor and this restore.
										gridCell.block.gemType = oldGemType;
									}
								}
							}
						}
						if (blocksByPriority.Count > 0)
						{
							List<PZGameGridCell> gridCells = blocksByPriority[maxPriority];
							selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
						}
						
						// Restore original gem types.
						for (int loop2 = 0; loop2 < cachedBlocks.Count; ++loop2)
						{
							// The recolor of selected cells is undone only after the pick, since
							// every trial above relied on it.
							PZGameBlock block = cachedBlocks[loop2];
							if (block != null)
								block.gemType = cachedGemTypes[loop2];
						}
						break;
					}
					case PZGame.ScriptNames.ChooseRowAndDestroy:
					{
						// Ignore already selected blocks in the ai calculation algorithm
						List<PZGameBlock> ignoredBlocks = new List<PZGameBlock>();
						foreach (PZGameGridCell cell in AbilityHelp.Instance.SelectedGridCells)
						{
							if (cell != null && cell.block != null)
								ignoredBlocks.Add(cell.block);
						}
						
						// Same scheme as the column case but with rows: each row's unselected
						// blocks form one GemMatch, and the highest-priority rows are kept.
						Dictionary<int, List<int>> rowsByPriority = new Dictionary<int, List<int>>();
						int maxPriority = int.MinValue;
						for (int y = 0; y < board.gridHeight; ++y)
						{
							GemMatch match = new GemMatch(false);
							for (int x = 0; x < board.gridWidth; ++x)
							{
								PZGameGridCell gridCell = board.GetGridCell(x, y);
								if (gridCell != null && gridCell.block != null && !AbilityHelp.Instance.IsGridCellSelected(gridCell))
									match.Add(gridCell);
							}
							if (match.matches.Count > 0)
							{
								match.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission, ignoredBlocks, null);
								int collectionPriority = match.CachedAIPriority;
								if (collectionPriority >= maxPriority && match.matches.Count>0)
								{
									maxPriority = collectionPriority;
									if (rowsByPriority.ContainsKey(maxPriority))
									{
										rowsByPriority[maxPriority].Add(y);
									}
									else
									{
										List<int> rows = new List<int>();
										rows.Add(y);
										rowsByPriority[maxPriority] = rows;
									}
								}
							}
						}
						if (rowsByPriority.Count > 0)
						{
							// Random pick among the tied rows; the cell at x 0 stands for the
							// whole row.
							List<int> rows = rowsByPriority[maxPriority];
							selectedGridcell = board.GetGridCell(0, rows[LORNETIARandom.GetRandomIndex(rows.Count)]); // Choose the first block of the row.
						}
						break;
					}
					case PZGame.ScriptNames.ChooseRowAndModify:
					{
						// These flags select row mode for the shared helper, and the result field
						// is read after it completes.
						yield return StartCoroutine(PlayerAI_SelectGridCellForChooseAndModify(playerIndex, false, true, false, 0, 0, false, GemType.None));
						selectedGridcell = PlayerAI_SelectGridCellForChooseAndModify_selectedGridcell;
						break;
					}
					case PZGame.ScriptNames.GenericSubmission:
					{
						// Unlike the other delegated cases, this helper is called directly and
						// returns at once, with no yield.
						selectedGridcell = PlayerAI_SelectGridCellForGenericSubmission(playerIndex);
						break;
					}
					case PZGame.ScriptNames.StealGems:
					{
						Dictionary<int, List<PZGameGridCell>> blocksByPriority = new Dictionary<int, List<PZGameGridCell>>();
						int maxPriority = int.MinValue;
						for (int x = 0; x < board.gridWidth; ++x)
						{
							for (int y = 0; y < board.gridHeight; ++y)
							{
								PZGameGridCell gridCell = board.GetGridCell(x, y);
								// Candidates must be unselected, owned by the other player, carry
								// a modifier and not be in the middle of destruction. With none,
								// this pass uses the random fallback, which ignores these limits.
								if (gridCell != null && gridCell.block != null && !AbilityHelp.Instance.IsGridCellSelected(gridCell) && gridCell.block.HasOwnership() && gridCell.block.ownerPlayerIndex != playerIndex && gridCell.block.gemModifier != GemModifier.None && !gridCell.block.isBeingDestroyed) // Don't double select
								{
									GemMatch match = new GemMatch(false);
									match.Add(gridCell);
									// No ignored blocks are passed here, and the player is passed
									// as an extra argument to the priority calculation.
									match.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission, null, null, player);
									int collectionPriority = match.CachedAIPriority;
									if (collectionPriority >= maxPriority)
									{
										maxPriority = collectionPriority;
										if (blocksByPriority.ContainsKey(maxPriority))
										{
											blocksByPriority[maxPriority].Add(gridCell);
										}
										else
										{
											List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
											gridCells.Add(gridCell);
											blocksByPriority[maxPriority] = gridCells;
										}
									}
								}
							}
						}
						if (blocksByPriority.Count > 0)
						{
							List<PZGameGridCell> gridCells = blocksByPriority[maxPriority];
							selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
						}
						break;
					}
					case PZGame.ScriptNames.ChooseAreaAndModify:
					{
						MinMaxVal rawVal1 = ability.Item.Form.triggerScriptData.TriggerVal1;
						// Area width comes from TriggerVal1 interpolated by the item's
						// LevelGrowth, but only when both MinVal and MaxVal are boxed ints; any
						// other type gives a width of 1. Height comes from TriggerVal2 the same
						// way.
						int areaXSize = (rawVal1.MinVal.GetType() == typeof(int) && rawVal1.MaxVal.GetType() == typeof(int)) ? (int)rawVal1.GetInterpolatedParamsValue(ability.Item.LevelGrowth) : 1;
						MinMaxVal rawVal2 = ability.Item.Form.triggerScriptData.TriggerVal2;
						int areaYSize = (rawVal2.MinVal.GetType() == typeof(int) && rawVal2.MaxVal.GetType() == typeof(int)) ? (int)rawVal2.GetInterpolatedParamsValue(ability.Item.LevelGrowth) : 1;
						// These flags select area mode, with the measured size passed to the
						// helper.
						yield return StartCoroutine(PlayerAI_SelectGridCellForChooseAndModify(playerIndex, false, false, true, areaXSize, areaYSize, false, GemType.None));
						selectedGridcell = PlayerAI_SelectGridCellForChooseAndModify_selectedGridcell;
						break;
					}
					case PZGame.ScriptNames.ChooseAreaAndDestroy:
					{
						MinMaxVal rawVal1 = ability.Item.Form.triggerScriptData.TriggerVal1;
						int areaXSize = (rawVal1.MinVal.GetType() == typeof(int) && rawVal1.MaxVal.GetType() == typeof(int)) ? (int)rawVal1.GetInterpolatedParamsValue(ability.Item.LevelGrowth) : 1;
						MinMaxVal rawVal2 = ability.Item.Form.triggerScriptData.TriggerVal2;
						int areaYSize = (rawVal2.MinVal.GetType() == typeof(int) && rawVal2.MaxVal.GetType() == typeof(int)) ? (int)rawVal2.GetInterpolatedParamsValue(ability.Item.LevelGrowth) : 1;
						// Ignore already selected blocks in the ai calculation algorithm
						List<PZGameBlock> ignoredBlocks = new List<PZGameBlock>();
						foreach (PZGameGridCell cell in AbilityHelp.Instance.SelectedGridCells)
						{
							if (cell != null && cell.block != null)
								ignoredBlocks.Add(cell.block);
						}
						
						Dictionary<int, List<PZGameGridCell>> blocksByPriority = new Dictionary<int, List<PZGameGridCell>>();
						int maxPriority = int.MinValue;
						// Anchors run only where the whole area fits on the board: on a width of 8
						// with areaXSize 3, x goes from 0 to 5, six anchors. An area larger than
						// the board gives no anchors and leaves the choice to the random fallback.
						for (int y = 0; y < board.gridHeight - areaYSize + 1; ++y)
						{
							for (int x = 0; x < board.gridWidth - areaXSize + 1; ++x)
							{
								// All unselected blocks inside the area form one GemMatch, scored
								// with selected blocks ignored.
								GemMatch match = new GemMatch(false);
								for (int areaY = 0; areaY < areaYSize; ++areaY)
								{
									for (int areaX = 0; areaX < areaXSize; ++areaX)
									{
										PZGameGridCell gridCell = board.GetGridCell(x + areaX, y + areaY);
										if (gridCell != null && gridCell.block != null && !AbilityHelp.Instance.IsGridCellSelected(gridCell))
											match.Add(gridCell);
									}
								}
								if (match.matches.Count > 0)
								{
									match.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission, ignoredBlocks, null);
									int collectionPriority = match.CachedAIPriority;
									if (collectionPriority >= maxPriority && match.matches.Count>0)
									{
										maxPriority = collectionPriority;
										if (blocksByPriority.ContainsKey(maxPriority))
										{
											// The stored candidate is the anchor cell at (x, y),
											// the area's lowest x and y, not a block inside it.
											blocksByPriority[maxPriority].Add(board.GetGridCell(x, y));
										}
										else
										{
											List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
											gridCells.Add(board.GetGridCell(x, y));
											blocksByPriority[maxPriority] = gridCells;
										}
									}
								}
							}
						}
						if (blocksByPriority.Count > 0)
						{
							List<PZGameGridCell> gridCells = blocksByPriority[maxPriority];
							selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
						}
						break;
					}
					case PZGame.ScriptNames.ChooseAreaAndSwapColor:
					{
						MinMaxVal rawVal1 = ability.Item.Form.triggerScriptData.TriggerVal1;
						int areaXSize = (rawVal1.MinVal.GetType() == typeof(int) && rawVal1.MaxVal.GetType() == typeof(int)) ? (int)rawVal1.GetInterpolatedParamsValue(ability.Item.LevelGrowth) : 1;
						MinMaxVal rawVal2 = ability.Item.Form.triggerScriptData.TriggerVal2;
						int areaYSize = (rawVal2.MinVal.GetType() == typeof(int) && rawVal2.MaxVal.GetType() == typeof(int)) ? (int)rawVal2.GetInterpolatedParamsValue(ability.Item.LevelGrowth) : 1;

						MinMaxVal rawVal3 = ability.Item.Form.triggerScriptData.TriggerVal3;
						// The target color comes from TriggerVal3's MinVal here, since TriggerVal1
						// and TriggerVal2 hold the area size.
						GemType desiredGemType = (GemType)((int)rawVal3.MinVal);
						
						// Temporarily cache the current blocks so that we can change colors an examine the resulting matches, which can help determine the best result.
						List<PZGameBlock> cachedBlocks = new List<PZGameBlock>();
						List<GemType> cachedGemTypes = new List<GemType>();
						foreach (PZGameGridCell cell in AbilityHelp.Instance.SelectedGridCells)
						{
							if (cell != null && cell.block != null)
							{
								cachedBlocks.Add(cell.block);
								cachedGemTypes.Add(cell.block.gemType);
								cell.block.gemType = desiredGemType;
							}
						}

						Dictionary<int, List<PZGameGridCell>> blocksByPriority = new Dictionary<int, List<PZGameGridCell>>();
						int maxPriority = int.MinValue;
						List<GemMatch> matches = new List<GemMatch>();
						for (int y = 0; y < board.gridHeight - areaYSize + 1; ++y)
						{
							for (int x = 0; x < board.gridWidth - areaXSize + 1; ++x)
							{
								// For each anchor, every eligible cell in the area is recolored at
								// once. Old colors are kept in matching order so they can be put
								// back after the board is scored.
								List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
								List<GemType> gridCellGemTypes = new List<GemType>();
								for (int areaY = 0; areaY < areaYSize; ++areaY)
								{
									for (int areaX = 0; areaX < areaXSize; ++areaX)
									{
										PZGameGridCell gridCell = board.GetGridCell(x + areaX, y + areaY);
										if (gridCell != null && gridCell.block != null && !AbilityHelp.Instance.IsGridCellSelected(gridCell) && gridCell.block.gemType != desiredGemType)
										{
											gridCellGemTypes.Add(gridCell.block.gemType);
											gridCell.block.gemType = desiredGemType;
											gridCells.Add(gridCell);
										}
									}
								}
								matches.Clear();
								// Same trial scoring as the gem swap case: only the first returned
								// match's cached priority counts, and no match means no candidate.
								PZGameBoard.Instance.FillListWithMatches(matches, 3, false, player.GetAILookaheadLevel());
								if (matches.Count > 0)
								{
									int collectionPriority = matches[0].CachedAIPriority;
									if (collectionPriority >= maxPriority)
									{
										maxPriority = collectionPriority;
										PZGameGridCell gridCell = board.GetGridCell(x, y);
										if (blocksByPriority.ContainsKey(maxPriority))
										{
											blocksByPriority[maxPriority].Add(gridCell);
										}
										else
										{
											List<PZGameGridCell> chosenGridCells = new List<PZGameGridCell>();
											chosenGridCells.Add(gridCell);
											blocksByPriority[maxPriority] = chosenGridCells;
										}
									}
								}
								// This anchor's recolor is undone before moving on, so areas never
								// see each other's trial colors.
								for (int loop2 = 0; loop2 < gridCells.Count; ++loop2)
								{
									PZGameBlock block = gridCells[loop2].block;
									if (block != null)
										block.gemType = gridCellGemTypes[loop2];
								}
							}
						}
						if (blocksByPriority.Count > 0)
						{
							List<PZGameGridCell> gridCells = blocksByPriority[maxPriority];
							selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
						}
						// Restore original gem types.
						for (int loop2 = 0; loop2 < cachedBlocks.Count; ++loop2)
						{
							// Selected cells get their colors back last, after all anchors are
							// tried.
							PZGameBlock block = cachedBlocks[loop2];
							if (block != null)
								block.gemType = cachedGemTypes[loop2];
						}
						break;
					}
					case PZGame.ScriptNames.ChooseAreaAndShuffle:
					{
						MinMaxVal rawVal1 = ability.Item.Form.triggerScriptData.TriggerVal1;
						int areaXSize = (rawVal1.MinVal.GetType() == typeof(int) && rawVal1.MaxVal.GetType() == typeof(int)) ? (int)rawVal1.GetInterpolatedParamsValue(ability.Item.LevelGrowth) : 1;
						MinMaxVal rawVal2 = ability.Item.Form.triggerScriptData.TriggerVal2;
						int areaYSize = (rawVal2.MinVal.GetType() == typeof(int) && rawVal2.MaxVal.GetType() == typeof(int)) ? (int)rawVal2.GetInterpolatedParamsValue(ability.Item.LevelGrowth) : 1;

						MinMaxVal rawVal3 = ability.Item.Form.triggerScriptData.TriggerVal3;
						GemType desiredGemType = (GemType)((int)rawVal3.MinVal);

						// Every anchor becomes a SortItem, so this case has a candidate whenever
						// at least one anchor fits.
						List<SortItem> sortItems = new List<SortItem>();
						for (int y = 0; y < board.gridHeight - areaYSize + 1; ++y)
						{
							for (int x = 0; x < board.gridWidth - areaXSize + 1; ++x)
							{
								// Sum the damage per gem type within the area.
								Dictionary<GemType, float> damageByGemType = new Dictionary<GemType, float>();
								for (int areaY = 0; areaY < areaYSize; ++areaY)
								{
									for (int areaX = 0; areaX < areaXSize; ++areaX)
									{
										PZGameGridCell gridCell = board.GetGridCell(x + areaX, y + areaY);
										if (gridCell != null && gridCell.block != null && !AbilityHelp.Instance.IsGridCellSelected(gridCell))
										{
											// Damage is computed for CurrentPlayer and summed per
											// gem type across the area's unselected blocks.
											float power = gridCell.block.CalculateDamage(CurrentPlayer);
											if (damageByGemType.ContainsKey (gridCell.block.gemType))
												damageByGemType[gridCell.block.gemType] += power;
											else
												damageByGemType[gridCell.block.gemType] = power;
										}
									}
								}
								// Area priority is the largest single-color damage total. Example:
								// red blocks worth 2 and 3 and one blue worth 4 give red 5 and
								// blue 4, so 5. Starting at 0 means an area with no positive total
								// scores 0.
								float highestSingleTypePower = 0;
								foreach (GemType gemType in damageByGemType.Keys)
								{
									float power = damageByGemType[gemType];
									if (power > highestSingleTypePower)
										highestSingleTypePower = power;
								}

								SortItem sortItem = new SortItem();
								sortItem.priority = highestSingleTypePower;
								sortItem.param = board.GetGridCell(x, y);
								sortItems.Add(sortItem);
							}
						}
						if (sortItems.Count > 0)
						{
							// The first item after sorting with CompareSortItems is taken, and
							// this case has no random tie-break.
							sortItems.Sort(CompareSortItems);
							selectedGridcell = (PZGameGridCell)sortItems[0].param;
						}
						
						break;
					}

					// AnythingGoes leaves the pick to the random fallback.
					case PZGame.ScriptNames.AnythingGoes:
						break; // No special click behaviors
				}
			}
			if (selectedGridcell == null)
			{
				// Random sampling without repeats: each draw removes its cell, so the loop ends
				// after at most one pass over the grid. The result stays null if no cell has an
				// unselected block.
				List<PZGameGridCell> allCells = new List<PZGameGridCell>();
				allCells.AddRange(board.GetGridCells());
				while (allCells.Count > 0)
				{
					int randomIndex = LORNETIARandom.GetRandomIndex(allCells.Count);
					PZGameGridCell cell = allCells[randomIndex];
					allCells.RemoveAt(randomIndex);
					if (cell != null && cell.block != null && !AbilityHelp.Instance.IsGridCellSelected(cell))
					{
						selectedGridcell = cell;
						break;
					}
				}
			}
			
			// A pass that found nothing makes no callback and no pause, and the loop moves on.
			if (callback != null && selectedGridcell != null)
			{
				callback(selectedGridcell);
				// The pause between picks lasts HEALTH_COUNTDOWN_NOTCH_CRACK_DURATION seconds.
				yield return new WaitForSeconds(HEALTH_COUNTDOWN_NOTCH_CRACK_DURATION);
			}
		}

		// Sets the state just past the last choose state for this side by adding one to that enum
		// value.
		mGameState = (playerIndex == 0) ? GameState.HEROPlayerAIChooseLast + 1 : GameState.VILLAINPlayerAIChooseLast + 1;
		PZGame.Instance.inputMode = PZGame.InputMode.SwapBlocks;
		// A null cell tells the callback that selection is over. It comes after the state and
		// input-mode reset, so the receiver already sees swap mode.
		if (callback != null)
			callback(null);
		runningAI = false;
		
		yield break;
	}

	/// <summary>
	/// Scans the nested match lists in order and returns the cached AI priority of the first
	/// GemMatch that contains the block. A null list, or a block that is in no match, gives 0.
	/// </summary>
	private int GetMatchPriorityForGem(PZGameBlock block, List<List<GemMatch>> matches)
	{
		if (matches != null)
		{
			foreach (List<GemMatch> m in matches)
			{
				foreach (GemMatch match in m)
				{
					if (match.IsInGemMatch(block))
						return match.CachedAIPriority;
				}
			}
		}
		return 0;
	}
}
