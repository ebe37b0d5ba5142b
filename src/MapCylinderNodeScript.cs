/*
 * Shows the quest node's selection highlight on any tap, whatever the arguments.
 */
using UnityEngine;

public class MapCylinderNodeScript : MonoBehaviour
{
	public GameObject selectedHighlight;

	public void OnClickQuestNode(bool fromTutorial, bool fromTap)
	{
		selectedHighlight.SetActive(true);
	}
}
