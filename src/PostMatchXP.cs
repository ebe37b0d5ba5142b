/*
 * Builds an XP reveal that runs only when the quest reward XP is positive. The previous total is
 * derived as the saved RankXP minus the reward XP, so the saved data must already include the
 * reward. The steps are: fill the bar at that previous total, show it, pause, then tick the bar up
 * to the current total. If the level differs, a level-up tween and a level text update follow,
 * then a pause and the hide tween.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Commands;

public class PostMatchXP : PostMatchReveal
{
	[SerializeField] Image xpBar;
	[SerializeField] LORNETIATextMeshProUGUI xpCount;
	[SerializeField] LORNETIATextMeshProUGUI xpGained;

	[SerializeField] LORNETIATextMeshProUGUI level;
	[SerializeField] Sprite xpIcon;

	[SerializeField] Transform xpIconRoot;

	[Space]
	[SerializeField] UITweenController xpBarShow;
	[SerializeField] UITweenController xpBarHide;
	[SerializeField] UITweenController xpBarTicking;
	[SerializeField] UITweenController levelUp;

	public AudioClip XPSound, XPLightSound;

	[Space]
	[SerializeField] private float pauseAfterIntro = 1f;
	[SerializeField] private float pauseBeforeLevelUp = 1f;
	[SerializeField] private float pauseBeforeOutro = 1f;

	public override PostMatchRevealCommand Create(PostMatchController_r16 controller)
	{
		PostMatchRevealCommand command = new PostMatchRevealCommand();

		// The condition is a lambda, so the XP is read whenever ConditionalCommand calls it rather
		// than being fixed as a value here.
		command.Add(new ConditionalCommand(
			() => RewardManager.mQuestRewards.XP > 0,
			new SerialCommand(
				new ActionCommand(Populate),
				new UITweenCommand(xpBarShow),
				new WaitCommand(pauseAfterIntro), // Small pause after intro
				new ParallelCommand(
					new UITweenCommand(xpBarTicking),
					new CoroutineCommand(AnimateXPBar, PopulateXPBar)
					),
				new ConditionalCommand(                    // Level up
					CheckForLevelUp,
					new ParallelCommand(
						pauseBeforeLevelUp,
						new UITweenCommand(levelUp),
						new CoroutineCommand(AnimateLevelUp, PopulateLevelUp)
						)
					),
				new WaitCommand(pauseBeforeOutro), // Small pause before outro
				new UITweenCommand(xpBarHide)
				)));

		return command;
	}

	XPLevelData PrevLevelData()
	{
		int deltaXP = RewardManager.mQuestRewards.XP;
		int currXP = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.RankXP;
		// Example: RankXP 1200 with a reward of 300 gives prevXP 900, and the level data is taken
		// at 900.
		int prevXP = currXP - deltaXP;

		return Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.RankXpLevelDataAt(prevXP);
	}

	/// <summary>
	/// Initial Elements
	/// </summary>
	void Populate()
	{
		XPLevelData prevLevelData = PrevLevelData();

		prevLevelData.PopulateUI(false, level, xpCount, null, xpBar);

		xpGained.text = string.Format("+{0}", RewardManager.mQuestRewards.XP);

		// The icon tile is only created when a root is assigned.
		if(xpIconRoot != null)
		{
			var item = ItemTileScript.CreateItemTile(xpIconRoot);

			item.Populate("xp", xpIcon, RewardManager.mQuestRewards.XP, ItemNumberOrientation.Overlapping, null);
		}
	}

	/// <summary>
	/// Check level up
	/// </summary>
	bool CheckForLevelUp()
	{
		XPLevelData prevLevelData = PrevLevelData();

		// Compares the level at the previous total with the current level; any difference counts
		// as a level up.
		return (prevLevelData.mCurrentLevel != Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.RankXpLevelData.mCurrentLevel);
	}

	/// <summary>
	/// Xp Bar
	/// </summary>
	IEnumerator AnimateXPBar()
	{
		// The 0.2 second delay comes before the sounds start.
		yield return new WaitForSeconds(0.2f);
		Singleton<LORNETIASoundPlayer>.Instance.PlayOneShot(XPLightSound);
		Singleton<LORNETIASoundPlayer>.Instance.PlayLoopSound(XPSound);

		float duration = 1f;

		int deltaXP = RewardManager.mQuestRewards.XP;
		int currXP = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.RankXP;
		int prevXP = currXP - deltaXP;
		
		// The whole gain always takes about one second: 300 XP gives 300 per second, about 5 per
		// frame at 60 frames per second.
		float speed = deltaXP / duration;
		float animXP = prevXP;
		float animDeltaXP = deltaXP;

		// Mathf.Min clamps animXP to currXP, so the loop ends exactly on the final total. Create
		// only runs this when XP is positive, so deltaXP is never zero here.
		while (animXP < currXP)
		{
			float step = Time.deltaTime * speed;

			animXP = Mathf.Min(animXP + step, currXP);
			animDeltaXP = Mathf.Max(animDeltaXP - step, 0f);

			// The value is floored so the level data is looked up at a whole XP amount.
			XPLevelData animLevelData = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.RankXpLevelDataAt(Mathf.FloorToInt(animXP));

			animLevelData.PopulateUI(false, level, xpCount, null, xpBar);

			yield return null;
		}
		// Stops the loop sound started before the loop.
		Singleton<LORNETIASoundPlayer>.Instance.StopLoopSound(XPSound);
	}

	void PopulateXPBar()
	{
		// Jumps straight to the current total, the same bar state AnimateXPBar ends on.
		int xp = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.RankXP;
		XPLevelData xpData = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.RankXpLevelDataAt(Mathf.FloorToInt(xp));
		xpData.PopulateUI(false, level, xpCount, null, xpBar);
		// Also stops the loop sound, as AnimateXPBar does when it finishes.
		Singleton<LORNETIASoundPlayer>.Instance.StopLoopSound(XPSound);
	}

	/// <summary>
	/// Level up
	/// </summary>
	IEnumerator AnimateLevelUp()
	{
		// Sets the level text after a 0.5 second delay, leaving room for the level-up tween
		// running in parallel.
		yield return new WaitForSeconds(0.5f);

		level.text = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.RankXpLevelData.mCurrentLevel.ToString();
	}

	void PopulateLevelUp()
	{
		// Sets the same final text as AnimateLevelUp, without the delay.
		level.text = Singleton<PlayerInfoScript>.Instance.SaveData.PlayerData.RankXpLevelData.mCurrentLevel.ToString();
	}
}
