/*
 * Holds the Inspector-assigned references for the victory summary screen, grouped by mode: The
 * Road, VS, blitz and Faction Feud. The class has no methods, so its public fields are only read
 * or set from outside. Unlike the defeat screen, the road section uses arrays of labels. The VS
 * and feud opponent info each have a matching pair of show and hide tweens.
 */
using Commands;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PostMatchSummaryVictory : MonoBehaviour
{
	[Header("The Road")]
	[SerializeField] public LORNETIATextMeshProUGUI roadVictorySpeechBubble;
	/// <summary>
	/// Two separate arrays; nothing in this class requires them to have the same length.
	/// </summary>
	[SerializeField] public LORNETIATextMeshProUGUI[] roadVictoryNames;
	[SerializeField] public LORNETIATextMeshProUGUI[] roadVictoryTaglines;

	[Header("VS")]
	[SerializeField] public LORNETIATextMeshProUGUI vsVictorySSOppName;
	[SerializeField] public LORNETIATextMeshProUGUI vsVictorySSOppNoteriety;
	[SerializeField] public LORNETIATextMeshProUGUI vsVictorySSWinStreak;
	[SerializeField] public LORNETIATextMeshProUGUI vsVictorySSNoteriety;
	[SerializeField] public LORNETIATextMeshProUGUI vsVictorySSFame;

	[Header("Guantlet Bliltz")]
	[SerializeField] public LORNETIATextMeshProUGUI blitzVictoryNextUpName;
	[SerializeField] public LORNETIATextMeshProUGUI blitzVictoryNextUpTagline;
	[SerializeField] public LORNETIATextMeshProUGUI blitzVictoryNextFightNumber;
	/// <summary>
	/// Position reference for the next blitz prize, kept as a RectTransform rather than text.
	/// </summary>
	[SerializeField] public RectTransform nextBlitzPrizeSpawnPoint;

	[Header("Faction Feud")]
	[SerializeField] public LORNETIATextMeshProUGUI feudOppName;
	[SerializeField] public Image feudOppFactionLogo;
	[SerializeField] public LORNETIATextMeshProUGUI feudOppWarScore;
	[SerializeField] public LORNETIATextMeshProUGUI feudAllyName;
	[SerializeField] public Image feudAllyFactionLogo;
	[SerializeField] public LORNETIATextMeshProUGUI feudAllyWarScore;

	[Header("Tween Controllers - Summaries")]
	[SerializeField] public UITweenController summaryRoadShowTween;
	[SerializeField] public UITweenController summaryVSOppInfoShowTween;
	/// <summary>
	/// Paired with summaryVSOppInfoShowTween on the line above.
	/// </summary>
	[SerializeField] public UITweenController summaryVSOppInfoHideTween;
	/// <summary>
	/// Shows the VS next info after the opponent-info pair above.
	/// </summary>
	[SerializeField] public UITweenController summaryVSNextInfoShowTween;
	[SerializeField] public UITweenController summaryBlitzShowTween;
	[SerializeField] public UITweenController summaryFeudOppInfoShowTween;
	/// <summary>
	/// Paired with summaryFeudOppInfoShowTween; the ally side has a show tween only.
	/// </summary>
	[SerializeField] public UITweenController summaryFeudOppInfoHideTween;
	[SerializeField] public UITweenController summaryFeudAllyInfoShowTween;
}
