/*
 * Keeps tutorial progress on one scene object: a single active block name, the names of completed
 * blocks and an overall completion flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialController : Singleton<TutorialController>
{
	public bool ftueComplete = true;

	public string activeBlock;
	public List<string> completedBlocks = new List<string>();

	public bool IsFTUEComplete()
	{
		return ftueComplete;
	}

	public bool IsBlockActive(string blockId)
	{
		return activeBlock == blockId;
	}

	public bool IsBlockComplete(string blockId)
	{
		// While ftueComplete is true, every block reads as complete, whatever the list holds.
		return ftueComplete || completedBlocks.Contains(blockId);
	}

	public bool IsAnyTutorialActive()
	{
		return !string.IsNullOrEmpty(activeBlock);
	}

	// The active block is done and the tutorial moves past it.
	public void AdvanceTutorialState()
	{
		completedBlocks.Add(activeBlock);
		activeBlock = null;
	}
}
