/*
 * Picks the board cell on which an AI player places the gem modifier of its selected ability, and
 * also holds two small helpers: one resets the idle fidget camera and one counts combo matches.
 * The coroutine reads the modifier and its two parameters from the ability's trigger data, then
 * runs a strategy chosen by that modifier. Several strategies start from the board's cached
 * possible-match list and a simulated list of the opponent's matches. They score candidate cells
 * and pick among the tied best-scoring cells by a random index. When a strategy finds nothing, a
 * three-pass random fallback widens the set of eligible cells. A coroutine cannot return a value,
 * so the result is written to a field at the end, and callers must let the coroutine finish before
 * they read that field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class WPGame : Singleton<WPGame>
{
    /// <summary>
    /// Returns the idle fidget to its starting state. The timer restarts at zero, the camera align
    /// node's Idle_Fidget_Cam float is set to zero and the fidget flag is cleared, so all three
    /// agree afterwards.
    /// </summary>
    private void ResetIdleFidget()
    {
        cur_idle_fidget_timer = 0.0f;
        // The camera attributes are fetched on every call, so the fight camera singleton must
        // exist whenever this runs.
        CamAttributes cam_attributes = WrestlerFightCamera.Instance.GetCamAttributes();
        cam_attributes.CamAlignNodeAnim.SetFloat("Idle_Fidget_Cam", 0.0f);
        fidget_state = false;
    }

    /// <summary>
    /// Coroutine whose only output is PlayerAI_SelectGridCellForChooseAndModify_selectedGridcell,
    /// which is null when no cell on the board can take the modifier. shouldMatchColor and
    /// matchGemType affect only the Multiplier strategy. Cells already picked through AbilityHelp
    /// are skipped by every strategy and by the fallback.
    /// </summary>
    private IEnumerator PlayerAI_SelectGridCellForChooseAndModify(int playerIndex, bool chooseColumn, bool chooseRow,
        bool chooseArea = false, int areaXSize = 0, int areaYSize = 0,
        bool shouldMatchColor = false, GemType matchGemType = GemType.None)
    {
        // Players is indexed directly, so both playerIndex and the opponent index derived from it
        // must be valid indices.
        PlayerState player = this.Players[playerIndex];
        // Two-player mapping: index 0 faces 1, and any other index faces 0.
        int otherPlayerIndex = playerIndex == 0 ? 1 : 0;
        PlayerState otherPlayer = this.Players[otherPlayerIndex];
        // The modifier and its parameters below come from this ability state, so an ability must
        // already be selected before the coroutine starts.
        AbilityState ability = this.GetSelectedAbilityState();
        // The one shared board that every strategy reads; the Blast path also changes it for a
        // while and then restores it.
        PZGameBoard board = PZGameBoard.Instance;

        // Since this is preceeded by something like "SelectRandomRowOrColumn", I expect to find the
        // game board to be set up properly for this.
        PZGameGridCell selectedGridcell = null;

        // TriggerVal2.MinVal holds the modifier as a number that is cast to the enum.
        // TriggerVal3's min and max are passed on boxed to SetGemModifier and
        // GetOpponentMatchList.
        GemModifier gemModifier = (GemModifier)ability.Item.Form.triggerScriptData.TriggerVal2.MinVal;
        object gemModifierParam1 = ability.Item.Form.triggerScriptData.TriggerVal3.MinVal;
        object gemModifierParam2 = ability.Item.Form.triggerScriptData.TriggerVal3.MaxVal;

        // Each case either sets selectedGridcell or leaves it null for the fallback after the
        // switch. A modifier with no case here goes straight to that fallback.
        switch (gemModifier)
        {
            case GemModifier.Multiplier:
                {
                    // If there is a big match, use the multiplier on part of it.
                    List<List<GemMatch>> matchList = board.GetPossibleMatchList();
                    // The first entry of the first list is taken as the best possible match. The
                    // multiplier goes on its first eligible cell, scanned in match order; with no
                    // possible match the fallback below picks the cell.
                    GemMatch bestMatch = matchList != null && matchList.Count > 0 && matchList[0] != null && matchList[0].Count > 0 ? matchList[0][0] : null;
                    // No possible match on the board, so the fallback makes the choice.
                    if (bestMatch == null)
                    {
                        break;
                    }

                    foreach (PZGameGridCell gridCell in bestMatch.matches)
                    {
                        if (gridCell != null && gridCell.block != null &&
                            gridCell.block.GetGemModifier(playerIndex) == GemModifier.None &&
                            !AbilityHelp.Instance.IsGridCellSelected(gridCell) &&
                            gridCell.block.CanReceiveGemModifier(gemModifier))
                        {
                            // With shouldMatchColor false, any eligible cell is taken. Otherwise
                            // the block must match matchGemType by DoBlockColorsMatch's rule, and
                            // a cell that doesn't match is passed over without ending the scan.
                            if (!shouldMatchColor || PZGameBlock.DoBlockColorsMatch(gridCell.block.gemType, matchGemType))
                            {
                                selectedGridcell = gridCell;
                                break;
                            }
                        }
                    }
                    break;
                }
            // Immobile works against the opponent. Among the opponent's simulated matches that
            // don't share gems with this player's best match, it tags a gem the opponent would
            // swap, and it prefers the opponent match with the highest cached AI priority.
            case GemModifier.Immobile:
                {
                    List<List<GemMatch>> matches = board.GetPossibleMatchList();

                    // The same best-match lookup as the other cases: the first entry of the first
                    // list, or null when either list is missing or empty.
                    GemMatch largestMatch = matches != null && matches.Count > 0 && matches[0] != null && matches[0].Count > 0 ? matches[0][0] : null;
                    if (largestMatch != null)
                    {
                        List<List<GemMatch>> opponentMatches = new List<List<GemMatch>>();
                        List<PZGameBlock> destroyedBlocks = new List<PZGameBlock>();
                        // GetOpponentMatchList fills opponentMatches and destroyedBlocks in place.
                        // Waiting on it here ensures both lists are complete before any scoring
                        // starts.
                        yield return StartCoroutine(GetOpponentMatchList(gemModifier, gemModifierParam1, gemModifierParam2,
                            ability, playerIndex, opponentMatches, destroyedBlocks));

                        // Cells are bucketed by score, and a cell is added only when its score is
                        // at least the running best. Every cell that ties the final best is
                        // therefore in that bucket, whatever the scan order. For scores 5, 8, 8, 3
                        // in turn, key 5 gets the first cell, key 8 gets the next two, and 3 is
                        // ignored, so the pick is made from the two cells under 8.
                        Dictionary<int, List<PZGameGridCell>> matchesByPriority = new Dictionary<int, List<PZGameGridCell>>();
                        int maxPriority = int.MinValue;
                        // Every opponent match list is walked in order, and every match within
                        // each list.
                        for (int i = 0; selectedGridcell == null && i < opponentMatches.Count; ++i)
                        {
                            List<GemMatch> opponentMatchList = opponentMatches[i];
                            for (int j = 0; selectedGridcell == null && j < opponentMatchList.Count; ++j)
                            {
                                GemMatch opponentMatch = opponentMatchList[j];
                                // Opponent matches that share gems with this player's best match
                                // are not considered at all.
                                if (largestMatch.IsInGemMatch(opponentMatch.gems))
                                {
                                    continue;
                                }
                                // Only the gems the opponent would swap are candidates, and any of
                                // them inside this player's best match are skipped as well.
                                foreach (PZGameBlock block in opponentMatch.SwappedGems)
                                {
                                    if (block == null || largestMatch.IsInGemMatch(block))
                                    {
                                        continue;
                                    }
                                    // A candidate block must carry no modifier from this owner,
                                    // must not be selected already and must accept Immobile.
                                    if (block != null && block.GetGemModifierForOwner(playerIndex) == GemModifier.None &&
                                        !AbilityHelp.Instance.IsGridCellSelected(block.gridCell) &&
                                        block.CanReceiveGemModifier(gemModifier))
                                    {
                                        // The score is the cached priority of the whole opponent
                                        // match, so gems from the same match always tie.
                                        int priority = opponentMatch.CachedAIPriority;
                                        if (priority >= maxPriority)
                                        {
                                            maxPriority = priority;
                                            if (matchesByPriority.ContainsKey(maxPriority))
                                            {
                                                matchesByPriority[maxPriority].Add(block.gridCell);
                                            }
                                            else
                                            {
                                                List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
                                                gridCells.Add(block.gridCell);
                                                matchesByPriority[maxPriority] = gridCells;
                                            }
                                        }
                                        // Only the first eligible swapped gem of each opponent
                                        // match is considered, whether or not its score reached a
                                        // bucket.
                                        break;
                                    }
                                }
                            }
                        }
                        // An empty dictionary means no candidate passed, and selectedGridcell
                        // stays null for the fallback.
                        if (matchesByPriority.Count > 0)
                        {
                            List<PZGameGridCell> gridCells = matchesByPriority[maxPriority];
                            // One of the tied top cells is chosen by the index that GetRandomIndex
                            // returns for the bucket's size.
                            selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
                        }
                    }

                    break;
                }
            // Reinforced scores cells inside the opponent's matches and keeps the lowest score,
            // the reverse of the Immobile case.
            case GemModifier.Reinforced:
                {
                    List<List<GemMatch>> matches = board.GetPossibleMatchList();

                    GemMatch largestMatch = matches != null && matches.Count > 0 && matches[0] != null && matches[0].Count > 0 ? matches[0][0] : null;
                    if (largestMatch != null)
                    {
                        List<List<GemMatch>> opponentMatches = new List<List<GemMatch>>();
                        List<PZGameBlock> destroyedBlocks = new List<PZGameBlock>();
                        yield return StartCoroutine(GetOpponentMatchList(gemModifier, gemModifierParam1, gemModifierParam2,
                            ability, playerIndex, opponentMatches, destroyedBlocks));

                        Dictionary<int, List<PZGameGridCell>> matchesByPriority = new Dictionary<int, List<PZGameGridCell>>();
                        // This is a running minimum. With scores 6, 2, 2, 9 in turn, key 6 gets
                        // one cell, key 2 gets two, 9 is ignored, and the pick is made from the
                        // two cells under 2.
                        int minPriority = int.MaxValue;
                        for (int i = 0; selectedGridcell == null && i < opponentMatches.Count; ++i)
                        {
                            List<GemMatch> opponentMatchList = opponentMatches[i];
                            for (int j = 0; selectedGridcell == null && j < opponentMatchList.Count; ++j)
                            {
                                GemMatch opponentMatch = opponentMatchList[j];
                                if (largestMatch.IsInGemMatch(opponentMatch.gems))
                                {
                                    continue;
                                }
                                // Opponent matches that already hold a Reinforced modifier from
                                // this player are passed over.
                                if (opponentMatch.ContainsGemModifier(gemModifier, playerIndex))
                                {
                                    continue;
                                }
                                // Here the candidates are the matched cells of the opponent match,
                                // not its swapped gems, and every eligible cell is scored rather
                                // than just the first.
                                foreach (PZGameGridCell gridCell in opponentMatch.matches)
                                {
                                    if (gridCell != null && gridCell.block != null &&
                                        gridCell.block.GetGemModifierForOwner(playerIndex) == GemModifier.None &&
                                        !AbilityHelp.Instance.IsGridCellSelected(gridCell) &&
                                        gridCell.block.CanReceiveGemModifier(gemModifier))
                                    {
                                        // Each candidate is scored on its own. A throwaway
                                        // one-cell match caches its AI priority using this
                                        // player's lookahead level, pinned and submission state,
                                        // and the destroyed blocks gathered by the opponent
                                        // simulation.
                                        GemMatch match = new GemMatch(false);
                                        match.Add(gridCell);
                                        match.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission, null, destroyedBlocks);
                                        int priority = match.CachedAIPriority;
                                        // With <=, a later cell that ties the current minimum
                                        // joins the same bucket.
                                        if (priority <= minPriority)
                                        {
                                            minPriority = priority;
                                            if (matchesByPriority.ContainsKey(minPriority))
                                            {
                                                matchesByPriority[minPriority].Add(gridCell);
                                            }
                                            else
                                            {
                                                List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
                                                gridCells.Add(gridCell);
                                                matchesByPriority[minPriority] = gridCells;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (matchesByPriority.Count > 0)
                        {
                            List<PZGameGridCell> gridCells = matchesByPriority[minPriority];
                            selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
                        }
                    }

                    break;
                }
            case GemModifier.RandomColor:
                {
                    // The choices are random anyway, so the only two considerations that seem valuable
                    // are a) not destroying the largest match, and b) not overlapping an existing Random Color.
                    List<List<GemMatch>> matches = board.GetPossibleMatchList();
                    // With no possible match there is nothing to avoid, so the fallback picks the
                    // cell.
                    GemMatch largestMatch = matches != null && matches.Count > 0 && matches[0] != null && matches[0].Count > 0 ? matches[0][0] : null;
                    if (largestMatch == null)
                    {
                        break;
                    }

                    // Walks the possible matches in list order and stops at the first cell found,
                    // so earlier lists take precedence.
                    foreach (List<GemMatch> matchList in matches)
                    {
                        if (selectedGridcell != null)
                        {
                            break;
                        }
                        foreach (GemMatch match in matchList)
                        {
                            if (selectedGridcell != null)
                            {
                                break;
                            }
                            // The largest match itself, matches that share gems with it, and
                            // matches that already hold a Random Color are all skipped.
                            if (match == largestMatch)
                            {
                                continue;
                            }
                            if (largestMatch.IsInGemMatch(match.gems))
                            {
                                continue;
                            }
                            if (match.ContainsGemModifier(gemModifier))
                            {
                                continue;
                            }
                            // A candidate is a swapped cell that isn't among the match's own
                            // cells. It must carry no modifier from this player, must not be
                            // selected already and must accept Random Color.
                            foreach (PZGameGridCell gridCell in match.SwappedGridCells)
                            {
                                if (!match.IsInGemMatch(gridCell) && gridCell != null && gridCell.block != null &&
                                    gridCell.block.GetGemModifierForOwner(playerIndex) == GemModifier.None &&
                                    !AbilityHelp.Instance.IsGridCellSelected(gridCell) &&
                                    gridCell.block.CanReceiveGemModifier(gemModifier))
                                {
                                    selectedGridcell = gridCell;
                                    break;
                                }
                            }
                        }
                    }

                    break;
                }
            // The directional and Blast modifiers are scored by simulation. For each candidate
            // cell, the modifier is applied for a while and the best swap's AI priority is
            // recomputed with it in place.
            case GemModifier.Directional_Horizontal:
            case GemModifier.Directional_Cross:
            case GemModifier.Directional_Vertical:
            case GemModifier.Directional_X:
            case GemModifier.Blast:
                {
                    // Apparently this performs odd without a root block, so let's test it with all the blocks chosen as Blasts!
                    List<List<GemMatch>> matches = board.GetPossibleMatchList();
                    // This snapshot of every block is restored at the end of the case. It undoes
                    // the modifiers that the next loop puts on the already selected cells.
                    PZGameBoard.SavedBlockInfo[] savedBlocks = board.SaveBlocks();
                    // Cells picked earlier for this ability get the modifier on the live board, so
                    // the match search sees them too.
                    foreach (PZGameGridCell gridCell in AbilityHelp.Instance.SelectedGridCells)
                    {
                        if (gridCell != null && gridCell.block != null)
                        {
                            gridCell.block.SetGemModifier(gemModifier, gemModifierParam1, gemModifierParam2, ability, playerIndex, false);
                        }
                    }
                    // The cached match list is emptied before the search, and the original list
                    // object is put back afterwards. The board's possible matches are therefore
                    // unchanged once the simulation is done.
                    board.SetPossibleMatchList(new List<List<GemMatch>>());
                    // Searches for swaps with the selected cells already modified, using this
                    // player's lookahead level, pinned and submission state. The first result
                    // becomes the single swap that every candidate is then scored against.
                    yield return StartCoroutine(board.AreThereAnyPotentialMatchesCoroutine(true, true, true, null, player.GetAILookaheadLevel(), player.pinned, player.inSubmission, 3, player));
                    List<List<GemMatch>> newlist = board.GetPossibleMatchList();
                    var bestMatch = newlist != null && newlist.Count > 0 && newlist[0] != null && newlist[0].Count > 0 ? newlist[0][0] : null;
                    board.SetPossibleMatchList(matches);

                    // Without a best swap no cell is scored, but the block snapshot is still
                    // restored below.
                    if (bestMatch != null)
                    {
                        Dictionary<int, List<PZGameGridCell>> matchesByPriority = new Dictionary<int, List<PZGameGridCell>>();
                        int maxPriority = int.MinValue;
                        // Every eligible cell is tried in turn, columns in the outer loop and rows
                        // in the inner one. Each trial changes the board and then puts it back.
                        for (int x = 0; x < board.gridWidth; ++x)
                        {
                            for (int y = 0; y < board.gridHeight; ++y)
                            {
                                PZGameGridCell gridCell = board.GetGridCell(x, y);
                                if (gridCell != null && gridCell.block != null &&
                                    gridCell.block.GetGemModifierForOwner(playerIndex) == GemModifier.None &&
                                    !AbilityHelp.Instance.IsGridCellSelected(gridCell) &&
                                    gridCell.block.CanReceiveGemModifier(gemModifier))
                                {
                                    // Let's try it and see what happens! Run AreThereAnyPotentialMatches with the value swapped in and see what jumps out.
                                    // Ooooh, the blast effect's direction depends on where the best swap is! But the simulation isn't sending the information
                                    // to this board's instance, so we need to manually send it back, then restore it once we're done for this pass.
                                    PZGameBoard.SavedBlockInfo savedBlock = gridCell.block.SaveBlock();
                                    gridCell.block.SetGemModifier(gemModifier, gemModifierParam1, gemModifierParam2, ability, playerIndex, false);
                                    // The best swap is applied to the board blocks and to the
                                    // match's grid cells, the priority is cached, and then the
                                    // same two swaps run again to undo it. Swapping the same pair
                                    // twice restores both, so all four calls must stay paired
                                    // around the cache step.
                                    board.SwapBlocks(bestMatch.SwappedGridCells[0].gridColumn, bestMatch.SwappedGridCells[0].gridRow,
                                        bestMatch.SwappedGridCells[1].gridColumn, bestMatch.SwappedGridCells[1].gridRow);
                                    PZGameBoard.SwapGridCells(bestMatch,bestMatch.SwappedGridCells[0].gridColumn, bestMatch.SwappedGridCells[0].gridRow,
                                        bestMatch.SwappedGridCells[1].gridColumn, bestMatch.SwappedGridCells[1].gridRow);
                                    // This priority is computed while both the candidate's
                                    // modifier and the swap are in place.
                                    bestMatch.CacheAIPriority(false, player.GetAILookaheadLevel(), player.pinned, player.inSubmission, null, null, player);
                                    board.SwapBlocks(bestMatch.SwappedGridCells[0].gridColumn, bestMatch.SwappedGridCells[0].gridRow,
                                        bestMatch.SwappedGridCells[1].gridColumn, bestMatch.SwappedGridCells[1].gridRow);
                                    PZGameBoard.SwapGridCells(bestMatch, bestMatch.SwappedGridCells[0].gridColumn, bestMatch.SwappedGridCells[0].gridRow,
                                        bestMatch.SwappedGridCells[1].gridColumn, bestMatch.SwappedGridCells[1].gridRow);
                                    // The candidate's own block is restored after the swap is
                                    // undone, so the next candidate is tried on an unchanged
                                    // board.
                                    gridCell.block.RestoreBlock(savedBlock);
                                    // Reads the score that was cached during the trial, after the
                                    // board has already been restored.
                                    int priority = bestMatch.CachedAIPriority;
                                    if (priority >= maxPriority)
                                    {
                                        maxPriority = priority;
                                        if (matchesByPriority.ContainsKey(maxPriority))
                                        {
                                            matchesByPriority[maxPriority].Add(gridCell);
                                        }
                                        else
                                        {
                                            List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
                                            gridCells.Add(gridCell);
                                            matchesByPriority[maxPriority] = gridCells;
                                        }
                                    }
                                    if (priority >= maxPriority)
                                    {
                                        maxPriority = priority;
                                        if (matchesByPriority.ContainsKey(maxPriority))
                                        {
                                            matchesByPriority[maxPriority].Add(gridCell);
                                        }
                                        else
                                        {
                                            List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
                                            gridCells.Add(gridCell);
                                            matchesByPriority[maxPriority] = gridCells;
                                        }
                                    }
                                }
                            }
                        }
                        if (matchesByPriority.Count > 0)
                        {
                            List<PZGameGridCell> gridCells = matchesByPriority[maxPriority];
                            selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
                        }
                    }
                    // Runs whether or not a best swap was found, removing the trial modifiers from
                    // the selected cells.
                    board.RestoreBlocks(savedBlocks);
                    break;
                }
            case GemModifier.Silenced:
            case GemModifier.Injured:
                {
                    // Silenced and Injured share one path. checkAbility is true only for Silenced,
                    // which requires blocks that can charge the opponent's ability and scores them
                    // by ability fill. Injured scores by damage instead.
                    bool checkAbility = gemModifier == GemModifier.Silenced;
                    List<List<GemMatch>> matches = board.GetPossibleMatchList();

                    GemMatch largestMatch = matches != null && matches.Count > 0 && matches[0] != null && matches[0].Count > 0 ? matches[0][0] : null;
                    if (largestMatch != null)
                    {
                        List<List<GemMatch>> opponentMatches = new List<List<GemMatch>>();
                        List<PZGameBlock> destroyedBlocks = new List<PZGameBlock>();
                        yield return StartCoroutine(GetOpponentMatchList(gemModifier, gemModifierParam1, gemModifierParam2,
                            ability, playerIndex, opponentMatches, destroyedBlocks));

                        Dictionary<int, List<PZGameGridCell>> matchesByPriority = new Dictionary<int, List<PZGameGridCell>>();
                        int maxPriority = int.MinValue;
                        // First check destroyed blocks in the opponent's match, in case we have the power to charge/injure them now.
                        for (int i = 0; selectedGridcell == null && i < opponentMatches.Count; ++i)
                        {
                            List<GemMatch> opponentMatchList = opponentMatches[i];
                            for (int j = 0; selectedGridcell == null && j < opponentMatchList.Count; ++j)
                            {
                                GemMatch opponentMatch = opponentMatchList[j];
                                if (largestMatch.IsInGemMatch(opponentMatch.gems))
                                {
                                    continue;
                                }
                                // Only the gems the opponent's matches would destroy are examined
                                // here, not the swapped ones.
                                foreach (PZGameBlock block in opponentMatch.destroyedGems)
                                {
                                    if (block != null && block.GetGemModifierForOwner(playerIndex) == GemModifier.None &&
                                        !AbilityHelp.Instance.IsGridCellSelected(block.gridCell))
                                    {
                                        // For Silenced, a block that can't charge the other
                                        // player's ability is ignored. For Injured this test is
                                        // skipped.
                                        if (!checkAbility || block.CanChargeAbility(otherPlayerIndex))
                                        {
                                            if (block.CanReceiveGemModifier(gemModifier))
                                            {
                                                int priority;
                                                if (checkAbility)
                                                {
                                                    GemMatch tempGemMatch = new GemMatch(false);
                                                    tempGemMatch.Add(block.gridCell);
                                                    // Silenced score: the ability fill that a lone
                                                    // one-cell match of this block's colour would give.
                                                    priority = tempGemMatch.CalcAbilityFillAmount(block.gemType);
                                                }
                                                else
                                                {
                                                    // Injured score: the opponent match's cached
                                                    // priority plus this block's damage against the
                                                    // other player, truncated by the int cast. A match
                                                    // priority of 40 and a damage of 7.8 give 47.
                                                    priority = opponentMatch.CachedAIPriority + (int)block.CalculateDamage(otherPlayer);
                                                }
                                                if (priority >= maxPriority)
                                                {
                                                    maxPriority = priority;
                                                    if (matchesByPriority.ContainsKey(maxPriority))
                                                    {
                                                        matchesByPriority[maxPriority].Add(block.gridCell);
                                                    }
                                                    else
                                                    {
                                                        List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
                                                        gridCells.Add(block.gridCell);
                                                        matchesByPriority[maxPriority] = gridCells;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // If the destroyed-gem pass found anything, the choice is made here and
                        // the whole-board pass below is skipped.
                        if (matchesByPriority.Count > 0)
                        {
                            List<PZGameGridCell> gridCells = matchesByPriority[maxPriority];
                            selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
                        }
                        // Otherwise, try to find raw damage blocks
                        if (selectedGridcell == null)
                        {
                            // The buckets are rebuilt from scratch, so scores from the first pass
                            // can't mix with this whole-board pass.
                            matchesByPriority = new Dictionary<int, List<PZGameGridCell>>();
                            maxPriority = int.MinValue;

                            for (int x = 0; x < board.gridWidth; ++x)
                            {
                                for (int y = 0; y < board.gridHeight; ++y)
                                {
                                    PZGameGridCell gridCell = board.GetGridCell(x, y);
                                    if (gridCell != null && gridCell.block != null && gridCell.block.GetGemModifierForOwner(playerIndex) == GemModifier.None &&
                                        !AbilityHelp.Instance.IsGridCellSelected(gridCell))
                                    {
                                        if (!checkAbility || gridCell.block.CanChargeAbility(otherPlayerIndex))
                                        {
                                            if (gridCell.block.CanReceiveGemModifier(gemModifier))
                                            {
                                                int priority;
                                                if (checkAbility)
                                                {
                                                    GemMatch tempGemMatch = new GemMatch(false);
                                                    tempGemMatch.Add(gridCell);
                                                    priority = tempGemMatch.CalcAbilityFillAmount(gridCell.block.gemType);
                                                }
                                                else
                                                {
                                                    // Here the Injured score is the damage alone, with
                                                    // no match priority added.
                                                    priority = (int)gridCell.block.CalculateDamage(otherPlayer);
                                                }
                                                if (priority >= maxPriority)
                                                {
                                                    maxPriority = priority;
                                                    if (matchesByPriority.ContainsKey(maxPriority))
                                                    {
                                                        matchesByPriority[maxPriority].Add(gridCell);
                                                    }
                                                    else
                                                    {
                                                        List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
                                                        gridCells.Add(gridCell);
                                                        matchesByPriority[maxPriority] = gridCells;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            if (matchesByPriority.Count > 0)
                            {
                                List<PZGameGridCell> gridCells = matchesByPriority[maxPriority];
                                selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
                            }
                        }
                    }

                    break;
                }
            // These four modifiers share one score built from damage, row, position and
            // involvement in matches. It is computed for every eligible cell on the board.
            case GemModifier.Charge:
            case GemModifier.Strike:
            case GemModifier.Block:
            case GemModifier.Countdown:
                {
                    List<List<GemMatch>> matches = board.GetPossibleMatchList();

                    GemMatch largestMatch = matches != null && matches.Count > 0 && matches[0] != null && matches[0].Count > 0 ? matches[0][0] : null;
                    if (largestMatch != null)
                    {
                        List<List<GemMatch>> opponentMatches = new List<List<GemMatch>>();
                        List<PZGameBlock> destroyedBlocks = new List<PZGameBlock>();
                        yield return StartCoroutine(GetOpponentMatchList(gemModifier, gemModifierParam1, gemModifierParam2,
                            ability, playerIndex, opponentMatches, destroyedBlocks));

                        Dictionary<int, List<PZGameGridCell>> matchesByPriority = new Dictionary<int, List<PZGameGridCell>>();
                        // The highest total is chosen, so the bonuses below draw the gem toward
                        // their cells, as the Trap case does.
                        int maxPriority = int.MinValue;
                        for (int x = 0; x < board.gridWidth; ++x)
                        {
                            for (int y = 0; y < board.gridHeight; ++y)
                            {
                                PZGameGridCell gridCell = board.GetGridCell(x, y);
                                // Cells inside this player's best match are excluded, along with
                                // cells that are modified, already selected or unable to take the
                                // modifier.
                                if (gridCell != null && gridCell.block != null &&
                                    gridCell.block.GetGemModifierForOwner(playerIndex) == GemModifier.None &&
                                    !AbilityHelp.Instance.IsGridCellSelected(gridCell) &&
                                    !largestMatch.IsInGemMatch(gridCell) &&
                                    gridCell.block.CanReceiveGemModifier(gemModifier))
                                {
                                    // Damage against the other player counts ten times, plus
                                    // gridHeight - gridRow - 1, which is largest for row 0. For
                                    // example, damage 4 on an 8-row board at row 2 gives 40 + 5 =
                                    // 45. Adding a damage against this player of 3 gives 48, the y
                                    // == 0 bonus makes 58, and the edge penalty brings it to 55.
                                    int priority = (int)gridCell.block.CalculateDamage(otherPlayer) * 10 + (board.gridHeight - gridCell.gridRow - 1);
                                    priority += (int)gridCell.block.CalculateDamage(player);
                                    if (y == 0)
                                    {
                                        // Encourage placement near the player
                                        priority += 10;
                                    }
                                    if (x == 0 || x == board.gridWidth - 1)
                                    {
                                        // Discourage placement on edges so opponent's free gems don't accidentally hit it
                                        priority -= 3;
                                    }
                                    // Check to see if this causes the opponent to not be able to swap on one of their matches.
                                    int blockMatchPriority = GetMatchPriorityForGem(gridCell.block, opponentMatches);
                                    // A block that takes part in the opponent's matches gains
                                    // GetMatchPriorityForGem times WeightedGemAmount. Otherwise
                                    // the cell's Calc2MatchPriority is added instead, never both.
                                    if (blockMatchPriority > 0)
                                    {
                                        priority += blockMatchPriority * WeightedGemAmount;
                                    }
                                    else
                                    {
                                        priority += Calc2MatchPriority(gridCell);
                                    }
                                    // If this gem is instrumental in this player's largest match, encourage them to place a priority gem here for the chance of swapping over.
                                    priority += (GetMatchPriorityForGem(gridCell.block, matches) * 1000);
                                    // If this gem has the most levels connected, eh, other priorities will be fine putting great value onto these.
                                    priority += board.GetBlockCount(gridCell.block.gemType, PZGameBlock.BlockColorMatchType.MatchAny, false) - 1;

                                    // The own-match term is multiplied by 1000, so it weighs far
                                    // more than the row, edge and colour-count terms. The colour
                                    // count adds the number of blocks of this gem's colour on the
                                    // board, less one.
                                    if (priority >= maxPriority)
                                    {
                                        maxPriority = priority;
                                        if (matchesByPriority.ContainsKey(maxPriority))
                                        {
                                            matchesByPriority[maxPriority].Add(gridCell);
                                        }
                                        else
                                        {
                                            List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
                                            gridCells.Add(gridCell);
                                            matchesByPriority[maxPriority] = gridCells;
                                        }
                                    }
                                }
                            }
                        }
                        if (matchesByPriority.Count > 0)
                        {
                            List<PZGameGridCell> gridCells = matchesByPriority[maxPriority];
                            // Cells tied at the top score share the pick equally.
                            selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
                        }
                    }

                    break;
                }
            // Trap runs its own copy of the Charge group's scan, so any change to that scoring has
            // to be made in both places to keep them alike.
            case GemModifier.Trap:
                {
                    List<List<GemMatch>> matches = board.GetPossibleMatchList();

                    GemMatch largestMatch = matches != null && matches.Count > 0 && matches[0] != null && matches[0].Count > 0 ? matches[0][0] : null;
                    if (largestMatch != null)
                    {
                        List<List<GemMatch>> opponentMatches = new List<List<GemMatch>>();
                        List<PZGameBlock> destroyedBlocks = new List<PZGameBlock>();
                        yield return StartCoroutine(GetOpponentMatchList(gemModifier, gemModifierParam1, gemModifierParam2,
                            ability, playerIndex, opponentMatches, destroyedBlocks));

                        Dictionary<int, List<PZGameGridCell>> matchesByPriority = new Dictionary<int, List<PZGameGridCell>>();
                        int maxPriority = int.MinValue;
                        for (int x = 0; x < board.gridWidth; ++x)
                        {
                            for (int y = 0; y < board.gridHeight; ++y)
                            {
                                PZGameGridCell gridCell = board.GetGridCell(x, y);
                                if (gridCell != null && gridCell.block != null &&
                                    gridCell.block.GetGemModifierForOwner(playerIndex) == GemModifier.None &&
                                    !AbilityHelp.Instance.IsGridCellSelected(gridCell) &&
                                    !largestMatch.IsInGemMatch(gridCell) &&
                                    gridCell.block.CanReceiveGemModifier(gemModifier))
                                {
                                    // The same scoring as the Charge group, and again the highest total
                                    // wins.
                                    int priority = (int)gridCell.block.CalculateDamage(otherPlayer) * 10 + (board.gridHeight - gridCell.gridRow - 1);
                                    priority += (int)gridCell.block.CalculateDamage(player);
                                    if (y == 0)
                                    {
                                        // Encourage placement near the player
                                        priority += 10;
                                    }
                                    if (x == 0 || x == board.gridWidth - 1)
                                    {
                                        // Discourage placement on edges so opponent's free gems don't accidentally hit it
                                        priority -= 3;
                                    }
                                    // Check to see if this causes the opponent to not be able to swap on one of their matches.
                                    int blockMatchPriority = GetMatchPriorityForGem(gridCell.block, opponentMatches);
                                    if (blockMatchPriority > 0)
                                    {
                                        // Same weighting as the Charge group: taking part in an
                                        // opponent match raises the score.
                                        priority += (blockMatchPriority * WeightedGemAmount);
                                    }
                                    else
                                    {
                                        priority += Calc2MatchPriority(gridCell);
                                    }
                                    // If this gem is instrumental in this player's largest match, encourage them to place a priority gem here for the chance of swapping over.
                                    priority += (GetMatchPriorityForGem(gridCell.block, matches) * 1000);
                                    // If this gem has the most levels connected, eh, other priorities will be fine putting great value onto these.
                                    priority += board.GetBlockCount(gridCell.block.gemType, PZGameBlock.BlockColorMatchType.MatchAny, false) - 1;

                                    if (priority >= maxPriority)
                                    {
                                        maxPriority = priority;
                                        if (matchesByPriority.ContainsKey(maxPriority))
                                        {
                                            matchesByPriority[maxPriority].Add(gridCell);
                                        }
                                        else
                                        {
                                            List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
                                            gridCells.Add(gridCell);
                                            matchesByPriority[maxPriority] = gridCells;
                                        }
                                    }
                                }
                            }
                        }
                        if (matchesByPriority.Count > 0)
                        {
                            List<PZGameGridCell> gridCells = matchesByPriority[maxPriority];
                            selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
                        }
                    }

                    break;
                }
            // HealthSteal and Heal favour cells with high damage against this player and low
            // damage against the opponent. They lower the score of cells in the opponent's matches
            // instead of raising it.
            case GemModifier.HealthSteal:
            case GemModifier.Heal:
                {
                    List<List<GemMatch>> matches = board.GetPossibleMatchList();

                    GemMatch largestMatch = matches != null && matches.Count > 0 && matches[0] != null && matches[0].Count > 0 ? matches[0][0] : null;
                    if (largestMatch != null)
                    {
                        List<List<GemMatch>> opponentMatches = new List<List<GemMatch>>();
                        List<PZGameBlock> destroyedBlocks = new List<PZGameBlock>();
                        yield return StartCoroutine(GetOpponentMatchList(gemModifier, gemModifierParam1, gemModifierParam2,
                            ability, playerIndex, opponentMatches, destroyedBlocks));

                        Dictionary<int, List<PZGameGridCell>> matchesByPriority = new Dictionary<int, List<PZGameGridCell>>();
                        int maxPriority = int.MinValue;
                        for (int x = 0; x < board.gridWidth; ++x)
                        {
                            for (int y = 0; y < board.gridHeight; ++y)
                            {
                                PZGameGridCell gridCell = board.GetGridCell(x, y);
                                if (gridCell != null && gridCell.block != null &&
                                    gridCell.block.GetGemModifierForOwner(playerIndex) == GemModifier.None &&
                                    !AbilityHelp.Instance.IsGridCellSelected(gridCell) &&
                                    !largestMatch.IsInGemMatch(gridCell) &&
                                    gridCell.block.CanReceiveGemModifier(gemModifier))
                                {
                                    // We want a bigger priority for high player damages, and a smaller priority for high opponent damages
                                    int priority = (int)gridCell.block.CalculateDamage(player) * 10;
                                    // For example, damage 6 against this player and 2 against the
                                    // other gives 60 - 20 = 40 before the row term is added.
                                    priority -= (int)gridCell.block.CalculateDamage(otherPlayer) * 10;
                                    priority += board.gridHeight - gridCell.gridRow - 1;
                                    if (y == 0)
                                    {
                                        // Encourage placement near the player
                                        priority += 10;
                                    }
                                    if (x == 0 || x == board.gridWidth - 1)
                                    {
                                        // Discourage placement on edges so opponent's free gems don't accidentally hit it
                                        priority -= 3;
                                    }
                                    // Check to see if this causes the opponent to not be able to swap on one of their matches.
                                    int blockMatchPriority = GetMatchPriorityForGem(gridCell.block, opponentMatches);
                                    if (blockMatchPriority > 0)
                                    {
                                        // Subtracted here, unlike in the Charge and Trap cases, so
                                        // cells the opponent would use rank lower.
                                        priority -= (blockMatchPriority * WeightedGemAmount);
                                    }
                                    else
                                    {
                                        // Cells in no opponent match get the Calc2MatchPriority
                                        // bonus, as in the other scored cases.
                                        priority += Calc2MatchPriority(gridCell);
                                    }
                                    // If this gem is instrumental in this player's largest match, encourage them to place a priority gem here for the chance of swapping over.
                                    priority += (GetMatchPriorityForGem(gridCell.block, matches) * 1000);
                                    // If this gem has the most levels connected, eh, other priorities will be fine putting great value onto these.
                                    priority += board.GetBlockCount(gridCell.block.gemType, PZGameBlock.BlockColorMatchType.MatchAny, false) - 1;

                                    if (priority >= maxPriority)
                                    {
                                        maxPriority = priority;
                                        if (matchesByPriority.ContainsKey(maxPriority))
                                        {
                                            matchesByPriority[maxPriority].Add(gridCell);
                                        }
                                        else
                                        {
                                            List<PZGameGridCell> gridCells = new List<PZGameGridCell>();
                                            gridCells.Add(gridCell);
                                            matchesByPriority[maxPriority] = gridCells;
                                        }
                                    }
                                }
                            }
                        }
                        if (matchesByPriority.Count > 0)
                        {
                            List<PZGameGridCell> gridCells = matchesByPriority[maxPriority];
                            selectedGridcell = gridCells[LORNETIARandom.GetRandomIndex(gridCells.Count)];
                        }
                    }

                    break;
                }
            // Submission skips the board analysis and takes a random eligible cell from the helper
            // below.
            case GemModifier.Submission:
                {
                    selectedGridcell = PlayerAI_SelectGridCellForGenericSubmission(playerIndex);
                    break;
                }
        }

        // Fallback when no strategy found a cell. It makes up to three passes, and each one
        // collects every eligible, unselected cell on the board and picks one of them at random.
        if (selectedGridcell == null)
        {
            // Pass 0 skips cells with any modifier from this player, pass 1 skips only those that
            // already have this modifier, and pass 2 skips neither. Every pass requires the block
            // to accept the modifier. A later pass runs only if the earlier one found nothing, and
            // after three empty passes the result stays null.
            for (int i = 0; selectedGridcell == null && i < 3; ++i)
            {
                List<PZGameGridCell> availableGridCells = new List<PZGameGridCell>();
                // selectedGridcell is set only after a whole pass has been scanned, so these loop
                // guards never cut a pass short.
                for (int x = 0; selectedGridcell == null && x < board.gridWidth; ++x)
                {
                    for (int y = 0; selectedGridcell == null && y < board.gridHeight; ++y)
                    {
                        PZGameGridCell gridCell = board.GetGridCell(x, y);
                        if (gridCell != null && gridCell.block != null && !AbilityHelp.Instance.IsGridCellSelected(gridCell))
                        {
                            if (i == 0 && gridCell.block.GetGemModifierForOwner(playerIndex) != GemModifier.None)
                            {
                                // First runthrough, don't double up on Modifiers.
                                continue;
                            }
                            if (i == 1 && gridCell.block.GetGemModifierForOwner(playerIndex) == gemModifier)
                            {
                                // Second runthrough, don't double up on the same modifers.
                                continue;
                            }
                            if (!gridCell.block.CanReceiveGemModifier(gemModifier))
                            {
                               continue;
                            }
                            availableGridCells.Add(gridCell);
                        }
                    }
                }
                // An empty list lets the next, looser pass run.
                if (availableGridCells.Count > 0)
                {
                    selectedGridcell = availableGridCells[LORNETIARandom.GetRandomIndex(availableGridCells.Count)];
                }
            }
        }

        // The coroutine's only output. It is overwritten on every run, with null when nothing
        // qualified.
        this.PlayerAI_SelectGridCellForChooseAndModify_selectedGridcell = selectedGridcell;
    }

    /// <summary>
    /// Tries the board's cells in random order without repeats. It returns the first unselected
    /// cell whose block lacks Submission and can receive it, or null once every cell has been
    /// tried.
    /// </summary>
    private PZGameGridCell PlayerAI_SelectGridCellForGenericSubmission(int playerIndex)
    {
        PZGameGridCell selectedGridcell = null;
        PZGameBoard board = PZGameBoard.Instance;
        GemModifier gemModifier = GemModifier.Submission;

        // A new list is built, so RemoveAt draws without replacement while the board's own cell
        // collection stays untouched.
        List<PZGameGridCell> availableGridCells = new List<PZGameGridCell>(board.GetGridCells());
        while (selectedGridcell == null && availableGridCells.Count > 0)
        {
            // Each draw removes the cell, so the loop ends after at most one pass over all cells.
            int index = LORNETIARandom.GetRandomIndex(availableGridCells.Count);
            PZGameGridCell gridCell = availableGridCells[index];
            availableGridCells.RemoveAt(index);

            // This check calls GetGemModifier without a player index, unlike the owner-based
            // checks in the other strategies.
            if (gridCell != null
                && gridCell.block != null 
                && !AbilityHelp.Instance.IsGridCellSelected(gridCell)
                && gridCell.block.GetGemModifier() != gemModifier
                && gridCell.block.CanReceiveGemModifier(gemModifier))
            {
                selectedGridcell = gridCell;
                break;
            }
        }

        return selectedGridcell;
    }

    /// <summary>
    /// Counts the entries of matchList flagged isCombo, returning 0 when the list is empty.
    /// </summary>
    public int GetComboCount()
    {
        int comboCount = 0;
        foreach (GemMatch gemMatch in this.matchList)
        {
            if (gemMatch.isCombo)
            {
                ++comboCount;
            }
        }
        return comboCount;
    }
}
