/*
 * Holds the Inspector-assigned references for the defeat summary screen, grouped by mode under
 * headers: The Road, VS, blitz and Faction Feud, plus a defeat tip and the tween controllers that
 * show each mode's panel. The class has no methods or state of its own, so its public fields are
 * only read or set from outside.
 */
using Commands;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using static Commands.GraphCommand;

public class PostMatchSummaryDefeat : MonoBehaviour
{
	[Header("The Road")]
	[SerializeField] public LORNETIATextMeshProUGUI roadDefeatSpeechBubble;
	[SerializeField] public LORNETIATextMeshProUGUI healthPackCounter;

	[Header("VS")]
	[SerializeField] public LORNETIATextMeshProUGUI vsDefeatOppName;
	[SerializeField] public LORNETIATextMeshProUGUI vsDefeatNotorietyLoss;
	[SerializeField] public LORNETIATextMeshProUGUI vsDefeatNotoriety;

	[Header("Guantlet Bliltz")]
	[SerializeField] public LORNETIATextMeshProUGUI blitzDefeatRewardName;
	/// <summary>
	/// Position reference for a reward in the blitz defeat panel; unlike the fields around it, this
	/// is a RectTransform rather than text.
	/// </summary>
	[SerializeField] public RectTransform blitzDefeatRewardSpawnPoint;

	[Header("Faction Feud")]
	[SerializeField] public LORNETIATextMeshProUGUI feudDefeatWarScoreDelta;
	[SerializeField] public LORNETIATextMeshProUGUI feudDefeatWarScore;
	[SerializeField] public LORNETIATextMeshProUGUI feudAllyNameDefeat;
	[SerializeField] public Image feudAllyFactionLogoDefeat;
	[SerializeField] public LORNETIATextMeshProUGUI feudOppNameDefeat;
	[SerializeField] public Image feudOppFactionLogoDefeat;
	[SerializeField] public LORNETIATextMeshProUGUI feudOppDefeatWarScore;

	[Header("Defeat Tips")]
	[SerializeField] public PostMatchDefeatTip quoteTip;

	[Header("Tween Controllers - Summaries")]
	[SerializeField] public UITweenController defeatRoadShowTween;
	[SerializeField] public UITweenController defeatVSShowTween;
	/// <summary>
	/// One show tween per mode, except the feud, which has two (this one and the next).
	/// </summary>
	[SerializeField] public UITweenController defeatBlitzShowTween;
	[SerializeField] public UITweenController defeatFeudShowTween;
	/// <summary>
	/// A second feud show tween kept apart from defeatFeudShowTween; this class does not choose
	/// which one plays.
	/// </summary>
	[SerializeField] public UITweenController defeatFeudShowNoWarScoreTween;
}
