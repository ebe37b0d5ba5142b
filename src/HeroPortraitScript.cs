/*
 * Binds a portrait to one player by its all-players index and refreshes the health text and fill
 * from WPGame every frame. The use type decides a tap: tray portraits go to the team controller,
 * battle-HUD portraits open the character info popup, and character-card portraits ignore taps.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// A wrestler's portrait: name and health, with an empty bar once eliminated; a bench portrait of the
// user's team is tapped to tag that wrestler in.
public class HeroPortraitScript : MonoBehaviour
{
	public enum UseType
	{
		battleHud,
		teamTray,
		characterFlyout
	}

	public TextMeshProUGUI healthText;
	public Image healthFill;
	public Transform particleTarget;

	/// <summary>
	/// -1 means unbound, and Update then leaves the portrait untouched until Init sets an index.
	/// </summary>
	[NonSerialized]
	public int allPlayersIndex = -1;
	private UseType useType;
	private bool showHealth;

	private void Awake()
	{
		Button button = GetComponent<Button>();
		if (button != null)
		{
			button.onClick.AddListener(OnClickPortrait);
		}
	}

	public void Init(int allPlayersIndex, bool showHealth, UseType useType)
	{
		this.allPlayersIndex = allPlayersIndex;
		this.showHealth = showHealth;
		this.useType = useType;
		if (useType == UseType.teamTray)
		{
			gameObject.name = "portrait_" + Singleton<WPGame>.Instance.GetPlayer(allPlayersIndex).Wrestler.Form.ID;
		}
		// Refreshes at once, so the portrait is right before the next frame.
		Update();
	}

	private void Update()
	{
		PlayerState player = allPlayersIndex >= 0 ? Singleton<WPGame>.Instance.GetPlayer(allPlayersIndex) : null;
		if (player == null)
		{
			return;
		}
		if (player.Eliminated)
		{
			healthText.text = player.Wrestler.Form.Name + ": " + LORNETIALocalization.Get("!!BATTLE_ELIMINATED");
			healthFill.fillAmount = 0f;
		}
		else if (showHealth)
		{
			// Both values are cut to whole numbers and the shown HP goes no lower than 0. For
			// example, HP 45.7 of 120 shows "HP 45/120" and fills 45/120 = 0.375.
			healthText.text = string.Format("{0} HP {1}/{2}", player.Wrestler.Form.Name, Mathf.Max(0, (int)player.HP), (int)player.MaxHP);
			healthFill.fillAmount = (float)(int)player.HP / (int)player.MaxHP;
		}
	}

	private void OnClickPortrait()
	{
		if (useType == UseType.teamTray)
		{
			Singleton<BattleHudController>.Instance.PlayerTeamController.OnClickPortrait(this);
		}
		else if (useType == UseType.battleHud)
		{
			Singleton<BattleHudController>.Instance.ShowCharInfoPopup(Singleton<WPGame>.Instance.GetPlayer(allPlayersIndex));
		}
	}
}
