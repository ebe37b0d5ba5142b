/*
 * Fills and runs a battle character info popup. Populate takes a battle PlayerState and passes its
 * wrestler to PopulateContent, which can also be called while player is still null to preview a
 * wrestler outside battle. PopulateContent writes the status, name, health, per-gem damage, move,
 * passive and boost tiles across the scroller's pages, reusing tiles from earlier calls. It then
 * sets which optional pages are active before asking the scroller to recount them. Show moves the
 * popup to the position target for the character's slot and plays the intro, and HideAndDestroy
 * plays the outro and destroys the object. isBusy blocks taps during both tweens.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;
using System;

public class BattleCharInfoPopupController : MonoBehaviour
{
	public const string PREFAB_NAME = "battle_char_info_popup";
	/// <summary>
	/// Boosts at list index 0 to 2 go into the page 2 grid and the rest into the page 3 grid; page
	/// 3 is only active when there are more than this many boosts.
	/// </summary>
	const int BOOST_PAGE_LIMIT = 3;

	#region Inspector-Assigned Vars

	[Header("For All Pages")]
	public LORNETIATextMeshProUGUI charNameText;
	public LORNETIATextMeshProUGUI charTaglineText;
	public LORNETIATextMeshProUGUI statusText;
	public GameObject moveGridTile;
	public GameObject boostsTile;
	public GameObject statusGroupObj;
	public GameObject elimOverlayObj;
	public Transform pagesParent;
	public Image bgImage;
	public Color playerBGColor;
	public Color enemyBGColor;
	public Color elimBGColor;
	public BattleCharInfoPopupScroller scroller;

	[Header("Page 1")]
	public GameObject[] healthBarObjs;
	public Image[] healthBarFill;
	public LORNETIATextMeshProUGUI[] healthAmountText;
	public Transform movesGrid;

	[Header("Page 2")]
	public GameObject P2Obj;
	public LORNETIATextMeshProUGUI[] gemDamageText;
	public GameObject noBoostsMessageObj;
	public Transform boostsGridP2;

	[Header("Page 3")]
	public GameObject P3Obj;
	public Transform boostsGridP3;

	[Header("Page 4")]
	public GameObject P4Obj;
	public Transform passivesGrid;

	[Header("Tweens and Positioning")]
	public Transform positionRoot;
	public Transform[] positionTargets;
	public UITweenController[] pointerTweensIn;
	public UITweenController[] pointerTweensOut;
	public UITweenController introTween;
	public UITweenController outroTween;
	public AudioClip clickSound;
	public AudioClip FlyoutShowSound;
	public AudioClip FlyoutHideSound;

	#endregion

	/// <summary>
	/// True from Show until the intro finishes, and again from HideAndDestroy on, so taps during
	/// either tween do nothing.
	/// </summary>
	private bool isBusy;

	/// <summary>
	/// Each list keeps the tile for the i-th shown item at index i; PopulateContent adds tiles at
	/// the end when it needs more and removes surplus tiles from the end.
	/// </summary>
	private List<BattleCharInfoPopupAbilityTile> AbilityTileScripts = new List<BattleCharInfoPopupAbilityTile>();
	private List<BattleCharInfoPopupAbilityTile> PassiveTileScripts = new List<BattleCharInfoPopupAbilityTile>();
	private List<BattleSuperstarInfoBoostTileController> BoostTileScripts = new List<BattleSuperstarInfoBoostTileController>();
	/// <summary>
	/// Stays null for an out-of-battle preview; every in-battle branch below tests it.
	/// </summary>
	public PlayerState player { get; private set; }

	public void Populate(PlayerState player)
	{
		// A null player returns early, leaving whatever an earlier call displayed.
		if (player == null)
			return;

		this.player = player;
		var wrestler = player.Wrestler;
		// Any player type other than User counts as an opponent.
		bool isOpponent = player.Type != PlayerType.User;
		PopulateContent(wrestler, isOpponent);
	}

	public void PopulateContent(WrestlerItem wrestler, bool isOpponent)
	{
		if (player != null)
		{
			// True only when the live slot in Players for this player's side holds this player, so
			// a benched teammate is not main control.
			var isMainControl = !player.Eliminated && Singleton<WPGame>.Instance.Players[(int)player.Type] == player;

			// sets to blank if standard conditions are met, then overrides as necessary
			string status = string.Empty;
			if (player.Eliminated)
			{
				// i18n: displayed when the currently selected character in this screen has been eliminated from play
				status = LORNETIALocalization.Get("!!BATTLE_ELIMINATED");
			}
			else if (!isMainControl && player.Type == PlayerType.User)
			{
				// A positive counter means the bench character must wait that many turns; zero or
				// less means it can be deployed now.
				int turns = Singleton<WPGame>.Instance.playerSwitchCounter;
				if (turns <= 0)
				{
					// i18n: used in battle when the user tries to tap to switch to a character, but the game state can't accommodate that activity right now
					status = LORNETIALocalization.Get("!!BATTLE_CHARACTER_TAP_TO_DEPLOY");
				}
				else
				{
					// i18n: used in battle when the user tries to tap to switch to a character, but it has to wait a turn before they can be deployed
					status = LORNETIALocalization.Get("!!BATTLE_CHARACTER_WAIT_TO_DEPLOY");
					// For example, a counter of 2 turns "<turns>" in the localized text into "2".
					status = status.Replace("<turns>", turns.ToString());
				}
			}

			if (statusGroupObj != null)
			{
				// An empty status, such as for the active character or any living opponent, hides
				// the whole status group.
				statusGroupObj.SetActive(!string.IsNullOrEmpty(status));
			}

			if (statusText != null)
			{
				statusText.text = status;
			}

			if (elimOverlayObj != null)
			{
				elimOverlayObj.SetActive(player.Eliminated);
			}
		}
		else // this popup was opened from outside of battle
		{
			// Outside battle there is no status to show, so StatusRoot and the eliminated overlay
			// are both turned off.
			if (StatusRoot != null)
			{
				StatusRoot.SetActive(false);
			}

			if (elimOverlayObj != null)
			{
				elimOverlayObj.SetActive(false);
			}
		}

		if (charNameText != null)
		{
			charNameText.text = wrestler.Form.Name;
		}

		if (charTaglineText != null)
		{
			charTaglineText.text = wrestler.Form.Title;
			// The tagline is tinted with the text colour of the gem of the wrestler's first innate
			// card.
			charTaglineText.color = wrestler.Form.InnateCards[0].GetGemColorForText();
		}

		// Bar 0 is the user's style and bar 1 the opponent's; only one is active, and hbi below
		// picks the matching fill and text.
		if (healthBarObjs[0] != null)
		{
			healthBarObjs[0].SetActive(!isOpponent);
		}
		if (healthBarObjs[1] != null)
		{
			healthBarObjs[1].SetActive(isOpponent);
		}

		// In battle, HP comes from the PlayerState; in a preview, it comes from the wrestler item
		// itself.
		var hp = player == null ? wrestler.GetCurrentHP() : (int)player.HP;
		var maxHP = player == null ? wrestler.HP : (int)player.MaxHP;
		var hbi = isOpponent ? 1 : 0;

		if (healthBarFill[hbi] != null)
		{
			// The fill is scaled horizontally by the HP fraction, so 30 of 120 HP gives a scale of
			// 0.25 and the text "30/120".
			healthBarFill[hbi].gameObject.transform.SetLocalScaleX((float)hp / (float)maxHP);
		}

		if (healthAmountText[hbi] != null)
		{
			healthAmountText[hbi].text = string.Format("{0}/{1}", hp, maxHP);
		}

		if (bgImage != null)
		{
			if (player != null && player.Eliminated)
			{
				bgImage.color = elimBGColor;
			}
			else
			{
				bgImage.color = (isOpponent) ? enemyBGColor : playerBGColor;
			}
		}

		// gem damage
		if (player != null)
		{
			// In battle, each entry is the damage from a single gem of one type with no modifier,
			// in the order of the gemDamageText labels: Red, Black, Yellow, Blue, Green, Purple.
			var gemDamage = new int[6];
			gemDamage[0] = (int)PZGameBlock.CalculateDamage(player, GemType.Red, 1, 0, GemModifier.None);
			gemDamage[1] = (int)PZGameBlock.CalculateDamage(player, GemType.Black, 1, 0, GemModifier.None);
			gemDamage[2] = (int)PZGameBlock.CalculateDamage(player, GemType.Yellow, 1, 0, GemModifier.None);
			gemDamage[3] = (int)PZGameBlock.CalculateDamage(player, GemType.Blue, 1, 0, GemModifier.None);
			gemDamage[4] = (int)PZGameBlock.CalculateDamage(player, GemType.Green, 1, 0, GemModifier.None);
			gemDamage[5] = (int)PZGameBlock.CalculateDamage(player, GemType.Purple, 1, 0, GemModifier.None);
			// The loop stops at the shorter of the label array and the six values, so a shorter
			// label array simply shows fewer entries.
			for (int i = 0; i < gemDamageText.Length && i < gemDamage.Length; i++)
			{
				gemDamageText[i].text = gemDamage[i].ToString();
			}
		}
		else
		{
			var gemDamage = new int[6];
			// A preview shows each base stat plus its bonus instead, clamped at 0; the stat order
			// PWR, ATK, RES, AGI, TEC, CHT fills the same six labels.
			gemDamage[0] = (int)Math.Max(0f, wrestler.PWR + PlayerState.CalculateStatBonus(wrestler, WrestlerStat.PWR));
			gemDamage[1] = (int)Math.Max(0f, wrestler.ATK + PlayerState.CalculateStatBonus(wrestler, WrestlerStat.ATK));
			gemDamage[2] = (int)Math.Max(0f, wrestler.RES + PlayerState.CalculateStatBonus(wrestler, WrestlerStat.RES));
			gemDamage[3] = (int)Math.Max(0f, wrestler.AGI + PlayerState.CalculateStatBonus(wrestler, WrestlerStat.AGI));
			gemDamage[4] = (int)Math.Max(0f, wrestler.TEC + PlayerState.CalculateStatBonus(wrestler, WrestlerStat.TEC));
			gemDamage[5] = (int)Math.Max(0f, wrestler.CHT + PlayerState.CalculateStatBonus(wrestler, WrestlerStat.CHT));
			for (int i = 0; i < gemDamageText.Length && i < gemDamage.Length; i++)
			{
				gemDamageText[i].text = gemDamage[i].ToString();
			}
		}

		// moves
		if (movesGrid != null)
		{
			if (player != null)
			{
				// tileCnt counts the moves shown so far. A new tile is created only when the
				// reused list runs out, and the trim loop below then removes the tiles left over
				// from a longer earlier list.
				int tileCnt = 0;
				foreach (AbilityState gemMove in player.AbilitySet)
				{
					BattleCharInfoPopupAbilityTile tileScript;
					if (tileCnt >= AbilityTileScripts.Count)
					{
						var newTile = movesGrid.InstantiateAsChild(moveGridTile);
						newTile.SetActive(true);
						tileScript = newTile.GetComponentInChildren<BattleCharInfoPopupAbilityTile>();
						AbilityTileScripts.Add(tileScript);
					}
					else
					{
						tileScript = AbilityTileScripts[tileCnt];
					}
					// In battle the tile gets the live ability state, its position in the grid and
					// the player's index.
					tileScript.Init(gemMove, gemMove.Item, tileCnt, null, player.GetPlayerIndex());
					tileCnt++;
				}
				// The list is walked backwards so that RemoveAt never shifts an index still to be
				// visited.
				for (int i = AbilityTileScripts.Count - 1; i >= tileCnt; i--)
				{
					var tile = AbilityTileScripts[i];
					Destroy(tile.gameObject);
					AbilityTileScripts.RemoveAt(i);
				}
			}
			else
			{
				int tileCnt = 0;
				foreach (AbilityItem gemMove in wrestler.AbilitySet)
				{
					BattleCharInfoPopupAbilityTile tileScript;
					if (tileCnt >= AbilityTileScripts.Count)
					{
						var newTile = movesGrid.InstantiateAsChild(moveGridTile);
						newTile.SetActive(true);
						tileScript = newTile.GetComponentInChildren<BattleCharInfoPopupAbilityTile>();
						AbilityTileScripts.Add(tileScript);
					}
					else
					{
						tileScript = AbilityTileScripts[tileCnt];
					}
					// A preview has no ability state, so the tile gets the wrestler and a player
					// index of 0 instead.
					tileScript.Init(null, gemMove, tileCnt, wrestler, 0);
					tileCnt++;
				}
				for (int i = AbilityTileScripts.Count - 1; i >= tileCnt; i--)
				{
					var tile = AbilityTileScripts[i];
					Destroy(tile.gameObject);
					AbilityTileScripts.RemoveAt(i);
				}
			}
		}

		if (P4Obj != null)
		{
			// This must happen before scroller.Init at the end, because the scroller counts only
			// active pages.
			P4Obj.SetActive(wrestler.PassiveAbilitySet.Length > 0);
		}

		if (passivesGrid != null)
		{
			if (player != null)
			{
				int tileCnt = 0;
				foreach (AbilityState ability in player.PassiveAbilitySet)
				{
					BattleCharInfoPopupAbilityTile tileScript;
					if (tileCnt >= PassiveTileScripts.Count)
					{
						var newTile = passivesGrid.InstantiateAsChild(moveGridTile);
						newTile.SetActive(true);
						tileScript = newTile.GetComponentInChildren<BattleCharInfoPopupAbilityTile>();
						PassiveTileScripts.Add(tileScript);
					}
					else
					{
						tileScript = PassiveTileScripts[tileCnt];
					}
					// Passive tiles are given -1 instead of a grid position.
					tileScript.Init(ability, ability.Item, -1, null, player.GetPlayerIndex());
					tileCnt++;
				}
				for (int i = PassiveTileScripts.Count - 1; i >= tileCnt; i--)
				{
					var tile = PassiveTileScripts[i];
					Destroy(tile.gameObject);
					PassiveTileScripts.RemoveAt(i);
				}
			}
			else
			{
				int tileCnt = 0;
				foreach (AbilityItem ability in wrestler.PassiveAbilitySet)
				{
					BattleCharInfoPopupAbilityTile tileScript;
					if (tileCnt >= PassiveTileScripts.Count)
					{
						var newTile = passivesGrid.InstantiateAsChild(moveGridTile);
						newTile.SetActive(true);
						tileScript = newTile.GetComponentInChildren<BattleCharInfoPopupAbilityTile>();
						PassiveTileScripts.Add(tileScript);
					}
					else
					{
						tileScript = PassiveTileScripts[tileCnt];
					}
					tileScript.Init(null, ability, -1, wrestler, 0);
					tileCnt++;
				}
				for (int i = PassiveTileScripts.Count - 1; i >= tileCnt; i--)
				{
					var tile = PassiveTileScripts[i];
					Destroy(tile.gameObject);
					PassiveTileScripts.RemoveAt(i);
				}
			}
		}

		// boosts
		List<Boost> boosts = new List<Boost>();
		// Without a BoostController, boosts stays empty, which shows the no-boosts message and
		// hides page 3.
		if (Singleton<BoostController>.HasInstance)
		{
			List<BuffData> buffs = null;
			if (player != null)
			{
				buffs = Singleton<BoostController>.Instance.GetCurrentBuffsInBattle((int)player.Type, player.Wrestler.Form.GroupID);
				// When the battle query returns null, the special battle-state buffs are not added
				// either.
				if (buffs != null)
				{
					buffs.AddRange(Singleton<BoostController>.Instance.GetSpecialBattleStateBuffs(player));
				}
			}
			else
			{
				buffs = Singleton<BoostController>.Instance.GetPreviewBuffs(isOpponent ? 1 : 0, wrestler.Form.SSGroup.ID);
			}
			if (buffs != null)
			{
				foreach (var buff in buffs)
				{
					// Gear buffs are never listed.
					if (buff.Source == BuffData.BuffSource.Gear)
					{
						continue;
					}
					// Trainer buffs on an opponent use the DescAI text; every other buff uses
					// Desc.
					string descText = (isOpponent && buff.Source == BuffData.BuffSource.Trainer) ? buff.DescAI : buff.Desc;
					Boost boost = new Boost(buff.IconName, descText, buff.TrainerRarity);
					boosts.Add(boost);
				}
			}
		}

		for (int i = 0; i < boosts.Count; ++i)
		{
			var boost = boosts[i];
			BattleSuperstarInfoBoostTileController boostScript;
			if (i >= BoostTileScripts.Count)
			{
				// The grid is chosen only when a tile is created. Because tiles are removed only
				// from the end, the tile at index i was created at index i, so it sits in the
				// right grid.
				var newBoostTile = GameObject.Instantiate(boostsTile, i >= BOOST_PAGE_LIMIT ? boostsGridP3 : boostsGridP2);
				boostScript = newBoostTile.GetComponent<BattleSuperstarInfoBoostTileController>();
				BoostTileScripts.Add(boostScript);
			}
			else
			{
				boostScript = BoostTileScripts[i];
			}
			boostScript.Populate(boost.IconName, boost.BoostBenefit, boost.Rarity);
		}

		for (int i = BoostTileScripts.Count - 1; i >= boosts.Count; --i)
		{
			var tile = BoostTileScripts[i];
			Destroy(tile.gameObject);
			BoostTileScripts.RemoveAt(i);
		}

		if (noBoostsMessageObj)
		{
			// The message is shown only when no boosts survived the filtering above.
			noBoostsMessageObj.SetActive(boosts.Count == 0);
		}

		if (P3Obj != null)
		{
			P3Obj.SetActive(boosts.Count > BOOST_PAGE_LIMIT);
		}

		if (scroller != null)
		{
			// The scroller opens on page index 1 for the user's active character and for previews;
			// any other in-battle character opens on page 0.
			if (player != null)
			{
				var isUser = Singleton<WPGame>.Instance.Players[(int)PlayerType.User] == player;
				scroller.Init(isUser ? 1 : 0);
			}
			else
			{
				scroller.Init(1);
			}
		}
	}

	public void OnClickClose()
	{
		// A set override replaces the normal close entirely and runs even while isBusy is true.
		if (onClickCloseOverride != null)
		{
			onClickCloseOverride();
			return;
		}

		if (isBusy)
			return;

		HideAndDestroy();
	}

	public void OnClickPopup()
	{
		// Previews have no tap action.
		if (player == null)

			return;

		if (isBusy)
			return;

		var gameState = Singleton<WPGame>.Instance.GetCurrentGameState();
		// Taps do something only in the P1Turn and P1TagSwitchChoice states; in every other state
		// the popup stays open.
		switch (gameState)
		{
			case GameState.P1Turn:
			case GameState.P1TagSwitchChoice:
				var isMainControl = Singleton<WPGame>.Instance.Players[(int)player.Type] == player;
				// Tapping an opponent, the active character or an eliminated character just closes
				// the popup.
				if (player.Type == PlayerType.Opponent || isMainControl || player.Eliminated)
				{
					HideAndDestroy();
				}
				else if (Singleton<WPGame>.Instance.playerSwitchCounter <= 0)
				{
					var index = Singleton<WPGame>.Instance.UserPlayers.IndexOf(player);
					// A switch made during the tag-switch choice state is flagged as free.
					var isFree = gameState == GameState.P1TagSwitchChoice;
					var success = Singleton<WPGame>.Instance.PlayerTagClicked(index, isFree);
					// The popup closes only if the switch is accepted.
					if (success)
					{
						HideAndDestroy();
					}
				}
				break;
		}
	}

	/// <summary>
	/// Maps the player to a slot index used for positionTargets and the pointer tweens. The active
	/// character gives 0, and a benched one gives its portrait index plus 1. An opponent adds 5 to
	/// either, so a user bench character at portrait 2 gives 3, and the active opponent gives 5.
	/// </summary>
	private int GetCharIndex()
	{
		var isUser = (player.Type == PlayerType.User);
		var currentCharIndex = 0;
		if (Array.IndexOf(Singleton<WPGame>.Instance.Players, player) < 0)
		{
			var teamController = Singleton<BattleHudController>.Instance.GetTeamController(player.Type);
			currentCharIndex = teamController.heroPortraits.FindIndex(portrait => portrait.allPlayersIndex == (int)player.allPlayersIndex) + 1;
		}
		if (!isUser)
		{
			currentCharIndex += 5;
		}
		return currentCharIndex;
	}

	public void TriggerPointerTween(bool intro)
	{
		// Previews have no slot, so nothing is animated.
		if (player != null)
			TriggerPointerTween(intro, true);
	}

	public void TriggerPointerTween(bool intro, bool animate)
	{
		var tweens = intro ? pointerTweensIn : pointerTweensOut;
		var currentCharIndex = GetCharIndex();
		// Slots beyond the tween array or with no tween assigned are skipped.
		if (currentCharIndex < tweens.Length && tweens[currentCharIndex] != null)
		{
			tweens[currentCharIndex].Play();
			// With animate false, the tween is started and jumped to its end state at once.
			if (animate == false) {
				tweens[currentCharIndex].ForceEnd();
			}
		}
	}

	/// <summary>
	/// When set, the close button calls this instead of closing.
	/// </summary>
	public Action onClickCloseOverride;

	public GameObject CloseButtonObject;

	public GameObject StatusRoot;

	public GameObject PlayerPointerRoot;

	public GameObject OpponentPointerRoot;

	public void Show()
	{
		// Hides the character choice prompt while the popup is open; HideAndDestroy lets it
		// return.
		UpdateCharacterChoicePrompt(false);

		// Taps and closes are ignored until ShowDone runs from the intro tween callback, or at once
		// with no intro tween.
		isBusy = true;
		// A preview has no player to point at, so it keeps its place.
		var currentCharIndex = (player != null) ? GetCharIndex() : positionTargets.Length;
		if (currentCharIndex < positionTargets.Length)
		{
			positionRoot.localPosition = positionTargets[currentCharIndex].localPosition;
		}
		if (introTween != null)
		{
			introTween.PlayWithCallback(ShowDone);
		}
		else
		{
			ShowDone();
		}
		Singleton<LORNETIASoundPlayer>.Instance.PlayOneShot(clickSound);
		Singleton<LORNETIASoundPlayer>.Instance.PlayOneShot(FlyoutShowSound);
	}

	void ShowDone()
	{
		isBusy = false;
	}

	/// <summary>
	/// Closes the popup. In P1Turn it shows the character decorators again, and it restores the
	/// choice prompt if the game is in the tag-switch choice state. It then blocks further taps and
	/// destroys the object after the outro, or at once if there is no outro.
	/// </summary>
	public void HideAndDestroy()
	{
		if (Singleton<WPGame>.Instance != null)
		{
			var gameState = Singleton<WPGame>.Instance.GetCurrentGameState();
			if (gameState == GameState.P1Turn)
			{
				Singleton<BattleHudController>.Instance.ShowCharacterDecorators(true);
			}
		}

		UpdateCharacterChoicePrompt(true);

		isBusy = true;
		Singleton<LORNETIASoundPlayer>.Instance.PlayOneShot(clickSound);
		Singleton<LORNETIASoundPlayer>.Instance.PlayOneShot(FlyoutHideSound);
		if (outroTween != null)
		{
			// The object is destroyed only when the outro finishes, so isBusy stays set until
			// then.
			outroTween.PlayWithCallback(() => Destroy(gameObject));
		}
		else
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Passing false always hides the player team's choice prompt; passing true shows it only
	/// during P1TagSwitchChoice. Nothing happens if there is no HUD or team controller.
	/// </summary>
	private void UpdateCharacterChoicePrompt(bool allowPrompt)
	{
		if (Singleton<BattleHudController>.Instance != null)
		{
			var pc = Singleton<BattleHudController>.Instance.PlayerTeamController;
			if (pc == null)
			{
				return;
			}

			// The state query runs only when allowPrompt is true, because the or short-circuits on
			// false.
			if (allowPrompt == false || Singleton<WPGame>.Instance.GetCurrentGameState() == GameState.P1TagSwitchChoice)
			{
				pc.ShowCharacterChoicePrompt(allowPrompt);
			}
		}
	}
}
