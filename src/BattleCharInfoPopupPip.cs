/*
 * Marks one scroll page indicator as the current page by toggling its hole object.
 */
using UnityEngine;

public class BattleCharInfoPopupPip : MonoBehaviour
{
	[SerializeField]
	GameObject pipHole;

	public void Populate(bool isActive)
	{
		if (pipHole != null)
		{
			pipHole.SetActive(isActive);
		}
	}
}
