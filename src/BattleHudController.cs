/*
 * Drives the battle HUD: OnStartGame fills both team trays and portraits and blanks every counter,
 * and OnPlayerSwitched rebuilds one side's portrait, ability tray and bench after a tag. Timed
 * displays run as coroutines on this object and either invoke a callback when they end or hold a
 * flag that callers poll through getters such as IsAbilityBannerPlaying and IsPinCounterTweenDone.
 * Firing an ability goes through SelectedSlot, set by a tap in the ability popup or by the AI, and
 * ends when the ability script runner calls back. Loot gems are placed one per UpdateSpawnLootGems
 * call after StartSpawnLootGems sets the count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The battle's heads-up display: banners, combo and turn counters, the wrestlers' portraits and
// the tag, pin and match-over displays. Banners show for bannerDuration on the clock, then call back.
public class BattleHudController : Singleton<BattleHudController>
{
	public GameObject hudCanvas;
	public GameObject playersTurnHUD;
	public GameObject pauseMenu;
	public GameObject characterDecorators;
	public TextMeshProUGUI bannerText;
	public UITweenController bannerTween;
	public TextMeshProUGUI comboText;
	public TextMeshProUGUI gemCountText;
	public TextMeshProUGUI turnCounterText;
	public TextMeshProUGUI pinCounterText;
	public GameObject pinnedIcon;
	public Image pinnedIconFill;
	public TextMeshProUGUI pinnedGemCountText;
	public HeroPortraitScript playerPortrait;
	public HeroPortraitScript opponentPortrait;
	public HUDPlayerTeamController PlayerTeamController;
	public HUDEnemyTeamController EnemyTeamController;
	public HUDPlayerAbilitiesController PlayerAbilitiesController;
	public HUDEnemyAbilitiesController EnemyAbilitiesController;
	public TeamBarController teamHealthBar;
	public GameObject AttackFinishFXPrefab;
	public GameObject gemMatchFXPrefab;
	/// <summary>
	/// Seconds a banner stays up before its text clears and its callback runs.
	/// </summary>
	public float bannerDuration = 1f;
	/// <summary>
	/// Seconds the combo text holds before TriggerCombo's callback runs.
	/// </summary>
	public float comboDuration = 0.5f;
	public float FillBarTickSpeed = 30f;

	[NonSerialized]
	public PlayerState AbilityPopupShowingPlayer;
	[NonSerialized]
	public int SelectedSlot = -1;
	[NonSerialized]
	public int DisplayPinnedGemCount;
	[NonSerialized]
	public float PinnedTotalFillAmount;

	/// <summary>
	/// True from a banner's start until its wait ends; IsAbilityBannerPlaying reports it for every
	/// banner kind, not only ability banners.
	/// </summary>
	private bool bannerPlaying;
	private bool pinCounterPlaying;
	/// <summary>
	/// Raised by TriggerActiveAbilitySequence and lowered by the script runner's callback; while
	/// raised, tray taps don't open the ability popup.
	/// </summary>
	private bool inAbilitySequence;
	private bool inSubmissionSequence;
	/// <summary>
	/// Loot gems still to place; IsLaunchFXDone is true only at zero.
	/// </summary>
	private int lootGemsToSpawn;
	private bool matchOverShown;
	/// <summary>
	/// The open enemy abilities card, or null; HideHoloHUDFlyouts hides and forgets it.
	/// </summary>
	private HUDEnemyAbilityFlyoutScript enemyAbilityFlyout;
	private BattleCharInfoPopupController charInfoPopup;

	public void EnableBattleHudCanvas(bool enable)
	{
		hudCanvas.SetActive(enable);
	}

	public void OnStartGame()
	{
		WPGame game = Singleton<WPGame>.Instance;
		// Trays are populated before OnPlayerSwitched, which writes into their heroPortraits
		// lists.
		PlayerTeamController.Populate(game.UserPlayers);
		EnemyTeamController.Populate(game.OpponentPlayers);
		// Both sides go through the same per-side setup used after a tag.
		OnPlayerSwitched(WPGameDefines.PLAYER_1_NDX);
		OnPlayerSwitched(WPGameDefines.PLAYER_2_NDX);
		ShowPlayersTurnHUD(true);
		HidePinnedIcon();
		HideComboCounters();
		HideGemCounters();
		bannerText.text = "";
		pinCounterText.text = "";
		turnCounterText.text = "";
	}

	// The active wrestler's portrait, ability tray and bench portraits follow the side's current line-up.
	public void OnPlayerSwitched(int side)
	{
		WPGame game = Singleton<WPGame>.Instance;
		PlayerState active = game.Players[side];
		(side == WPGameDefines.PLAYER_1_NDX ? playerPortrait : opponentPortrait).Init(active.allPlayersIndex, true, HeroPortraitScript.UseType.battleHud);
		HUDCommonAbilitiesController tray = side == WPGameDefines.PLAYER_1_NDX ? (HUDCommonAbilitiesController)PlayerAbilitiesController : EnemyAbilitiesController;
		tray.Populate((PlayerType)side);
		tray.Show();
		foreach (AbilityFillTileScript tile in tray.TileScripts)
		{
			// Tiles are renamed by ability ID, ability_X on the player's side and enemy_ability_X
			// on the enemy's, so the two trays' objects get distinct names.
			tile.name = (side == WPGameDefines.PLAYER_1_NDX ? "ability_" : "enemy_ability_") + tile.Ability.Item.Form.ID;
		}
		HUDCommonTeamController team = GetTeamController((PlayerType)side);
		PlayerState[] players = side == WPGameDefines.PLAYER_1_NDX ? game.UserPlayers : game.OpponentPlayers;
		// k fills bench portraits in order, skipping the active wrestler; members past the
		// portrait list's length get no portrait.
		int k = 0;
		foreach (PlayerState player in players)
		{
			if (player != active && k < team.heroPortraits.Count)
			{
				team.heroPortraits[k++].Init(player.allPlayersIndex, true, HeroPortraitScript.UseType.teamTray);
			}
		}
	}

	public HUDCommonTeamController GetTeamController(PlayerType type)
	{
		return type == PlayerType.User ? PlayerTeamController : EnemyTeamController;
	}

	public HeroPortraitScript GetHeroPortrait(int allPlayersIndex)
	{
		// Active portraits are checked before the bench trays, so a wrestler shown in both
		// resolves to the active one; null when shown nowhere.
		if (playerPortrait.allPlayersIndex == allPlayersIndex)
		{
			return playerPortrait;
		}
		if (opponentPortrait.allPlayersIndex == allPlayersIndex)
		{
			return opponentPortrait;
		}
		foreach (HUDCommonTeamController team in new HUDCommonTeamController[] { PlayerTeamController, EnemyTeamController })
		{
			HeroPortraitScript found = team.heroPortraits.Find(p => p.allPlayersIndex == allPlayersIndex);
			if (found != null)
			{
				return found;
			}
		}
		return null;
	}

	private void ShowBanner(string text, Action done)
	{
		StartCoroutine(BannerRoutine(text, done));
	}

	private IEnumerator BannerRoutine(string text, Action done)
	{
		bannerPlaying = true;
		bannerText.text = text;
		bannerTween.Play();
		yield return new WaitForSeconds(bannerDuration);
		// Text and flag are cleared before the callback, so the callback may start another banner.
		bannerText.text = "";
		bannerPlaying = false;
		if (done != null)
		{
			done();
		}
	}

	public void ShowPlayerTurnTween(Action done)
	{
		ShowBanner(LORNETIALocalization.Get("!!YOUR_TURN"), done);
	}

	public void ShowOpponentTurnTween(Action done)
	{
		ShowBanner(LORNETIALocalization.Get("!!OPPONENT_TURN"), done);
	}

	public void ShowPinnedBannerTween(PlayerState pinner, Action done)
	{
		// <name> is replaced with the wrestler's form name in the localized text.
		ShowBanner(LORNETIALocalization.Get("!!PINNED").Replace("<name>", pinner.Wrestler.Form.Name), done);
	}

	public void ShowSubmissionBannerTween(PlayerState attacker, Action done)
	{
		ShowBanner(LORNETIALocalization.Get("!!SUBMISSION").Replace("<name>", attacker.Wrestler.Form.Name), done);
	}

	public void ShowExtraTurnBanner(int playerType, int count)
	{
		ShowBanner(LORNETIALocalization.Get("!!EXTRA_TURN"), null);
	}

	public void ShowYouWinBanner(Action done)
	{
		ShowBanner(LORNETIALocalization.Get("!!YOU_WIN"), done);
	}

	public void ShowYouLoseBanner(Action done)
	{
		ShowBanner(LORNETIALocalization.Get("!!YOU_LOSE"), done);
	}

	public void PlayAbilityBanner(AbilityItem ability)
	{
		ShowBanner(ability.Form.Name, null);
	}

	public bool IsAbilityBannerPlaying()
	{
		return bannerPlaying;
	}

	// A combo of -1 shows nothing; the callback follows once the count has been on screen.
	public void TriggerCombo(int combo, PlayerType type, Action done, bool fromAbility = false)
	{
		StartCoroutine(ComboRoutine(combo, done));
	}

	private IEnumerator ComboRoutine(int combo, Action done)
	{
		// A count of 1 or less skips the text and the wait, so done runs at once; done is invoked
		// without a null check, so callers must pass one.
		if (combo > 1)
		{
			comboText.text = LORNETIALocalization.Get("!!COMBO").Replace("<count>", combo.ToString());
			yield return new WaitForSeconds(comboDuration);
		}
		done();
	}

	public void HideComboCounters()
	{
		comboText.text = "";
	}

	public void HideGemCounters()
	{
		gemCountText.text = "";
	}

	// The big counter shows the turns a pinned wrestler has left to kick out.
	public void UpdateTurnCounterBig()
	{
		// Takes the first pinned wrestler still above 0 HP; with none, the counter text clears.
		PlayerState pinnedPlayer = Array.Find(Singleton<WPGame>.Instance.Players, p => p.pinned && p.HP > 0);
		turnCounterText.text = pinnedPlayer == null ? "" : LORNETIALocalization.Get("!!PIN_TURNS_LEFT").Replace("<count>", ((int)pinnedPlayer.pinnedCounter).ToString());
	}

	// The referee's count over a pinned wrestler runs one number a second up to three.
	private IEnumerator PinCountRoutine()
	{
		pinCounterPlaying = true;
		// Each number shows for one second, so the count takes three seconds;
		// IsPinCounterTweenDone stays false until the text clears.
		for (int i = 1; i <= 3; i++)
		{
			pinCounterText.text = LORNETIALocalization.Get("!!PIN_COUNT").Replace("<count>", i.ToString());
			yield return new WaitForSeconds(1f);
		}
		pinCounterText.text = "";
		pinCounterPlaying = false;
	}

	public bool IsPinCounterTweenDone()
	{
		return !pinCounterPlaying;
	}

	public void UpdatePinnedIcon(int? count = null)
	{
		WPGame game = Singleton<WPGame>.Instance;
		// Unlike the turn counter, a wrestler in submission also qualifies here, at any HP.
		PlayerState pinnedPlayer = Array.Find(game.Players, p => (p.pinned && p.HP > 0) || p.inSubmission);
		if (pinnedPlayer == null)
		{
			HidePinnedIcon();
			return;
		}
		pinnedIcon.SetActive(true);
		// An explicit count overrides the player's own: UpdatePinnedIcon(2) shows 2 whatever the
		// player holds.
		DisplayPinnedGemCount = count ?? (int)pinnedPlayer.pinnedGemCount;
		// Turns left over turns at start: 2 of 4 gives a fill of 0.5; an original count of 0 or
		// less shows empty instead of dividing by zero.
		PinnedTotalFillAmount = (int)pinnedPlayer.origPinnedCounter > 0 ? (float)(int)pinnedPlayer.pinnedCounter / (int)pinnedPlayer.origPinnedCounter : 0f;
		pinnedIconFill.fillAmount = PinnedTotalFillAmount;
		// A submission without a pin leaves the gem line blank.
		pinnedGemCountText.text = !pinnedPlayer.pinned ? "" : LORNETIALocalization.Get("!!PIN_GEMS_LEFT").Replace("<name>", pinnedPlayer.Wrestler.Form.Name).Replace("<count>", DisplayPinnedGemCount.ToString());
	}

	public void HidePinnedIcon()
	{
		pinnedIcon.SetActive(false);
	}

	public void OnStartSubmission()
	{
		UpdatePinnedIcon();
		// The flag stays raised until the submission banner's callback, bannerDuration later.
		inSubmissionSequence = true;
		ShowBanner(LORNETIALocalization.Get("!!SUBMISSION_STATE"), () => inSubmissionSequence = false);
	}

	// A tap on an ability tile: in the ability popup it selects that ability and shows its details;
	// on the tray, in the player's turn, it opens the popup.
	public void OnClickAbility(int slot)
	{
		WPGame game = Singleton<WPGame>.Instance;
		AbilityPopupController popup = Singleton<UIManager>.Instance.TryGetScreen<AbilityPopupController>();
		// With the popup open the tap only selects; the tile found may be null when no child tile
		// has that slot.
		if (popup != null && AbilityPopupShowingPlayer != null)
		{
			AbilityFillTileScript tile = Array.Find(popup.GetComponentsInChildren<AbilityFillTileScript>(), t => t.Slot == slot);
			SelectedSlot = slot;
			popup.SetSelectedTile(tile);
			popup.UpdateCardInfo(slot);
		}
		else if (game.GetCurrentGameState() == GameState.P1Turn && PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Play && !inAbilitySequence)
		{
			UIScreen.ScreenInfo info = new UIScreen.ScreenInfo();
			info.Add(AbilityPopupController.playerType, PlayerType.User);
			Singleton<UIManager>.Instance.QueuePush(AbilityPopupController.prefabName, info);
		}
	}

	public void PlayerAIUseAbility(int slot)
	{
		// Fires with no popup; nothing on this path checks CanBeUsed, so callers must.
		SelectedSlot = slot;
		TriggerActiveAbilitySequence();
	}

	// The selected ability fires: its charge is spent, its banner shows and its script runs.
	public void TriggerActiveAbilitySequence()
	{
		PlayerState player = Singleton<WPGame>.Instance.CurrentPlayer;
		// The slot indexes the current player's set, not player 1's; an unset SelectedSlot of -1
		// is out of range.
		AbilityState ability = player.AbilitySet[SelectedSlot];
		// Charge is emptied before the banner and script, so the tile drains while the ability
		// plays out.
		ability.CostFilled = 0;
		inAbilitySequence = true;
		PlayAbilityBanner(ability.Item);
		Singleton<AbilityScriptRunner>.Instance.Run(player, ability, () => inAbilitySequence = false);
	}

	// The ability tiles on the HUD follow their abilities' charge.
	private void Update()
	{
		// Each frame every child tile takes its ability's current charge as its target, so charge
		// changes made anywhere show without further calls.
		foreach (AbilityFillTileScript tile in GetComponentsInChildren<AbilityFillTileScript>())
		{
			if (tile.Ability != null)
			{
				tile.SetTargetValue(tile.Ability.CostFilled);
			}
		}
	}

	public bool IsInAbilitySequence()
	{
		return inAbilitySequence;
	}

	public bool IsInSubmissionSequence()
	{
		return inSubmissionSequence;
	}

	// A knocked-out wrestler's turns-left counter goes, and one who was pinned gets the referee's three count.
	public void EliminateCharacter(int playerType)
	{
		PlayerState player = Singleton<WPGame>.Instance.Players[playerType];
		// Refreshed first so a knocked-out wrestler, now at 0 HP, drops out of the turns-left
		// display.
		UpdateTurnCounterBig();
		if (player.pinned)
		{
			// Callers can wait on IsPinCounterTweenDone for the count to end.
			StartCoroutine(PinCountRoutine());
		}
	}

	public void StartPlayerSwitch(EventDelegate.Callback done)
	{
		ShowTagBanner(done);
	}

	public void StartOpponentSwitch(EventDelegate.Callback done)
	{
		ShowTagBanner(done);
	}

	public void BreakSubmission_NewOpponent(PlayerType type, EventDelegate.Callback done)
	{
		HidePinnedIcon();
		ShowTagBanner(done);
	}

	private void ShowTagBanner(EventDelegate.Callback done)
	{
		// Wraps the EventDelegate callback in an Action; done is invoked directly, so it must be
		// non-null.
		ShowBanner(LORNETIALocalization.Get("!!TAG"), () => done());
	}

	public void FadeOutWrestlerFight()
	{
		WrestlerFightCamera.Instance.FightCam.enabled = false;
	}

	public void FadeInWrestlerFight()
	{
		WrestlerFightCamera.Instance.FightCam.enabled = true;
	}

	public void ShowCharacterDecorators(bool show)
	{
		characterDecorators.SetActive(show);
	}

	public void ShowPlayersTurnHUD(bool show)
	{
		playersTurnHUD.SetActive(show);
	}

	public void DestroyPauseMenu()
	{
		if (pauseMenu != null)
		{
			Destroy(pauseMenu);
		}
	}

	// Shows the outcome once; the post-match flow takes over from here.
	public void OnMatchOver(bool won)
	{
		if (matchOverShown)
		{
			return;
		}
		matchOverShown = true;
		ShowPlayersTurnHUD(false);
		// Written directly rather than through ShowBanner, so the text stays instead of clearing
		// after bannerDuration.
		bannerText.text = LORNETIALocalization.Get(won ? "!!YOU_WIN" : "!!YOU_LOSE");
		Singleton<PostMatchPanelLoader>.Instance.GetController<PostMatchController_r16>().ShowResults(won);
	}

	public void StartHealthCountdown()
	{
		teamHealthBar.countdownTween.Play();
	}

	public bool IsHealthCountdownTweening()
	{
		return teamHealthBar.countdownTween.AnyTweenPlaying();
	}

	public bool IsHealthBarBusy()
	{
		return teamHealthBar.IsBusy();
	}

	public bool IsLaunchFXDone()
	{
		return lootGemsToSpawn == 0;
	}

	public void StartSpawnLootGems()
	{
		// UpdateSpawnLootGems then places these one per call.
		lootGemsToSpawn = teamHealthBar.LootGemCount;
	}

	// One loot gem a call, on a random gem of the board; false once all are placed.
	public bool UpdateSpawnLootGems()
	{
		if (lootGemsToSpawn <= 0)
		{
			return false;
		}
		// The counter drops even when no cell is chosen, so the sequence still ends after
		// LootGemCount calls.
		--lootGemsToSpawn;
		PZGameGridCell cell = Singleton<WPGame>.Instance.ChooseHealthCountdownLootGem();
		if (cell != null)
		{
			cell.block.ChangeGemType(GemType.Loot);
		}
		return true;
	}

	public void EndHealthCountdown()
	{
		teamHealthBar.HideFailMarks();
	}

	public void InstantiateGemMatchFX(PZGameGridCell cell, PZGameBlock.DestroyType destroyType)
	{
		cell.transform.InstantiateAsChild(gemMatchFXPrefab);
	}

	public Vector3 CalcTargetPosition(Transform target, GameObject fx)
	{
		return target.position;
	}

	public void ShowDamage(PZGameGridCell cell, int amount)
	{
		Singleton<BattleMessagesController>.Instance.ShowGemCounter(cell, amount, false);
	}

	public void ShowHeal(PZGameGridCell cell, int amount)
	{
		Singleton<BattleMessagesController>.Instance.ShowGemCounter(cell, amount, true);
	}

	// Uses the slot's consumable on the active wrestler when one is left and it helps; otherwise a message says why not.
	public void UseConsumablePopup(int slot)
	{
		WPGame game = Singleton<WPGame>.Instance;
		WPGame.TeamInfo.ConsumableInfo con = game.Teams[WPGameDefines.PLAYER_1_NDX].GetConsumableInfo(slot);
		ConsumableData data = ConsumableTileScript.SelectedTile.Consumable;
		ConsumableData.UsefulReason reason;
		bool useful = data.IsUsefulUniversal(Singleton<PlayerInfoScript>.Instance.StateData, out reason);
		// No count left takes precedence in the message; otherwise the reason's name, upper-cased,
		// is appended to the not-useful key.
		if (con.count <= 0 || !useful)
		{
			string why = con.count <= 0 ? "!!CONSUMABLE_NONE_LEFT" : "!!CONSUMABLE_NOT_USEFUL_" + reason.ToString().ToUpper();
			Singleton<SimplePopupController>.Instance.ShowMessage(data.ConsumableCurrency.CurrencyName, LORNETIALocalization.Get(why));
			return;
		}
		con.count--;
		// The saved count drops here, before the use animation runs.
		Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.Consumables[data.ID]--;
		StartCoroutine(UseConsumableRoutine(Singleton<UIManager>.Instance.GetScreen<ConsumablesUseController>(), data, game.Players[WPGameDefines.PLAYER_1_NDX]));
	}

	// Runs here, where it outlives the consumable screen that the animation closes; the effect lands with
	// the tile's copy, which goes once its pulse ends.
	private IEnumerator UseConsumableRoutine(ConsumablesUseController screen, ConsumableData data, PlayerState player)
	{
		// The effect applies only once the screen's use animation has finished.
		yield return StartCoroutine(screen.PlayUseAnimation());
		data.Apply(player);
		// ConsumableDupTile must be set, with a ConsumableTileScript on it, by the time the
		// animation ends.
		ConsumableTileScript dupTile = Singleton<BattleHudAbilityEffectsController>.Instance.ConsumableDupTile.GetComponent<ConsumableTileScript>();
		yield return new WaitWhile(() => dupTile.QuickPulseTween.AnyTweenPlaying());
		// Setting null makes the setter destroy the copy.
		Singleton<BattleHudAbilityEffectsController>.Instance.ConsumableDupTile = null;
	}

	// Closes the holo cards over the HUD: the bench card, the enemy roster and abilities cards, the consumables card.
	public void HideHoloHUDFlyouts()
	{
		PlayerTeamController.CloseCharacterFlyout();
		EnemyTeamController.CloseFlyout();
		PlayerAbilitiesController.CloseConsumableFlyout();
		if (enemyAbilityFlyout != null)
		{
			enemyAbilityFlyout.Hide();
			enemyAbilityFlyout = null;
		}
	}

	// The enemy tray's button: a card with the active enemy's abilities.
	public void OnClickEnemyAbilities()
	{
		// Other cards close first, and any earlier enemy card is hidden and replaced.
		HideHoloHUDFlyouts();
		enemyAbilityFlyout = EnemyAbilitiesController.transform.InstantiateAsChild(EnemyAbilitiesController.abilityFlyoutPrefab).GetComponent<HUDEnemyAbilityFlyoutScript>();
		// The card always shows player 2's active wrestler.
		enemyAbilityFlyout.Populate(Singleton<WPGame>.Instance.Players[WPGameDefines.PLAYER_2_NDX]);
		enemyAbilityFlyout.Show();
	}

	// A wrestler's info popup over the HUD, in place of one already open.
	public void ShowCharInfoPopup(PlayerState player)
	{
		HideHoloHUDFlyouts();
		if (charInfoPopup != null)
		{
			Destroy(charInfoPopup.gameObject);
		}
		charInfoPopup = hudCanvas.transform.InstantiateAsChild(UIPrefabs.GetPrefab(BattleCharInfoPopupController.PREFAB_NAME)).GetComponent<BattleCharInfoPopupController>();
		charInfoPopup.Populate(player);
		// Decorators are hidden while the popup is up; nothing here turns them back on.
		ShowCharacterDecorators(false);
		charInfoPopup.Show();
		charInfoPopup.TriggerPointerTween(true);
	}
}
