/*
 * A fight club rules popup that sets its title key and then runs the base setup.
 */
using UnityEngine;
using UnityEngine.UI;

public class FightClubRulesScript : PopupContentScreen
{
	public Image graySilhouette;
	public Color grayColor;

	public Image[] greenSilhouettes;
	public Color greenColor;

	public Material solidMaterial;

	public override void Setup()
    {
        SetTitle("!!FC_RULES_TITLE");
        base.Setup();
    }
}
