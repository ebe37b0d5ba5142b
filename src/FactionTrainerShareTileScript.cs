/*
 * Shows a chat message in which a user shares a superstar's trainer build. PopulateImpl casts the
 * chat info to TrainerBuildsChatEntry. For TrainerBuilds_v2 entries it builds a WrestlerItem for
 * the main superstar, parses the message into its trainer slots, and sets portraits, plus icons,
 * lock icons and a title. Other entry types only get the main portrait. PopulateTooltipInfo then
 * reads trainer buffs from that same WrestlerItem and rebuilds the boost list. UpdateImpl
 * refreshes only the timestamp.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using UnityEngine;
using System;

public class FactionTrainerShareTileScript : FactionMessageTileControllerBase {	

	private TrainerBuildsChatEntry entry;
	[SerializeField] Image mainSSPortrait;
	[SerializeField] Image[] trainerSSPortraits;
	[SerializeField] GameObject[] plusIcons;
	[SerializeField] TMPro.LORNETIATextMeshProUGUI titleText;
	[SerializeField] GameObject[] lockIcons;

	[Header("Tooltip")]
	[SerializeField] GameObject tooltipListParent;
	[SerializeField] GameObject boostInfoPrefab;

	[Header("Shared")]
	[SerializeField] TMPro.LORNETIATextMeshProUGUI userName;
	[SerializeField] TMPro.LORNETIATextMeshProUGUI timeStamp;

    /// <summary>
    /// Rebuilt on each populate and read afterwards by PopulateTooltipInfo to work out the buffs.
    /// </summary>
    private WrestlerItem mMainWrestler;


    protected override void UpdateImpl()
	{
		timeStamp.text = data.timeAgo;
	}

	protected override void PopulateImpl() 
	{	

		entry = data.chatInfo as TrainerBuildsChatEntry;
		
		if (entry != null)
		{
			if (entry.Type == ChatEntryInfo.EType.TrainerBuilds_v2)
			{
				// The user name is written only when all three parts exist; otherwise the label
				// keeps its earlier text.
				if (userName != null && data.username != null && data.RoleInBrackets != null)
				{
					userName.text = data.username + " " + data.RoleInBrackets;
				}
				mMainWrestler = new WrestlerItem(entry.SSID, 0);

				WrestlerData mainSs = DataManager<WrestlerDataManager, WrestlerData>.Instance.GetData(entry.SSID, true);
				if (mainSSPortrait != null && mainSs != null)
				{
					mainSSPortrait.sprite = Singleton<SharedSpritesHolder>.Instance.GetWrestlerPortrait(mainSs);
				}

				mMainWrestler.ResetTrainerSlot();
				// i counts filled portraits, while j is the slot index, because blank or malformed
				// entries are skipped: for "a:3,,b:5", slot 0 fills portrait 0, slot 1 is skipped,
				// and slot 2 fills portrait 1.
				int i = 0;
				// The message is a comma-separated list of "id:level" pairs; pairs beyond the
				// superstar's trainer slot count are ignored.
				string[] trainers = entry.Message.Split(',');
				int trainerSlots = mMainWrestler.Trainers.Count();
				for (int j = 0; j < trainers.Length && j < trainerSlots; j++)
				{
					if (string.IsNullOrEmpty(trainers[j])) continue;
					
					string[] wrestlerDetail = trainers[j].Split(':');
					if (wrestlerDetail.Length >= 2)
					{
						int ssLevel = 0;
						// A level that fails to parse stays 0, since TryParse writes 0 on failure.
						Int32.TryParse(wrestlerDetail[1], out ssLevel);
						mMainWrestler.Trainers[j] = new Trainer(wrestlerDetail[0], ssLevel, false, false);
						
						if (i < trainerSSPortraits.Length && trainerSSPortraits[i] != null)
						{
							trainerSSPortraits[i].gameObject.SetActive(true);
							trainerSSPortraits[i].sprite = Singleton<SharedSpritesHolder>.Instance.GetWrestlerPortrait(mMainWrestler.Trainers[j].wrestler.Form);
						}
						
						if (i < plusIcons.Length && plusIcons[i] != null)
						{
							plusIcons[i].SetActive(true);
						}
						
						i++;
					}
				}
				// Portraits and plus icons past the filled slots are hidden, so a reused tile shows
				// none of an earlier build's helpers.
				for (int k = i; k < trainerSSPortraits.Length; k++)
					if (trainerSSPortraits[k] != null) trainerSSPortraits[k].gameObject.SetActive(false);
				for (int k = i; k < plusIcons.Length; k++)
					if (plusIcons[k] != null) plusIcons[k].SetActive(false);
				
				// Lock icons depend only on slot position through MiscParams, not on the shared
				// build.
				for (int j = 0; j < lockIcons.Length; j++)
				{
					if (lockIcons[j] != null)
					{
						lockIcons[j].SetActive(MiscParams.IsTrainerSlotLocked(j));
					}
				}
				
				string stringText = LORNETIALocalization.Get("!!TRAINERS_SHARE_BUILD_V2");
				string colorStartTag = "<color=#FFFF00>";
				// The template's <color> placeholder becomes a yellow opening tag, and <ss_name>
				// becomes the upper-cased localized superstar name.
				stringText = stringText.Replace("<color>", colorStartTag);
				stringText = stringText.Replace("<ss_name>",LORNETIALocalization.Get(mMainWrestler.Form.Name).ToUpper());
				titleText.text = stringText;
			}
			else
			{
				// Older entry types carry no parsed trainers here; only the main superstar and its
				// portrait are set.
				mMainWrestler = new WrestlerItem(entry.SSID, 0);
				WrestlerData mainSs = DataManager<WrestlerDataManager, WrestlerData>.Instance.GetData(entry.SSID, true);
				if (mainSSPortrait != null && mainSs != null)
				{
					mainSSPortrait.sprite = Singleton<SharedSpritesHolder>.Instance.GetWrestlerPortrait(mainSs);
				}
				
			}
		}
		
		// Runs after both branches, so the tooltip always reflects mMainWrestler as it stands now.
		PopulateTooltipInfo();
	}

	public void PopulateTooltipInfo()
    {
		// Buffs are narrowed in three steps: the active buffs, then those of the User trainer
		// type, then only those whose source is Trainer.
		List<BuffData> buffs = DataManager<TrainerDataManager, TrainerData>.Instance.GetActiveBuff(mMainWrestler, true);
		List<Boost> boosts = new List<Boost>();
		buffs = DataManager<TrainerDataManager, TrainerData>.Instance.GetFilteredBuff(buffs, TrainerData.TrainerType.User);
		// A null filtered list leaves boosts empty, so the tooltip is simply cleared.
		if (buffs != null)
		{
			foreach (BuffData buff in buffs)
			{
				if (buff.Source != BuffData.BuffSource.Trainer) continue;

				Boost boost = new Boost(buff.IconName, buff.Desc, buff.TrainerRarity);
				boosts.Add(boost);
			}
		}

    	// Old boost tiles are destroyed first so repeated populates do not stack entries.
    	UnityExtensions.DestroyAllChildren(tooltipListParent.transform);

		foreach (Boost boost in boosts)
		{
			GameObject tile = UnityExtensions.InstantiateAsChild(tooltipListParent, boostInfoPrefab);
			BattleSuperstarInfoBoostTileController tileController = tile.GetComponent<BattleSuperstarInfoBoostTileController>();
			tileController.Populate(boost.IconName, boost.BoostBenefit, boost.Rarity);
		}
    }

}
