/*
 * Drives one wrestler slot on the prep screens. Populate either fills the slot from a WrestlerItem
 * (portrait, name, title, level, rarity stars, focus gems, health) or shows a mystery portrait
 * and, through ShowRequiredInfo, a requirement banner for an empty slot. Awake finds the parent
 * PVE prep or PVP offensive controller and, for player slots, subscribes to wrestler updates so a
 * changed wrestler repopulates itself; OnDestroy removes that handler. UpdateRPSFX works out type
 * advantage against the opposing lineup and spawns an indicator behind the first focus gem. The
 * click handlers route to the info popup, the roster screen, the manage widget or the book button.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;

/// <summary>
/// This is the script that is used by the wrestler slots on the prep screens.
/// </summary>
public class PVEPrepScreenWrestlerSlot : MonoBehaviour
{

    /// <summary>
    /// Decides which requirement logic an empty player slot uses in Populate; only SinglePlayerCPU
    /// looks at quest requirements.
    /// </summary>
    public WrestlerSlotMode SlotMode;
    /// <summary>
    /// One-based slot index: Slot - 1 is used both to index quest requirements and to compare
    /// against the player's wrestler count.
    /// </summary>
    public int Slot;

    public WrestlerItem Wrestler;
    public bool IsOpponent;

    [SerializeField] private Button mSlotButton;

    public GameObject WrestlerInfoGroup;
    public LORNETIATextMeshProUGUI WrestlerLevel;
    public Image LogoSprite;
	public Image PortraitBig;
	/// <summary>
	/// Tint applied to PortraitBig when a required custom superstar's portrait is shown in an empty
	/// slot; Populate resets the tint to white.
	/// </summary>
	public Color RequiredPortraitBigColor;
    public LORNETIATextMeshProUGUI ClickToSelect; 

    public LORNETIATextMeshProUGUI WrestlerName;
    public LORNETIATextMeshProUGUI WrestlerTitle;
    public Image ColoredNameBG;
	
    /// <summary>
    /// Focus gem images filled from the wrestler's gem focus list; the first entry also anchors the
    /// type-advantage indicator.
    /// </summary>
    [SerializeField] private Image[] mFocusGems;
    [SerializeField] private Image[] mFocusGems_Partner;
    [SerializeField] private GameObject mRarityStarRoot;
    [SerializeField] private GameObject[] RarityStars;

    public GameObject WrestlerRequiredGroup;
    public LORNETIATextMeshProUGUI RequiredInfo;
    public Image RequiredLogo;

    public GameObject TalentParent;

    public GameObject BookButton; // Used for PVE and Multiplayer SS
    public LORNETIATextMeshProUGUI BookButtonText;

    public GameObject FadeBlackGroup;
    public GameObject Moves_Button;
    private bool hasRPSBonus = false;

	[SerializeField] private string PopupPrefabName;
	public Transform PopupParent;

    public UITweenController ShowManageWidgetTween;
    [SerializeField] private GameObject BoostVFX;
    [SerializeField] private GameObject BuffVFX;
    [SerializeField] private LORNETIATextMeshProUGUI BuffCountText;
    [SerializeField] private HealthInfoGroup healthInfoGroup;
    
    private PVEPrepScreenController pvePrepScreenController;
    private PVPOffensiveSSController pvpOffensiveSSController;
    /// <summary>
    /// Indicator object currently shown for type advantage; set synchronously by
    /// RPSPopulateSequence and destroyed by UpdateRPSFX.
    /// </summary>
    private GameObject RPSAdvantageIndicator;
    /// <summary>
    /// Path of the texture last requested for PortraitBig, kept so Populate skips reloading a
    /// portrait that is already shown.
    /// </summary>
    private string loadedPortraitTextureName;
    /// <summary>
    /// Handle of the indicator coroutine started in the PVP branch, so StopRPSCoroutine can stop
    /// it.
    /// </summary>
    private Coroutine mRPSSequence;


    private void Awake()
    {
        // Cached once here; UpdateRPSFX and OnClickShowManageWidget look the controllers up again
        // if they are still null.
        pvePrepScreenController = PZGame.FindInParents<PVEPrepScreenController>(this.gameObject);
        pvpOffensiveSSController = PZGame.FindInParents<PVPOffensiveSSController>(this.gameObject);

        // The subscription is decided by IsOpponent as it stands at Awake, before any Populate
        // call sets it.
        if(Singleton<PlayerInfoScript>.HasInstance && !IsOpponent)
        {
            Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.onWrestlerUpdated += OnWrestlerUpdated;
        }
    }

    private void OnDestroy()
    {
        if(Singleton<PlayerInfoScript>.HasInstance && !IsOpponent)
        {
            Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.onWrestlerUpdated -= OnWrestlerUpdated;
        }
    }

    /// <summary>
    /// Stores the wrestler and side, then sets up the filled or empty layout; an empty slot also
    /// gets its requirement banner here before the empty layout is applied.
    /// </summary>
    public void Populate(WrestlerItem wrestler, bool isOpponent)
    {
        Wrestler = wrestler;
        IsOpponent = isOpponent;
        GetMovesButton();
        
        if (Wrestler != null)
        {
            if (TalentParent != null)
            {
                TalentParent.SetActive(true);
            }
        }
        else // Wrestler == null
        {
            if (TalentParent != null)
            {
                TalentParent.SetActive(false);
            }

            // Do not show required groups for opponents
            if (!isOpponent)
            {
                // Show info for daily challenge unlocked requirements
                if (SlotMode == WrestlerSlotMode.SinglePlayerCPU)
                {
                    // No active quest means no requirement, so the banner is cleared.
                    if (Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest == null)
                    {
                        ShowRequiredInfo(null);
                    }
                    else if (Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest.QuestRequirements != null
                        && Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest.QuestRequirements.Length > (Slot - 1))
                    {
                        ShowRequiredInfo(Singleton<PlayerInfoScript>.Instance.StateData.CurrentActiveQuest.QuestRequirements[Slot - 1]);
                    }
                    else
                    {
                        ShowRequiredInfo(null);
                    }
                }
                else if (SlotMode == WrestlerSlotMode.DefensiveSS || SlotMode == WrestlerSlotMode.OffensiveSS)
                {
                    ShowRequiredInfo(null);
                }
            }
        }

        // Rarity stars only appear for a filled slot.
        if (mRarityStarRoot != null)
            mRarityStarRoot.SetActive(wrestler != null);

        if (Wrestler != null)
        {
            // Set button interactable
            if (mSlotButton)
            {
                mSlotButton.interactable = (wrestler != null);
            }

            WrestlerInfoGroup.SetActive(true);

            if (WrestlerRequiredGroup != null)
            {
                WrestlerRequiredGroup.SetActive(false);
            }

            if (Moves_Button != null)
            {
                Moves_Button.SetActive(true);
            }

            if (BookButton != null)
            {
                BookButton.SetActive(true);
            }

            if (BookButtonText != null)
            {
                BookButtonText.gameObject.SetActive(false);
            }

            if (ClickToSelect != null)
            {
                ClickToSelect.gameObject.SetActive(false);
            }

            // Resets any required-superstar tint left over from ShowRequiredInfo.
            PortraitBig.color = Color.white;
            // Only reloads when the texture differs; after an empty slot stored the mystery path,
            // the next wrestler always differs and is loaded.
            if (loadedPortraitTextureName != Wrestler.PortraitTextureBig)
            {
                loadedPortraitTextureName = Wrestler.PortraitTextureBig;
                LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(Wrestler.PortraitTextureBig, PortraitBig);
            }

            WrestlerTileScript.SetRarityStars(wrestler, RarityStars);

            if (WrestlerLevel != null)
            {
                WrestlerLevel.text = wrestler.Level.ToString();
            }

            if (WrestlerName != null)
            {
                WrestlerName.text = wrestler.Form.Name;
            }

            if (WrestlerTitle != null)
            {
                WrestlerTitle.text = wrestler.Form.Title;
                // Title text takes the gem colour of the wrestler's first innate card when that
                // card exists.
                if (wrestler.InnateCards[0] != null)
                {
                    WrestlerTitle.color = wrestler.InnateCards[0].Form.GetGemColorForText();
                }
            }

            if (ColoredNameBG != null)
            {
                ColoredNameBG.color = wrestler.InnateCards[0].Form.GetGemColorForText();
            }

            if (healthInfoGroup)
            {
                healthInfoGroup.PopulateInSlot(Wrestler, this);
            }

            // Each focus entry is shown in the gem image with the same index; entries beyond the
            // gem array are skipped, and gems beyond the list length keep their previous state.
            int[] classifications = wrestler.GetGemFocusList();
            string aStyle = wrestler.Form.SSGroup.SuperstarStyle;

            for (int i = 0; i < classifications.Length; ++i)
            {
                // Regular Gems
                if (mFocusGems != null && mFocusGems.Length > i)
                {
                    if (mFocusGems[i] != null)
                    {
                        mFocusGems[i].gameObject.SetActive(true);
                        Singleton<SharedSpritesHolder>.Instance.SetClassGemSpriteODL(mFocusGems[i], classifications[i], aStyle);
                    }
                }
            }
        }
        else
        {
            // Empty slot: all focus gems are hidden and the click-to-select prompt is shown.
            for (int i = 0; i < mFocusGems.Length; i++)
            {
                mFocusGems[i].gameObject.SetActive(false);
            }

            if (ClickToSelect != null)
            {
                ClickToSelect.gameObject.SetActive(true);
            }

            PortraitBig.color = Color.white;
            // The mystery portrait path is stored as the loaded name so a later Populate with a
            // wrestler is seen as a change and loads that wrestler's portrait.
            loadedPortraitTextureName = DataManager<ODLMiscDataManager, ODLMiscData>.Instance.GetODLPath("Mystery");
            LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(loadedPortraitTextureName, PortraitBig);
        }
    }

    /// <summary>
    /// Texture load callback whose param carries the target Image; it wraps a Texture2D in a
    /// full-size sprite with a centred pivot at one pixel per unit and activates the image, doing
    /// nothing if either cast gives null.
    /// </summary>
    private void LoadStreamedTextureCallback(string textureName, Texture loadedTexture, object param)
    {
        Image img = (Image)param;

        Texture2D tex2D = loadedTexture as Texture2D;

        if(tex2D != null && img != null)
        {
            img.sprite = Sprite.Create(tex2D, new Rect(0, 0, tex2D.width, tex2D.height), new Vector2(0.5f, 0.5f), 1f);
            img.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Recovers Moves_Button by scanning only direct children for an object named "Button_Moves";
    /// deeper descendants are not searched.
    /// </summary>
    public void GetMovesButton()
    {
        // Reget move button after Re-open app - GetMovesButton codes are invalid sometimes.
        if (Moves_Button == null)
        {
            foreach (Transform trans in gameObject.transform)
            {
                if (trans.gameObject.name == "Button_Moves")
                {
                    Moves_Button = trans.gameObject;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Shows the requirement banner for an ID that may name a stable, a wrestler or a trainer
    /// requirement; a null or empty ID hides both info groups and leaves the book button and its
    /// text shown.
    /// </summary>
    public void ShowRequiredInfo(string stableOrWrestlerID)
    {
        GetMovesButton();

        // Clear it
        if (string.IsNullOrEmpty(stableOrWrestlerID))
        {
            if (WrestlerRequiredGroup != null)
            {
                WrestlerRequiredGroup.SetActive(false);
            }

            WrestlerInfoGroup.SetActive(false);

            if (BookButton != null)
            {
                BookButton.SetActive(true);
            }

            if(BookButtonText != null)
            {
                BookButtonText.gameObject.SetActive(true);
            }

            // The moves button is hidden on clear only when the slot is empty, so a filled slot
            // keeps it.
            if (Wrestler == null && Moves_Button != null)
                Moves_Button.SetActive(false);
            
            return;
        }

        // Enable Book Button
        BookButton.SetActive(true);

        if (BookButtonText != null)
        {
            BookButtonText.gameObject.SetActive(true);
        }

        // Show required group
        WrestlerRequiredGroup.SetActive(true);

        if (Moves_Button != null)
            Moves_Button.SetActive(false);        

        // Hide info group
        WrestlerInfoGroup.SetActive(false);

        // The same ID is looked up in all three tables and the trainer count; the branches below
        // give priority to stable data, then wrestler data, then a positive trainer count.
        EraAndStableData stableData = DataManager<EraAndStableDataManager, EraAndStableData>.Instance.GetData(stableOrWrestlerID);
        WrestlerData wrestlerData = DataManager<WrestlerDataManager, WrestlerData>.Instance.GetData(stableOrWrestlerID);
        SSGroupData ssGroupData = DataManager<SSGroupDataManager, SSGroupData>.Instance.GetData(stableOrWrestlerID);
        int requiredTrainerCount = TrainerDataManager.GetRequiredTrainerCountForMatch(stableOrWrestlerID);
        
        if (stableData != null)
        {
            RequiredInfo.text = LORNETIALocalization.Get(stableData.Name) + " " + LORNETIALocalization.Get("!!WRESTLER_REQUIRED");

            Sprite logoSprite = null;

            // A logo path containing "Wrestlers" points at a wrestler portrait rather than a
            // stable logo, so the small logo is hidden or replaced by a portrait.
            if (stableData.LogoTexture.Contains("Wrestlers"))
            {
                RequiredLogo.gameObject.SetActive(false);

                // Custom Superstar Check
                if (ssGroupData != null)
                {
                    // A custom superstar group for this ID is shown as the big portrait in the
                    // required tint instead of a logo.
                    PortraitBig.color = RequiredPortraitBigColor;
                    LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(
                        ssGroupData.PortraitTextureBig,
                        PortraitBig
                        );
                }
                else
                {
                    // Strips the folder prefix to get the portrait key, so "UI/Wrestlers/X"
                    // becomes "X" for the shared sprite lookup.
                    string wrestlerThumbnail = stableData.LogoTexture.Replace("UI/Wrestlers/", string.Empty);
                    logoSprite = Singleton<SharedSpritesHolder>.Instance.GetWrestlerPortrait(wrestlerThumbnail);
                    RequiredLogo.sprite = logoSprite;
                    RequiredLogo.gameObject.SetActive(true);
                }
            }
            else
            {
                logoSprite = (Sprite)LORNETIAResourceManager.Instance.LoadResource(stableData.LogoTexture, typeof(Sprite));
                RequiredLogo.sprite = logoSprite;
                // When the logo is not available as a loaded resource, the era icon is fetched on
                // demand into RequiredLogo instead.
                if (RequiredLogo.sprite == null)
                {
                    DataManager<EraAndStableDataManager, EraAndStableData>.Instance.LoadEraIconFromODL(stableData, RequiredLogo);
                }
                RequiredLogo.gameObject.SetActive(true);
            }
        }
        else if (wrestlerData != null)
        {
            RequiredInfo.text = LORNETIALocalization.Get(wrestlerData.Name) + " " + LORNETIALocalization.Get("!!WRESTLER_REQUIRED");
            RequiredLogo.sprite = null;
        }
        else if (requiredTrainerCount > 0)
        {
            string txt = LORNETIALocalization.Get("!!TRAINER_REQUIRED");
            // The localized trainer text carries a "<count>" token; a count of 2 puts "2" in its
            // place.
            txt = txt.Replace("<count>", requiredTrainerCount.ToString());

            RequiredInfo.text = txt;
            RequiredLogo.sprite = Singleton<SharedSpritesHolder>.Instance.GetSSEnhanceTypeIcon(EnhanceInfo.InfoType.NewTrainerSkill);
        }
    }


    /// <summary>
    /// Opens the roster superstar screen for this slot's wrestler after registering it as the
    /// current wrestler for the given slot.
    /// </summary>
    public void OnClickInfoButton(int slot)
    {

        PVEPrepScreenController screen = Singleton<UIManager>.Instance.GetScreen<PVEPrepScreenController>();
        if (screen != null)
        {
            // The prep screen's InTransition flag blocks repeated pushes while one is under way;
            // if the prep screen is not found the push goes ahead without this check.
            if (screen.InTransition)
                return;
            screen.InTransition = true;
        }

        Singleton<PlayerInfoScript>.Instance.SaveData.ResourcesData.SetCurrentWrestler(Wrestler, slot);

        UIScreen.ScreenInfo screenInfo = new UIScreen.ScreenInfo();
        screenInfo.Add("wrestler", Wrestler);
        screenInfo.Add("panelFrom", PanelFromEnum.PVE);
        Singleton<UIManager>.Instance.QueuePush(UIPrefabs.GetPrefab<UIScreen>("frontEnd_roster_ss"), screenInfo);

        Singleton<GlobalBGScreenFadeController>.Instance.DarkenPanel();
    }

    /// <summary>
    /// Refreshes the health display without its first argument set and keeps the slot button
    /// disabled while the health group is still animating.
    /// </summary>
    public void Refresh()
    {
        if (healthInfoGroup != null)
        {
            healthInfoGroup.Refresh(false);
            // Set button interactable
            if (mSlotButton != null)
            {
                mSlotButton.interactable = !healthInfoGroup.IsAnimating();
            }
        }
    }

    /// <summary>
    /// Optionally waits _wait seconds, then waits frame by frame until the slot is active in the
    /// hierarchy before running UpdateRPSFX, so the indicator is not built on an inactive slot.
    /// </summary>
    public IEnumerator UpdateRPSFXSequence(float _wait = 0.0f)
    {
        if (_wait != 0.0f)
        {
            yield return new WaitForSeconds(_wait);
        }

        while (!gameObject.activeInHierarchy)
        {
            // wait until next frame
            yield return null;
        }

        UpdateRPSFX();
    }

    public void UpdateRPSFX()
    {
        // Any existing indicator is removed first, so each call starts from a slot with no
        // indicator, and an empty slot returns with none.
        if (RPSAdvantageIndicator != null)
        {
            Destroy(RPSAdvantageIndicator);
            RPSAdvantageIndicator = null;
        }

        if (Wrestler == null)
        {
            return;
        }

        if (pvePrepScreenController == null)
        {
            pvePrepScreenController = PZGame.FindInParents<PVEPrepScreenController>(this.gameObject);
        }

        // The PVP controller is looked up again only when neither controller is known, so a PVE
        // parent always takes precedence.
        if (pvePrepScreenController == null && pvpOffensiveSSController == null)
        {
            pvpOffensiveSSController = PZGame.FindInParents<PVPOffensiveSSController>(this.gameObject);
        }

        // Update rps pulse based on current wrestlers
        if (pvePrepScreenController != null)
        {
            // Only the first focus gem is checked for an indicator.
            const int MaxSlots = 1;

            // With 2 player wrestlers, Slot 3 gives index 2, which is not below 2, so it is an
            // opponent slot and is compared against the player's wrestlers.
            bool isOpponentSlot = Slot - 1 >= pvePrepScreenController.GetPlayerWrestlerCount();

            for (int i = 0; i < MaxSlots; i++)
            {
                Image[] iaFocus = mFocusGems;
                WrestlerItem[] opposingWrestlers = isOpponentSlot ? Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers : Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers;

                if ((iaFocus != null && iaFocus.Length > i && iaFocus[i] != null && opposingWrestlers != null && opposingWrestlers.Length > 0))
                {
                    // Advantage comes from WrestlerItem, which recomputes it against the opposing
                    // lineup and exposes the result in HasRPSAdvantage.
                    Wrestler.UpdateRPSAdvantage(opposingWrestlers);
                    bool bTheyHaveTheAdvantage = Wrestler.HasRPSAdvantage;

                    if (bTheyHaveTheAdvantage)
                    {
                        if (RPSAdvantageIndicator == null && pvePrepScreenController != null)
                        {
                            // Low-end devices get the low-resolution variant of the controller's
                            // indicator prefab.
                            GameObject prefab = !KFFLODManager.IsLowEndDevice() ? pvePrepScreenController.RPSAdvantagePrefab : pvePrepScreenController.RPSAdvantagePrefab_lowres;

                            if (prefab != null)
                            {
                                StartCoroutine(RPSPopulateSequence(prefab, iaFocus[i].transform));
                            }
                        }
                    }
                    else
                    {
                        StopCoroutine("RPSPopulateSequence");
                        if (RPSAdvantageIndicator != null)
                        {
                            Destroy(RPSAdvantageIndicator);
                            RPSAdvantageIndicator = null;
                        }
                    }
                }
            }
        }
        else if (pvpOffensiveSSController != null)
        {
            bool bIsOpponent = IsOpponent;

            for (int i = 0; i < 1; i++) // Only trying 1 since 2nd advantage has issue where it gets populated by concurrent coroutines
            {
                Image[] iaFocus = mFocusGems;
                bool theyHaveTheAdvantage = false;

                // Opponent slots compare against the player's wrestlers through WrestlerItem;
                // player slots compare directly against the selected opponent's entries.
                if (IsOpponent)
                {
                    WrestlerItem[] opponents = pvpOffensiveSSController.GetPVPOpponentWrestlers();
                    WrestlerItem[] opposingWrestlers = !bIsOpponent ? opponents : Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers;

                    if ((iaFocus != null && iaFocus.Length > i && iaFocus[i] != null && opposingWrestlers != null && opposingWrestlers.Length > 0))
                    {
                        Wrestler.UpdateRPSAdvantage(opposingWrestlers);
                        theyHaveTheAdvantage = Wrestler.HasRPSAdvantage;
                    }
                }
                else
                {
                    WPOpponentData selectedOpponent = pvpOffensiveSSController.selectedOpponent;
                    if ((iaFocus != null && iaFocus.Length > i && iaFocus[i] != null && selectedOpponent != null && selectedOpponent.numWrestlers > 0 && selectedOpponent.wrestlerData != null && selectedOpponent.wrestlerData.Length > 0))
                    {
                        // Advantage holds if this wrestler is strong against the opponent's first
                        // entry, or against the second when the opponent reports more than one
                        // wrestler and has a second entry.
                        theyHaveTheAdvantage = (RPS.IsStrongAgainst(Wrestler, selectedOpponent.wrestlerData[0]) ||
                                                (selectedOpponent.numWrestlers > 1 && selectedOpponent.wrestlerData != null && selectedOpponent.wrestlerData.Length > 1 && RPS.IsStrongAgainst(Wrestler, selectedOpponent.wrestlerData[1])));
                    }
                }

                // Maybe slightly flawed optimization: Refreshed may be called messing up the RPS FX in other slots since destroying cannot be nondestructive
                if ((RPSAdvantageIndicator == null ? 0 : 1) != (theyHaveTheAdvantage ? 1 : 0))
                {
                    if (theyHaveTheAdvantage)
                    {
                        if (RPSAdvantageIndicator == null && pvpOffensiveSSController != null)
                        {
                            GameObject prefab = !KFFLODManager.IsLowEndDevice() ? pvpOffensiveSSController.RPSAdvantagePrefab : pvpOffensiveSSController.RPSAdvantagePrefab_lowres;

                            if (prefab != null)
                            {
                                // The handle is kept so StopRPSCoroutine can stop this sequence
                                // later.
                                mRPSSequence = StartCoroutine(RPSPopulateSequence(prefab, iaFocus[i].transform));
                            }
                        }
                    }
                    else
                    {
                        StopCoroutine("RPSPopulateSequence");
                        if (RPSAdvantageIndicator != null)
                        {
                            Destroy(RPSAdvantageIndicator);
                            RPSAdvantageIndicator = null;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops the PVP indicator coroutine if one is recorded and always clears the handle, so it is
    /// safe to call repeatedly.
    /// </summary>
    public void StopRPSCoroutine()
    {
        if (mRPSSequence != null)
        {
            StopCoroutine(mRPSSequence);
        }

        mRPSSequence = null;
    }

    /// <summary>
    /// Walks the opposing side's count of wrestlers from WPGame, stopping at the first one this
    /// slot's Wrestler is strong against; _opponents must have at least that many entries.
    /// </summary>
    private bool hasAdvantage(WrestlerItem _wrestler, WrestlerItem[] _opponents)
    {
        int opp_count;
        bool res = false;

        if (IsOpponent)
        {
            opp_count = WPGame.GetPlayerWrestlerCount();
        }
        else
        {
            opp_count = WPGame.GetOpponentWrestlerCount();
        }

        for (int opp_index = 0; (opp_index < opp_count) && !res; opp_index++)
        {
            res = RPS.IsStrongAgainst(Wrestler, _opponents[opp_index]);
        }

        return res;
    }


    /// <summary>
    /// Creates the indicator under the gem, then moves it to the gem's parent as first sibling so
    /// it draws behind the gem and its siblings; it stays hidden for 0.1 seconds before showing.
    /// </summary>
    private IEnumerator RPSPopulateSequence(GameObject prefab, Transform _tr)
    {

        // The field is set before the first yield, so the caller sees the indicator as soon as
        // StartCoroutine returns.
        RPSAdvantageIndicator = UnityExtensions.InstantiateAsChild(_tr, prefab);
        // Assigning parent keeps the world position, so the indicator stays where the gem is after
        // moving up a level.
        RPSAdvantageIndicator.transform.parent = _tr.parent;
        RPSAdvantageIndicator.transform.SetAsFirstSibling();

        RPSAdvantageIndicator.SetActive(false);

        yield return new WaitForSeconds(0.1f);

        // The indicator may have been destroyed by UpdateRPSFX during the wait, hence the check.
        if (RPSAdvantageIndicator != null)
        {
            RPSAdvantageIndicator.SetActive(true);
        }
    }

    private void OnWrestlerUpdated(WrestlerItem aWrestler)
    {
        // this != null uses Unity's equality, so a destroyed slot still reached through the event
        // ignores it; only an update with the same UniqueId as the shown wrestler repopulates.
        if(this != null && !IsOpponent && aWrestler != null && Wrestler != null && aWrestler.UniqueId == Wrestler.UniqueId)
        {
            Populate(aWrestler, IsOpponent);
        }
    }

    /// <summary>
    /// A positive trainer count shows the buff effect and the count text; zero or less hides both,
    /// though the text is still updated.
    /// </summary>
    public void UpdateTrainerBuffCount(int _trainer_count)
    {
        bool isTriggered = _trainer_count > 0;

        if (BuffVFX != null)
        {
            BuffVFX.SetActive(isTriggered);
        }

        if (BuffCountText != null)
        {
            BuffCountText.text = _trainer_count.ToString(); 
            BuffCountText.gameObject.SetActive(isTriggered);
        }
    }

    /// <summary>
    /// Same buff handling as UpdateTrainerBuffCount, plus the boost effect shown exactly when
    /// _boost_link is true.
    /// </summary>
    public void UpdateBoostsFX(int _trainer_count, bool _boost_link)
    {
        if (BoostVFX != null)
        {
            BoostVFX.SetActive(_boost_link);
        }

        bool wasBuffTriggered = _trainer_count > 0;

        if (BuffVFX != null)
        {
            BuffVFX.SetActive(wasBuffTriggered);
        }

        if (BuffCountText != null)
        {
            BuffCountText.text = _trainer_count.ToString();
            BuffCountText.gameObject.SetActive(wasBuffTriggered);
        }
    }

    /// <summary>
    /// Recomputes the wrestler's stored advantage against the opposing lineup without touching any
    /// visuals, using the same slot rule as UpdateRPSFX in PVE.
    /// </summary>
    public void UpdateRPSMatchup()
    {
        if (Wrestler == null)
        {
            return;
        }

        if (pvePrepScreenController != null)
        {
            bool isOpponentSlot = Slot - 1 >= pvePrepScreenController.GetPlayerWrestlerCount();
            
            WrestlerItem[] opp_wrestlers = (isOpponentSlot) ? Singleton<PlayerInfoScript>.Instance.StateData.PlayerWrestlers : Singleton<PlayerInfoScript>.Instance.StateData.OpponentWrestlers;
            Wrestler.UpdateRPSAdvantage(opp_wrestlers);
        }
        else if (pvpOffensiveSSController != null)
        {
            // Second option for going against the opponent SS
            WPOpponentData selected_opp = pvpOffensiveSSController.selectedOpponent;

            if (selected_opp != null)
            {
                // Obtain wrestler items from opponent entry
                WPOpponentWrestlerData[] wrestlerDatum = selected_opp.wrestlerData;
                // Builds WrestlerItems from the opponent entries' IDs; an entry whose ID has no
                // wrestler data leaves a null at its index.
                WrestlerItem[] opp_wrestlers = new WrestlerItem[wrestlerDatum.Length];

                for (int i = 0; i < wrestlerDatum.Length; i++)
                {
                    var wrestlerForm_ = DataManager<WrestlerDataManager, WrestlerData>.Instance.GetData(wrestlerDatum[i].ID);
                    var wrestler_ = new WrestlerItem(wrestlerForm_, 0);

                    if (wrestlerForm_ != null && wrestler_ != null)
                    {
                        opp_wrestlers[i] = wrestler_;
                    }
                }

                // Copies the player's offensive lineup into an array, the form UpdateRPSAdvantage
                // takes.
                System.Collections.Generic.List<WrestlerItem> player_wrestlers = Singleton<PlayerInfoScript>.Instance.SaveData.MultiplayerData.OffensiveSS;

                WrestlerItem[] player_wrestlersarr = new WrestlerItem[player_wrestlers.Count];
                for (int i = 0; i < player_wrestlers.Count; i++)
                {
                    player_wrestlersarr[i] = player_wrestlers[i];
                }

                if (IsOpponent)
                {
                    // Update RPS matchup info for player wrestlers
                    Wrestler.UpdateRPSAdvantage(player_wrestlersarr);
                }
                else
                {
                    // Update RPS matchup info for opponent wrestlers
                    Wrestler.UpdateRPSAdvantage(opp_wrestlers);
                }
            }
        }
    }

    /// <summary>
    /// In PVE the side comes from the slot index compared with the player's wrestler count;
    /// otherwise the slot is treated as a player slot.
    /// </summary>
    public void OnClickSuperstarInfo()
    {
        bool is_opponent = false;

        if (pvePrepScreenController != null)
        {
            is_opponent = Slot - 1 >= pvePrepScreenController.GetPlayerWrestlerCount();
        }

        OnClickSuperstarInfoByOpponent(is_opponent);
    }

    /// <summary>
    /// Recomputes the matchup first so the popup shows current advantage data, then opens the
    /// superstar popup.
    /// </summary>
    public void OnClickSuperstarInfoByOpponent(bool is_opponent)
    {
        // An empty slot has no superstar to show.
        if (Wrestler == null)
        {
            return;
        }

        UpdateRPSMatchup();

        bool isWrestlerRequiredGroupUp = false;

        if (WrestlerRequiredGroup != null)
        {
            isWrestlerRequiredGroupUp = WrestlerRequiredGroup.activeInHierarchy;
        }

        // A child under PopupParent means a popup is already open, so only one exists at a time;
        // none opens while the requirement banner is showing.
        if (PopupParent.childCount == 0 && !isWrestlerRequiredGroupUp)
        {
            var popupRes = UIPrefabs.GetPrefab(PopupPrefabName);

            if (popupRes == null)
            {
                return;
            }

            GameObject popup = UnityExtensions.InstantiateAsChild(PopupParent, popupRes);
            BattleSuperstarInfoPopupController infoPopup = popup.GetComponent<BattleSuperstarInfoPopupController>();

            infoPopup.Show(Wrestler, is_opponent);
        }
    }

    /// <summary>
    /// Closes the popup held as the first child of PopupParent, if there is one.
    /// </summary>
    public void OnCloseSuperstarInfo()
    {
        if (PopupParent.childCount > 0)
        {
            BattleSuperstarInfoPopupController pop = PopupParent.GetChild(0).GetComponent<BattleSuperstarInfoPopupController>();
            pop.HideAndDestroy();
        }
    }

    /// <summary>
    /// A filled slot plays the manage-widget tween; an empty PVP slot forwards the slot to the book
    /// button handler, and an empty PVE slot does nothing.
    /// </summary>
    public void OnClickShowManageWidget(int slot)
    {
        if (pvePrepScreenController == null)
        {
            pvePrepScreenController = PZGame.FindInParents<PVEPrepScreenController>(this.gameObject);
        }

        if (pvpOffensiveSSController == null)
        {
            pvpOffensiveSSController = PZGame.FindInParents<PVPOffensiveSSController>(this.gameObject);
        }

        if (Wrestler != null && ShowManageWidgetTween != null)
        {
            ShowManageWidgetTween.Play();
        }
        else if (pvpOffensiveSSController != null)
        {
            pvpOffensiveSSController.OnBookButtonPressed(slot);
        }
    }

}
