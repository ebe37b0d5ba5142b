/*
 * Fills one faction tile in the UI from a FactionTileData. Populate stores the data and writes the
 * name and level, sends power through UpdateFactionPower and members through UpdateMemberCount,
 * sets the logo, and picks the localized recruitment text. UpdateMemberCount and
 * UpdateFactionLevel read the stored factionData, so Populate must run before them. A tile click
 * is passed on to the data's own handler. Tapping the power value shows a tooltip built from the
 * last raw power value.
 */
using System;
using UnityEngine;

public class FactionTileController : MonoBehaviour
{

   [UnityEngine.Header("Faction Tile")]
   [UnityEngine.SerializeField]
   private TMPro.LORNETIATextMeshProUGUI factionName;
   [UnityEngine.SerializeField]
   private TMPro.LORNETIATextMeshProUGUI level;
   [UnityEngine.SerializeField]
   private TMPro.LORNETIATextMeshProUGUI power;
   [UnityEngine.SerializeField]
   private TMPro.LORNETIATextMeshProUGUI memberCount;
   [UnityEngine.SerializeField]
   private TMPro.LORNETIATextMeshProUGUI status;
   [UnityEngine.SerializeField]
   private UnityEngine.UI.Image logo;
   [UnityEngine.SerializeField]
   private UnityEngine.UI.Image powerLogo;

   [UnityEngine.SerializeField]
   private UnityEngine.GameObject LogoObject;
   [UnityEngine.SerializeField]
   private UnityEngine.GameObject statusObject;

   [UnityEngine.SerializeField]
   private UIButtonScale ButtonScaller;


   [UnityEngine.SerializeField]
   private UIToolTipController.Config tooltipCovfefe;

   [UnityEngine.SerializeField]
   private UnityEngine.GameObject tooltipTarget;

   /// <summary>
   /// Raw power kept apart from power.text, which holds only the truncated display form, so the
   /// tooltip can show the full number.
   /// </summary>
   private int powerVal;
   
   private FactionTileData factionData;
   
   public void Populate( FactionTileData data, bool showStatus = true )
   {
      factionData = data;

      factionName.text = data.allianceData.Name;
      level.text = data.allianceData.Level.ToString();

      UpdateFactionPower( (int) data.allianceData.Power );
      UpdateMemberCount();

      logo.sprite = DataManager<AllianceLogoDataManager,AllianceLogoData>.Instance.GetSprite( data.allianceData.Symbol );
      // A null sprite means the logo was not found by GetSprite, so the Image itself is handed to
      // LoadLogoIconFromODL to be filled.
      if( logo.sprite == null )
      {
         DataManager<AllianceLogoDataManager,AllianceLogoData>.Instance.LoadLogoIconFromODL( data.allianceData.Symbol, logo );
      }

      statusObject.SetActive( showStatus );

      // Only these three status strings change status.text; any other value leaves whatever text
      // the label already had.
      switch( data.allianceData.RecruitmentStatus )
      {
         case "open":
            status.text = LORNETIALocalization.Get( "!!FACTION_RECRUITMENT_OPEN" );
         break;
         
         case "closed":
            status.text = LORNETIALocalization.Get( "!!FACTION_RECRUITMENT_CLOSED" );
         break;
         
         case "request_only":
            status.text = LORNETIALocalization.Get( "!!FACTION_RECRUITMENT_REQUEST_ONLY" );
         break;

      }

      // A tile whose data has no click handler gets no press-scale effect.
      if( !factionData.HasOnClick() && ButtonScaller != null )
      {
         ButtonScaller.enabled = false;
      }
   }

   public void UpdateMemberCount()
   {
      // The localized format string takes the current member count as argument 0 and the maximum
      // as argument 1.
      memberCount.text = string.Format( LORNETIALocalization.Get( "!!ALLIANCE_NUM_MEMBERS" ),factionData.allianceData.MemberCount, factionData.allianceData.MaxMemberCount );
   }

   public void UpdateFactionPower( int _power )
   {
      power.text = UnityUtils.FormatTruncateLargeNum( _power );
      // Stored after formatting so OnTapTotalTalent later shows the same value the label was built
      // from.
      powerVal = _power;
      
   }

   public void UpdateFactionLevel()
   {
      level.text = factionData.allianceData.Level.ToString();
   }

   public void OnClickTile()
   {
      // Guards clicks that arrive before Populate has set the data.
      if( factionData != null )
      {
         factionData.OnClick();
      }
   }

   public void OnTapTotalTalent()
   {
      string body = LORNETIALocalization.Get( "!!ROSTER_TOTAL_TALENT" );
      // "N0" writes the whole number with culture group separators and no decimals, e.g. 1234567
      // becomes "1,234,567" under an English culture.
      body = body.Replace("<val>", powerVal.ToString("N0"));  
      Singleton<UIToolTipController>.Instance.Show(tooltipTarget, tooltipCovfefe, body, -1f);
   }

}
