using UnityEngine;

public class WrestlerTileScript : MonoBehaviour
{
	// Shows one star per rarity level and hides the rest.
	public static void SetRarityStars(WrestlerItem wrestler, GameObject[] stars) {
		for (int i = 0; i < stars.Length; i++)
			stars[i].SetActive(i < wrestler.Form.Rarity);
	}
}
