/*
 * A popup that shows a fight card's reward track one tier at a time, as a scrolling column of
 * reward tiles. PushRoutine gathers setup values from the screen info, lets a fight card override
 * most of them, tints images, loads logos and builds the chosen tier's tiles through
 * PopulateTiles. PopulateTiles reuses a pool of tile objects and records collected and next-match
 * tiles in mActiveTiles. AnimateProgress then replays the fills on those tiles and starts
 * ScrollWhileAnim part way through, unless a preview quest index sent control to SetFocusedQuest
 * instead. OnClickNext and OnClickPrev page through the tiers with wraparound, refilling the same
 * pool each time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class FightClubRewardsScript : PopupContentScreen
{
    public const string prefabName = "frontEnd_fight_card_rewards";

    /// <summary>
    /// Keys under which a caller places setup values in the ScreenInfo; PushRoutine reads them with
    /// TryGet, and a fight card given under infoCurrentFightCard replaces most of them.
    /// </summary>
    public const string infoRewardDataList = "rewards";
    public const string infoRewardCurrentUnlockedIndex = "rewardUnlocked";
    public const string infoCurrentTier = "tier";
    public const string infoBGColor1 = "bgColor1";
    public const string infoBGColor2 = "bgColor2";
    public const string infoAccentColor1 = "accColor1";
    public const string infoAccentColor2 = "accColor2";
    public const string infoEventLogoSprite = "logo";
    public const string infoQuests = "quests";
    public const string infoCurrentFightCard = "currentFightCard";
    public const string infoIsPostMatch = "isPostMatch";
    public const string infoPostMatchCon = "postMatchController";
    public const string infoFullScreenClose = "fullScreenCloseButton";
    public const string infoNoHealthRemaining = "noPlayerHealthRemaining";
    public const string infoPreviewTier = "tierPreview";
    public const string infoPreviewQuestIndex = "questIndexPreview";

    [Header("Fight Card Rewards")]
    public TMPro.LORNETIATextMeshProUGUI titleLabel;
    public TMPro.LORNETIATextMeshProUGUI tierTitleText;
    public TMPro.LORNETIATextMeshProUGUI minTalentText;
    public TMPro.LORNETIATextMeshProUGUI maxTalentText;
    public Image OTAEventLogo;

    public Image tilingBorderImage;

    /// <summary>
    /// Tinted in PushRoutine with the first background, second background, first accent and second
    /// accent colour respectively; null arrays and null entries are skipped.
    /// </summary>
    public Image[] Colorize1;
    public Image[] Colorize2;
    public Image[] Colorize3;
    public Image[] Colorize4;

    public GameObject rewardTileRoot;
    public GameObject rewardTilePrefab;
    public ScrollRect prizesScroller;
    public LayoutElement prizesLayoutElement;

    private FightCard currentFightCard;

    /// <summary>
    /// Holds one entry per tier. mCurrentRewardsDataIndex is a position in this list, not a tier
    /// number, and GetRewardsIndex converts between the two.
    /// </summary>
    private List<FightCardRewardsData> mRewardsData;
    /// <summary>
    /// Item index of the next quest to play, or -1 when nothing is unlocked. Items below it show as
    /// Collected on the pages that qualify.
    /// </summary>
    private int mRewardCurrentUnlockedIndex;
    private int mCurrentTier;
    private int mCurrentRewardsDataIndex;
    /// <summary>
    /// mTiles is a pool kept across tier pages, so paging reuses tile objects instead of creating
    /// new ones; mActiveTiles holds the Collected and NextMatch tiles that AnimateProgress plays.
    /// </summary>
    private List<FightClubRewardsTileScript> mTiles;
    private List<FightClubRewardsTileScript> mActiveTiles;

    private List<QuestData> mQuests;

    /// <summary>
    /// -1 means no preview focus was requested.
    /// </summary>
    private int mFocusIndex = -1;
    private Color mTileBGColor1 = Color.white;
    private Color mTileBGColor2 = Color.white;
    private Color mAccentColor1 = Color.white;
    private Color mAccentColor2 = Color.white;
    private bool isPostMatch = false;
    private PostMatchController postMatchController;
    private bool noHealthLeft = false;
    /// <summary>
    /// Set when a non-negative preview quest index arrives; it stops PushRoutine from starting
    /// AnimateProgress, so the two coroutines do not both drive the scroller.
    /// </summary>
    private bool bRewardPreview = false;
    private Coroutine RewardFocusAnimationCoRoutine;

    public List<GameObject> FullScreenCloseButtons;
    public List<GameObject> NextPrevButtons;
    public GameObject TalentInfoRoot;
    public GameObject InfoButton;

    public TMPro.LORNETIATextMeshProUGUI currentTierText;

    [SerializeField]
    private UIToolTipController.Config toolTipConfig;
    [SerializeField]
    private GameObject toolTipRoot;

    public override void Setup()
    {
        base.Setup ();
    }

    private void Update()
    {
        // The layout's minimum height follows the tile column until 610 and then stays at 610, so
        // the scroller grows with its content and scrolls beyond that height. For example, a
        // 400-high root gives 400 and a 900-high root gives 610.
        if (rewardTileRoot.GetComponent<RectTransform>().GetHeight() < 610)
        {
            prizesLayoutElement.minHeight = rewardTileRoot.GetComponent<RectTransform>().GetHeight();
        }
        else
        {
            prizesLayoutElement.minHeight = 610;
        }
     }

    public override IEnumerator PushRoutine(UIScreen.ScreenInfo info)
    {
        SetTitle ("!!NAV_TITLE_FIGHT_CLUB", false);

        Sprite logoSpr = null;
        string logoSprPath = string.Empty;
        bool fullScreenClose = false;
        if (info != null)
        {
            // Missing keys leave TryGet's result in each field; when a fight card is present the
            // block below overwrites these values.
            mRewardsData = info.TryGet<List<FightCardRewardsData>>(FightClubRewardsScript.infoRewardDataList);
            mRewardCurrentUnlockedIndex = info.TryGet<int>(FightClubRewardsScript.infoRewardCurrentUnlockedIndex);
            mCurrentTier = info.TryGet<int>(FightClubRewardsScript.infoCurrentTier);
            mAccentColor1 = info.TryGet<Color>(FightClubRewardsScript.infoAccentColor1);
            mAccentColor2 = info.TryGet<Color>(FightClubRewardsScript.infoAccentColor2);
            mTileBGColor1 = info.TryGet<Color>(FightClubRewardsScript.infoBGColor1);
            mTileBGColor2 = info.TryGet<Color>(FightClubRewardsScript.infoBGColor2);
            logoSpr = info.TryGet<Sprite>(FightClubRewardsScript.infoEventLogoSprite);
            mQuests = info.TryGet<List<QuestData>>(FightClubRewardsScript.infoQuests);
            currentFightCard = info.TryGet<FightCard>(FightClubRewardsScript.infoCurrentFightCard);
            fullScreenClose = info.TryGet<bool>(FightClubRewardsScript.infoFullScreenClose);

            // The card wins over the separate info keys. The logo path comes only from the card,
            // while a sprite passed directly in the info still takes precedence when the logo is
            // shown further down.
            if (currentFightCard != null)
            {
                mRewardsData = currentFightCard.Rewards;
                mRewardCurrentUnlockedIndex =  currentFightCard.GetNextUnlockedQuestIndex();
                mCurrentTier = currentFightCard.GetCurrentTier();
                mAccentColor1 = currentFightCard.Data.SecondaryColor_1;
                mAccentColor2 = currentFightCard.Data.SecondaryColor_2;
                mTileBGColor1 = currentFightCard.Data.PrimaryColor_1;
                mTileBGColor2 = currentFightCard.Data.PrimaryColor_2;
                logoSprPath = currentFightCard.Data.BattleHubImageOTA;

                mQuests = currentFightCard.League.Quests;
            }

            // The preview tier is read after the card override, so a preview always shows the
            // requested tier instead of the card's current one.
            if (info.KeyExists(FightClubRewardsScript.infoPreviewTier))
            {
                mCurrentTier = info.TryGet<int>(FightClubRewardsScript.infoPreviewTier);
            }
            if (info.KeyExists(FightClubRewardsScript.infoPreviewQuestIndex))
            {
                mFocusIndex = info.TryGet<int>(FightClubRewardsScript.infoPreviewQuestIndex);
                // A negative preview index neither scrolls nor sets bRewardPreview, so the normal
                // progress animation still runs.
                if (mFocusIndex >= 0)
                {
                    // Stopping an earlier focus coroutine keeps two of them from writing the
                    // scroll position in the same frames.
                    if (RewardFocusAnimationCoRoutine != null)
                    {
                        StopCoroutine(RewardFocusAnimationCoRoutine);
                    }
                    RewardFocusAnimationCoRoutine = StartCoroutine(SetFocusedQuest(mFocusIndex));
                    bRewardPreview = true;
                }
            }
        }
        else
        {
            // With no info the popup defaults to tier 1 with nothing unlocked, and no fight card.
            mCurrentTier = 1;
            mRewardCurrentUnlockedIndex = -1;
        }

        // Without a card in the info, the card is looked up from the quests' league before it is read.
        if (currentFightCard == null && mQuests != null && mQuests.Count > 0)
        {
            // The card is found through the league of the first quest, which requires that quest's
            // League to be set.
            currentFightCard = Singleton<FightCardManager>.Instance.GetFightCardOfLeagueID(mQuests[0].League.ID);
        }

        if (Colorize1 != null)
        {
            for (int i = 0; i < Colorize1.Length; ++i)
            {
                if (Colorize1[i])
                {
                    Colorize1[i].color = mTileBGColor1;
                }
            }
        }
        if (Colorize2 != null)
        {
            for (int i = 0; i < Colorize2.Length; ++i)
            {
                if (Colorize2[i])
                {
                    Colorize2[i].color = mTileBGColor2;
                }
            }
        }
        if (Colorize3 != null)
        {
            for (int i = 0; i < Colorize3.Length; ++i)
            {
                if (Colorize3[i])
                {
                    Colorize3[i].color = mAccentColor1;
                }
            }
        }
        if (Colorize4 != null)
        {
            for (int i = 0; i < Colorize4.Length; ++i)
            {
                if (Colorize4[i])
                {
                    Colorize4[i].color = mAccentColor2;
                }
            }
        }

        // Outside the post-match branch the logo comes from the info sprite first, then from the
        // card's path loaded on demand, and is hidden when neither exists.
        if (OTAEventLogo)
        {
            if (isPostMatch == false)
            {
                if (logoSpr != null)
                {
                    OTAEventLogo.gameObject.SetActive(true);
                    OTAEventLogo.sprite = logoSpr;
                }
                else if (logoSprPath != string.Empty)
                {
                    OTAEventLogo.gameObject.SetActive(true);
                    LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(logoSprPath, OTAEventLogo);
                }
                else
                {
                    OTAEventLogo.gameObject.SetActive(false);
                }
            }
            else
            {
                if (OTAEventLogo != null && !string.IsNullOrEmpty(currentFightCard.Data.BattleHubImageOTA))
                {
                    LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(currentFightCard.Data.BattleHubImageOTA, OTAEventLogo);
                }
                else
                {
                    OTAEventLogo.gameObject.SetActive(false);
                }
            }
        }

        // The border is only turned on here; without a card image it keeps whatever active state
        // the prefab gave it.
        if(tilingBorderImage != null && currentFightCard != null && !string.IsNullOrEmpty(currentFightCard.Data.CardHubImageOTA))
        {
            LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(currentFightCard.Data.CardHubImageOTA, tilingBorderImage);
            tilingBorderImage.gameObject.SetActive(true);
        }

        if(mRewardsData != null)
        {
            // An unknown tier falls back to the first entry. For example, tiers [1, 2, 3] with
            // mCurrentTier 5 give -1, so page 0 is shown.
            mCurrentRewardsDataIndex = GetRewardsIndex(mCurrentTier);
            if(mCurrentRewardsDataIndex == -1)
            {
                mCurrentRewardsDataIndex = 0;
            }

            PopulateTiles(mRewardsData[mCurrentRewardsDataIndex]);
        }

        // mActiveTiles is still null when PopulateTiles never ran, which happens when there is no
        // rewards data.
        if ((mActiveTiles != null) && (!bRewardPreview)){
            StartCoroutine(AnimateProgress());
        }

        // The full-screen close mode shows only the close buttons and hides the paging and info
        // buttons; otherwise the reverse applies.
        foreach(GameObject g in FullScreenCloseButtons)
        {
            g.SetActive(fullScreenClose);
        }
        foreach(GameObject h in NextPrevButtons)
        {
            h.SetActive(!fullScreenClose);
        }
        if (InfoButton != null)
        {
            InfoButton.SetActive(!fullScreenClose);
        }

        // Paging is hidden once the card is joined, since progress is tied to one tier, or when
        // there are fewer than two tiers; currentTierText shows only while paging is allowed.
        if ((currentFightCard != null && currentFightCard.Joined) || mRewardsData == null || mRewardsData.Count < 2)
        {    
            foreach (GameObject g in NextPrevButtons)    
            {    
                g.SetActive(false);    
            }
            if (currentTierText != null)
            {
                currentTierText.gameObject.SetActive(false);
            }
            if (tierTitleText != null)
            {
                tierTitleText.gameObject.SetActive(false);
            }
        }
        else
        {
            if (currentTierText != null)
            {
                currentTierText.gameObject.SetActive(true);
            }            
            
            if (tierTitleText != null)
            {
                tierTitleText.gameObject.SetActive(true);
            }
        }

        // The single-tier case also hides the talent range, which the joined case keeps visible.
        if (mRewardsData == null || mRewardsData.Count < 2)
        {    
            if (currentTierText != null)
            {
                currentTierText.gameObject.SetActive(false);
            }    
        
            if (tierTitleText != null)
            {
                tierTitleText.gameObject.SetActive(false);
            }
            if (TalentInfoRoot != null)
            {
                TalentInfoRoot.SetActive(false);
            }
        }

        // This title replaces the one set at the top; a joined card adds its current tier, such as
        // the tier label followed by 2.
        string title = LORNETIALocalization.Get("!!MAIL_REWARDS");
        if (currentFightCard != null && currentFightCard.Joined)
        {
            title += ": " + LORNETIALocalization.Get("!!FC_TIER") + " " + currentFightCard.GetCurrentTier();
        }
        SetTitle(title);

        // The base routine runs last, after all content on the screen is in place.
        yield return base.PushRoutine(info);
    }

    /// <summary>
    /// A linear search returns the first entry whose Tier matches, skipping null entries, or -1 for
    /// a null list or no match.
    /// </summary>
    private int GetRewardsIndex(int tier)
    {
        if(mRewardsData != null)
        {
            for(int i=0; i < mRewardsData.Count; ++i)
            {
                if(mRewardsData[i] != null && mRewardsData[i].Tier == tier)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Tile i shows item invI = nbItems - 1 - i, so the top tile holds the last item and the bottom
    /// tile holds item 0. With 5 items, tile 0 shows item 4, labelled 5, and is flagged as the
    /// current node.
    /// </summary>
    private void PopulateTiles(FightCardRewardsData data)
    {
        if(mTiles == null)
        {
            mTiles = new List<FightClubRewardsTileScript>();
        }
        if(mActiveTiles == null)
        {
            mActiveTiles = new List<FightClubRewardsTileScript>();
        }

        // With null data nbItems stays 0, so the loop at the end hides every pooled tile.
        int nbItems = 0;
        if(data != null)
        {
            if(tierTitleText)
            {
                tierTitleText.text = LORNETIALocalization.Get("!!FC_TIER") + " " + data.Tier;
            }
            if(minTalentText)
            {
                minTalentText.text = data.MinTalent.ToString();
            }
            if (maxTalentText)
            {
                maxTalentText.text = data.MaxTalent.ToString();
            }

            nbItems = data.Items.Length;
            for (int i = 0; i < nbItems; ++i)
            {
                FightClubRewardsTileScript t;
                if (i < mTiles.Count)
                {
                    t = mTiles[i];
                    // A pooled tile whose object was destroyed is replaced in the same slot, which
                    // keeps the slot index in step with i.
                    if (t)
                    {
                        t.gameObject.SetActive(true);
                    }
                    else
                    {
                        t = CreateTile();
                        mTiles[i] = t;
                    }
                }
                else
                {
                    mTiles.Add(t = CreateTile());
                }
                if (t)
                {
                    // mQuests must hold at least nbItems entries; the quest at invI pairs with
                    // item invI.
                    QuestData qd = mQuests[nbItems - i - 1];

                    List<QuestLoadoutData> questLoadouts = qd.SetLoadouts;

                    List<WrestlerItem> oppWrestlerItems = new List<WrestlerItem>();
                    List<Sprite> victoriousOppPortraits = null;
                    List<WrestlerItem> victoriousOppWrestlerItems = null;

                    if (currentFightCard != null && currentFightCard.VictoriousSuperStars.ContainsKey(qd.ID))
                    {
                        victoriousOppPortraits = new List<Sprite>();
                        victoriousOppWrestlerItems = new List<WrestlerItem>();
                        List<WrestlerItem> victoriousItems = currentFightCard.VictoriousSuperStars[qd.ID];

                        foreach (WrestlerItem wi in victoriousItems)
                        {
                            Sprite p = SharedSpritesHolder.Instance.GetWrestlerPortrait(wi.Form);
                            victoriousOppPortraits.Add(p);
                            victoriousOppWrestlerItems.Add(wi);
                        }
                    }

                    // One opponent entry is built per loadout of the quest, from its wrestler ID.
                    for(int j=0; j < questLoadouts.Count; ++j)
                    {
                        string id = questLoadouts[j].WrestlerID;
                        WrestlerItem wItem = new WrestlerItem(id, 0);
                        oppWrestlerItems.Add(wItem);
                    }

                    // Reversed order
					int invI = nbItems - 1 - i;

                    // The final argument tells the tile whether the card is joined; the
                    // current-node flag is true only for the top tile.
                    t.Populate (invI, data.Items [invI], mAccentColor2, invI == nbItems - 1, oppWrestlerItems, currentFightCard != null && currentFightCard.Joined);

                    // Populate leaves a pooled tile Unset, so each tier paged in gets its states afresh.
                    if (t.state == FightClubRewardsTileScript.State.Unset)
                    {
                        // Tiles get a progress state only when an item is unlocked and this page's
                        // tier is not above the current tier; higher tiers are all Locked. For
                        // example, with unlocked index 2 and a joined card, items 0 and 1 are
                        // Collected, item 2 is NextMatch and the rest are Locked. Tiles join
                        // mActiveTiles in top-down order, so a NextMatch tile comes before the
                        // Collected ones.
                        if (mRewardCurrentUnlockedIndex != -1 && mCurrentTier >= mRewardsData[mCurrentRewardsDataIndex].Tier)
                        {
                            if (invI == mRewardCurrentUnlockedIndex && currentFightCard != null && currentFightCard.Joined)
                            {
                                t.state = FightClubRewardsTileScript.State.NextMatch;
                                t.SetVisualState(FightClubRewardsTileScript.State.NextMatch);
                                mActiveTiles.Add(t);
                            }
                            else if (invI < mRewardCurrentUnlockedIndex)
                            {
                                t.state = FightClubRewardsTileScript.State.Collected;
                                t.SetVisualState(FightClubRewardsTileScript.State.Collected);
                                mActiveTiles.Add(t);
                            }
                            else
                            {
                                t.state = FightClubRewardsTileScript.State.Locked;
                                t.SetVisualState(FightClubRewardsTileScript.State.Locked);
                            }
                        }
                        else
                        {
                            t.state = FightClubRewardsTileScript.State.Locked;
                            t.SetVisualState(FightClubRewardsTileScript.State.Locked);
                        }
                    }
                }
            }
        }

        // Surplus tiles are hidden rather than destroyed so later pages with more items can reuse
        // them.
        for(int i = nbItems; i < mTiles.Count; ++i)
        {
            if(mTiles[i])
            {
                mTiles[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns null when the root or prefab is unset or the instance lacks the tile component;
    /// callers test the result before using it.
    /// </summary>
    private FightClubRewardsTileScript CreateTile()
    {
        FightClubRewardsTileScript t = null;
        if(rewardTileRoot && rewardTilePrefab)
        {
            GameObject tileGO = rewardTileRoot.InstantiateAsChild(rewardTilePrefab);
            if (tileGO) { t = tileGO.GetComponent<FightClubRewardsTileScript>(); }
        }
        return t;
    }

    /// <summary>
    /// Waits one frame, starts at the bottom, then eases the normalized position up to (index + 1)
    /// / tile count, capped at 1, taking 0.1 seconds per step. For example, index 2 with 10 tiles
    /// eases to 0.3 over 0.3 seconds.
    /// </summary>
    private IEnumerator SetFocusedQuest(int _quest_index)
    {
        yield return null;
        prizesScroller.verticalNormalizedPosition = 0.0f;
        if (mTiles[0] != null)
        {
            int index = _quest_index + 1;
            float scrollEndPos = (float)index / mTiles.Count;
            if (scrollEndPos > 1f)
            {
                scrollEndPos = 1f;
            }
            float scrollTime = 0.1f * index;
            float totaltime = 0f;
            while (totaltime <= scrollTime)
            {
                totaltime += Time.deltaTime;
                float targetScrollAmt = Mathf.SmoothStep(0.0f, scrollEndPos, totaltime / scrollTime);
				prizesScroller.verticalNormalizedPosition = targetScrollAmt;
                yield return null;
            }
        }
        // Clearing the handle tells PushRoutine that no focus animation is running.
        RewardFocusAnimationCoRoutine = null;
    }

    private IEnumerator AnimateProgress (){
        yield return null;
        yield return null;
        //force scroll view to bottom
		prizesScroller.verticalNormalizedPosition = 0.0f;

        //no matter which tile is for the first item, ScrollView.viewport.GetHeight() is the display area for the tile content.
        //For a responsive approach we look up the tile height, then when issuing the animation call we wait for enough of the tiles to complete so the time taken by the animation + the wait on scrolling  approximates a good scroll effect/
        float scrollHeight = prizesScroller.viewport.GetHeight();
        RectTransform tileTrans = null;
        // 138 is used as the tile height when no tile is active.
        float tileHeight = 138;
        if (mActiveTiles.Count > 0)
        {
            tileTrans = mActiveTiles[0].GetComponent<Transform>() as RectTransform;
			tileHeight = tileTrans.GetHeight();
        }
        // scrollStartIndex is how many whole tiles fit in the viewport. For example, a 552
        // viewport over 138 tiles gives 4; with 6 active tiles, skipIndex is 2.
        int scrollStartIndex = Mathf.FloorToInt(scrollHeight / tileHeight);
        int scrollEndIndex = mActiveTiles.Count;
        int skipIndex = scrollEndIndex - scrollStartIndex;

        // The scroll target is the active share of all pooled tiles; for example, 6 of 10 gives
        // 0.6.
        float scrollEndPos = (float)mActiveTiles.Count / mTiles.Count;

        //Reset tile anim states
        for (int i = mActiveTiles.Count - 1; i >= 0; --i)
        {
            FightClubRewardsTileScript tile = mActiveTiles[i];
            // hasWon is true when the unlocked index equals the number of active tiles, meaning no
            // NextMatch tile was added. Otherwise mActiveTiles[0] is the NextMatch tile, and it
            // starts Locked and empty.
            bool hasWon = mRewardCurrentUnlockedIndex == mActiveTiles.Count;

            if (i == 0 && !hasWon)
            {
                tile.SetVisualState(FightClubRewardsTileScript.State.Locked);
                tile.SetProgressFill(0);
            } 
            else 
            {
                tile.SetVisualState(FightClubRewardsTileScript.State.NextMatch);
                tile.SetProgressFill(0);
            }
        }

        // Walks from the bottom tile upward, revealing one tile per tweenDuration; the NextMatch
        // tile fills only to 0.165 and the others fill completely.
        for (int i = mActiveTiles.Count - 1; i >= 0; --i)
        {
            FightClubRewardsTileScript tile = mActiveTiles[i];

            bool hasWon = mRewardCurrentUnlockedIndex == mActiveTiles.Count;

			if (i == 0 && !hasWon)
			{
				tile.RevealTween.Play ();
                tile.ShowFillSequence(tile.tweenDuration, 0.165f);
            } 
            else 
            {
                tile.CompleteTween.Play();
                tile.ShowFillSequence(tile.tweenDuration, 1);
            }

            // Scrolling starts once the tiles left to animate no longer fit in the viewport. It is
            // skipped when no whole tile fits, because the index then never matches.
            if (i == mActiveTiles.Count - scrollStartIndex)
            {
                StartCoroutine (ScrollWhileAnim(scrollEndPos, skipIndex));
            }

            yield return new WaitForSeconds (tile.tweenDuration);
        }
    }

    private IEnumerator ScrollWhileAnim (float endPos, int skipIndex)
    {
		// The duration of skipIndex tween steps lets the scroll finish with the last tile's
		// reveal; for example, 2 × 0.4 gives 0.8 seconds. A skipIndex of 0 jumps straight to
		// endPos, because SmoothStep clamps the infinite ratio.
		float scrollTime = skipIndex * mActiveTiles [0].tweenDuration;
        float totaltime = 0f;
        while (totaltime <= scrollTime) {
            totaltime += Time.deltaTime;
            float targetScrollAmt = Mathf.SmoothStep (0.0f, endPos, totaltime / scrollTime);
			prizesScroller.verticalNormalizedPosition = targetScrollAmt;
            yield return null;
        }
    }

    /// <summary>
    /// Paging wraps around; the tile states are rebuilt by PopulateTiles and then reapplied by
    /// SetTilesTier.
    /// </summary>
    public void OnClickNext()
    {
        if(mRewardsData != null)
        {
            ++mCurrentRewardsDataIndex;
            if (mCurrentRewardsDataIndex == mRewardsData.Count)
            {
                mCurrentRewardsDataIndex = 0;
            }
            PopulateTiles(mRewardsData[mCurrentRewardsDataIndex]);
            SetTilesTier(mCurrentRewardsDataIndex);
        }
    }

    /// <summary>
    /// Stepping back from the first page wraps to the last one.
    /// </summary>
    public void OnClickPrev()
    {
        if(mRewardsData != null)
        {
            --mCurrentRewardsDataIndex;
            if (mCurrentRewardsDataIndex < 0)
            {
                mCurrentRewardsDataIndex = mRewardsData.Count - 1;
            }
            PopulateTiles(mRewardsData[mCurrentRewardsDataIndex]);
            SetTilesTier(mCurrentRewardsDataIndex);
        }
    }

    /// <summary>
    /// A page counts as the current tier when its list index equals mCurrentTier - 1, which relies
    /// on the entries being stored in tier order starting at tier 1.
    /// </summary>
    private void SetTilesTier(int newTierIndex)
    {
        foreach (FightClubRewardsTileScript tile in mTiles)
        {
            bool isCurrentTier = mCurrentRewardsDataIndex == mCurrentTier - 1;
            if (tile == mTiles[0])
            {
                tile.ChangeTier(isCurrentTier, true);
            }
            else
            {
                tile.ChangeTier(isCurrentTier, false);
            }
        }
    }

    public override void Back()
    {
        base.Back();
    }
    /// <summary>
    /// Shows the localized rewards help as a tooltip anchored on toolTipRoot.
    /// </summary>
    public void OnClickInfo()
    {
        var infoText = LORNETIALocalization.Get("!!FC_REWARDS_HELP");
        Singleton<UIToolTipController>.Instance.Show(toolTipRoot, toolTipConfig, infoText);
    }
}
