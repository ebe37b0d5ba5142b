using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;

// The start: plays the host's part for the battle scene. Arguments: MODE (road, vs, fightcard,
// feud) and --seed N. With no typed input the AI plays both sides to the end; with typed input the
// player takes P1's turns (drag Cell_X_Y Cell_X_Y, tap portrait_ID).
public static class Program
{
	const int MaxFrames = 30 * 60 * 60;

	public static int Main(string[] args)
	{
		string mode = "road";
		int seed = 1;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out seed))
				i++;
			else if (BattleScene.Modes.Contains(args[i]))
				mode = args[i];
			else
			{
				Console.Error.WriteLine("usage: Example [road|vs|fightcard|feud] [--seed N]");
				return 2;
			}
		}
		bool typed = !Console.IsInputRedirected || Console.In.Peek() >= 0;

		EngineHost.Reset();
		WPGame game = BattleScene.Load(mode, seed, !typed);
		Console.WriteLine("Battle: " + mode + ", seed " + seed + (typed ? ", you play P1" : ", AI against AI"));
		Dictionary<string, List<string>> shown = new Dictionary<string, List<string>>();
		string outcome = null;
		int settle = 0;
		PZGameGridCell[] swapped = new PZGameGridCell[2];
		for (int frame = 0; frame < MaxFrames && !EngineHost.QuitRequested; frame++)
		{
			EngineHost.Step();
			PrintChanges(shown);
			PrintSwap(ref swapped);
			GameState state = game.GetCurrentGameState();
			if (outcome == null && (state == GameState.P1Victory || state == GameState.P2Victory))
			{
				outcome = state == GameState.P1Victory ? "Outcome: P1 wins" : "Outcome: P2 wins";
				Console.WriteLine(outcome);
			}
			if (outcome != null)
			{
				// The post-match flow runs to its summary; typed lines tap skipButton or skipAllButton, or wait.
				if (EngineHost.FindActiveByNameOrPath("continueButton") != null)
					return 0;
				if (typed)
				{
					Console.Write("> ");
					string line = Console.ReadLine();
					if (line == null)
						typed = false;
					else
						TouchInput.Execute(line, Console.Out);
				}
				continue;
			}
			bool offer = EngineHost.FindActiveByNameOrPath("reviveButton") != null;
			// After a typed line, a second passes before the next prompt, so popups have opened or closed.
			if (settle > 0)
				settle--;
			else if (typed && (offer || state == GameState.P1TagSwitchChoice || (state == GameState.P1Turn && PZGame.Instance.GetPuzzleState() == PZGame.PuzzleState.Play)))
			{
				if (!offer)
					Console.Write(Board());
				Console.Write("> ");
				string line = Console.ReadLine();
				if (line == null)
				{
					typed = false;
					game.useAIvsAISettings = true;
					continue;
				}
				TouchInput.Execute(line, Console.Out);
				settle = 30;
			}
		}
		if (EngineHost.QuitRequested)
			return 0;
		Console.WriteLine("Outcome: none");
		return 1;
	}

	// Prints the labels of the screen that changed since the last frame: what a person watching would notice.
	static void PrintChanges(Dictionary<string, List<string>> shown)
	{
		Dictionary<string, List<string>> now = new Dictionary<string, List<string>>();
		List<string> path = new List<string>();
		foreach (string line in EngineHost.PrintScreen().Split('\n'))
		{
			string name = line.TrimStart();
			int depth = (line.Length - name.Length) / 2;
			path.RemoveRange(Math.Min(depth, path.Count), path.Count - Math.Min(depth, path.Count));
			path.Add(name.Split(' ')[0]);
			int quote = line.IndexOf('"');
			if (quote < 0 || name.StartsWith("Cell_"))
				continue;
			// Labels are told apart by their path; objects of one name under one parent share it.
			string key = string.Join("/", path);
			string label = line.Substring(quote);
			List<string> labels;
			if (!now.TryGetValue(key, out labels))
				now[key] = labels = new List<string>();
			labels.Add(label);
			List<string> before;
			if (!shown.TryGetValue(key, out before) || !before.Remove(label))
				Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0,6:0.0}] {1}", Time.time, label));
		}
		shown.Clear();
		foreach (KeyValuePair<string, List<string>> entry in now)
			shown[entry.Key] = entry.Value;
	}

	// A swap as the board plays it: the two cells whose gems trade places.
	static void PrintSwap(ref PZGameGridCell[] last)
	{
		PZGameGridCell[] cells = PZGame.Instance.SwappedGridCells;
		if (PZGame.Instance.GetPuzzleState() != PZGame.PuzzleState.SwapBlocks || cells[0] == null || (cells[0] == last[0] && cells[1] == last[1]))
			return;
		last = (PZGameGridCell[])cells.Clone();
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[{0,6:0.0}] swap {1} {2}", Time.time, cells[0].name, cells[1].name));
	}

	// The board as the player sees it, top row first: a gem's initial (K for black), columns and rows numbered.
	static string Board()
	{
		PZGameBoard board = PZGameBoard.Instance;
		StringBuilder sb = new StringBuilder();
		for (int y = board.gridHeight - 1; y >= 0; y--)
		{
			sb.Append(y).Append(' ');
			for (int x = 0; x < board.gridWidth; x++)
			{
				PZGameBlock block = board.GetGridCell(x, y).block;
				sb.Append(' ').Append(block == null ? '.' : block.gemType == GemType.Black ? 'K' : block.gemType.ToString()[0]);
			}
			sb.Append('\n');
		}
		sb.Append("  ");
		for (int x = 0; x < board.gridWidth; x++)
			sb.Append(' ').Append(x);
		return sb.Append('\n').ToString();
	}
}
