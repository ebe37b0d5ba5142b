/*
 * Only sets Animator parameters from the battle's players: player count, the second-player flag
 * and whether either side is pinned. The fatality fires a trigger, waits pinFatalityDuration
 * seconds, then runs the callback.
 */
using System.Collections;
using UnityEngine;

// The fight camera: which side it frames, the pin state it shows and the pin fatality shot.
public class WrestlerFightCamera : Singleton<WrestlerFightCamera>
{
	public Camera FightCam;
	public CamAttributes camAttributes;
	public Animator cameraAnimator;
	public float pinFatalityDuration = 2f;

	public CamAttributes GetCamAttributes()
	{
		return camAttributes;
	}

	public void UpdateWrestlerSizeParameters()
	{
		cameraAnimator.SetInteger("WrestlerCount", Singleton<WPGame>.Instance.Players.Length);
	}

	public void SetPlayer2Layer(bool player2)
	{
		cameraAnimator.SetBool("Player2", player2);
	}

	public void UpdatePinState()
	{
		WPGame game = Singleton<WPGame>.Instance;
		cameraAnimator.SetBool("Pinned", game.Players[WPGameDefines.PLAYER_1_NDX].pinned || game.Players[WPGameDefines.PLAYER_2_NDX].pinned);
	}

	public void PlayPinFatality(PlayerState pinned, EventDelegate.Callback done)
	{
		StartCoroutine(PinFatalityRoutine(done));
	}

	private IEnumerator PinFatalityRoutine(EventDelegate.Callback done)
	{
		cameraAnimator.SetTrigger("PinFatality");
		// WaitForSeconds runs on scaled time, so a time scale of 0 holds the callback back.
		yield return new WaitForSeconds(pinFatalityDuration);
		done();
	}
}
