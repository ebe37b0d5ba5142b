/*
 * Fills a match summary tile from the first player in WPGame. It sets the health bar and the HP
 * text from the current HP against the wrestler's maximum HP, and loads the wrestler's large
 * portrait. The other text fields, the headers and the reveal tween are not set by Populate.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class FactionFeudMatchSummaryTileScript : MonoBehaviour
{
    public LORNETIATextMeshProUGUI val_battle;
    public LORNETIATextMeshProUGUI val_battlesWon;
    public LORNETIATextMeshProUGUI val_injuries;
    public LORNETIATextMeshProUGUI val_5ofAKindBonus;
    public LORNETIATextMeshProUGUI val_movesBonuns;
    public LORNETIATextMeshProUGUI val_lootBoxBonus;
    public LORNETIATextMeshProUGUI val_completeVictory;

    public Image wrestlerPortrait;
    public Image healthBar;
    public LORNETIATextMeshProUGUI val_hitPoints;

    public LORNETIATextMeshProUGUI val_WarScore;

    public bool isVictory;
    public GameObject Header_Victory;
    public GameObject Header_Defeat;
    
    public UITweenController RevealTween;

    public void Populate()
    {
        WrestlerItem wrestler = WPGame.Instance.Players[0].Wrestler;
        int hp = WPGame.Instance.Players[0].HP;
        int hpMax = wrestler.HP;

        // The float casts stop integer division. For example, 45 HP out of 60 fills 0.75 of the
        // bar and shows "45/60".
        this.healthBar.fillAmount = (float)hp / (float)hpMax;
        this.val_hitPoints.text = hp.ToString() + "/" + hpMax.ToString();
        
        LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(wrestler.PortraitTextureBig, this.wrestlerPortrait);
    }
}
