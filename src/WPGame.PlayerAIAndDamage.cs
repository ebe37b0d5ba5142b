/*
 * Runs the computer player's turn in a gem-matching wrestling battle and turns a finished turn's
 * matches into damage, healing and pin or submission progress. PlayerAI is a coroutine: it waits
 * for ability and submission sequences and board flips to end, asks the board for possible
 * matches, then tries in order a queued forced move, a forced finisher, a ranked ability, a tag to
 * a teammate, and finally a gem swap. CalculateDamage stores the acting player, turn flags and
 * totals in fields. Attack animation events then pay out those totals in percentage slices through
 * FlyFXDoneCallback, and ApplyCalculatedDamage settles what is left and resets. The teammate
 * helpers pick who can be tagged in, and the end-game checks read HP and pin state.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UI.UIMessageBox;
using UnityEngine;

public partial class WPGame : Singleton<WPGame>
{
    /// <summary>
    /// Runs when a health countdown fly effect lands; healthCountdownFlyFXCount tracks how many are
    /// still in flight, so each landing lowers it by one.
    /// </summary>
    private void HealthCountdownFlyFXDoneCallback(PlayerState player, object param, Transform target)
    {
        --this.healthCountdownFlyFXCount;
        // A param that is not a grid cell gives null here, so only the counter changes and no gem
        // is turned into loot.
        PZGameGridCell pzGameGridCell = param as PZGameGridCell;
        if (pzGameGridCell != null)
        {
            pzGameGridCell.block.ChangeGemType(GemType.Loot);
            BattleHudController.Instance.InstantiateGemMatchFX(pzGameGridCell, PZGameBlock.DestroyType.None);
        }
    }

    /// <summary>
    /// Sets runningAI for the whole run and clears it only at the end. The outer loop repeats until
    /// a move is chosen, shuffling the board and waiting for it to be ready each time no match is
    /// found.
    /// </summary>
    private IEnumerator PlayerAI(int playerIndex)
    {
        this.runningAI = true;
        PlayerState player = this.Players[playerIndex];
        int aiLevel = player.GetAILevel();
        PlayerState otherPlayer = this.Players[playerIndex != 0 ? 0 : 1];
        while (BattleHudController.Instance.IsInAbilitySequence() || BattleHudController.Instance.IsInSubmissionSequence())
            yield return null;
        // The search uses the AI's lookahead level and its pinned and submission flags; its
        // outcome is left in PZGameBoard.areThereAnyPotentialMatchesResult and in the possible
        // match list read below.
        yield return this.StartCoroutine(PZGameBoard.Instance.AreThereAnyPotentialMatchesCoroutine(true, true, true, null, new int?(player.GetAILookaheadLevel()), player.pinned, player.inSubmission, 3, null, null));
        // The match list is read only after gem flips end, so the board the AI picks from is
        // settled.
        while (PZGameBoard.Instance.IsFlippingGems())
            yield return null;
        bool done = false;
        while (!done)
        {
            // A tutorial pause holds the AI at the start of every pass, including passes after a
            // shuffle.
            while (WPGame.tutorialPause)
                yield return null;
            if (PZGameBoard.areThereAnyPotentialMatchesResult)
            {
                bool abilitiesOnly = this.TestSpecialMatchModifier == SpecialMatchModifier.CPUAbilitiesOnly;
                List<List<GemMatch>> matches = PZGameBoard.Instance.GetPossibleMatchList();
                // Later steps read matches[0][0] without a check, so this guard is what keeps them
                // in range for the first group.
                if (matches != null && matches.Count > 0 && matches[0] != null && matches[0].Count > 0)
                {
                    // The extra delay happens only when a positive pause is set, the AI is pinned
                    // or in submission, and the game is not in AI-vs-AI mode.
                    if ((double)this.PauseEnemyPinnedMatch > 0.0 && (player.pinned || player.inSubmission) && !this.useAIvsAISettings)
                        yield return new WaitForSeconds(this.PauseEnemyPinnedMatch);
                    bool playedMove = false;
                    // Queued forced moves are read four ints at a time: source column, source row,
                    // destination column, destination row. For example, [2,3,2,4] plays the swap
                    // of cell (2,3) with (2,4), while [-1,1,0,0] uses ability slot 1 if that slot
                    // can be used.
                    if (!abilitiesOnly && !playedMove && this.forcedAIMoves.Count > 0)
                    {
                        int srcColA = this.forcedAIMoves[0];
                        this.forcedAIMoves.RemoveAt(0);
                        int srcRowA = this.forcedAIMoves[0];
                        this.forcedAIMoves.RemoveAt(0);
                        int dstColA = this.forcedAIMoves[0];
                        this.forcedAIMoves.RemoveAt(0);
                        int dstRowA = this.forcedAIMoves[0];
                        this.forcedAIMoves.RemoveAt(0);
                        if (srcColA < 0 && srcRowA >= 0 && srcRowA < player.AbilitySet.Count && player.AbilitySet[srcRowA].CanBeUsed())
                        {
                            BattleHudController.Instance.PlayerAIUseAbility(srcRowA);
                            playedMove = true;
                        }
                        // A queued swap is played only if some possible match has exactly those
                        // swapped cells, source first and destination second; the first such match
                        // is played.
                        foreach (List<GemMatch> matchGroup in matches)
                        {
                            foreach (GemMatch matchA in matchGroup)
                            {
                                if (!(matchA.SwappedGridCells[0] == null) && !(matchA.SwappedGridCells[1] == null) && matchA.SwappedGridCells[0].gridColumn == srcColA && matchA.SwappedGridCells[0].gridRow == srcRowA && matchA.SwappedGridCells[1].gridColumn == dstColA && matchA.SwappedGridCells[1].gridRow == dstRowA)
                                {
                                    PZGame.Instance.PlayMove(matchA);
                                    playedMove = true;
                                    break;
                                }
                            }
                            // Stops the outer group loop once the inner loop has played a match.
                            if (playedMove)
                                break;
                        }
                    }
                    // Applies only to the player at index 1. A ready finisher is used at once;
                    // otherwise the AI plays the swap that best fills the finisher's gem type.
                    if (!playedMove && this.forceP2UsePinAbility && playerIndex == 1)
                    {
                        int slot = player.GetReadyFinisherAbilityIndex();
                        if (slot < 0)
                        {
                            slot = player.GetFinisherAbilityIndex();
                            if (slot >= 0)
                            {
                                GemType finishAbilityType = player.AbilitySet[slot].Item.Form.CType;
                                // Starting at 0 means a match must add at least 1 fill to be
                                // chosen, and on a tie the first match found is kept. If no match
                                // adds fill, bestMove stays null and the later steps choose.
                                int maxFinisherFill = 0;
                                GemMatch bestMove = null;
                                foreach (List<GemMatch> allMatch in matches)
                                {
                                    foreach (GemMatch gemMatch in allMatch)
                                    {
                                        int finisherFill = gemMatch.CalcAbilityFillAmount(finishAbilityType);
                                        if (finisherFill > maxFinisherFill)
                                        {
                                            bestMove = gemMatch;
                                            maxFinisherFill = finisherFill;
                                        }
                                    }
                                }
                                if (bestMove != null)
                                {
                                    PZGame.Instance.PlayMove(bestMove);
                                    playedMove = true;
                                }
                            }
                        }
                        else
                        {
                            // The flag is a one-shot: once the finisher fires, it is cleared and
                            // player 0 can be pinned again.
                            this.forceP2UsePinAbility = false;
                            this.Players[0].cantBePinned = (ObscuredBool)false;
                            BattleHudController.Instance.PlayerAIUseAbility(slot);
                            playedMove = true;
                        }
                    }
                    // Abilities are ranked outside ladder state, or inside it only while pinned. A
                    // negative AI level skips this ranking.
                    if (!playedMove && (!this.inLadderState || player.pinned))
                    {
                        if (aiLevel >= 0)
                        {
                            // Gathers the usable abilities with their slot numbers and counts how
                            // many have a priority of zero or more, since that count decides how
                            // the candidates are ranked.
                            List<AbilityState> usableAbilities = new List<AbilityState>();
                            Dictionary<AbilityState, int> abilityIndexes = new Dictionary<AbilityState, int>();
                            int abilitiesAbovePrioritythreshold = 0;
                            for (int sl = 0; sl < player.AbilitySet.Count; ++sl)
                            {
                                AbilityState val = player.AbilitySet[sl];
                                if (player.CanUseAbility(val))
                                {
                                    usableAbilities.Add(val);
                                    abilityIndexes[val] = sl;
                                    if (val.Item.AbilityPriority >= 0)
                                        ++abilitiesAbovePrioritythreshold;
                                }
                            }
                            // The best board match seeds the table with its cached AI priority
                            // mapped to slot -1, which means "swap gems instead of using an
                            // ability".
                            int maxAbilityPriority = int.MinValue;
                            GemMatch firstMatch = matches != null && matches.Count > 0 && matches[0] != null && matches[0].Count > 0 ? matches[0][0] : null;
                            Dictionary<int, List<int>> slotsByPriority = new Dictionary<int, List<int>>();
                            if (firstMatch != null)
                            {
                                maxAbilityPriority = firstMatch.CachedAIPriority;
                                slotsByPriority[maxAbilityPriority] = new List<int>()
                                {
                                    -1
                                };
                            }
                            if (usableAbilities.Count > 0)
                            {
                                int rangeStart = 0;
                                int rangeEnd = -1;
                                // With several usable abilities and at least one non-negative
                                // priority, the list is sorted highest first and only the leading
                                // run of equal priority is kept. Example: priorities [5,5,2] count
                                // 1, then 2, then stop at 2, so rangeEnd is 1 and both 5s are
                                // candidates.
                                if (usableAbilities.Count > 1 && abilitiesAbovePrioritythreshold > 0)
                                {
                                    usableAbilities.Sort(WPGame.CompareAbilitiesByPriority);
                                    int prioritySameValues = 0;
                                    int prevPriority = -1;
                                    for (int i = 0; i < usableAbilities.Count; ++i)
                                    {
                                        if (prevPriority < 0 || usableAbilities[i].Item.AbilityPriority == prevPriority)
                                            ++prioritySameValues;
                                        if (prevPriority >= 0 && usableAbilities[i].Item.AbilityPriority != prevPriority)
                                            break;
                                        prevPriority = usableAbilities[i].Item.AbilityPriority >= 0 ? usableAbilities[i].Item.AbilityPriority : -1;
                                    }
                                    rangeStart = 0;
                                    rangeEnd = prioritySameValues - 1;
                                }
                                else
                                {
                                    rangeStart = 0;
                                    rangeEnd = usableAbilities.Count - 1;
                                }
                                // When any ability has a non-negative priority, the gem-swap seed
                                // is dropped and the running maximum restarts at int.MinValue, so
                                // the first candidate always enters the table and an ability is
                                // used.
                                if (abilitiesAbovePrioritythreshold > 0)
                                {
                                    slotsByPriority.Clear();
                                    maxAbilityPriority = int.MinValue;
                                }
                                // Each candidate's computed priority joins the table when it is at
                                // least the running maximum, and equal values share a list.
                                // Example: seed 4 → [-1], then abilities scoring 4 and 6 give
                                // {4:[-1,a], 6:[b]}, and only key 6 is read. If the 6 came first,
                                // the 4 would be skipped.
                                for (int i = rangeStart; i <= rangeEnd; ++i)
                                {
                                    AbilityState val = usableAbilities[i];
                                    if (val != null)
                                    {
                                        int abilityAIPriorityCalc = this.CalcAIAbilityPriority(player, val);
                                        if (abilityAIPriorityCalc >= maxAbilityPriority)
                                        {
                                            maxAbilityPriority = abilityAIPriorityCalc;
                                            int abilityIndex = abilityIndexes[val];
                                            if (slotsByPriority.ContainsKey(maxAbilityPriority))
                                                slotsByPriority[maxAbilityPriority].Add(abilityIndex);
                                            else
                                                slotsByPriority[maxAbilityPriority] = new List<int>()
                                                {
                                                    abilityIndex
                                                };
                                        }
                                    }
                                }
                            }
                            if (slotsByPriority.Count > 0)
                            {
                                // One slot is picked at random among those tied at the top
                                // priority; -1 leaves the turn to the gem-swap steps below.
                                List<int> slotIndexes = slotsByPriority[maxAbilityPriority];
                                int playSlot = slotIndexes[LORNETIARandom.GetRandomIndex(slotIndexes.Count)];
                                if (playSlot >= 0)
                                {
                                    BattleHudController.Instance.PlayerAIUseAbility(playSlot);
                                    playedMove = true;
                                }
                            }
                        }
                    }
                    // A tag is considered only when this side's switch counter is at or below zero
                    // and the AI is neither pinned nor in submission.
                    int switchCounter = playerIndex == 0 ? this.playerSwitchCounter : this.opponentSwitchCounter;
                    if (!playedMove && aiLevel >= 0 && switchCounter <= 0 && (!player.pinned && !player.inSubmission))
                    {
                        // Passing false as allowAnyAvailable means a partner is tagged in only when
                        // a rule in getBestTeammateIndex picks it, never just because one is free.
                        int teammateIndex = this.getBestTeammateIndex(playerIndex, false);
                        if (teammateIndex >= 0)
                        {
                            if (playerIndex == 0)
                            {
                                // The tag data records the side and the teammate before the HUD
                                // switch sequence starts; that sequence is given the switch
                                // callback to run when it ends.
                                this.mTagData = new WPGame.TagData(PlayerType.User, teammateIndex, false, false);
                                BattleHudController.Instance.StartPlayerSwitch(new EventDelegate.Callback(this.PlayerSwitchCallback));
                            }
                            else
                            {
                                this.mTagData = new WPGame.TagData(PlayerType.Opponent, teammateIndex, false, false);
                                BattleHudController.Instance.StartOpponentSwitch(new EventDelegate.Callback(this.OpponentSwitchCallback));
                            }
                            playedMove = true;
                        }
                    }
                    int maxDamage = matches[0][0].CalculateDamage(player, -1);
                    int minDamage = matches[matches.Count - 1][matches[matches.Count - 1].Count - 1].CalculateDamage(player, -1);
                    int destroyedSubmissionGemCount = matches[0][0].GetGemCount(GemType.None, GemModifier.Submission, playerIndex);
                    // In the abilities-only test mode, a free AI swaps nothing and the puzzle goes
                    // back to the SwapBlocks state.
                    if (abilitiesOnly && !player.pinned && !player.inSubmission)
                    {
                        playedMove = true;
                        PZGame.Instance.SetPuzzleState(PZGame.PuzzleState.SwapBlocks, true);
                    }
                    // A negative AI level always plays the last match of the last group.
                    if (!playedMove && aiLevel < 0)
                    {
                        PZGame.Instance.PlayMove(matches[matches.Count - 1][matches[matches.Count - 1].Count - 1]);
                        playedMove = true;
                    }
                    if (!playedMove)
                    {
                        // The roll is compared with the AI's highest-damage chance; for example, a
                        // chance of 0.7 plays matches[0][0] on about 70% of rolls. Otherwise a
                        // group is picked at random and then a match within it, so each match in a
                        // small group is more likely than one in a large group.
                        if (LORNETIARandom.GetValue(0.0f, 0.9999f) < player.GetAIHighestDamageChancePercent())
                        {
                            PZGame.Instance.PlayMove(matches[0][0]);
                        }
                        else
                        {
                            int groupIndex = LORNETIARandom.GetRandomIndex(matches.Count);
                            int matchIndex = LORNETIARandom.GetRandomIndex(matches[groupIndex].Count);
                            PZGame.Instance.PlayMove(matches[groupIndex][matchIndex]);
                        }
                    }
                    done = true;
                }
                else
                {
                    // Possible matches were reported but the list is empty, so the board is
                    // shuffled and the loop waits until the game is ready before searching the
                    // list again.
                    PZGame.Instance.Shuffle(PZGame.PuzzleState.None, -1, -1, -1, -1, true, true, false);
                    while (!PZGame.Instance.IsReady())
                        yield return null;
                }
            }
            else
            {
                // No match exists, so the board is shuffled and the loop waits until the game is
                // ready; the stored search result is read again on the next pass.
                PZGame.Instance.Shuffle(PZGame.PuzzleState.None, -1, -1, -1, -1, true, true, false);
                while (!PZGame.Instance.IsReady())
                    yield return null;
            }
        }
        this.runningAI = false;
    }

    /// <summary>
    /// Lists non-eliminated teammates in rotation order, starting just after the active member and
    /// never including it. Example: 4 players with member 2 active → checks 3, 0, 1. Team 0 uses
    /// currentPlayerIndex and every other team uses currentOpponentIndex.
    /// </summary>
    public List<int> getAvailableTeammateIndexes(int teamIndex)
    {
        List<int> result = new List<int>();
        PlayerState[] players = this.Teams[teamIndex].players;
        int currentPlayerIndex = teamIndex != 0 ? this.currentOpponentIndex : this.currentPlayerIndex;
        for (int index = 1; index < players.Length; ++index)
        {
            int i = (index + currentPlayerIndex) % players.Length;
            if (!players[i].Eliminated)
                result.Add(i);
        }
        return result;
    }

    /// <summary>
    /// Returns the next teammate in rotation order, or -1 when everyone else is eliminated.
    /// </summary>
    public int getAvailableTeammateIndex(int teamIndex)
    {
        List<int> availableTeammateIndexes = this.getAvailableTeammateIndexes(teamIndex);
        if (availableTeammateIndexes.Count > 0)
            return availableTeammateIndexes[0];
        return -1;
    }

    /// <summary>
    /// Same test as the list above, but it stops at the first non-eliminated member other than the
    /// active one.
    /// </summary>
    public bool hasAvailableTeammate(int teamIndex)
    {
        PlayerState[] players = this.Teams[teamIndex].players;
        int currentPlayerIndex = teamIndex != 0 ? this.currentOpponentIndex : this.currentPlayerIndex;
        for (int index = 0; index < players.Length; ++index)
        {
            if (index != currentPlayerIndex && !players[index].Eliminated)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Counts the same teammates that getAvailableTeammateIndexes lists, without building the list.
    /// </summary>
    public int countAvailableTeammates(int teamIndex)
    {
        int count = 0;
        PlayerState[] players = this.Teams[teamIndex].players;
        int currentPlayerIndex = teamIndex != 0 ? this.currentOpponentIndex : this.currentPlayerIndex;
        for (int index = 0; index < players.Length; ++index)
        {
            if (index != currentPlayerIndex && !players[index].Eliminated)
                ++count;
        }
        return count;
    }

    /// <summary>
    /// Tries the rules in order and stops at the first one that yields candidates, then returns the
    /// team-array index of the candidate with the most HP, or -1. With allowAnyAvailable false, a
    /// tag happens only when one of these rules matches.
    /// </summary>
    public int getBestTeammateIndex(int teamIndex, bool allowAnyAvailable = true)
    {
        List<PlayerState> partners = new List<PlayerState>();
        PlayerState[] players = this.Teams[teamIndex].players;
        int currentIndex = teamIndex != 0 ? this.currentOpponentIndex : this.currentPlayerIndex;
        for (int index = 0; index < players.Length; ++index)
        {
            if (index != currentIndex && !players[index].Eliminated)
                partners.Add(players[index]);
        }
        if (partners.Count == 0)
            return -1;
        PlayerState current = players[currentIndex];
        // The opponent is found with 1 - teamIndex, so this expects a team index of 0 or 1.
        PlayerState enemy = this.Players[1 - teamIndex];
        // Rule 1: a partner whose finisher is ready and whose AI level is not negative.
        List<PlayerState> candidates = partners.FindAll(partner => partner.IsFinisherReady() && partner.GetAILevel() >= 0);
        // Rule 2: the active member is below its own HP threshold. Example: MaxHP 100 with
        // threshold 0.3 triggers at HP 25 < 30; with a partner threshold of 0.5, a partner at
        // 60/100 qualifies.
        if (candidates.Count == 0 && current.HP < current.MaxHP * current.GetAITagHPThresholdPercent_Self())
        {
            float threshold = current.GetAITagHPThresholdPercent_Partner();
            candidates = partners.FindAll(partner => partner.HP >= partner.MaxHP * threshold);
        }
        // Rule 3: the active member is down, or the enemy's average damage per turn would finish
        // it; any partner with more HP qualifies.
        if (candidates.Count == 0 && (current.HP <= 0 || enemy.CalcAverageDamagePerTurn() >= current.HP))
            candidates = partners.FindAll(partner => partner.HP > current.HP);
        // Rule 4: the active member has no usable ability slot. Among partners with at least its
        // HP, keep those with the most usable slots, and at least one. Example: slot counts 0, 2,
        // 2, 1 keep the two with 2.
        if (candidates.Count == 0 && current.GetUseableAbilitySlot(false) < 0)
        {
            int maxSlots = 1;
            foreach (PlayerState teammate in partners)
            {
                if (teammate.HP >= current.HP)
                {
                    int count = teammate.GetUseableAbilitySlots().Count;
                    if (count >= maxSlots)
                    {
                        if (count > maxSlots)
                        {
                            candidates.Clear();
                            maxSlots = count;
                        }
                        candidates.Add(teammate);
                    }
                }
            }
        }
        if (allowAnyAvailable && candidates.Count == 0)
            candidates.AddRange(partners);
        if (candidates.Count > 0)
        {
            // OrderByDescending is stable, so when HP is tied, the candidate that comes first in
            // team order wins.
            PlayerState best = candidates.OrderByDescending(x => (int)x.HP).First();
            return UnityExtensions.IndexOf<PlayerState>(players, best);
        }
        return -1;
    }

    /// <summary>
    /// Sorts abilities from highest priority to lowest. Example: 5 against 2 returns -1, so 5 comes
    /// first; equal values return 0.
    /// </summary>
    public static int CompareAbilitiesByPriority(AbilityState a1, AbilityState a2)
    {
        int ab1 = a1.Item.AbilityPriority;
        int ab2 = a2.Item.AbilityPriority;
        if (ab1 > ab2)
            return -1;
        return ab1 >= ab2 ? 0 : 1;
    }

    /// <summary>
    /// The game is over for a player in submission with no HP left, or for a pinned player whose
    /// pin counter has run out or whose HP is gone.
    /// </summary>
    private bool IsEndGame(int playerIndex)
    {
        PlayerState player = this.Players[playerIndex];
        if (player.inSubmission && player.HP <= 0)
            return true;
        if (player.pinned && (player.pinnedCounter <= 0 || player.HP <= 0))
            return true;
        return false;
    }

    /// <summary>
    /// At zero HP the game goes idle and the pin counter is cleared. Player 0 gets the resurrection
    /// popup when that is allowed and otherwise loses, and any other index means the user won.
    /// Returns whether the game ended; the pinned icon is refreshed either way.
    /// </summary>
    private bool CheckForEndGame(int playerIndex)
    {
        PlayerState player = this.Players[playerIndex];
        if (player.HP <= 0)
        {
            this.SetGameState(GameState.Idle);
            player.pinnedCounter = (ObscuredInt)0;
            if ((int)player.origPinnedCounter > 0)
                BattleHudController.Instance.UpdatePinnedIcon(new int?());
            if (playerIndex == 0)
            {
                if (this.CanResurrect())
                    UIManager.Instance.QueuePush("battle_resurrection_popup", (UIMessageBoxArgs)null);
                else
                    this.SetGameState(playerIndex == 0 ? GameState.OutcomeLost : GameState.OutcomeWon);
            }
            else
                this.SetGameState(playerIndex == 0 ? GameState.OutcomeLost : GameState.OutcomeWon);
            return true;
        }
        BattleHudController.Instance.UpdatePinnedIcon(new int?());
        return false;
    }

    /// <summary>
    /// True only when every player in the list has no HP left; an empty list also gives true.
    /// </summary>
    private bool CheckForEndGame(PlayerState[] playerList)
    {
        for (int index = 0; index < playerList.Length; ++index)
        {
            PlayerState player = playerList[index];
            if (player.HP > 0)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Snapshots the pinned, submission and ladder states at the start of the turn.
    /// CalculateDamage, ApplyCalculatedDamage and FlyFXDoneCallback read these was* flags, so this
    /// must run before them.
    /// </summary>
    private void OnStartTurn(PlayerState player)
    {
        outcomeTrigger = OutcomeTrigger.match;
        this.wasPinned = player.pinned;
        this.wasInSubmission = player.inSubmission;
        this.wasInLadderState = this.inLadderState;
        this.was5match = false;
        this.currentPlayer = player;
        this.matchList.Clear();
        this.mTEMPComboCount = 0;
        this.rainbowGemCount = 0;
        BattleHudController.Instance.HideComboCounters();
        BattleHudController.Instance.HideGemCounters();
        LORNETIASoundPlayer.Instance.ResetSFXPitchList();
        this.ResetIdleFidget();
        if (player.Type == PlayerType.Opponent)
            WrestlerFightCamera.Instance.SetPlayer2Layer(true);
        else
            WrestlerFightCamera.Instance.SetPlayer2Layer(false);
        WrestlerFightController.Instance.UpdateMechanimTurnIndex(player.Type.IntValue);
        WrestlerFightCamera.Instance.UpdatePinState();
        this.UpdateSubmissionMessage(player);
    }

    /// <summary>
    /// Walks the turn's matches to count pin-breaking gem multipliers, combos and 5-matches. The
    /// damage and healing totals it stores are taken from PZGame's running totals after the loop,
    /// then strike and block gems adjust the damage.
    /// </summary>
    private void CalculateDamage(PlayerState player, bool endOfTurn)
    {
        this.CalculateDamage_player = player;
        this.CalculateDamage_endOfTurn = endOfTurn;
        // Being pinned, in submission or in ladder state at the start of the turn marks the
        // calculation as pinned, and ApplyCalculatedDamage then deals no leftover damage or
        // healing.
        this.CalculateDamage_wasPinned = this.wasPinned || this.wasInSubmission || this.wasInLadderState;
        PlayerState enemy = !(player == this.Players[0]) ? this.Players[0] : this.Players[1];
        float totalDamage = 0.0f;
        float totalHealing = 0.0f;
        int pinnedGemCount = 0;
        foreach (GemMatch match in this.matchList)
        {
            int matchCount = match != null ? match.origMatchCount : 0;
            foreach (GemType uniqueGemType in match.GetUniqueGemTypes())
            {
                // Rainbow gems add nothing to these counts.
                if (uniqueGemType != GemType.Rainbow)
                {
                    List<int> gemIndices = match.GetGemIndices(uniqueGemType);
                    int damageMultiplier = 0;
                    int pinBreakMultiplier = 0;
                    int submissionBreakCount = 0;
                    foreach (int index in gemIndices)
                    {
                        GemModifier gemModifier = match.GetGemModifier(index, player.Type.IntValue);
                        if (PZGameBlock.CanDealDamage(gemModifier))
                        {
                            damageMultiplier += match.GetMultiplier(index);
                            float gemDamage = PZGameBlock.CalculateDamage(player, match, index, (GemMatch)null);
                            totalDamage += gemDamage;
                        }
                        if (PZGameBlock.CanBreakPin(gemModifier))
                            pinBreakMultiplier += match.GetMultiplier(index);
                        if (PZGameBlock.CanBreakSubmission(gemModifier) && match.GetGemType(index) == player.pinnedGemType)
                            ++submissionBreakCount;
                    }
                    pinnedGemCount += pinBreakMultiplier;
                    // A combo counts when the multiplier sum times the cascade multiplier
                    // truncates to at least 1 and the match had 3 or more gems. Example: 2 × 0.4 =
                    // 0.8 → 0, so no combo.
                    int cascadeDamage = (int)((double)damageMultiplier * (double)PZGame.Instance.GetCascadeMultiplier());
                    if (cascadeDamage > 0 && match.origMatchCount >= 3)
                        ++this.mTEMPComboCount;
                }
            }
            // Each match of five or more gems grants one extra turn.
            if (matchCount >= 5)
            {
                this.was5match = true;
                this.IncrementExtraTurnCount(1);
            }
        }
        totalDamage = PZGame.Instance.TotalGemDamage;
        totalHealing = PZGame.Instance.TotalGemHealing;
        // The enemy is passed as the defending side; the result stays at least 1 whenever the raw
        // total is positive.
        float adjustedDamage = this.AdjustDamageForStrikeAndBlockGems(enemy, (int)totalDamage);
        // The original amounts are the base for each animation slice, while the remaining amounts
        // shrink as slices are paid out.
        this.damageRemaining = (ObscuredDouble)(double)adjustedDamage;
        this.origCalculatedDamage = (ObscuredDouble)(double)adjustedDamage;
        this.healingRemaining = (ObscuredDouble)(double)totalHealing;
        this.origCalculatedHealing = (ObscuredDouble)(double)totalHealing;
        this.calculatedPinnedGemCount = pinnedGemCount;
    }

    /// <summary>
    /// Settles the turn once: the stored player is cleared before anything is applied, so a second
    /// call only resets. The reset at the end runs even when nothing was pending.
    /// </summary>
    private void ApplyCalculatedDamage()
    {
        if (this.CalculateDamage_player != null)
        {
            PlayerState player = this.CalculateDamage_player;
            PlayerState enemy = !(player == this.Players[0]) ? this.Players[0] : this.Players[1];
            bool endOfTurn = this.CalculateDamage_endOfTurn;
            bool calculateDamageWasPinned = this.CalculateDamage_wasPinned;
            this.CalculateDamage_player = null;
            // While pinned or in submission, damage goes to escaping instead of to the enemy. When
            // pinned without the ladder UI, the computed damage is subtracted (10 gems − 4 damage
            // → 6); in submission, the Submission gems on the board are counted again; otherwise
            // the pin-break multiplier sum is subtracted.
            if (this.wasPinned || this.wasInSubmission)
            {
                if (this.wasPinned && !IsUsingLadderUI())
                    player.pinnedGemCount = (ObscuredInt)((int)player.pinnedGemCount - (int)(double)this.origCalculatedDamage);
                else if (this.wasInSubmission)
                    player.pinnedGemCount = (ObscuredInt)PZGameBoard.Instance.GetModifiedGemCount(GemModifier.Submission, -1);
                else
                    player.pinnedGemCount = (ObscuredInt)((int)player.pinnedGemCount - this.calculatedPinnedGemCount);
                // A player who can't break the pin keeps at least one gem left.
                if (player.cantBreakPin && player.pinnedGemCount <= 0)
                    player.pinnedGemCount = (ObscuredInt)1;
            }
            else if (!calculateDamageWasPinned)
            {
                this.ApplyDamage(enemy, (int)(double)this.damageRemaining, false, false, false, false, GemType.None, AbilityType.None);
                this.ApplyDamage(player, -(int)(double)this.healingRemaining, false, false, false, false, GemType.None, AbilityType.None);
                BattleMessagesController.Instance.PlayDamageVFXSpecial(enemy, (int)(double)this.damageRemaining);
            }
            // Submission ends as soon as no submission gems are left.
            if (player.inSubmission)
            {
                if (player.pinnedGemCount <= 0)
                {
                    player.pinnedGemCount = (ObscuredInt)0;
                    player.inSubmission = (ObscuredBool)false;
                    BattleHudController.Instance.UpdatePinnedIcon(new int?());
                }
            }
            else if (player.pinned)
            {
                // The pin counter drops by one at each end of turn, except when the ladder UI is
                // in use and the turn did not start in ladder state.
                if (endOfTurn && (!this.IsUsingLadderUI() || this.wasInLadderState))
                    player.pinnedCounter = (ObscuredInt)((int)player.pinnedCounter - 1);
                if (player.pinnedGemCount <= 0)
                    this.BreakPin(player);
            }
        }
        this.ResetCalculations();
    }

    /// <summary>
    /// Each animation event pays out damagePercentage percent of the original totals and carries
    /// the fraction over. Example: 25 damage in 30% slices: 7.5 → 7 (carry 0.5), 8.0 → 8, 7.5 → 7
    /// (carry 0.5), then a 10% slice gives 3, for 25 in all. Returns the damage dealt, without the
    /// rounding bump.
    /// </summary>
    public int OnAttackAnimationEvent(WrestlerClipEventReceiver receiver, float damagePercentage)
    {
        int dealtDamage = 0;
        if (this.CalculateDamage_player != null)
        {
            // Which player counts as the attacker depends only on whether the receiver's parent is
            // the first wrestler spawn point.
            PlayerState attacker = !(receiver.transform.parent == WrestlerFightController.Instance.WrestlerSpawnPoints[0].transform) ? this.Players[0] : this.Players[1];
            PlayerState enemy = !(receiver.transform.parent == WrestlerFightController.Instance.WrestlerSpawnPoints[0].transform) ? this.Players[1] : this.Players[0];

            double damageExact = (double)this.origCalculatedDamage * (double)damagePercentage * 0.01 + (double)this.damageRemainingFractionalPart;
            int damage = (int)((double)this.origCalculatedDamage * (double)damagePercentage * 0.01 + (double)this.damageRemainingFractionalPart);
            // A slice never pays more than what remains.
            if (damage > (double)this.damageRemaining)
                damage = (int)(double)this.damageRemaining;

            if (damage > 0)
            {
                dealtDamage = damage;
                this.damageRemaining = (ObscuredDouble)((double)this.damageRemaining - (double)damage);
                // A leftover below 1 is folded into this hit so no fractional damage is left
                // hanging. Example: 0.4 remaining → 0, and this hit grows by 1.
                if ((double)this.damageRemaining < 1.0 && (double)this.damageRemaining > 0.0)
                {
                    this.damageRemaining = (ObscuredDouble)0.0;
                    ++damage;
                }
                // Counts effects in flight; FlyFXDoneCallback lowers the count, and here it is
                // called at once.
                this.damageFlyFXCount++;
                this.FlyFXDoneCallback(enemy, damage, BattleHudController.Instance.GetHeroPortrait((int)attacker.allPlayersIndex).particleTarget);
            }
            // The carry is the exact slice minus what was paid, so it can grow after a cap (7.5
            // capped to 5 carries 2.5) or turn negative after the +1 bump.
            this.damageRemainingFractionalPart = (ObscuredDouble)(damageExact - (double)damage);

            // Healing is sliced exactly like damage, with its own remainder and carry.
            double healingExact = (double)this.origCalculatedHealing * (double)damagePercentage * 0.01 + (double)this.healingRemainingFractionalPart;
            int healing = (int)((double)this.origCalculatedHealing * (double)damagePercentage * 0.01 + (double)this.healingRemainingFractionalPart);
            if (healing > (double)this.healingRemaining)
                healing = (int)(double)this.healingRemaining;

            if (healing > 0)
            {
                this.healingRemaining = (ObscuredDouble)((double)this.healingRemaining - (double)healing);
                if ((double)this.healingRemaining < 1.0 && (double)this.healingRemaining > 0.0)
                {
                    this.healingRemaining = (ObscuredDouble)0.0;
                    ++healing;
                }
                this.damageFlyFXCount++;

                // A negative amount makes FlyFXDoneCallback apply it to the passed player, so this
                // healing goes to `enemy`, and its effect aims at `enemy`'s portrait.
                this.FlyFXDoneCallback(enemy, -healing, BattleHudController.Instance.GetHeroPortrait((int)enemy.allPlayersIndex).particleTarget);
            }
            this.healingRemainingFractionalPart = (ObscuredDouble)(healingExact - (double)healing);
        }
        return dealtDamage;
    }

    /// <summary>
    /// A positive amount hits the player other than the one passed. Nothing is applied if the
    /// passed player is pinned or in submission now, or the turn began pinned, in submission or in
    /// ladder state. The finish effect is spawned at the target unless there is no prefab or
    /// effects are disabled.
    /// </summary>
    private void FlyFXDoneCallback(PlayerState player, object param, Transform target)
    {
        --this.damageFlyFXCount;
        // The param must be a boxed int; unboxing anything else throws.
        int amount = (int)param;
        PlayerState affectedPlayer;
        if (amount < 0)
        {
            affectedPlayer = player;
        }
        else
        {
            affectedPlayer = !(player == this.Players[0]) ? this.Players[0] : this.Players[1];
        }

        if (!player.pinned && !this.wasPinned && (!player.inSubmission && !this.wasInSubmission) && !this.wasInLadderState)
            this.ApplyDamage(affectedPlayer, amount, false, false, false, false, GemType.None, AbilityType.None);
        BattleHudController instance = BattleHudController.Instance;
        if (!(instance.AttackFinishFXPrefab != null) || this.disableFX)
            return;
        GameObject gameObject = Singleton<ParticleCanvasController>.Instance.SpawnVFX(instance.AttackFinishFXPrefab, target);
        gameObject.transform.position = instance.CalcTargetPosition(target, gameObject);
    }

    /// <summary>
    /// Computes the same adjusted damage as AdjustDamageForStrikeAndBlockGems but with no gem
    /// bounce and no damage or heal numbers. Example: 10 damage, boosted strike counters 3 + 2,
    /// block 4 → 11; 2 damage against block 6 → 1. Damage of zero or less is returned unchanged.
    /// </summary>
    public int GetAdjustedDamageForStrikeAndBlockGems(PlayerState player, int damage)
    {
        if (damage > 0)
        {
            PlayerState enemy = !(player == this.Players[0]) ? this.Players[0] : this.Players[1];
            int playerType = player.Type.IntValue;
            int enemyType = enemy.Type.IntValue;
            int counter = 0;
            float strikeBonus = 0.0f;
            // Strike gems are those owned by the player other than `player`; the block gems below
            // are `player`'s own. Each boost uses the type of the side that owns the gems.
            foreach (PZGameBlock modifiedGem in PZGameBoard.Instance.GetModifiedGems(GemModifier.Strike, enemyType))
            {
                if (modifiedGem != null)
                {
                    counter = modifiedGem.Counter;
                    counter = Singleton<BoostController>.Instance.ApplyGemModifierEffectBoost((PlayerType)enemyType, counter, false, GemModifier.Strike);
                    strikeBonus += counter;
                }
            }
            float blockBonus = 0.0f;
            foreach (PZGameBlock modifiedGem in PZGameBoard.Instance.GetModifiedGems(GemModifier.Block, playerType))
            {
                if (modifiedGem != null)
                {
                    counter = modifiedGem.Counter;
                    counter = Singleton<BoostController>.Instance.ApplyGemModifierEffectBoost((PlayerType)playerType, counter, false, GemModifier.Block);
                    blockBonus += counter;
                }
            }
            // The net bonus is truncated toward zero before it is added.
            damage += (int)(strikeBonus - blockBonus);
            if (damage < 1)
                damage = 1;
        }
        return damage;
    }

    /// <summary>
    /// CalculateDamage calls this with the enemy as player. Every counted gem also bounces and
    /// shows its own counter, not the boosted value that is actually added.
    /// </summary>
    private int AdjustDamageForStrikeAndBlockGems(PlayerState player, int damage)
    {
        if (damage > 0)
        {
            PlayerState enemy = !(player == this.Players[0]) ? this.Players[0] : this.Players[1];
            int playerType = player.Type.IntValue;
            int enemyType = enemy.Type.IntValue;
            int counter = 0;
            float strikeBonus = 0.0f;
            foreach (PZGameBlock modifiedGem in PZGameBoard.Instance.GetModifiedGems(GemModifier.Strike, enemyType))
            {
                if (modifiedGem != null)
                {
                    counter = modifiedGem.Counter;
                    counter = Singleton<BoostController>.Instance.ApplyGemModifierEffectBoost((PlayerType)enemyType, counter, false, GemModifier.Strike);
                    strikeBonus += counter;
                    modifiedGem.Bounce();
                    BattleHudController.Instance.ShowDamage(modifiedGem.gridCell, modifiedGem.Counter);
                }
            }
            float blockBonus = 0.0f;
            foreach (PZGameBlock modifiedGem in PZGameBoard.Instance.GetModifiedGems(GemModifier.Block, playerType))
            {
                if (modifiedGem != null)
                {
                    counter = modifiedGem.Counter;
                    counter = Singleton<BoostController>.Instance.ApplyGemModifierEffectBoost((PlayerType)playerType, counter, false, GemModifier.Block);
                    blockBonus += counter;
                    modifiedGem.Bounce();
                    BattleHudController.Instance.ShowHeal(modifiedGem.gridCell, modifiedGem.Counter);
                }
            }
            damage += (int)(strikeBonus - blockBonus);
            if (damage < 1)
                damage = 1;
        }
        return damage;
    }

    /// <summary>
    /// Passes every argument unchanged to ApplyDamage and returns its result.
    /// </summary>
    public int ApplyMoveDamage(PlayerState player, int damage, bool _secondly, bool silent = false, bool apply_link_damage = false, bool heal_self = false, GemType gem_type = GemType.None, AbilityType move_type = AbilityType.None)
    {
        return this.ApplyDamage(player, damage, _secondly, silent, apply_link_damage, heal_self, gem_type, move_type);
    }
}
