/*
 * Runs the turn flow of a wrestling match against a puzzle board as a state machine. SetGameState
 * records each state and its start time, and some states jump straight on to the next one as they
 * are entered. Update drives the per-frame work once Awake has run. Turn setters first settle
 * pending damage and restart puzzle play. A coroutine then holds the game in Idle until the board
 * reports Play, and only after that enters the turn or AI state. Teams holds full rosters, Players
 * the two wrestlers in the ring, and EndTurn chooses what follows each move.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;

public partial class WPGame : Singleton<WPGame>
{
	/// <summary>
	/// Waits in Idle so nothing acts while the board gets ready, checking the puzzle state once a
	/// frame.
	/// </summary>
	private IEnumerator FinishSetP1AI()
	{
		SetGameState(GameState.Idle);
		while (PZGame.Instance.GetPuzzleState() != PZGame.PuzzleState.Play)
		{
			yield return null;
		}
		SetGameState(GameState.P1AI);
		// The AI is started unless the wrestler is both pinned and at zero HP or below.
		if (!Players[0].pinned || Players[0].HP > 0)
		{
			StartCoroutine(PlayerAI(0));
		}
	}

	/// <summary>
	/// Pending damage from the last move is settled first, so HP is current before the board
	/// restarts.
	/// </summary>
	private void SetP1Turn(Action action = null)
	{
		ApplyCalculatedDamage();
		PZGame.Instance.BeginPuzzleGameplay(true);
		StartCoroutine(FinishSetP1Turn());
	}

	private IEnumerator FinishSetP1Turn()
	{
		SetGameState(GameState.Idle);
		while (PZGame.Instance.GetPuzzleState() != PZGame.PuzzleState.Play)
		{
			yield return null;
		}
		SetGameState(GameState.P1Turn);
	}

	/// <summary>
	/// The callback and its parameter are kept until the countdown animation ends;
	/// AnimationDone_P2CountdownGems then calls the callback with the parameter.
	/// </summary>
	private void SetP2CountdownGems(Action<Action> callback, object callbackParam)
	{
		ApplyCalculatedDamage();
		countdownGemsDoneCallback = callback;
		countdownGemsDoneCallbackParam = callbackParam;
		SetGameState(GameState.P2CountdownGems);
	}

	private void SetP2RandomColorGems(Action action = null)
	{
		ApplyCalculatedDamage();
		SetGameState(GameState.P2RandomColorGems);
	}

	/// <summary>
	/// Same sequence as SetP1Turn, but it ends by starting player 2's AI.
	/// </summary>
	private void SetP2AI(Action action = null)
	{
		ApplyCalculatedDamage();
		PZGame.Instance.BeginPuzzleGameplay(true);
		StartCoroutine(FinishSetP2AI());
	}

	private IEnumerator FinishSetP2AI()
	{
		SetGameState(GameState.Idle);
		while (PZGame.Instance.GetPuzzleState() != PZGame.PuzzleState.Play)
		{
			yield return null;
		}
		SetGameState(GameState.P2AI);
		if (!Players[1].pinned || Players[1].HP > 0)
		{
			StartCoroutine(PlayerAI(1));
		}
	}

	private void SetP2Turn(Action action = null)
	{
		ApplyCalculatedDamage();
		PZGame.Instance.BeginPuzzleGameplay(true);
		StartCoroutine(FinishSetP2Turn());
	}

	private IEnumerator FinishSetP2Turn()
	{
		SetGameState(GameState.Idle);
		while (PZGame.Instance.GetPuzzleState() != PZGame.PuzzleState.Play)
		{
			yield return null;
		}
		SetGameState(GameState.P2Turn);
	}

	private void SetP1Victory()
	{
		SetGameState(GameState.P1Victory);
	}

	private void SetP2Victory()
	{
		SetGameState(GameState.P2Victory);
	}

	private void SetP1Defeated()
	{
		SetGameState(GameState.P1Defeated);
	}

	private void SetP2Defeated()
	{
		SetGameState(GameState.P2Defeated);
	}

	private void SetP2Defeated_WaitFor3Count()
	{
		SetGameState(GameState.P2Defeated_WaitFor3Count);
	}

	private void SetP1Defeated_WaitFor3Count()
	{
		SetGameState(GameState.P1Defeated_WaitFor3Count);
	}

	/// <summary>
	/// IsAwakeDone is set in Awake, so no state work runs before that.
	/// </summary>
	public void Update()
	{
		if (!IsAwakeDone)
		{
			return;
		}

		UpdateGameState();
	}

	/// <summary>
	/// Acts only on low-end Android devices. During a turn, as soon as either wrestler's animator
	/// reports In_Idle, the 3D scene is hidden. pause_check latches, so this happens once.
	/// </summary>
	private void CheckPause()
	{
		if (!KFFLODManager.IsLowEndDevice() || !KFFLODManager.IsAndroidDevice())
		{
			return;
		}

		if (BattleTextureObject == null)
		{
			return;
		}

		if (!pause_check)
		{
			if (mGameState == GameState.P1Turn || mGameState == GameState.P2Turn)
			{
				var user_animator = WrestlerFightController.Instance.Wrestlers[(int)PlayerType.User].animator;
				var opp_animator  = WrestlerFightController.Instance.Wrestlers[(int)PlayerType.Opponent].animator;

				if (user_animator.GetBool("In_Idle") || opp_animator.GetBool("In_Idle"))
				{
					pause_check = true;
					Show3DScene(false);
				}
			}
		}
	}

	private void CheckIdleState()
	{
	}

	/// <summary>
	/// A pending tag. teammateIndex indexes the side's Teams players array. isFree lets a human
	/// keep the turn after the switch, and isFromElimination sends the newcomer straight to a turn
	/// banner.
	/// </summary>
	public class TagData
	{
		public PlayerType playerType;
		public int teammateIndex;
		public bool isFree;
		public bool isForced;
		public bool isFromElimination;

		public TagData(PlayerType playerType, int teammateIndex, bool isFree, bool isForced)
		{
			this.playerType = playerType;
			this.teammateIndex = teammateIndex;
			this.isFree = isFree;
			this.isForced = isForced;
		}
	}

	/// <summary>
	/// One side's roster and, for the user only, the consumables picked for the match.
	/// </summary>
	public class TeamInfo
	{
		public class ConsumableInfo
		{
			public AbilityState abilityState;
			public int count;
		}

		public PlayerState[] players;
		public List<ConsumableInfo> Consumables = new List<ConsumableInfo>();

		/// <summary>
		/// Null slots are skipped, and allPlayersIndex is numbered from firstAllPlayersIndex with
		/// no gaps. Example: user slots [A, null, B] give A 0 and B 1, and an opponent team built
		/// with firstAllPlayersIndex 2 starts at 2.
		/// </summary>
		public TeamInfo(WrestlerItem[] wrestlers, PlayerType type, int firstAllPlayersIndex)
		{
			List<PlayerState> list = new List<PlayerState>();
			foreach (WrestlerItem wrestler in wrestlers)
			{
				if (wrestler != null)
				{
					list.Add(new PlayerState(wrestler, type, firstAllPlayersIndex + list.Count));
				}
			}
			players = list.ToArray();
			if (type == PlayerType.User)
			{
				// The user's picked consumables, one a slot, each with the count owned at the start.
				ConsumableSelectionManager.FillSelectionsToMax();
				foreach (string id in Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.SelectedConsumableIDs)
				{
					ConsumableData data = DataManager<ConsumableDataManager, ConsumableData>.Instance.GetData(id, true);
					// An id with no data still fills its slot, with a null abilityState and a
					// count of 0, so slot numbers keep the selection order.
					Consumables.Add(new ConsumableInfo { abilityState = data != null ? new AbilityState(new AbilityItem(data.ConsumableAbility, false, true)) : null, count = data != null ? data.OwnedCount : 0 });
				}
			}
		}

		/// <summary>
		/// slot must be below Consumables.Count. The opponent's list stays empty, so any slot on
		/// that team throws.
		/// </summary>
		public ConsumableInfo GetConsumableInfo(int slot)
		{
			return Consumables[slot];
		}
	}

	private const float HEALTH_COUNTDOWN_NOTCH_CRACK_DURATION = 0.25f;
	private const int WeightedGemAmount = 10;

	public static bool tutorialPause;
	public static bool enableAIvsAILogging;

	public bool IsAwakeDone;
	public bool useAIvsAISettings;
	public bool fightCardMode;
	public bool factionFeudMode;
	public bool inLadderState;
	public bool disableFX;
	public bool forceP2UsePinAbility;
	public SpecialMatchModifier TestSpecialMatchModifier;
	public float PauseEnemyPinnedMatch = 1f;
	public int TagCooldownTurns = 2;
	public int Feature_HealthCountdown_Version;
	public int MaxLootGemCount = 14;
	public float IdleFidgetDelay = 8f;
	public List<int> forcedAIMoves = new List<int>();

	public GameObject BattleTextureObject;
	public GameObject TEMP_gameOverPopup;
	public TextMeshProUGUI TEMP_gameOverLabel;
	public GameObject noMatchPopupPrefab;
	public UITweenController player1pinned;
	public UITweenController player2pinned;
	public AudioClip turnChangeSound;
	public AudioClip noMatchSound;

	/// <summary>
	/// Changed only through SetGameState; it stays LoadingData until LoadLevel moves to
	/// WrestlerEntrance.
	/// </summary>
	private GameState mGameState = GameState.LoadingData;
	private float gameStateStartTime;
	private GameObject noMatchPopup;
	private UITweenController noMatchTween;
	private bool pause_check;
	private bool updatingStatusDisplay;
	private bool matchOverPauseLock;
	private bool isMatchOver;

	/// <summary>
	/// Indexed by side. After LoadLevel each entry is an element of the matching
	/// Teams[side].players, and SwitchPlayer replaces it on a tag.
	/// </summary>
	public PlayerState[] Players = new PlayerState[2];
	public TeamInfo[] Teams;
	/// <summary>
	/// Null after LoadLevel. SwitchPlayer moves it to the new wrestler when it pointed at the one
	/// tagged out.
	/// </summary>
	private PlayerState currentPlayer;
	private int currentPlayerIndex;
	private int currentOpponentIndex;
	public int playerSwitchCounter;
	private int opponentSwitchCounter;
	private TagData mTagData;
	public bool IsSpecialElimination { get; set; }

	private bool runningAI;
	private float cur_idle_fidget_timer;
	private bool fidget_state;
	private PZGameGridCell PlayerAI_SelectGridCellForChooseAndModify_selectedGridcell;
	private Dictionary<PlayerState, AIvsAIWrestlerStats> aiStats = new Dictionary<PlayerState, AIvsAIWrestlerStats>();

	/// <summary>
	/// Set by the countdown-gem setters and called when that animation ends, with
	/// countdownGemsDoneCallbackParam cast to Action.
	/// </summary>
	private Action<Action> countdownGemsDoneCallback;
	private object countdownGemsDoneCallbackParam;
	private AbilityBattlePhase passivePhase = AbilityBattlePhase.None;
	private Queue<AbilityItem> passiveQueue;

	public List<GemMatch> matchList = new List<GemMatch>();
	private OutcomeTrigger outcomeTrigger;
	private bool wasPinned;
	private bool wasInSubmission;
	private bool wasInLadderState;
	private bool was5match;
	private int mTEMPComboCount;
	private int rainbowGemCount;
	private int extraTurnCount;
	private bool broadcastExtraTurn;
	private bool inPinEvent;
	private AbilityState usingAbilityState;
	private bool usingAbility;

	private PlayerState CalculateDamage_player;
	private bool CalculateDamage_endOfTurn;
	private bool CalculateDamage_wasPinned;
	/// <summary>
	/// Damage and healing totals for the move in progress. PlayAttack plays an attack only when an
	/// orig value is above zero, and ResetCalculations zeroes them all.
	/// </summary>
	private ObscuredDouble damageRemaining;
	private ObscuredDouble origCalculatedDamage;
	private ObscuredDouble healingRemaining;
	private ObscuredDouble origCalculatedHealing;
	private ObscuredDouble damageRemainingFractionalPart;
	private ObscuredDouble healingRemainingFractionalPart;
	private int calculatedPinnedGemCount;
	private int damageFlyFXCount;
	private int pinnedAccumulatedDamage;
	/// <summary>
	/// Indexed by the damaged side's Type.IntValue and raised in ApplyDamage by the HP actually
	/// lost.
	/// </summary>
	private int[] accumulatedDamage = new int[2];

	private float healthCountdownDelay;
	private int healthCountdownFlyFXCount;
	private float healthCountdownProgress;
	private bool healthCountdownPulsedLoot;

	public PlayerState CurrentPlayer
	{
		get { return currentPlayer; }
	}

	public IEnumerable<PlayerState> AllPlayers
	{
		// Walks Teams in array order and flattens each roster; it needs Teams, which LoadLevel
		// builds.
		get { return Teams.SelectMany(t => t.players); }
	}

	public PlayerState[] UserPlayers
	{
		get { return Teams[WPGameDefines.PLAYER_1_NDX].players; }
	}

	public PlayerState[] OpponentPlayers
	{
		get { return Teams[WPGameDefines.PLAYER_2_NDX].players; }
	}

	/// <summary>
	/// Counts non-null slots, which matches the count of PlayerStates TeamInfo builds from the same
	/// array.
	/// </summary>
	public static int GetPlayerWrestlerCount()
	{
		return Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers.Count(w => w != null);
	}

	public static int GetOpponentWrestlerCount()
	{
		return Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers.Count(w => w != null);
	}

	private void Awake()
	{
		IsAwakeDone = true;
	}

	public GameState GetCurrentGameState()
	{
		return mGameState;
	}

	public PlayerState GetPlayer(int allPlayersIndex)
	{
		// Linear search; returns null when no wrestler has that index.
		return AllPlayers.FirstOrDefault(p => p.allPlayersIndex == allPlayersIndex);
	}

	public bool IsHuman(int playerIndex)
	{
		// Only the player 1 side can be human, and only when the AI vs AI settings are off.
		return playerIndex == WPGameDefines.PLAYER_1_NDX && !useAIvsAISettings;
	}

	private bool IsCPU(int playerIndex)
	{
		return !IsHuman(playerIndex);
	}

	private bool IsUsingLadderUI()
	{
		return inLadderState;
	}

	// States with no case in UpdateGameState lead on from here as they are entered.
	private void SetGameState(GameState state)
	{
		mGameState = state;
		// The start time is stored before the switch. A chained state overwrites it with the same
		// Time.time.
		gameStateStartTime = Time.time;
		switch (state)
		{
		// Cooldowns count down the tag lockout, then go on to the banner. Example: with
		// TagCooldownTurns 2, a tag sets the counter to 2. The next two P1Cooldowns bring it to 1
		// and then 0, so the first own turn after the tag can't tag again.
		case GameState.P1Cooldown:
			playerSwitchCounter = Mathf.Max(0, playerSwitchCounter - 1);
			SetGameState(GameState.P1TurnBanner);
			break;
		case GameState.P2Cooldown:
			opponentSwitchCounter = Mathf.Max(0, opponentSwitchCounter - 1);
			SetGameState(GameState.P2TurnBanner);
			break;
		// The Continue states are not held. They resolve at once into turn setup, and the P2 case
		// goes to SetP2Turn or SetP2AI depending on IsHuman.
		case GameState.P1TurnContinue:
			SetP1Turn();
			break;
		case GameState.P2TurnContinue:
			if (IsHuman(WPGameDefines.PLAYER_2_NDX))
			{
				SetP2Turn();
			}
			else
			{
				SetP2AI();
			}
			break;
		case GameState.P1TagSwitch:
			Singleton<BattleHudController>.Instance.StartPlayerSwitch(PlayerSwitchCallback);
			break;
		case GameState.P2TagSwitch:
			Singleton<BattleHudController>.Instance.StartOpponentSwitch(OpponentSwitchCallback);
			break;
		case GameState.P1TagSwitchChoice:
			Singleton<BattleHudController>.Instance.PlayerTeamController.ShowCharacterChoicePrompt(true);
			break;
		// The active user wrestler is marked eliminated before the defeat state; OutcomeWon does
		// the same for the opponent.
		case GameState.OutcomeLost:
			Players[WPGameDefines.PLAYER_1_NDX].Eliminated = true;
			SetGameState(GameState.P1Defeated);
			break;
		case GameState.OutcomeWon:
			Players[WPGameDefines.PLAYER_2_NDX].Eliminated = true;
			SetGameState(GameState.P2Defeated);
			break;
		case GameState.P1Victory:
		case GameState.P2Victory:
			// Both victory states set isMatchOver; LoadLevel clears it.
			isMatchOver = true;
			break;
		}
	}

	// Builds both teams from the wrestlers the session picked and puts their first wrestlers in the ring.
	private IEnumerator LoadLevel(bool reload)
	{
		PlayerInfoScript info = Singleton<PlayerInfoScript>.Instance;
		Teams = new TeamInfo[2];
		Teams[WPGameDefines.PLAYER_1_NDX] = new TeamInfo(info.StateData.PlayerWrestlers, PlayerType.User, 0);
		// Opponent indices continue after the user team, so allPlayersIndex is unique across both
		// teams.
		Teams[WPGameDefines.PLAYER_2_NDX] = new TeamInfo(info.StateData.OpponentWrestlers, PlayerType.Opponent, Teams[WPGameDefines.PLAYER_1_NDX].players.Length);
		currentPlayerIndex = 0;
		currentOpponentIndex = 0;
		// Each team needs at least one non-null wrestler, or players[0] throws here.
		Players[WPGameDefines.PLAYER_1_NDX] = Teams[WPGameDefines.PLAYER_1_NDX].players[0];
		Players[WPGameDefines.PLAYER_2_NDX] = Teams[WPGameDefines.PLAYER_2_NDX].players[0];
		currentPlayer = null;
		playerSwitchCounter = 0;
		opponentSwitchCounter = 0;
		isMatchOver = false;
		// Waits one frame before the wrestlers are spawned and the entrance starts.
		yield return null;
		WrestlerFightController.Instance.SpawnWrestlers();
		SetGameState(GameState.WrestlerEntrance);
	}

	private void Show3DScene(bool show)
	{
		if (BattleTextureObject != null)
		{
			BattleTextureObject.SetActive(show);
		}
	}

	private void UpdateFightBoost(bool battleStart, bool boostsDisallowed)
	{
		// Boosts are on only at battle start and when they are not disallowed.
		Singleton<BoostController>.Instance.SetFightBoostsActive(battleStart && !boostsDisallowed);
	}

	private void WrestlerEntranceLoadDoneCallback()
	{
		Show3DScene(true);
	}

	private void WrestlerEntranceDoneCallback()
	{
		SetGameState(GameState.Intro);
	}

	private void SetPassiveAbilityState(AbilityBattlePhase phase, PlayerType firstType)
	{
		// The first side's passives are queued ahead of the second's; 1 - IntValue picks the other
		// of the two sides.
		passivePhase = phase;
		PlayerState first = Players[firstType.IntValue];
		PlayerState second = Players[1 - firstType.IntValue];
		passiveQueue = new Queue<AbilityItem>(first.PassiveAbilitySet.Concat(second.PassiveAbilitySet).Select(a => a.Item));
	}

	private bool isInPassiveBattlePhase()
	{
		return passivePhase != AbilityBattlePhase.None;
	}

	// Each passive ability of the phase shows its banner in turn; the turn start waits until all have shown.
	private bool ProcessPassiveAbilityState()
	{
		if (!isInPassiveBattlePhase())
		{
			return false;
		}
		// true tells the caller the passive phase is still busy, so the turn start keeps waiting.
		if (Singleton<BattleHudController>.Instance.IsAbilityBannerPlaying())
		{
			return true;
		}
		if (passiveQueue.Count > 0)
		{
			Singleton<BattleHudController>.Instance.PlayAbilityBanner(passiveQueue.Dequeue());
			return true;
		}
		// Once the queue is empty the phase is cleared, so later calls return false at once.
		passivePhase = AbilityBattlePhase.None;
		return false;
	}

	// The answer to the resurrection popup: player 1's wrestler stands up at full health, or the match is lost.
	public void Resurrect(bool revive)
	{
		if (!revive)
		{
			SetGameState(GameState.OutcomeLost);
			return;
		}
		PlayerState player = Players[WPGameDefines.PLAYER_1_NDX];
		// Full HP and the pin is cleared before the turn restarts, so ShouldSkipTurn won't skip
		// it.
		player.HP = player.MaxHP;
		player.pinned = false;
		SetP1TurnStart();
	}

	private void SetP1TurnStart()
	{
		SetGameState(GameState.P1TurnStart);
	}

	private void SetP2TurnStart()
	{
		SetGameState(GameState.P2TurnStart);
	}

	// A turn is skipped when a pin has run out: the pinned wrestler gets no more moves.
	private bool ShouldSkipTurn(int playerIndex)
	{
		// Example: pinned with pinnedCounter 0 skips the turn, pinned with 1 plays it, and an
		// unpinned wrestler is never skipped.
		return Players[playerIndex].pinned && Players[playerIndex].pinnedCounter <= 0;
	}

	private void OnBeginTurn(int playerIndex)
	{
		++Players[playerIndex].turnsTaken;
	}

	private void SetP1CountdownGems(Action<Action> callback, object callbackParam)
	{
		ApplyCalculatedDamage();
		countdownGemsDoneCallback = callback;
		countdownGemsDoneCallbackParam = callbackParam;
		SetGameState(GameState.P1CountdownGems);
	}

	private void SetP1RandomColorGems(Action action = null)
	{
		ApplyCalculatedDamage();
		SetGameState(GameState.P1RandomColorGems);
	}

	private void AnimationDone_P1CountdownGems()
	{
		// A parameter that is not an Action reaches the callback as null.
		countdownGemsDoneCallback(countdownGemsDoneCallbackParam as Action);
	}

	private void AnimationDone_P2CountdownGems()
	{
		countdownGemsDoneCallback(countdownGemsDoneCallbackParam as Action);
	}

	private void AnimationDone_P1RandomColorGems()
	{
		// Player 1 goes straight to its turn; player 2 goes through P2TurnContinue, which picks a
		// human turn or the AI.
		SetP1Turn();
	}

	private void AnimationDone_P2RandomColorGems()
	{
		SetGameState(GameState.P2TurnContinue);
	}

	private void AnimationDone_P1PlayingMove()
	{
		PlayAttack(WPGameDefines.PLAYER_1_NDX);
	}

	private void AnimationDone_P2PlayingMove()
	{
		PlayAttack(WPGameDefines.PLAYER_2_NDX);
	}

	private void AnimationDone_P1Ability()
	{
		// PinWithFinisher reads usingAbilityState, so it is called ahead of OnEndAbilitySequence.
		PinWithFinisher(WPGameDefines.PLAYER_1_NDX);
		OnEndAbilitySequence(WPGameDefines.PLAYER_1_NDX);
		PlayAttack(WPGameDefines.PLAYER_1_NDX);
	}

	private void AnimationDone_P2Ability()
	{
		PinWithFinisher(WPGameDefines.PLAYER_2_NDX);
		OnEndAbilitySequence(WPGameDefines.PLAYER_2_NDX);
		PlayAttack(WPGameDefines.PLAYER_2_NDX);
	}

	// The attacker's wrestler acts out the move; its animation events deal the damage, then the turn ends.
	private void PlayAttack(int playerIndex)
	{
		// Idle while the animation plays, so no turn input is taken.
		SetGameState(GameState.Idle);
		// A move with neither damage nor healing has no attack animation, and the turn ends at
		// once.
		if (origCalculatedDamage > 0.0 || origCalculatedHealing > 0.0)
		{
			WrestlerFightController.Instance.PlayAttack(playerIndex, () => EndTurn(playerIndex));
		}
		else
		{
			EndTurn(playerIndex);
		}
	}

	// Settles the move's damage; a spent pin or finished submission ends the bout, an extra turn
	// gives the same side another go, a pinned side loses the turn to the count and goes again,
	// otherwise the other side's turn follows.
	private void EndTurn(int playerIndex)
	{
		ApplyCalculatedDamage();
		PlayerState player = Players[playerIndex];
		if (player.inSubmission)
		{
			OnEndSubmissionTurn();
		}
		// IsEndGame forces HP to 0, which also shuts out the extra-turn branch below.
		if (IsEndGame(playerIndex))
		{
			player.HP = 0;
		}
		// Example: with extraTurnCount 2, the count drops to 1 and the banner shows if
		// broadcasting, and broadcasting stays on. On the next pass the count drops to 0 and
		// broadcasting is turned off.
		if (extraTurnCount > 0 && Players[1 - playerIndex].HP > 0 && player.HP > 0 && !player.pinned)
		{
			DecrementExtraTurnCount();
			if (broadcastExtraTurn)
			{
				Singleton<BattleHudController>.Instance.ShowExtraTurnBanner(player.Type.IntValue, 1);
			}
			SetBroadcastExtraTurn(extraTurnCount > 0);
			SetGameState(playerIndex == WPGameDefines.PLAYER_1_NDX ? GameState.P1TurnBanner : GameState.P2TurnBanner);
		}
		else
		{
			// Extra turns left over are dropped when the turn passes or is lost.
			extraTurnCount = 0;
			SetBroadcastExtraTurn(false);
			if (player.pinned)
			{
				// A pinned attacker goes to its TurnLose state instead of passing the turn.
				SetGameState(playerIndex == WPGameDefines.PLAYER_1_NDX ? GameState.P1TurnLose : GameState.P2TurnLose);
			}
			else
			{
				// The other side's cooldown state runs its tag countdown, and SetGameState then
				// moves it on to that side's banner.
				SetGameState(playerIndex == WPGameDefines.PLAYER_1_NDX ? GameState.P2Cooldown : GameState.P1Cooldown);
			}
		}
	}

	private void IncrementExtraTurnCount(int count)
	{
		extraTurnCount += count;
		// Any added extra turn makes the next one announce a banner.
		SetBroadcastExtraTurn(true);
	}

	private void DecrementExtraTurnCount()
	{
		--extraTurnCount;
	}

	private void SetBroadcastExtraTurn(bool broadcast)
	{
		broadcastExtraTurn = broadcast;
	}

	private void CheckIdleFidget()
	{
		// The timer adds frame time. After IdleFidgetDelay seconds (8 by default) the camera float
		// is set once, and fidget_state latches.
		cur_idle_fidget_timer += Time.deltaTime;
		if (!fidget_state && cur_idle_fidget_timer >= IdleFidgetDelay)
		{
			fidget_state = true;
			WrestlerFightCamera.Instance.GetCamAttributes().CamAlignNodeAnim.SetFloat("Idle_Fidget_Cam", 1f);
		}
	}

	private void UpdateSubmissionMessage(PlayerState player)
	{
		Singleton<BattleMessagesController>.Instance.ShowSubmissionMessage(player);
	}

	// Damage lowers HP (healing is a negative amount, capped at MaxHP); a wrestler knocked down is pinned.
	private int ApplyDamage(PlayerState player, int damage, bool _secondly = false, bool silent = false, bool apply_link_damage = false, bool heal_self = false, GemType gem_type = GemType.None, AbilityType move_type = AbilityType.None)
	{
		int hp = player.HP;
		// Example: HP 50 of 100. Damage 20 leaves 30 with 20 dealt. Damage -70 is capped at 100,
		// so 50 is healed and dealt is -50.
		player.HP = Mathf.Min((int)player.MaxHP, hp - damage);
		int dealt = hp - player.HP;
		// Only HP lost counts toward accumulatedDamage and toward the other side's active
		// wrestler's damageDealt.
		if (dealt > 0)
		{
			accumulatedDamage[player.Type.IntValue] += dealt;
			Players[1 - player.Type.IntValue].damageDealt += dealt;
		}
		if (!silent && dealt != 0)
		{
			Singleton<BattleMessagesController>.Instance.ShowDamage(player, dealt);
		}
		// A pin starts only on the hit that takes HP from above zero to zero or below, and never
		// for a wrestler marked cantBePinned.
		if (hp > 0 && player.HP <= 0 && !player.cantBePinned)
		{
			StartPinEvent(player);
		}
		return dealt;
	}

	/// <summary>
	/// Clears every pin field and the pin-event flag, then refreshes the pin icon and turn counter.
	/// </summary>
	private void BreakPin(PlayerState player)
	{
		player.pinned = false;
		player.pinnedCounter = 0;
		player.pinnedGemCount = 0;
		inPinEvent = false;
		Singleton<BattleHudController>.Instance.UpdatePinnedIcon();
		Singleton<BattleHudController>.Instance.UpdateTurnCounterBig();
	}

	// A finisher (the pin ability) pins the other side unless it can't be pinned: to kick out, they
	// must deal the finisher's damage within the pin's turns.
	private void PinWithFinisher(int playerIndex)
	{
		PlayerState enemy = Players[1 - playerIndex];
		// Needs an ability in use whose form is a finisher, and an enemy still above zero HP.
		if (usingAbilityState != null && usingAbilityState.Item.Form.Finisher && !enemy.cantBePinned && enemy.HP > 0)
		{
			StartPinEvent(enemy);
		}
	}

	/// <summary>
	/// Clears the move's totals and the recorded matches so the next move starts from zero.
	/// </summary>
	private void ResetCalculations()
	{
		damageRemaining = 0.0;
		origCalculatedDamage = 0.0;
		healingRemaining = 0.0;
		origCalculatedHealing = 0.0;
		damageRemainingFractionalPart = 0.0;
		healingRemainingFractionalPart = 0.0;
		calculatedPinnedGemCount = 0;
		matchList.Clear();
	}

	private AIvsAIWrestlerStats GetAIvsAIWrestlerStats(PlayerState player)
	{
		AIvsAIWrestlerStats stats;
		// Stats are created the first time a wrestler is asked for, keyed by the PlayerState
		// reference.
		if (!aiStats.TryGetValue(player, out stats))
		{
			stats = new AIvsAIWrestlerStats();
			aiStats[player] = stats;
		}
		return stats;
	}

	private void ClearIncreasedAbilityLevel(int playerIndex, GemType gemType)
	{
		foreach (AbilityState ability in Players[playerIndex].AbilitySet)
		{
			// Resets LevelGrowth on each of the side's abilities whose colour type equals gemType.
			if (ability.Item.Form.CType == gemType)
			{
				ability.Item.LevelGrowth = 0f;
			}
		}
	}

	// The ability the HUD has selected for the current player, as its targets are being chosen.
	private AbilityState GetSelectedAbilityState()
	{
		int slot = Singleton<BattleHudController>.Instance.SelectedSlot;
		// A negative or out-of-range slot falls back to the ability already in use.
		return slot >= 0 && slot < currentPlayer.AbilitySet.Count ? currentPlayer.AbilitySet[slot] : usingAbilityState;
	}

	// An ability's worth to the AI: its priority and size, and much more for a finisher once the
	// enemy is down to half health.
	private int CalcAIAbilityPriority(PlayerState player, AbilityState ability)
	{
		PlayerState enemy = Players[1 - player.Type.IntValue];
		// Example: priority 3 with a max fill of 12 gives 42. As a finisher against an enemy at 40
		// of 100 HP it gives 142, and 50 of 100 still qualifies.
		int priority = ability.Item.AbilityPriority * 10 + ability.GetMaxFillAmount();
		if (ability.Item.Form.Finisher && enemy.HP * 2 <= enemy.MaxHP)
		{
			priority += 100;
		}
		return priority;
	}

	private int GetHealthCountdownMaxLootGemCount()
	{
		return MaxLootGemCount;
	}

	// The tag animation ends in this switch.
	private void PlayerSwitchCallback()
	{
		SwitchPlayer(WPGameDefines.PLAYER_1_NDX, mTagData.teammateIndex);
		// The cooldown starts after the switch, and P1Cooldown counts it down.
		playerSwitchCounter = TagCooldownTurns;
		ContinueAfterSwitch(WPGameDefines.PLAYER_1_NDX);
	}

	private void OpponentSwitchCallback()
	{
		SwitchPlayer(WPGameDefines.PLAYER_2_NDX, mTagData.teammateIndex);
		opponentSwitchCounter = TagCooldownTurns;
		ContinueAfterSwitch(WPGameDefines.PLAYER_2_NDX);
	}

	// A human with more than one teammate left picks who comes in after an elimination.
	private void PlayerSwitchChoiceCallback()
	{
		SetGameState(GameState.P1TagSwitchChoice);
	}

	public bool PlayerTagClicked(int index, bool isFree)
	{
		PlayerState[] team = Teams[WPGameDefines.PLAYER_1_NDX].players;
		// Rejected: a slot outside the team, the wrestler already in, or an eliminated one.
		if (index < 0 || index >= team.Length || index == currentPlayerIndex || team[index].Eliminated)
		{
			return false;
		}
		// After an elimination the pick switches at once, with no tag animation, as a free tag
		// from elimination.
		if (mGameState == GameState.P1TagSwitchChoice)
		{
			Singleton<BattleHudController>.Instance.PlayerTeamController.ShowCharacterChoicePrompt(false);
			mTagData = new TagData(PlayerType.User, index, true, false);
			mTagData.isFromElimination = true;
			PlayerSwitchCallback();
			return true;
		}
		// A voluntary tag needs player 1's own turn, no cooldown left, and a wrestler neither
		// pinned nor in submission.
		if (mGameState != GameState.P1Turn || playerSwitchCounter > 0 || Players[0].pinned || Players[0].inSubmission)
		{
			return false;
		}
		mTagData = new TagData(PlayerType.User, index, isFree, false);
		SetGameState(GameState.P1TagSwitch);
		return true;
	}

	private void SwitchPlayer(int side, int index)
	{
		PlayerState previous = Players[side];
		if (side == WPGameDefines.PLAYER_1_NDX)
		{
			currentPlayerIndex = index;
		}
		else
		{
			currentOpponentIndex = index;
		}
		Players[side] = Teams[side].players[index];
		// currentPlayer follows only when it was the wrestler tagged out, so it still marks whose
		// turn it is.
		if (currentPlayer == previous)
		{
			currentPlayer = Players[side];
		}
		WrestlerFightController.Instance.EnsureIndexStatus();
		WrestlerFightController.Instance.EmptyResetNonActiveWrestlers();
		Singleton<BattleHudController>.Instance.OnPlayerSwitched(side);
		Singleton<BattleMessagesController>.Instance.ShowTagIn(Players[side]);
	}

	// After an elimination the new wrestler takes the turn; a voluntary tag by a human ends the turn
	// unless it was free (the AI's tag ends its turn through its own move).
	private void ContinueAfterSwitch(int side)
	{
		if (mTagData.isFromElimination)
		{
			SetGameState(side == WPGameDefines.PLAYER_1_NDX ? GameState.P1TurnBanner : GameState.P2TurnBanner);
		}
		else if (mGameState == GameState.P1TagSwitch)
		{
			// A free tag restarts player 1's turn through SetP1Turn; otherwise EndTurn passes the
			// turn as after a move.
			if (mTagData.isFree)
			{
				SetP1Turn();
			}
			else
			{
				EndTurn(side);
			}
		}
	}

	// Fills the lists with the matches the other side could play now and the gems they would destroy.
	private IEnumerator GetOpponentMatchList(GemModifier gemModifier, object gemModifierParam1, object gemModifierParam2, AbilityState ability, int playerIndex, List<List<GemMatch>> opponentMatches, List<PZGameBlock> destroyedBlocks)
	{
		PZGameBoard board = PZGameBoard.Instance;
		PlayerState opponent = Players[1 - playerIndex];
		// The board's own possible-match list is set aside so the search for the other side fills
		// an empty list; it is put back at the end.
		List<List<GemMatch>> ownMatches = board.GetPossibleMatchList();
		board.SetPossibleMatchList(new List<List<GemMatch>>());
		// The search uses the other side's lookahead level, pin and submission state.
		yield return StartCoroutine(board.AreThereAnyPotentialMatchesCoroutine(true, true, true, null, opponent.GetAILookaheadLevel(), opponent.pinned, opponent.inSubmission, 3, opponent));
		foreach (List<GemMatch> group in board.GetPossibleMatchList())
		{
			opponentMatches.Add(group);
			foreach (GemMatch match in group)
			{
				// Blocks already collected are skipped, so each gem is listed once across all the
				// matches.
				destroyedBlocks.AddRange(match.gems.Where(b => !destroyedBlocks.Contains(b)));
			}
		}
		board.SetPossibleMatchList(ownMatches);
	}

	// Rates a cell by the neighbours of its colour: each is half of a match the gem could complete.
	private int Calc2MatchPriority(PZGameGridCell gridCell)
	{
		int priority = 0;
		PZGameBoard board = PZGameBoard.Instance;
		// The four orthogonal neighbours. A null neighbour or an empty cell adds nothing, and
		// gridCell must hold a block. Example: two same-colour neighbours score 2.
		int[] dx = { 1, -1, 0, 0 };
		int[] dy = { 0, 0, 1, -1 };
		for (int i = 0; i < 4; i++)
		{
			PZGameGridCell neighbour = board.GetGridCell(gridCell.gridColumn + dx[i], gridCell.gridRow + dy[i]);
			if (neighbour != null && neighbour.block != null && PZGameBlock.DoBlockColorsMatch(neighbour.block.gemType, gridCell.block.gemType))
			{
				++priority;
			}
		}
		return priority;
	}

	private static int CompareSortItems(SortItem a, SortItem b)
	{
		// b is compared to a, so sorting puts the highest priority first. Example: 5, 2, 9 become
		// 9, 5, 2.
		return b.priority.CompareTo(a.priority);
	}
}
