/*
 * Drives one reward tile: Populate fills in the reward item, the opponent portraits, the accent
 * colour and the 1-based match number, and resets the logical state to Unset. The owning screen
 * then assigns state and calls SetVisualState, which switches the locked and completed overlays
 * and sets the progress fill. SetProgressFill maps one progress value onto a line image and a hex
 * image. FillSequence animates that value over time, and ChangeTier reapplies the stored state's
 * look when a tier page is shown again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class FightClubRewardsTileScript : MonoBehaviour
{
    public TMPro.LORNETIATextMeshProUGUI matchTitleText;

    public GameObject itemSpawn;
    public GameObject opponentGrid;

    public Image[] Colorize;

    /// <summary>
    /// The item index this tile shows, not its position in the column.
    /// </summary>
    public int index { get; private set; }
    private bool isFightCardJoined = false;

    //Locked
    public GameObject LockedDarkenCover;
    public GameObject LockedMyseryMark;

    //Completed
    public GameObject CompletedOppCover;
    public GameObject CompletedOppX;
    public GameObject CompletedCheckmark;

    public Image lineFill;
    public Image hexFill;

    /// <summary>
    /// Stays Unset until the owner assigns a state after Populate.
    /// </summary>
    private State mState = State.Unset;

    public enum State : int
    {
        Unset = 0,
        Locked = 1,
        NextMatch = 2,
        Collected = 3
    }

    public UITweenController RevealTween;
    public UITweenController CompleteTween;

    public AudioClip clickSound;
    private CurrencyData rewardCurrency;
    private RewardEntry rewardEntry;
    private Action<InventoryTileScript> mOnClick;
    private Color mAccentColor2 = Color.white;

    public float tweenDuration = 0.4f;

    void Awake()
    {

    }

    /// <summary>
    /// Assigning a state only records it; the overlays change only through SetVisualState.
    /// </summary>
    public State state
    {
        get { return mState; }
        set
        {
            if (mState != value)
            {
                mState = value;
                switch (mState)
                {
                case State.Locked:
                    break;

                case State.NextMatch:
                    break;

                case State.Collected:
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Each call destroys and rebuilds the item tile and the opponent blades, so a pooled tile can
    /// move between tiers without leftover children.
    /// </summary>
    public void Populate(int aIndex, FightCardRewardsData.RewardItem data, Color colorizeColor, bool isCurrentNode = false, List<WrestlerItem> oppItems = null, bool isJoined = false)
    {
        index = aIndex;
        isFightCardJoined = isJoined;
        // A pooled tile drops the state it had for an earlier tier.
        mState = State.Unset;

        //ACTUALITEM

        itemSpawn.transform.DestroyAllChildren();
        ItemTileScript it = ItemTileScript.CreateItemTile(itemSpawn.transform);
        it.Populate(data.reward, ItemNumberOrientation.OnRight);

        PrepareForRevealSequence();

        //OPPONENTS

        opponentGrid.transform.DestroyAllChildren();

        for (int i = 0; oppItems != null && i < oppItems.Count; ++i)
        {
            var go = opponentGrid.InstantiateAsChild(UIPrefabs.GetPrefab("frontEnd_characterBlade_mini"));
            var blade = go.GetComponent<CharacterBladeScript>();
            blade.Populate(oppItems [i]);
            LayoutElement le = go.GetComponent<LayoutElement>();
            le.preferredWidth = 64;
        }
        // The grid is 68 wide for zero or one opponent and 113 wide for two or more.
        opponentGrid.GetComponent<RectTransform>().SetWidth(oppItems == null || oppItems.Count <= 1 ? 68 : 113);


        //COLORS

        foreach (Image img in Colorize)
        {
            img.color = colorizeColor;
        }
			
        if (matchTitleText)
        {
            // The index is 0-based, so item 0 is labelled 1.
            matchTitleText.text = (aIndex + 1).ToString();
        }


    }

    private void PrepareForRevealSequence()
    {
    }

    public void ShowRevealSequence(bool isOppKnown, bool isCurrent = false)
    {
        StartCoroutine(RevealSequence(isOppKnown, isCurrent));
    }

    private IEnumerator RevealSequence(bool isOppKnown, bool isCurrent)
    {
        yield return new WaitForSeconds(0.15f);
    }

    public void ShowFillSequence(float dur, float maxFill)
    {
        StartCoroutine(FillSequence(dur, maxFill));
    }

    /// <summary>
    /// The fill rises by 1/dur per second and stops once it reaches maxFill, snapping to that
    /// value. For example, dur 0.4 and maxFill 0.165 finish after about 0.066 seconds.
    /// </summary>
    private IEnumerator FillSequence(float dur, float maxFill)
    {
        float pct = 0;
        float timePassed = 0;
        float timeMax = dur;

        while (pct < 1)
        {
            timePassed += Time.deltaTime;
            pct = timePassed / timeMax;

            SetProgressFill(pct);
            
            if (pct >= maxFill)
            {
                pct = 1;
                SetProgressFill(maxFill);
            }

            yield return 0;
        }
    }

    /// <summary>
    /// Off the current tier the visuals are left as they are.
    /// </summary>
    public void ChangeTier(bool currentTier, bool firstTile)
    {
        if (currentTier)
        {
            switch (mState)
            {
                case State.Locked:
                    SetVisualState(State.Locked);
                    break;

                case State.NextMatch:
                    SetVisualState(State.NextMatch);
                    break;

                case State.Collected:
                    SetVisualState(State.Collected);
                    break;
            }
        }
    }

    /// <summary>
    /// Resets every overlay and sets the NextMatch look, a 0.165 fill, before the chosen state adds
    /// its own.
    /// </summary>
    public void SetVisualState(State visualState)
    {
        LockedDarkenCover.SetActive(false);
        LockedMyseryMark.SetActive(false);

        CompletedOppCover.SetActive(false);
        CompletedOppX.SetActive(false);
        CompletedCheckmark.SetActive(false);
        opponentGrid.GetComponent<CanvasGroup>().SetAlpha(1);
        SetProgressFill(0.165f);

        switch (visualState)
        {
        // The Locked state hides the opponents with alpha 0 and empties the fill.
        case State.Locked:
            LockedDarkenCover.SetActive(true);
            LockedMyseryMark.SetActive(true);
            opponentGrid.GetComponent<CanvasGroup>().SetAlpha(0);
            SetProgressFill(0);
            break;
        case State.NextMatch:
            break;
        // The Collected state shows every completion overlay and a full fill.
        case State.Collected:
            CompletedOppCover.SetActive(true);
            CompletedOppX.SetActive(true);
            CompletedCheckmark.SetActive(true);
            SetProgressFill(1);
            break;
        }
    }

    public void SetProgressFill(float pct)
    {
        // The hex range of -0.33 to 1.33 makes the hex start filling after the line does and
        // finish before it: the hex reaches 0 at about 0.2 and 1 at about 0.8. At 0.165 the hex
        // value is about -0.056, so the hex still shows empty.
        float hexFillAmt = Mathf.Lerp(-0.33f, 1.33f, pct);
        lineFill.fillAmount = pct;
        hexFill.fillAmount = hexFillAmt;
    }
}
