/*
 * Fills a defeat tip card's icon, two prompt texts, fight count and reward slot from whatever
 * arguments are given, then starts the icon pulse tween.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class PostMatchDefeatTip : MonoBehaviour
{
    public Image TipIcon;

    public LORNETIATextMeshProUGUI Val_Prompt;
    public LORNETIATextMeshProUGUI Val_Prompt2;
    public LORNETIATextMeshProUGUI Val_FightCount;
    public GameObject         RewardTarget;

    public UITweenController ShowTween;
    public UITweenController PulseIconTween;


    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// An argument overwrites its target only when it is not null or empty and the matching
    /// reference is assigned, so a call with defaults keeps the earlier content. The pulse tween
    /// plays on every call, whatever the arguments.
    /// </summary>
    public void Populate(Sprite iconSprite = null, string promptText = "", string fightCountText = "", GameObject attachedReward = null, string promptText2 = "")
    {
        if (iconSprite != null && TipIcon != null)
        {
            TipIcon.sprite = iconSprite;
        }

        if (promptText != string.Empty && Val_Prompt != null)
        {
            Val_Prompt.text = promptText;
        }

        if (promptText2 != string.Empty && Val_Prompt2 != null)
        {
            Val_Prompt2.text = promptText2;
        }

        if (fightCountText != string.Empty && Val_FightCount != null)
        {
            Val_FightCount.text = fightCountText;
        }

        if (attachedReward != null && RewardTarget != null)
        {
            // SetParent with one argument keeps the reward's world position, so the object moves
            // under the target without being repositioned.
            attachedReward.transform.SetParent(RewardTarget.transform);
        }

        if (PulseIconTween != null)
        {
            PulseIconTween.Play();
        }
    }

    public void OnClickLevelUp()
    {
    }

    public void OnClickRequestHelp()
    {
    }

    public void OnClickUsePosters()
    {
    }
}
