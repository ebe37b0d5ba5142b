/*
 * SpawnWrestlers must run first: it destroys the old set, spawns one object per player under the
 * spawn point at that player's Type index, and fills the two ring slots of Wrestlers from
 * WPGame.Players. The hit tables are read in step, so both need equal lengths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The 3D fight: every wrestler of both teams is spawned, the two in the ring stand at their spawn
// points, and an attack animation raises its hit events on the clock.
public class WrestlerFightController : Singleton<WrestlerFightController>
{
	public class FightWrestler
	{
		public PlayerState player;
		public GameObject gameObject;
		public Animator animator;
		public WrestlerClipEventReceiver receiver;
	}

	public Transform[] WrestlerSpawnPoints;
	public GameObject wrestlerPrefab;
	public GameObject defeatDimmer;
	public float[] attackHitTimes = { 0.4f, 0.7f, 1f };
	public float[] attackHitPercentages = { 30f, 30f, 40f };
	public float attackDuration = 1.3f;

	[NonSerialized]
	public FightWrestler[] Wrestlers = new FightWrestler[2];
	/// <summary>
	/// Every spawned wrestler, in the ring or not; respawning destroys exactly these.
	/// </summary>
	private List<FightWrestler> allWrestlers = new List<FightWrestler>();

	public void SpawnWrestlers()
	{
		foreach (FightWrestler old in allWrestlers)
		{
			Destroy(old.gameObject);
		}
		allWrestlers.Clear();
		WPGame game = Singleton<WPGame>.Instance;
		foreach (PlayerState player in game.AllPlayers)
		{
			FightWrestler wrestler = new FightWrestler();
			wrestler.player = player;
			// Players whose Type has the same IntValue share a spawn point.
			wrestler.gameObject = Instantiate(wrestlerPrefab, WrestlerSpawnPoints[player.Type.IntValue]);
			wrestler.gameObject.name = player.Wrestler.Form.ID;
			wrestler.animator = wrestler.gameObject.GetComponent<Animator>();
			wrestler.receiver = wrestler.gameObject.GetComponent<WrestlerClipEventReceiver>();
			allWrestlers.Add(wrestler);
		}
		EnsureIndexStatus();
	}

	// The wrestlers in the ring are those of the battle's current players.
	public void EnsureIndexStatus()
	{
		WPGame game = Singleton<WPGame>.Instance;
		for (int i = 0; i < Wrestlers.Length; i++)
		{
			// Find gives null for a player with no spawned wrestler, and the next line then
			// throws.
			Wrestlers[i] = allWrestlers.Find(w => w.player == game.Players[i]);
			Wrestlers[i].gameObject.SetActive(true);
		}
	}

	public void EmptyResetNonActiveWrestlers()
	{
		foreach (FightWrestler wrestler in allWrestlers)
		{
			// FightWrestler keeps reference equality, so only the two ring objects stay active.
			if (Array.IndexOf(Wrestlers, wrestler) < 0)
			{
				wrestler.gameObject.SetActive(false);
			}
		}
	}

	public void UpdateMechanimPlayerIndex()
	{
		for (int i = 0; i < Wrestlers.Length; i++)
		{
			Wrestlers[i].animator.SetInteger("PlayerIndex", i);
		}
	}

	public void UpdateMechanimTurnIndex(int turnIndex)
	{
		for (int i = 0; i < Wrestlers.Length; i++)
		{
			// An index outside 0..1 sets both wrestlers idle.
			Wrestlers[i].animator.SetBool("In_Idle", i != turnIndex);
		}
	}

	public void DimBackgroundDefeat(bool instant)
	{
		defeatDimmer.SetActive(true);
	}

	public void PlayAttack(int side, Action done)
	{
		StartCoroutine(AttackRoutine(Wrestlers[side], done));
	}

	private IEnumerator AttackRoutine(FightWrestler wrestler, Action done)
	{
		wrestler.animator.SetTrigger("Attack");
		float elapsed = 0f;
		for (int i = 0; i < attackHitTimes.Length; i++)
		{
			// Each wait is the gap since the last hit: times 0.4, 0.7 and 1 give waits of 0.4, 0.3
			// and 0.3 s, then 0.3 s more to reach attackDuration 1.3.
			yield return new WaitForSeconds(attackHitTimes[i] - elapsed);
			elapsed = attackHitTimes[i];
			// The default shares of 30, 30 and 40 add up to 100.
			wrestler.receiver.OnAttackHit(attackHitPercentages[i]);
		}
		yield return new WaitForSeconds(attackDuration - elapsed);
		done();
	}
}
