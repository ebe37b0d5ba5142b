/*
 * Hides the battle's pause menu object when asked to close it.
 */
using UnityEngine;

public class BattlePauseController : Singleton<BattlePauseController>
{
	public GameObject pauseMenu;

	public void ClosePauseMenu()
	{
		pauseMenu.SetActive(false);
	}
}
