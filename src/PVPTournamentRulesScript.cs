/*
 * Popup content for the PVP tournament rules. Setup asks the resource manager to load three belt
 * textures, whose paths are looked up by key, into the three images. It then runs the base popup
 * setup and sets a localized title key.
 */
using UnityEngine;
using UnityEngine.UI;

public class PVPTournamentRulesScript : PopupContentScreen
{
    public Image beltImage1;
    public Image beltImage2;
    public Image beltImage3;


    public override void Setup()
    {
        // Keys map to images in order: _03 to the first, _06 to the second, _07 to the third.
        LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(DataManager<ODLMiscDataManager, ODLMiscData>.Instance.GetODLPath("PVPLeague_03"), beltImage1, null, null, false, true, null);
        LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(DataManager<ODLMiscDataManager, ODLMiscData>.Instance.GetODLPath("PVPLeague_06"), beltImage2, null, null, false, true, null);
        LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(DataManager<ODLMiscDataManager, ODLMiscData>.Instance.GetODLPath("PVPLeague_07"), beltImage3, null, null, false, true, null);
        base.Setup();
        SetTitle("!!PVP_TOURNAMENT_RULES", false, -1f);
    }
}
