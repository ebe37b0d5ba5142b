/*
 * Loads one battle mode: it reads the mode's entry and the team lists from JSON resources,
 * registers the prefabs the scene will point at, then builds the scene's objects inside the
 * callback given to EngineHost.LoadScene. The callback creates the game's singletons, the fight
 * with its two spawn points, the HUD (through HudScene.Build and AbilityScene.Build) and the
 * WPGame. Load returns the WPGame the callback created and then writes the mode's teams, PVP flag
 * and quest into the PlayerInfoScript state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

// The battle scene as the engine would load it: the game's singletons, the HUD, the board and the
// fight, with the prefab fields and slot counts the scene holds, and the mode's teams for the session.
public static class BattleScene
{
	/// <summary>
	/// The mode names a caller may pass; each is used as a key of the BattleModes data.
	/// </summary>
	public static readonly string[] Modes = { "road", "vs", "fightcard", "feud" };

	/// <summary>
	/// One mode's entry in BattleModes; PlayerTeam and OpponentTeam are keys into the Teams data.
	/// </summary>
	class ModeData
	{
		public string PlayerTeam { get; set; }
		public string OpponentTeam { get; set; }
		public bool IsPVP { get; set; }
		public bool FightCard { get; set; }
		public bool FactionFeud { get; set; }
		public QuestData Quest { get; set; }
	}

	// A team member, with the wrestlers in its trainer slots.
	class TeamEntry
	{
		public string ID { get; set; }
		/// <summary>
		/// Trainer IDs in slot order; the entry may leave this out.
		/// </summary>
		public string[] Trainers { get; set; }
	}

	public static WPGame Load(string mode, int seed, bool aiVsAi)
	{
		// Seeding comes first, so every Random draw made while the scene builds and plays starts
		// from the given seed.
		UnityEngine.Random.InitState(seed);
		// IncludeFields lets public fields be read as well as properties; ModeData itself uses
		// properties, so this matters for nested types such as Quest. Names match case-sensitively
		// by default.
		var options = new JsonSerializerOptions { IncludeFields = true };
		// Indexing with the mode throws KeyNotFoundException if BattleModes has no such entry.
		ModeData data = JsonSerializer.Deserialize<Dictionary<string, ModeData>>(Resources.Load<TextAsset>("BattleModes").text, options)[mode];
		Dictionary<string, TeamEntry[]> teams = JsonSerializer.Deserialize<Dictionary<string, TeamEntry[]>>(Resources.Load<TextAsset>("Teams").text);

		// These prefabs are registered before LoadScene so the callback can hand them to the fight
		// and HUD fields.
		GameObject portraitPrefab = EngineHost.RegisterPrefab("hero_portrait", typeof(HeroPortraitScript), typeof(Button));
		GameObject wrestlerPrefab = EngineHost.RegisterPrefab("fight_wrestler", typeof(Animator), typeof(WrestlerClipEventReceiver));
		PostMatchPanel.Register();
		GameObject hitPrefab = EngineHost.RegisterPrefab("attack_finish_fx", typeof(VFXSelfDestructScript));
		GameObject gemFXPrefab = EngineHost.RegisterPrefab("gem_match_fx", typeof(VFXSelfDestructScript));
		WPGame game = null;
		EngineHost.LoadScene(() =>
		{
			// Each singleton becomes a root object named after its type.
			foreach (Type singleton in new[] { typeof(SessionManager), typeof(PlayerInfoScript), typeof(TutorialController), typeof(BoostController), typeof(LORNETIASoundPlayer), typeof(LORNETIAMusicController), typeof(BattleMessagesController), typeof(WrestlerFightCamera), typeof(PZGame), typeof(PZGameBoard), typeof(AbilityHelp), typeof(ParticleCanvasController) })
			{
				EngineHost.CreateSceneObject(singleton.Name, null, singleton);
			}
			WrestlerFightController fight = EngineHost.CreateSceneObject("WrestlerFight", null, typeof(WrestlerFightController)).GetComponent<WrestlerFightController>();
			fight.wrestlerPrefab = wrestlerPrefab;
			// Two spawn points, SpawnPoint0 and SpawnPoint1, one for each side.
			fight.WrestlerSpawnPoints = HudScene.Slots(fight.gameObject, "SpawnPoint", 2);

			BattleHudController hud = EngineHost.CreateSceneObject("BattleHud", null, typeof(BattleHudController)).GetComponent<BattleHudController>();
			hud.AttackFinishFXPrefab = hitPrefab;
			hud.gemMatchFXPrefab = gemFXPrefab;
			// Passing false keeps the text's local position, so it sits relative to the icon.
			hud.pinnedGemCountText.transform.SetParent(hud.pinnedIcon.transform, false);
			foreach (HUDCommonTeamController team in new HUDCommonTeamController[] { hud.PlayerTeamController, hud.EnemyTeamController })
			{
				team.characterTilePrefab = portraitPrefab;
				team.characterTileParents = HudScene.Slots(team.gameObject, "Slot", 2);
			}
			HudScene.Build(hud);
			AbilityScene.Build(hud);

			game = EngineHost.CreateSceneObject("WPGame", null, typeof(WPGame)).GetComponent<WPGame>();
			game.useAIvsAISettings = aiVsAi;
			game.Feature_HealthCountdown_Version = 1;
			WPGame.enableAIvsAILogging = aiVsAi;
			game.fightCardMode = data.FightCard;
			game.factionFeudMode = data.FactionFeud;
		});
		StateData state = Singleton<PlayerInfoScript>.Instance.StateData;
		// A team key missing from Teams throws here, as a missing mode does above.
		state.PlayerWrestlers = Wrestlers(teams[data.PlayerTeam]);
		state.OpponentWrestlers = Wrestlers(teams[data.OpponentTeam]);
		state.IsPVP = data.IsPVP;
		state.CurrentActiveQuest = data.Quest;
		return game;
	}

	/// <summary>
	/// Each entry becomes a level-1 WrestlerItem, and its listed trainers fill the trainer slots by
	/// index.
	/// </summary>
	static WrestlerItem[] Wrestlers(TeamEntry[] team)
	{
		return team.Select(entry =>
		{
			WrestlerItem wrestler = new WrestlerItem(entry.ID, 1);
			// The null check is part of the loop condition, so an entry without Trainers gives a
			// wrestler with no trainers.
			for (int slot = 0; entry.Trainers != null && slot < entry.Trainers.Length; slot++)
			{
				wrestler.Trainers[slot] = new Trainer(entry.Trainers[slot], 1, true, false);
			}
			return wrestler;
		}).ToArray();
	}
}
