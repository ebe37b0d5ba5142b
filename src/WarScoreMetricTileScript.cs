using UnityEngine;
using TMPro;

// One row of a match's war score: what scored and how much.
public class WarScoreMetricTileScript : MonoBehaviour
{
	public LORNETIATextMeshProUGUI header;
	public LORNETIATextMeshProUGUI score;

	public void Populate(string header, int score)
	{
		this.header.text = header;
		this.score.text = score.ToString();
	}
}
