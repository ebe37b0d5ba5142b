/*
 * Shows a battle popup with one player's ability tiles, lets the player pick one, and triggers the
 * picked ability. PushRoutine registers Hide as a back call and passes the player from the screen
 * info to Populate. Populate rebuilds the tile list from cached or new tile objects, shows the
 * popup and picks the tile with the highest charge fraction. Using an ability sets usingAbility,
 * which blocks further selection and use, then plays the tile animation and hides the popup. Once
 * the hide tween reports done, it starts the HUD's active ability sequence and clears the UI
 * stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class AbilityPopupController : UIScreen
{
    public UITweenController HideTween;
    public TMPro.LORNETIATextMeshProUGUI MoveName;
    public UnityEngine.UI.Image MoveNameBackground;
    public UnityEngine.UI.Image MoveNameForeground;
    public UnityEngine.UI.Image MoveNameBar;
    public TMPro.LORNETIATextMeshProUGUI MoveDesc;
    public TMPro.LORNETIATextMeshProUGUI MoveCost;
    public UnityEngine.UI.Image FillBar;
    public UnityEngine.UI.Image GemIcon;
    public GameObject UseButton;
    public GameObject CantUseGroup;
    public GameObject NotReadyGroup;
    public GameObject AbilityDisplayRoot;
    public Transform[] CardSpawnPoints;
    /// <summary>
    /// Tile instances cached per slot across Populate calls; each is created lazily under the
    /// matching CardSpawnPoints entry and later deactivated rather than destroyed.
    /// </summary>
    private GameObject[] mTileObjects = new GameObject[5];
    public GameObject MoveTilePrefab;
    public List<AbilityState> CurrentCards;
    /// <summary>
    /// Current Show state; Show(bool) acts only when asked for a different state, so repeated calls
    /// don't replay sounds, mixer changes or tweens.
    /// </summary>
    private bool shown;
    /// <summary>
    /// Set when the use effect starts; SetSelectedTile and OnClickUseButton return early while it
    /// is set, and Populate clears it.
    /// </summary>
    private bool usingAbility;
    private PlayerType player;
    private List<AbilityFillTileScript> tileScripts = new List<AbilityFillTileScript>();
    public AudioClip gaspSound;
    public AudioClip clickSound;
    public AudioClip clickSound2;
    public float musicFilter;
    public float sfxFilter;
    public AudioMixer masterMixer;
    public float filterSpeed;
    public const string prefabName = "battle_ability_popup";
    public const string playerType = "playerType";

    /// <summary>
    /// Cleared when the use effect starts and set by the hide tween callback;
    /// TriggerAbilityUseEffect waits on it before continuing.
    /// </summary>
    private bool mIsHideTweenDone;
    public bool AbilityDisplayOpen
    {
        get
        {
            return this.AbilityDisplayRoot.activeSelf;
        }
    }

    public AbilityFillTileScript selectedTile
    {
        get;
        private set;
    }

    public override void Setup()
    {
    }

    public override IEnumerator PushRoutine(UIScreen.ScreenInfo info)
    {
        // Registered so the back button hides the popup; CloseScreen removes a delegate built from
        // the same target and method.
        Singleton<BackButtonManager>.Instance.AddBackCall(new System.Action(this.Hide));

        PlayerType playerType = info.TryGet<PlayerType>("playerType");

        Populate(playerType);

        return base.PushRoutine(info);
    }

    public override IEnumerator PopRoutine()
    {
        return base.PopRoutine();
    }

    private void Start()
    {
        MoveTilePrefab = LORNETIASingleton<LORNETIAPrefabManager>.Instance.FixPrefab(MoveTilePrefab, false) as GameObject;
    }

    public override void CloseScreen()
    {
        if (Singleton<BackButtonManager>.HasInstance)
        {
            Singleton<BackButtonManager>.Instance.RemoveBackCall(new System.Action(this.Hide));
        }
        base.CloseScreen();
    }

    public bool Populate(PlayerType player)
    {
        // Cleared before SetSelectedTile(null), which would otherwise return early and leave the
        // old tile selected.
        this.usingAbility = false;

        this.SetSelectedTile(null);

        // Rebuilt below, so its indices follow tiles that have the component rather than slot
        // numbers.
        this.tileScripts.Clear();
        int activated = 0;

        this.ResetCardInfo();

        Singleton<BattleHudController>.Instance.AbilityPopupShowingPlayer = Singleton<WPGame>.Instance.Players[(int)player];
        this.player = player;
        this.CurrentCards = Singleton<WPGame>.Instance.Players[(int)player].AbilitySet;
        // Every cached slot is visited, so tiles left from a longer ability set are hidden too.
        for (int i = 0; i < Mathf.Max(this.CurrentCards.Count, this.mTileObjects.Length); i++)
        {
            // Slots past the end of the ability set count as null, and so do null entries inside
            // it; either way an existing tile is hidden.
            AbilityState abilityState = i < this.CurrentCards.Count ? this.CurrentCards[i] : null;
            if (abilityState != null)
            {
                if (mTileObjects[i] == null)
                {
                    mTileObjects[i] = this.CardSpawnPoints[i].InstantiateAsChild(this.MoveTilePrefab);
                }
                else
                {
                    mTileObjects[i].SetActive(true);
                }

                AbilityFillTileScript component = mTileObjects[i].GetComponent<AbilityFillTileScript>();
                if (component != null)
                {
                    component.Init(abilityState, i, (int)player, true, AbilityFillTileScript.UseType.abilityPopup);
                    component.ShowMoveLevel();
                    this.tileScripts.Add(component);
                }

                // Counts every non-null ability, even when its tile lacks the component and isn't
                // added to tileScripts.
                activated++;
            }
            else if (mTileObjects[i] != null)
            {
                this.mTileObjects[i].SetActive(false);
            }
        }

        if (activated > 0)
        {
            this.Show();

            // hax, force select the highest charged move
            if (this.tileScripts != null && this.tileScripts.Count > 0)
            {
                // The score starts at 0 and the comparison is strict, so ties keep the earlier
                // tile and tile 0 wins if nothing is charged. For example, with fills 2/4, 3/6 and
                // 3/4, the 0.75 tile is picked; with only the first two, tile 0 is picked.
                int highestIndex = 0;
                float highestScore = 0f;
                for (int i = 0; i < this.tileScripts.Count; i++)
                {
                    AbilityFillTileScript tileScript = this.tileScripts[i];
                    if (tileScript != null && tileScript.Ability != null)
                    {
                        int maxFillAmount = tileScript.Ability.GetMaxFillAmount();
                        // Abilities whose max fill is zero or less are skipped, which avoids
                        // dividing by zero.
                        if (maxFillAmount > 0)
                        {
                            float fillPercentage = (float)tileScript.Ability.CostFilled / (float)maxFillAmount;
                            if (fillPercentage > highestScore)
                            {
                                highestScore = fillPercentage;
                                highestIndex = i;
                            }
                        }
                    }
                }

                if (highestIndex >= 0 && highestIndex < this.tileScripts.Count)
                {
                    AbilityFillTileScript tile = this.tileScripts[highestIndex];
                    if (tile != null)
                    {
                        // Selection goes through the tile's own button handler rather than calling
                        // SetSelectedTile directly.
                        tile.OnAbilityButtonPressed();
                    }
                }
            }
        }

        // False when the set has no non-null ability; in that case Show is never called.
        return activated > 0;
    }

    /// <summary>
    /// Fills the info panel for a slot indexed directly into CurrentCards. The name line is the
    /// form name, a space, the localized level label and the ability level.
    /// </summary>
    public void UpdateCardInfo(int slot)
    {
        AbilityState abilityState = this.CurrentCards[slot];
        if (abilityState != null)
        {
            this.MoveName.text = abilityState.Item.Form.Name + " " + LORNETIALocalization.Get("!!LV") + abilityState.Item.AbilityLevel.ToString();

            string wrestlerID = Singleton<WPGame>.Instance.Players[(int)this.player].Wrestler.Form.SSGroup.ID;
            // The preview description is parsed against the buffs active in battle for this
            // player's wrestler group.
            IEnumerable<BuffData> currentBuffs = Singleton<BoostController>.Instance.GetCurrentBuffsInBattle((int)this.player, wrestlerID);
            this.MoveDesc.text = abilityState.Item.GetParsedPreviewDescriptionR15(currentBuffs);

            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(LORNETIALocalization.Get("!!GEM_MOD_CHARGE"));
            stringBuilder.Append(": ");
            // Charge text reads label, colon, filled and link-based cost, e.g. filled 3 and cost 5
            // give "…: 3/5".
            stringBuilder.Append(abilityState.CostFilled.ToString());
            stringBuilder.Append("/");
            stringBuilder.Append(abilityState.GetLinkBasedCost().ToString());
            this.MoveCost.text = stringBuilder.ToString();

            // These three checks use the game's current player, while the human check below uses
            // the popup's own player.
            bool canUse = Singleton<WPGame>.Instance.CurrentPlayer.CanUseAbility(abilityState);

            bool ready = abilityState.CanBeUsed();
            bool eligible = Singleton<WPGame>.Instance.CurrentPlayer.IsAbilityEligible(abilityState);

            bool human = Singleton<WPGame>.Instance.IsHuman((int)this.player);

            // The use button and the status groups appear only for human players; the use button
            // needs the move to be usable, and CantUseGroup shows when it is charged but not eligible.
            this.UseButton.SetActive(human && canUse);
            this.NotReadyGroup.SetActive(human && !ready);
            // The two status groups never show together. Not charged shows NotReadyGroup; charged
            // but ineligible shows CantUseGroup.
            this.CantUseGroup.SetActive(human && !eligible && ready);

            this.MoveNameBackground.color = abilityState.Item.Form.GetGemColor();
            // The bar always copies the background's gem colour.
            this.MoveNameBar.color = this.MoveNameBackground.color;

            GemData data = DataManager<GemDataManager, GemData>.Instance.GetDataByGemType(abilityState.Item.Form.CType);
            this.GemIcon.sprite = Singleton<SharedSpritesHolder>.Instance.GetIconGemSprite(data.BlockColor);
        }
    }

    /// <summary>
    /// Blanks the panel, hides the button and both status groups, resets the colours to grey and
    /// sets the HUD's SelectedSlot to -1.
    /// </summary>
    private void ResetCardInfo()
    {
        this.MoveName.text = string.Empty;
        this.MoveDesc.text = string.Empty;
        this.MoveCost.text = string.Empty;

        this.UseButton.SetActive(false);
        this.CantUseGroup.SetActive(false);
        this.NotReadyGroup.SetActive(false);
        this.GemIcon.sprite = null;

        Singleton<BattleHudController>.Instance.SelectedSlot = -1;
        this.MoveNameBackground.color = Color.grey;
        this.MoveNameBar.color = this.MoveNameBackground.color;
    }

    public void RefreshOverlayForAll()
    {
        // Refreshes MoveTileScript children only; the ability fill tiles are a different
        // component.
        foreach (MoveTileScript script in base.GetComponentsInChildren<MoveTileScript>())
        {
            script.RefreshOverlay();
        }
    }

    public void OnClickUseButton()
    {
        if (this.usingAbility)
        {
            return;
        }

        // The slot comes from the HUD's SelectedSlot. Use goes ahead only if the ability is
        // charged and eligible, the same conditions that hide the status groups.
        AbilityState abilityState = this.CurrentCards[Singleton<BattleHudController>.Instance.SelectedSlot];
        if (abilityState != null && abilityState.CanBeUsed() && Singleton<WPGame>.Instance.CurrentPlayer.IsAbilityEligible(abilityState))
        {
            this.usingAbility = true;
            StartCoroutine(this.TriggerAbilityUseEffect());
            Singleton<LORNETIASoundPlayer>.Instance.PlayOneShot(clickSound2);

            // analytics
            WPAnalyticsManager.Instance.AddBattlePlayerMovesUsed();
        }
    }

    // Starts the animation that the gem will jump when you click
    IEnumerator TriggerAbilityUseEffect()
    {
        // The tile animation runs alongside this coroutine. After 0.6 s the popup hides, and the
        // coroutine waits for the hide tween callback before clearing the tiles and starting the
        // ability sequence.
        StartCoroutine(selectedTile.PlayUseAnimation());
        mIsHideTweenDone = false;

        yield return new WaitForSeconds(0.6f);

        Show(false);

        while (!mIsHideTweenDone)
        {
            yield return null;
        }

        tileScripts.Clear();

        Singleton<BattleHudController>.Instance.TriggerActiveAbilitySequence();

        // Waits one frame so the stack pop is queued after the frame in which the sequence starts.
        yield return null;

        Singleton<UIManager>.Instance.QueuePopToClearStack();
    }

    /// <summary>
    /// Passed as the hide tween's completion callback in Show(false).
    /// </summary>
    private void SetHideTweenDone()
    {
        mIsHideTweenDone = true;
    }

    // Used by hide button when not tutorial triggered
    public void OnClickHide()
    {
        // While any tutorial is active, this button does nothing.
        if (!Singleton<TutorialController>.Instance.IsAnyTutorialActive())
        {
            Show(false);
            CloseScreen();
            Singleton<LORNETIASoundPlayer>.Instance.PlayOneShot(clickSound2);
        }
    }

    /// <summary>
    /// Ignored while an ability is being used, and does nothing if the tile is already selected.
    /// Otherwise it unselects the old tile, then selects the new one. A tooltip is shown only for
    /// an unusable tile when the popup's player is pinned or in a submission.
    /// </summary>
    public void SetSelectedTile(AbilityFillTileScript tile, bool animate = true)
    {
        if (this.usingAbility)
        {
            return;
        }

        if (this.selectedTile != tile)
        {
            if (this.selectedTile != null)
            {
                this.selectedTile.Unselect(animate);
            }

            this.selectedTile = tile;

            if (this.selectedTile != null)
            {
                this.selectedTile.Select(animate);
                this.HideToolTips();

                PlayerState player = Singleton<WPGame>.Instance.Players[this.player.IntValue];
                if (!this.selectedTile.CanBeUsed())
                {
                    if (player.pinned || player.inSubmission)
                    {
                        tile.ShowToolTip(true);
                    }
                }
            }
        }
    }

    public void HideToolTips()
    {
        int count = this.tileScripts.Count;
        for (int i = 0; i < count; i++)
        {
            AbilityFillTileScript tile = this.tileScripts[i];
            if (tile != null)
            {
                tile.ShowToolTip(false);
            }
        }
    }

    /// <summary>
    /// Showing plays the gasp and click sounds, lowers the mixer's low-pass cutoffs (music 4000,
    /// sfx 3000) and fades out the fight. Hiding hides the tooltips, raises the cutoffs to 22000
    /// and 16755, fades the fight back in and plays the hide tween with SetHideTweenDone as its
    /// callback.
    /// </summary>
    public void Show(bool show)
    {
        if (show != this.shown)
        {
            this.shown = show;
            if (this.shown)
            {
                GetComponent<AudioSource>().PlayOneShot(gaspSound);
                masterMixer.SetFloat("musicLPF", 4000f);
                masterMixer.SetFloat("sfxLPF", 3000f);
                Singleton<BattleHudController>.Instance.FadeOutWrestlerFight();
                Singleton<LORNETIASoundPlayer>.Instance.Play(clickSound);

            }
            else
            {
                this.HideToolTips();
                masterMixer.SetFloat("musicLPF", 22000f);
                masterMixer.SetFloat("sfxLPF", 16755f);
                Singleton<BattleHudController>.Instance.FadeInWrestlerFight();
                HideTween.PlayWithCallback(SetHideTweenDone);
            }
        }
    }

    public void Show()
    {
        this.Show(true);
    }

    /// <summary>
    /// Back-button and direct hide: hides the popup and closes the screen, which also removes the
    /// back call.
    /// </summary>
    public void Hide()
    {
        this.Show(false);
        CloseScreen();
    }

    public void SetMusicFilter(float musicFilter)
    {
        masterMixer.SetFloat("musicLPF", musicFilter);
    }
    public void SetSFXFilter(float sfxFilter)
    {
        masterMixer.SetFloat("sfxLPF", sfxFilter);
    }
}
