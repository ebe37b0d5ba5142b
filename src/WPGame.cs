using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class WPGame : Singleton<WPGame>
{
	private IEnumerator FinishSetP1AI()
	{
		// Hold in Idle until the puzzle board reports Play, so the AI never moves on a board that
		// is still being set up.
		SetGameState(GameState.Idle);
		while (PZGame.Instance.GetPuzzleState() != PZGame.PuzzleState.Play)
		{
			yield return null;
		}
		SetGameState(GameState.P1AI);
		if (!Players[0].pinned || Players[0].HP > 0)
		{
			StartCoroutine(PlayerAI(0));
		}
	}

	private void SetP1Turn(Action action = null)
	{
		// Pending damage is applied before the board restarts, so the new turn starts from updated
		// HP.
		ApplyCalculatedDamage();
		PZGame.Instance.BeginPuzzleGameplay(true);
		StartCoroutine(FinishSetP1Turn());
	}

	private IEnumerator FinishSetP1Turn()
	{
		SetGameState(GameState.Idle);
		while (PZGame.Instance.GetPuzzleState() != PZGame.PuzzleState.Play)
		{
			yield return null;
		}
		SetGameState(GameState.P1Turn);
	}

	private void SetP2CountdownGems(Action<Action> callback, object callbackParam)
	{
		ApplyCalculatedDamage();
		// The callback and its parameter are kept for when the countdown gems phase ends.
		countdownGemsDoneCallback = callback;
		countdownGemsDoneCallbackParam = callbackParam;
		SetGameState(GameState.P2CountdownGems);
	}

	private void SetP2RandomColorGems(Action action = null)
	{
		ApplyCalculatedDamage();
		SetGameState(GameState.P2RandomColorGems);
	}

	private void SetP2AI(Action action = null)
	{
		ApplyCalculatedDamage();
		PZGame.Instance.BeginPuzzleGameplay(true);
		StartCoroutine(FinishSetP2AI());
	}

	private IEnumerator FinishSetP2AI()
	{
		SetGameState(GameState.Idle);
		while (PZGame.Instance.GetPuzzleState() != PZGame.PuzzleState.Play)
		{
			yield return null;
		}
		SetGameState(GameState.P2AI);
		if (!Players[1].pinned || Players[1].HP > 0)
		{
			StartCoroutine(PlayerAI(1));
		}
	}

	private void SetP2Turn(Action action = null)
	{
		ApplyCalculatedDamage();
		PZGame.Instance.BeginPuzzleGameplay(true);
		StartCoroutine(FinishSetP2Turn());
	}

	private IEnumerator FinishSetP2Turn()
	{
		SetGameState(GameState.Idle);
		while (PZGame.Instance.GetPuzzleState() != PZGame.PuzzleState.Play)
		{
			yield return null;
		}
		SetGameState(GameState.P2Turn);
	}

	private void SetP1Victory()
	{
		SetGameState(GameState.P1Victory);
	}

	private void SetP2Victory()
	{
		SetGameState(GameState.P2Victory);
	}

	private void SetP1Defeated()
	{
		SetGameState(GameState.P1Defeated);
	}

	private void SetP2Defeated()
	{
		SetGameState(GameState.P2Defeated);
	}

	private void SetP2Defeated_WaitFor3Count()
	{
		SetGameState(GameState.P2Defeated_WaitFor3Count);
	}

	private void SetP1Defeated_WaitFor3Count()
	{
		SetGameState(GameState.P1Defeated_WaitFor3Count);
	}

	public void Update()
	{
		// Game state is not advanced until the awake step has finished.
		if (!IsAwakeDone)
		{
			return;
		}

		UpdateGameState();
	}

	private void CheckPause()
	{
		// Pausing the 3D scene only happens on devices that are both low end and Android.
		if (!KFFLODManager.IsLowEndDevice() || !KFFLODManager.IsAndroidDevice())
		{
			return;
		}

		if (BattleTextureObject == null)
		{
			return;
		}

		// pause_check latches, so once the scene is hidden this check does nothing more.
		if (!pause_check)
		{
			if (mGameState == GameState.P1Turn || mGameState == GameState.P2PlayingMove)
			{
				var user_animator = WrestlerFightController.Instance.Wrestlers[(int)PlayerType.User].animator;
				var opp_animator  = WrestlerFightController.Instance.Wrestlers[(int)PlayerType.Opponent].animator;

				// Either wrestler being idle is enough to hide the 3D scene.
				if (user_animator.GetBool("In_Idle") || opp_animator.GetBool("In_Idle"))
				{
					pause_check = true;
					Show3DScene(false);
				}
			}
		}
	}

	private void CheckIdleState()
	{
	}
}
