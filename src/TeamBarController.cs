using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The user team's health bar; after a win its health-countdown sweep turns the health left into loot.
public class TeamBarController : MonoBehaviour
{
	public Image healthFill;
	public Image countdownFill;
	public UITweenController countdownTween;
	public GameObject failMark;
	public TextMeshProUGUI failMarkText;
	public UITweenController failMarkTween;

	[System.NonSerialized]
	public int LootGemCount;

	private void Update()
	{
		if (Singleton<WPGame>.Instance.Teams.Length > 0)
		{
			healthFill.fillAmount = GetHealthPercentage();
		}
	}

	public float GetHealthPercentage()
	{
		PlayerState[] players = Singleton<WPGame>.Instance.UserPlayers;
		int max = players.Sum(p => (int)p.MaxHP);
		return max > 0 ? (float)players.Sum(p => Mathf.Max(0, (int)p.HP)) / max : 0f;
	}

	// The sweep counts a loot gem for each notch it passes inside the health left; it is done once
	// it has passed that health or the end of the bar.
	public bool SetHealthCountdown(float progress, float healthPercentage, int maxLootGemCount, out int lootGemCount)
	{
		countdownFill.fillAmount = progress;
		lootGemCount = Mathf.FloorToInt(Mathf.Min(progress, healthPercentage) * maxLootGemCount);
		LootGemCount = lootGemCount;
		return progress >= 1f || progress > healthPercentage;
	}

	public void ShowFailMark(int index)
	{
		failMark.SetActive(index >= 0);
		failMarkText.text = index.ToString();
		failMarkTween.Play();
	}

	public void HideFailMarks()
	{
		failMark.SetActive(false);
	}

	public bool IsBusy()
	{
		return failMarkTween.AnyTweenPlaying();
	}
}
