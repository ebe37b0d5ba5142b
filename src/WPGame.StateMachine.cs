/*
 * Drives a wrestling match-three battle as a polled state machine over mGameState, moving through
 * loading, wrestler entrance, intro, alternating player 1 and player 2 turns, defeat and teammate
 * tagging, an optional health-countdown loot sequence, and victory. Most cases wait on a readiness
 * check, such as PZGame.IsReady, a HUD tween finishing or loading-screen flags, before calling
 * SetGameState. Cases that hand control to a HUD or camera animation first park the machine in
 * Idle and pass a callback that resumes it. Fields such as wasInLadderState, wasPinned, matchList,
 * mTEMPComboCount, Players and healthCountdownDelay carry data between cases. CanResurrect and
 * ChooseHealthCountdownLootGem are standalone queries used around the end of a match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using TMPro;


public partial class WPGame : Singleton<WPGame> {

	/// <summary>
	/// Performs at most one step of the battle flow per call and relies on being called again for
	/// any state that is still waiting. Delays are counted down with Time.deltaTime, so the
	/// health-countdown timings assume one call per frame.
	/// </summary>
	private void UpdateGameState()
	{
		// While tutorialPause is set, no case runs at all, so turn logic stops and delays that are
		// decremented below do not tick either.
		if(tutorialPause)
		{
			return;
		}

		switch(mGameState)
		{
		case GameState.LoadingData:

			// Both the session and the player info must be ready before leaving. The legal boosts
			// are refreshed exactly once, on the call that moves to LoadingLevel.
			if(Singleton<SessionManager>.Instance.IsReady() && Singleton<PlayerInfoScript>.Instance.IsInitialized)
			{
				Singleton<BoostController>.Instance.UpdateLegalBoosts();

				SetGameState(GameState.LoadingLevel);

			}

			break;
		case GameState.LoadingLevel:

            // Both branches start the same coroutine. With a loading screen present, the load
            // waits until its preload reports done, and the state simply re-checks on the next
            // call. With no loading screen, the load starts at once. The state changes in the same
            // call, so LoadLevel is started only once.
            if (LoadingScreenController.HasInstance && LoadingScreenController.Instance.IsPreloadDone()) {
                StartCoroutine(LoadLevel(false));
                SetGameState(GameState.WaitForLevelLoad);
            } else if (!LoadingScreenController.HasInstance) {
                StartCoroutine(LoadLevel(false));
                SetGameState(GameState.WaitForLevelLoad);
            }

			break;

		// This method never moves out of WaitForLevelLoad. It only holds the machine here until
		// some other caller sets the next state.
		case GameState.WaitForLevelLoad:
			break;

		// A one-pass setup state that leaves for WrestlerEntranceWaiting on the same call. The
		// second argument to UpdateFightBoost is true only in fight-card or faction-feud mode.
		// Null entries in AllPlayers are skipped when resetting.
		case GameState.WrestlerEntrance:

			WPAnalyticsManager.Instance.SetLoadingTimeParametersForBattleDataTrack();

			WrestlerFightCamera.Instance.FightCam.enabled = true;

			Singleton<BattleHudController>.Instance.EnableBattleHudCanvas(true);

			SetGameState(GameState.WrestlerEntranceWaiting);

			UpdateFightBoost( true, fightCardMode || factionFeudMode );


			foreach(PlayerState p in AllPlayers)
			{
				if( p != null )
				{
					p.Reset();
				}
			}



			LORNETIAMusicController.Instance.StartPlayListMusic(1);

			break;
		case GameState.WrestlerEntranceWaiting:

			// These two wrestler-controller updates run on every call while waiting, not just
			// once.
			WrestlerFightController.Instance.UpdateMechanimPlayerIndex();

			WrestlerFightController.Instance.EmptyResetNonActiveWrestlers();

            // The entrance finishes when the loading screen says it is ready to move forward, or
            // immediately when no loading screen exists. In both cases the load-done callback runs
            // before the entrance-done callback.
            if (LoadingScreenController.HasInstance && LoadingScreenController.Instance.ReadyToMoveForward) {
                WrestlerEntranceLoadDoneCallback();
                WrestlerEntranceDoneCallback();
            }

            if (!LoadingScreenController.HasInstance) {
                WrestlerEntranceLoadDoneCallback();
                WrestlerEntranceDoneCallback();
            }

			break;
			
		case GameState.Intro:

			// Runs once: it refreshes the wrestler size parameters and index status, then waits in
			// WaitForIntro.
			WrestlerFightCamera.Instance.UpdateWrestlerSizeParameters();

			WrestlerFightController.Instance.EnsureIndexStatus();

			SetGameState(GameState.WaitForIntro);
			
			break;
		case GameState.WaitForIntro:

            // The battle starts only after the loading screen instance is gone. Player 1 becomes
            // the current player before the puzzle game and the HUD are told the game has started.
            if (!LoadingScreenController.HasInstance) {

                currentPlayer = Players[0];

                PZGame.Instance.StartGame();

                Singleton<BattleHudController>.Instance.OnStartGame();

				WrestlerFightController.Instance.EnsureIndexStatus();

				SetGameState(GameState.Waiting);
            }

			break;
		case GameState.Waiting:
			
			// Once the puzzle reports ready, this records the battle start time, hides the
			// game-over popup and applies the user's battle-start passive abilities. It then goes
			// straight to P1TurnStart, so the first turn shows no P1TurnBanner.
			if( PZGame.Instance.IsReady() )
			{
				WPAnalyticsManager.Instance.SetBattleStartTimeForBattleDataTrack();

				if(TEMP_gameOverPopup != null)
				{
					TEMP_gameOverPopup.SetActive(false);
				}

				SetPassiveAbilityState(AbilityBattlePhase.BattleStart, PlayerType.User);

				SetGameState(GameState.P1TurnStart);

			}
			
			break;
			
		case GameState.P1TurnBanner:

			// Flips the board's gems to player 1's side before the turn begins.
			Singleton<BattleMessagesController>.Instance.HideOpponentTakingTurn();

			PZGameBoard.Instance.FlipGems(WPGameDefines.PLAYER_1_NDX);
			
			// lastPlayer holds currentPlayer from before OnStartTurn. After that call, the
			// comparison below picks the full player-turn tween when they differ. Otherwise only
			// the turn-change sound plays, if one is set.
			PlayerState lastPlayer = currentPlayer;
			
			// Idle keeps later calls from re-running the banner while a tween is playing. Every
			// branch below ends in SetP1TurnStart, either directly or as the tween's completion
			// callback.
			SetGameState(GameState.Idle);
			
			OnStartTurn(Players[0]);
			
			// A pinned wrestler with HP left sees the pinned banner; one at zero HP starts the turn
			// directly.
			if(Players[0].pinned)
			{
				if(Players[0].HP <= 0)
				{
					SetP1TurnStart();
				}
				else
				{
					Singleton<BattleHudController>.Instance.ShowPinnedBannerTween(Players[1], SetP1TurnStart);
				}
			}
			else if( Players[0].inSubmission )
			{
				// The banner tweens are given the opposing player, Players[1], while player 1 is
				// the one pinned or held.
				Singleton<BattleHudController>.Instance.ShowSubmissionBannerTween(Players[1], SetP1TurnStart);
			}
			else if(lastPlayer != currentPlayer)
			{
				Singleton<BattleHudController>.Instance.ShowPlayerTurnTween(SetP1TurnStart);
			}
			else
			{
				if(turnChangeSound != null)
				{
					Singleton<LORNETIASoundPlayer>.Instance.PlayOneShot(turnChangeSound);
				}

				SetP1TurnStart();
			}
			
			break;
			
		case GameState.P1TurnStart:

			// Check cutscene state
			if(Singleton<TutorialController>.Instance.IsBlockActive("Intro"))
			{
				// This advances the tutorial on every call for as long as the Intro block stays
				// active, which may be before the puzzle is ready.
				Singleton<TutorialController>.Instance.AdvanceTutorialState();
			}

			if(PZGame.Instance.IsReady())
			{
				// Once the Fight1 tutorial block is complete, the turn no longer waits for the gem
				// flip to finish. Before that, it waits until flipping stops.
				if(Singleton<TutorialController>.Instance.IsBlockComplete("Fight1") || !PZGameBoard.Instance.IsFlippingGems())
				{


					if(!updatingStatusDisplay)
					{
						// A true result returns without changing state, so the passive step is
						// processed and this whole check repeats on the next call.
						if( ProcessPassiveAbilityState() )
						{
							return;
						}
							
						// CheckForEndGame returning true leaves the state unchanged here, so
						// ending the match is up to that method.
						if( !CheckForEndGame( WPGameDefines.PLAYER_1_NDX ) )
						{
							
							PZGame.Instance.BeginPuzzleGameplay();
							
							
							// BeginPuzzleGameplay may put the board into Reshuffling. In that case
							// the rest of the turn setup is deferred to P1Reshuffling until the
							// board reaches Play.
							if(PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Reshuffling)
							{
								SetGameState(GameState.P1Reshuffling);
							}
							else
							{
								Singleton<BattleHudController>.Instance.HideComboCounters();
								Singleton<BattleHudController>.Instance.HideGemCounters();
								
								// A skipped turn sets the puzzle to Ready and jumps to P2Cooldown
								// without calling OnBeginTurn. Otherwise the countdown gems run
								// first, with SetP1RandomColorGems passed as the follow-up step.
								if( ShouldSkipTurn(WPGameDefines.PLAYER_1_NDX) )
								{
									PZGame.Instance.SetPuzzleState(PZGame.PuzzleState.Ready);
									SetGameState(GameState.P2Cooldown);
								}
								else
								{
									OnBeginTurn(WPGameDefines.PLAYER_1_NDX);
									SetP1CountdownGems(SetP1RandomColorGems, null);
								}
							}
						}
					}
					
				}
			}
			
			break;
			
		case GameState.P1Reshuffling:
			// Waits for the reshuffle to end in Play, then makes the same skip-or-begin choice as
			// the non-reshuffling path of P1TurnStart.
			if(PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Play)
			{
				Singleton<BattleHudController>.Instance.HideComboCounters();
				Singleton<BattleHudController>.Instance.HideGemCounters();
				
				if( ShouldSkipTurn(WPGameDefines.PLAYER_1_NDX) )
				{
					SetGameState(GameState.P2Cooldown);
				}
				else
				{
					OnBeginTurn(WPGameDefines.PLAYER_1_NDX);
					SetP1CountdownGems(SetP1RandomColorGems, null);
				}
			}
			break;
			
		case GameState.P1RandomColorGems:
			
			// Runs once the board has settled. CalculateDamage is called with false here, as in
			// every case except the PlayingMove ones. In the ladder state, or when the pinned or
			// submission flag is set, the done-callback runs directly with no combo display.
			if( PZGame.Instance.IsReady() )
			{
				CalculateDamage(Players[0], false);
				
				if(wasInLadderState)
				{
					AnimationDone_P1RandomColorGems();
				}
				else
				{
					if(wasPinned || wasInSubmission)
					{
						AnimationDone_P1RandomColorGems();
					}
					else
					{
						SetGameState(GameState.Idle);

						// The combo count is shown only when matchList has entries. For example, 3
						// matches with mTEMPComboCount of 2 show 2, and an empty matchList sends
						// -1 whatever the count is.
						int tempcombos = (matchList.Count>0) ? (this.mTEMPComboCount) : (-1);

						Singleton<BattleHudController>.Instance.TriggerCombo(tempcombos, Players[0].Type, AnimationDone_P1RandomColorGems);
					}
					
				}
				
			}
			
			break;
			
		case GameState.P1CountdownGems:
			
			// Same flow as P1RandomColorGems, except that completion goes to
			// AnimationDone_P1CountdownGems.
			if( PZGame.Instance.IsReady() )
			{
				CalculateDamage(Players[0], false);
				
				if(wasInLadderState)
				{
					AnimationDone_P1CountdownGems();
				}
				else
				{
					if(wasPinned || wasInSubmission)
					{
						AnimationDone_P1CountdownGems();
					}
					else
					{
						SetGameState(GameState.Idle);

						int tempcombos = (matchList.Count>0) ? (this.mTEMPComboCount) : (-1);

						Singleton<BattleHudController>.Instance.TriggerCombo(tempcombos, Players[0].Type, AnimationDone_P1CountdownGems);
					}
					
				}
				
			}
			
			break;
			
		case GameState.P1AI:
			// Waits for the AI coroutine to clear runningAI, then resolves the move it made
			// through P1PlayingMove.
			if(!runningAI)
			{
				SetGameState(GameState.P1PlayingMove);
			}
			break;
			
		case GameState.P1Turn:

			// For a non-human player, the state changes before the coroutine is started, so
			// PlayerAI is launched once per turn. For a human, the turn ends as soon as the puzzle
			// leaves Play, which means a swap was made.
			if( !IsHuman(WPGameDefines.PLAYER_1_NDX) )
			{
				SetGameState(GameState.P1AI);
				StartCoroutine(PlayerAI(WPGameDefines.PLAYER_1_NDX));
			}
			else
			{

				CheckIdleFidget();
				
				if(PZGame.Instance.GetPuzzleState() != PZGame.PuzzleState.Play)
				{
					SetGameState(GameState.P1PlayingMove);
				}
			}
			
			break;
			
		case GameState.P1TurnLose:
			// After the pin counter tween ends, this refreshes the big turn counter and restarts
			// the turn from P1TurnStart.
			if(Singleton<BattleHudController>.Instance.IsPinCounterTweenDone() )
			{
				Singleton<BattleHudController>.Instance.UpdateTurnCounterBig();
				SetGameState(GameState.P1TurnStart);
			}
			break;
			
		case GameState.P1PlayingMove:
			if( PZGame.Instance.IsReady() )
			{
				// True marks this as damage from a played move, unlike the false used for gem and
				// ability effects.
				CalculateDamage(Players[0], true);

				if(wasInLadderState)
				{
					AnimationDone_P1PlayingMove();
				}
				else
				{
					if(wasPinned || wasInSubmission)
					{
						AnimationDone_P1PlayingMove();
					}
					else
					{
						SetGameState(GameState.Idle);
						int tempcombos = (matchList.Count>0) ? (this.mTEMPComboCount) : (-1);

						Singleton<BattleHudController>.Instance.TriggerCombo(tempcombos, Players[0].Type, AnimationDone_P1PlayingMove);
					}
				}
			}
			else
			{
				// An invalid swap creates the no-match popup once, as a child of the board. Later
				// invalid swaps reuse it, along with its cached tween.
				if(PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.InvalidMove_Swapped)
				{
                    if (noMatchPopup == null && noMatchPopupPrefab != null)
					{
						noMatchPopup = UnityExtensions.InstantiateAsChild(PZGameBoard.Instance.transform, noMatchPopupPrefab);
					}
					
					if(noMatchPopup != null)
					{
						Vector3 pos1 = PZGame.Instance.SwappedGridCells[0].transform.position;
						Vector3 pos2 = PZGame.Instance.SwappedGridCells[1].transform.position;


						// The popup is centred between the two swapped cells. For example, cells
						// at x 100 and 140 put it at x 120.
						noMatchPopup.transform.position = (pos1 + ((pos2-pos1) * 0.5f));

						// This clamps the popup's x into the range -110 to 110. The 120 in the
						// example above becomes 110, and anything left of -110 becomes -110.
						float maxfixx = 110f;
						float minfixx = maxfixx*-1f;
						if(noMatchPopup.transform.position.x < minfixx )
						{
							noMatchPopup.transform.position = new Vector3( minfixx, noMatchPopup.transform.position.y, noMatchPopup.transform.position.z );
						}
						if(noMatchPopup.transform.position.x > maxfixx)
						{
							noMatchPopup.transform.position = new Vector3( maxfixx, noMatchPopup.transform.position.y, noMatchPopup.transform.position.z );
						}

						if(noMatchTween == null)
						{
							noMatchTween = noMatchPopup.GetComponentInChildren(typeof(UITweenController)) as UITweenController;
						}
						
						if(noMatchTween != null)
						{
							Singleton<LORNETIASoundPlayer>.Instance.PlayOneShot(noMatchSound);
							noMatchTween.Play();
						}
					}
					
					// The swap is undone after the popup is placed. P1InvalidMove then waits for
					// the board to return to Play.
					PZGame.Instance.UndoSwap();
					
					SetGameState(GameState.P1InvalidMove);
					
				}
			}
			break;

		case GameState.P1InvalidMove_Wait:
			// Undoes the swap and hands over to P1InvalidMove, the same way the popup branch of
			// P1PlayingMove finishes.
			if(Time.time - gameStateStartTime >= 0f)
			{
				PZGame.Instance.UndoSwap();
				
				SetGameState(GameState.P1InvalidMove);
			}
			break;
			
		case GameState.P1InvalidMove:
			// Once the board is back in Play, the turn resumes through P1TurnContinue rather than
			// starting a new turn.
			if(PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Play)
			{
				SetGameState(GameState.P1TurnContinue);
			}
			break;
			
		case GameState.P1Ability:
			
			if( PZGame.Instance.IsReady() )
			{
				CalculateDamage(Players[0], false);
				
				if(wasInLadderState)
				{
					AnimationDone_P1Ability();
				}
				else
				{
					if(wasPinned || wasInSubmission)
					{
						AnimationDone_P1Ability();
					}
					else
					{
						SetGameState(GameState.Idle);

						// When the opponent is pinned or in submission, the combo display is
						// skipped and the ability finishes at once.
						if( Players[1].pinned || Players[1].inSubmission ){

							AnimationDone_P1Ability();

						} else {
							// With matches present, this shows mTEMPComboCount when it is
							// positive. A count of 0 shows 1 if TotalGemDamage is above 0, or -1
							// otherwise. For example, count 0 with damage 25 gives 1, and an empty
							// matchList always gives -1.
							int tempcombos = (matchList.Count>0) ? (this.mTEMPComboCount>0?this.mTEMPComboCount:(PZGame.Instance.TotalGemDamage<=0?-1:1)) : (-1);
							Singleton<BattleHudController>.Instance.TriggerCombo(tempcombos, Players[0].Type, AnimationDone_P1Ability, true);
						}
						
					}
					
				}
				
			}
			break;
			
		case GameState.P2TurnBanner:

			// The opponent-turn message is skipped during a passive battle phase. It is also
			// skipped when player 2 is at end game with no teammate left to bring in.
			if(!isInPassiveBattlePhase() && (!IsEndGame(WPGameDefines.PLAYER_2_NDX) || hasAvailableTeammate(WPGameDefines.PLAYER_2_NDX)))
			{
				Singleton<BattleMessagesController>.Instance.ShowOpponentTakingTurn();
			}

			PZGameBoard.Instance.FlipGems(WPGameDefines.PLAYER_2_NDX);
			
			// This lastPlayer is the local declared in the P1TurnBanner section, because switch
			// sections share one scope. It is assigned here before it is read.
			lastPlayer = currentPlayer;
			
			SetGameState(GameState.Idle);
			
			OnStartTurn(Players[1]);
			
			// Same shape as player 1: a pinned wrestler at or below zero HP starts the turn without
			// the pinned banner.
			if(Players[1].pinned)
			{
				if(Players[1].HP <= 0)
				{
					SetP2TurnStart();
				}
				else
				{
					// Mirrors player 1: the banner tweens receive Players[0], and every branch
					// resumes through SetP2TurnStart.
					Singleton<BattleHudController>.Instance.ShowPinnedBannerTween(Players[0], SetP2TurnStart);
				}
			}
			else if(Players[1].inSubmission )
			{
				Singleton<BattleHudController>.Instance.ShowSubmissionBannerTween(Players[0], SetP2TurnStart);
			}
			else if(lastPlayer != currentPlayer)
			{
				Singleton<BattleHudController>.Instance.ShowOpponentTurnTween(SetP2TurnStart);
			}
			else
			{
				if(turnChangeSound != null)
				{
					Singleton<LORNETIASoundPlayer>.Instance.PlayOneShot(turnChangeSound);
				}

				SetP2TurnStart();
			}
			
			break;
			
		case GameState.P2TurnStart:
			// Mirrors P1TurnStart, without the tutorial Intro step. A skipped turn sets the puzzle
			// to Ready and goes to P1Cooldown.
			if(PZGame.Instance.IsReady())
			{
				if(Singleton<TutorialController>.Instance.IsBlockComplete("Fight1") || !PZGameBoard.Instance.IsFlippingGems())
				{
					if(!updatingStatusDisplay)
					{
						if( ProcessPassiveAbilityState() )
						{
							return;
						}
							
						if( !CheckForEndGame( WPGameDefines.PLAYER_2_NDX ) )
						{
						
							PZGame.Instance.BeginPuzzleGameplay();
							
							
							if(PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Reshuffling)
							{
								SetGameState(GameState.P2Reshuffling);
							}
							else
							{
								Singleton<BattleHudController>.Instance.HideComboCounters();
								Singleton<BattleHudController>.Instance.HideGemCounters();
								
								if( ShouldSkipTurn(WPGameDefines.PLAYER_2_NDX) )
								{
									PZGame.Instance.SetPuzzleState(PZGame.PuzzleState.Ready);
									SetGameState(GameState.P1Cooldown);
								}
								else
								{
									OnBeginTurn(WPGameDefines.PLAYER_2_NDX);
									SetP2CountdownGems(SetP2RandomColorGems, null);
								}
							}
						}
					}
				}
			}
			break;
			
		case GameState.P2Reshuffling:
			// Waits for the reshuffle to reach Play, then chooses between skipping to P1Cooldown
			// and beginning player 2's turn.
			if(PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Play)
			{
				Singleton<BattleHudController>.Instance.HideComboCounters();
				Singleton<BattleHudController>.Instance.HideGemCounters();
				
				if( ShouldSkipTurn(WPGameDefines.PLAYER_2_NDX) )
				{
					SetGameState(GameState.P1Cooldown);
				}
				else
				{
					OnBeginTurn(WPGameDefines.PLAYER_2_NDX);
					SetP2CountdownGems(SetP2RandomColorGems, null);
				}
			}
			break;
			
		case GameState.P2RandomColorGems:
			
			// Player 2 version of the random-color step. CalculateDamage and TriggerCombo use
			// Players[1].
			if( PZGame.Instance.IsReady() )
			{
				CalculateDamage(Players[1], false);
				
				if(wasInLadderState)
				{
					AnimationDone_P2RandomColorGems();
				}
				else
				{					
					if(wasPinned || wasInSubmission)
					{
						AnimationDone_P2RandomColorGems();
					}
					else
					{
						SetGameState(GameState.Idle);

						int tempcombos = (matchList.Count>0) ? (this.mTEMPComboCount) : (-1);

						Singleton<BattleHudController>.Instance.TriggerCombo(tempcombos, Players[1].Type, AnimationDone_P2RandomColorGems);
					}
				}
				
			}
			
			break;
			
		case GameState.P2CountdownGems:
			
			// Player 2 version of the countdown step, finishing through
			// AnimationDone_P2CountdownGems.
			if( PZGame.Instance.IsReady() )
			{
				CalculateDamage(Players[1], false);
				
				if(wasInLadderState)
				{
					AnimationDone_P2CountdownGems();
				}
				else
				{					
					if(wasPinned || wasInSubmission)
					{
						AnimationDone_P2CountdownGems();
					}
					else
					{
						SetGameState(GameState.Idle);

						int tempcombos = (matchList.Count>0) ? (this.mTEMPComboCount) : (-1);

						Singleton<BattleHudController>.Instance.TriggerCombo(tempcombos, Players[1].Type, AnimationDone_P2CountdownGems);
					}
				}
				
			}
			
			break;
			
		case GameState.P2AI:
			// Waits for player 2's AI coroutine to finish, then resolves its move.
			if(!runningAI)
			{
				SetGameState(GameState.P2PlayingMove);
			}
			break;
			
		case GameState.P2Turn:
			
			// Player 2 can also be human. In that case the same idle-fidget check and the same
			// Play-state test end the turn.
			if( !IsHuman(WPGameDefines.PLAYER_2_NDX) )
			{
				SetGameState(GameState.P2AI);
				StartCoroutine(PlayerAI(WPGameDefines.PLAYER_2_NDX));

			}
			else
			{

				CheckIdleFidget();
				
				if(PZGame.Instance.GetPuzzleState() != PZGame.PuzzleState.Play)
				{
					SetGameState(GameState.P2PlayingMove);
				}
			}
			
			break;
			
		case GameState.P2TurnLose:
			// The pin counter tween gates the return to P2TurnStart, the same way it does for
			// player 1.
			if(Singleton<BattleHudController>.Instance.IsPinCounterTweenDone() )
			{
				Singleton<BattleHudController>.Instance.UpdateTurnCounterBig();
				SetGameState(GameState.P2TurnStart);
			}
			break;
			
		case GameState.P2PlayingMove:
			if( PZGame.Instance.IsReady() )
			{
				// Damage from player 2's played move. Invalid swaps below follow the player 1
				// popup path and end in P2InvalidMove.
				CalculateDamage(Players[1], true);
				
				if(wasInLadderState)
				{
					AnimationDone_P2PlayingMove();
				}
				else
				{					
					
					if(wasPinned || wasInSubmission)
					{
						AnimationDone_P2PlayingMove();
					}
					else
					{
						SetGameState(GameState.Idle);

						int tempcombos = (matchList.Count>0) ? (this.mTEMPComboCount) : (-1);

						Singleton<BattleHudController>.Instance.TriggerCombo(tempcombos, Players[1].Type, AnimationDone_P2PlayingMove);
					}
				}
				
			}
			else
			{
				if(PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.InvalidMove_Swapped)
				{
                    if (noMatchPopup == null && noMatchPopupPrefab != null)
					{
						noMatchPopup = UnityExtensions.InstantiateAsChild(PZGameBoard.Instance.transform, noMatchPopupPrefab);
					}
					
					if(noMatchPopup != null)
					{
						Vector3 pos1 = PZGame.Instance.SwappedGridCells[0].transform.position;
						Vector3 pos2 = PZGame.Instance.SwappedGridCells[1].transform.position;


						noMatchPopup.transform.position = (pos1 + ((pos2-pos1) * 0.5f));


						if(noMatchTween == null)
						{
							noMatchTween = noMatchPopup.GetComponentInChildren(typeof(UITweenController)) as UITweenController;
						}
						
						if(noMatchTween != null)
						{
							noMatchTween.Play();
						}
					}
					
					PZGame.Instance.UndoSwap();
					
					SetGameState(GameState.P2InvalidMove);
					
				}
			}
			break;

		case GameState.P2InvalidMove_Wait:
			// Undoes the swap and moves on to P2InvalidMove.
			if(Time.time - gameStateStartTime >= 0f)
			{
				PZGame.Instance.UndoSwap();
				
				SetGameState(GameState.P2InvalidMove);
			}
			break;
			
		case GameState.P2InvalidMove:
			// Player 2's turn resumes in P2TurnContinue once the board is back in Play.
			if(PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Play)
			{
				SetGameState(GameState.P2TurnContinue);
			}
			break;
			
		case GameState.P2Ability:
			if( PZGame.Instance.IsReady() )
			{
				CalculateDamage(Players[1], false);
				
				if(wasInLadderState)
				{
					AnimationDone_P2Ability();
				}
				else
				{
					if(wasPinned || wasInSubmission)
					{
						AnimationDone_P2Ability();
					}
					else
					{
						SetGameState(GameState.Idle);
						
						// Here player 1 is the one checked: if they are pinned or held, player 2's
						// ability finishes without the combo display.
						if( Players[0].pinned || Players[0].inSubmission ){

							AnimationDone_P2Ability();

						} else {

							// Same combo formula as P1Ability. For example, matches with count 0
							// and TotalGemDamage 0 give -1.
							int tempcombos = (matchList.Count>0) ? (this.mTEMPComboCount>0?this.mTEMPComboCount:(PZGame.Instance.TotalGemDamage<=0?-1:1)) : (-1);
							Singleton<BattleHudController>.Instance.TriggerCombo(tempcombos, Players[1].Type, AnimationDone_P2Ability, true);
						}
					}
					
				}
				
			}
			break;
			
		case GameState.P2Defeated:
			
			// A defeat ends any extra turns that are owed.
			extraTurnCount = 0;


			Singleton<BattleHudController>.Instance.EliminateCharacter(PlayerType.Opponent.IntValue); // Need this before it ends and shows the post match screen
			
			// A negative index means the opponent has no teammate left, and the match ends in the
			// else branch below.
			int nextOpponentNdx = getBestTeammateIndex(PlayerType.Opponent.IntValue);
			
			// Swap to next opponent

			if( nextOpponentNdx >= 0 )
			{
				// The tag data is marked as coming from an elimination before any of the switch
				// paths below run.
				mTagData = new TagData(PlayerType.Opponent, nextOpponentNdx, false, false);
				mTagData.isFromElimination = true;

				var p = Players[WPGameDefines.PLAYER_2_NDX];

				if( p.pinned )
				{
					Singleton<BattleHudController>.Instance.HidePinnedIcon();

					// In a special elimination the pin fatality is skipped and the switch happens
					// at once. Either way the flag is cleared, so it only applies to this one
					// elimination.
					if (IsSpecialElimination) {

						OpponentSwitchCallback();
					} else {

						SetGameState( GameState.Idle );

						WrestlerFightCamera.Instance.PlayPinFatality(p, OpponentSwitchCallback);
					}

					IsSpecialElimination = false;
				}
				else if( p.inSubmission )
				{
					// The submission flag is cleared before the break-submission animation runs
					// OpponentSwitchCallback.
					p.inSubmission = false;

					SetGameState(GameState.Idle);

					BattleHudController.Instance.BreakSubmission_NewOpponent(p.Type, OpponentSwitchCallback);
				}
				else
				{
					// An opponent who is neither pinned nor in submission is swapped through the
					// P2TagSwitch state instead of a callback.
					SetGameState(GameState.P2TagSwitch);
				}
			}
			else
			{
				
				// show post match panel

				Singleton<BattleHudController>.Instance.ShowPlayersTurnHUD( false );

				Singleton<BattleHudController>.Instance.DestroyPauseMenu();

                // The post-match controller is fetched here, before the pin count finishes. The
                // r16 variant is used while DevR16_Active is set.
                if (Singleton<UIManager>.Instance.DevR16_Active) {
                    Singleton<PostMatchPanelLoader>.Instance.GetController<PostMatchController_r16>();
                } else {
                    Singleton<PostMatchPanelLoader>.Instance.GetController<PostMatchController>();
                }

				// From here on, pausing is locked and pending gem flips are cancelled. The
				// game-over popup shows the win text.
				matchOverPauseLock = true;

				PZGameBoard.Instance.CancelFlipGems();


				SetGameState(GameState.Idle);
				SetP2Defeated_WaitFor3Count();

				if(TEMP_gameOverPopup != null)
				{
					TEMP_gameOverPopup.SetActive(true);
					if(TEMP_gameOverLabel != null)
					{
						TEMP_gameOverLabel.text = LORNETIALocalization.Get("!!YOU_WIN");
					}
				}

			}
			break;
			
		case GameState.P2Defeated_WaitFor3Count:
			if(Singleton<BattleHudController>.Instance.IsPinCounterTweenDone() )
			{

				// The health countdown runs only when the feature version is at least 1 and the
				// first-time tutorial is complete. Otherwise the win banner shows and calls
				// SetP1Victory.
				if(Feature_HealthCountdown_Version >= 1 && Singleton<TutorialController>.Instance.IsFTUEComplete())
				{
					Singleton<BattleHudController>.Instance.StartHealthCountdown();

					WrestlerFightController.Instance.DimBackgroundDefeat( false );
					SetGameState(GameState.HealthCountdown);
				}
				else
				{
					SetGameState(GameState.Idle);
					Singleton<BattleHudController>.Instance.ShowYouWinBanner(SetP1Victory);
				}
			}
			break;
			
		case GameState.P1Defeated:
			
			extraTurnCount = 0;

			Singleton<BattleHudController>.Instance.EliminateCharacter(PlayerType.User.IntValue); // call this first, before anything in this phase, otherwise the countpins wont be correct.	

			// The count is taken after EliminateCharacter has run for the user.
			int teamSize = countAvailableTeammates(PlayerType.User.IntValue);
			if( teamSize > 0 )
			{
				
				EventDelegate.Callback cbk;

				// A human player 1 with two or more teammates gets to choose. A CPU player 1, or
				// one with a single teammate, is tagged automatically with the best or the only
				// available teammate.
				if( teamSize > 1 && !IsCPU(WPGameDefines.PLAYER_1_NDX) )
				{
					cbk = PlayerSwitchChoiceCallback;
				}
				else
				{
					int bestTeammateIndex = -1;

					if( teamSize > 1 ) {
						bestTeammateIndex = getBestTeammateIndex(PlayerType.User.IntValue);
					} else {
						bestTeammateIndex = getAvailableTeammateIndex(PlayerType.User.IntValue);
					}

					
					mTagData = new TagData(PlayerType.User, bestTeammateIndex, false, false);
					mTagData.isFromElimination = true;
					
	                cbk = PlayerSwitchCallback;
				}
				var p = Players[WPGameDefines.PLAYER_1_NDX];

				// The pinned and submission sequencing matches P2Defeated, but runs the chosen
				// callback. A wrestler who is neither pinned nor in submission switches at once.
				if( p.pinned )
				{
					Singleton<BattleHudController>.Instance.HidePinnedIcon();

					if (IsSpecialElimination) {
						
						cbk();

					} else {
						SetGameState( GameState.Idle );

						WrestlerFightCamera.Instance.PlayPinFatality(p, cbk);
					}

					IsSpecialElimination = false;

				}
				else if( p.inSubmission )
				{
					p.inSubmission = false;

					SetGameState( GameState.Idle );

					BattleHudController.Instance.BreakSubmission_NewOpponent(p.Type, cbk);
				}
				else
				{
					cbk();
				}
				
			}
			else
			{

				// With no teammates left, the match is lost. Unlike a player 2 defeat, the pause
				// menu is closed only if it exists, and no post-match controller is fetched here.
				Singleton<BattleHudController>.Instance.ShowPlayersTurnHUD( false );

				if(BattlePauseController.HasInstance)
				{
					BattlePauseController.Instance.ClosePauseMenu();
				}
				
				matchOverPauseLock = true;

				PZGameBoard.Instance.CancelFlipGems();


				SetGameState(GameState.Idle);
				SetP1Defeated_WaitFor3Count();
				
				if(TEMP_gameOverPopup != null)
				{
					TEMP_gameOverPopup.SetActive(true);
					if(TEMP_gameOverLabel != null)
					{
						TEMP_gameOverLabel.text = LORNETIALocalization.Get("!!GAME_OVER");
					}
				}
				
			}
			break;
			
		case GameState.P1Defeated_WaitFor3Count:
			// After the pin count finishes, the background dimming is turned off and the lose
			// banner leads to SetP2Victory.
			if(Singleton<BattleHudController>.Instance.IsPinCounterTweenDone() )
			{
				SetGameState(GameState.Idle);
				Singleton<WrestlerFightController>.Instance.DimBackgroundDefeat(false);
				Singleton<BattleHudController>.Instance.ShowYouLoseBanner(SetP2Victory);
			}
			break;
			
		case GameState.HealthCountdown:
			// Three gates are checked in this order, and each returns early: the HUD countdown
			// tween, the remaining delay, and any fly effects still in flight. Progress only
			// advances once all three are clear.
			if( Singleton<BattleHudController>.Instance.IsHealthCountdownTweening() )
			{
				return;
			}
			
			if(healthCountdownDelay > 0.0f)
			{
				healthCountdownDelay -= Time.deltaTime;
				return;
			}
			
			if(healthCountdownFlyFXCount > 0)
			{
				return;
			}
			
			
			// Params
			int maxLootGemCount = GetHealthCountdownMaxLootGemCount();
			
			
			// Update health countdown progress
			bool shouldLoot = false;
			int finalLootIndex = -1;
			int finalLootGemCount = 0;
			// Progress grows by deltaTime × 7 / maxLootGemCount and is capped at 1. For example,
			// with 7 loot gems and a 0.02 s frame it rises 0.02 per frame, reaching 1 after 50
			// frames.
			healthCountdownProgress += ((Time.deltaTime * 7f) * (1f / maxLootGemCount));
			if(healthCountdownProgress > 1f)
			{
				healthCountdownProgress = 1f;
			}
			

			BattleHudController hud = Singleton<BattleHudController>.Instance;
			PlayerState[] playerList = Teams[WPGameDefines.PLAYER_1_NDX].players;
			// The total maximum HP of player 1's whole team is the base for the loot threshold.
			int maxHealthTotal = playerList.Sum( p => (int)p.MaxHP );
			TeamBarController healthBar = hud.teamHealthBar;
			float healthPercentage = healthBar.GetHealthPercentage();
			
			// For example, a team max HP of 1200 with HealthCountdownPercentage 15 gives a
			// threshold of ceil(180) = 180. The health bar is driven only when this is positive.
			int lootThreshold = Mathf.CeilToInt(maxHealthTotal * MiscParams.HealthCountdownPercentage * 0.01f);
			if(lootThreshold > 0)
			{
				shouldLoot = healthBar.SetHealthCountdown(healthCountdownProgress, healthPercentage, maxLootGemCount, out finalLootGemCount);
					
				// The fail mark is placed at the final loot gem count only once progress has
				// passed the bar's current health percentage. Otherwise ShowFailMark receives -1.
				if(healthCountdownProgress > healthPercentage)
				{
					finalLootIndex = finalLootGemCount;
				}
			}
			
			
			if(shouldLoot)
			{
				healthBar.ShowFailMark(finalLootIndex);
				
				// A one-second pause is set here and counted down in HealthCountdown_WaitForIcons.
				healthCountdownDelay = 1f;
				SetGameState(GameState.HealthCountdown_WaitForIcons);
			}
			break;
		case GameState.HealthCountdown_WaitForIcons:

			BattleHudController hud4 = Singleton<BattleHudController>.Instance;
			// The delay counts down only after the health bar is idle and the launch effects are
			// done. Loot gems start spawning after that.
			if( !hud4.IsHealthBarBusy() && hud4.IsLaunchFXDone() )
			{
				if(healthCountdownDelay > 0.0f)
				{
					healthCountdownDelay -= Time.deltaTime;
					return;
				}
				
				Singleton<BattleHudController>.Instance.StartSpawnLootGems();
				
				SetGameState(GameState.HealthCountdown_LootGems);
			}
			break;
		case GameState.HealthCountdown_LootGems:
			// UpdateSpawnLootGems is polled each call. When it returns false, the countdown ends,
			// the board is told to destroy existing matches, and another one-second delay starts.
			if( !Singleton<BattleHudController>.Instance.UpdateSpawnLootGems() )
			{
				Singleton<BattleHudController>.Instance.EndHealthCountdown();
					
				PZGame.Instance.SetPuzzleState(PZGame.PuzzleState.DestroyExistingMatches);
				
				healthCountdownDelay = 1f;
				SetGameState(GameState.HealthCountdown_LootCascade);
			}
			break;
			
		case GameState.HealthCountdown_LootCascade:
			// Waits for the board to settle after the loot cascade, then for the delay, before
			// showing the win banner.
			if( PZGame.Instance.IsReady() )
			{
				if(!healthCountdownPulsedLoot)
				{
					healthCountdownPulsedLoot = true;
				}
				
				
				if(healthCountdownDelay > 0.0f)
				{
					healthCountdownDelay -= Time.deltaTime;
					return;
				}
				
				SetGameState(GameState.Idle);
				Singleton<BattleHudController>.Instance.ShowYouWinBanner(SetP1Victory);
			}
			break;
			
		case GameState.P1Victory:
			// The move to WaitForRetry waits until the game-over popup is absent or inactive.
			// OnMatchOver is called on every call spent in this state, including the one that
			// switches.
			if(TEMP_gameOverPopup == null || !TEMP_gameOverPopup.activeInHierarchy)
			{
				SetGameState(GameState.WaitForRetry);
			}
			
			Singleton<BattleHudController>.Instance.OnMatchOver(true);
			break;
			
		case GameState.P2Victory:
			// Same as P1Victory, but reports the match as lost.
			if(TEMP_gameOverPopup == null || !TEMP_gameOverPopup.activeInHierarchy)
			{
				SetGameState(GameState.WaitForRetry);
			}
			
			Singleton<BattleHudController>.Instance.OnMatchOver(false);
			break;
		}
	}


	public bool CanResurrect()
	{
		// True only when every condition holds: player 1 is human, the match is not PVP and not
		// over, player 1 has no teammate available, and neither fight-card nor faction-feud mode
		// is on.
		if(IsHuman(WPGameDefines.PLAYER_1_NDX) && !Singleton<PlayerInfoScript>.Instance.StateData.IsPVP && !isMatchOver && !hasAvailableTeammate(WPGameDefines.PLAYER_1_NDX) && !fightCardMode && !factionFeudMode) // only for Player 1, only for non-PVP
		{
			return true;
		}
		return false;
	}



	public PZGameGridCell ChooseHealthCountdownLootGem()
	{
		// Scans the board row by row and collects each cell that holds a block which is not a Loot
		// gem and is not being destroyed.
		List<PZGameGridCell> eligibleGems = new List<PZGameGridCell>();
		
		PZGameBoard board = PZGameBoard.Instance;
		for(int z=0; z<board.gridHeight; z++)
		{
			for(int x=0; x<board.gridWidth; x++)
			{
				PZGameGridCell cell = board.GetGridCell(x,z);
				if(cell != null && cell.block != null && cell.block.gemType != GemType.Loot && !cell.block.isBeingDestroyed)
				{
					eligibleGems.Add(cell);
				}
			}
		}
		
		// Returns one collected cell at the index given by LORNETIARandom.GetRandomIndex, or null
		// when no cell qualifies, such as a board holding only loot gems.
		if( eligibleGems.Count > 0 )
		{
			return eligibleGems[LORNETIARandom.GetRandomIndex(eligibleGems.Count)];
		}
		
		return null;
	}

}
