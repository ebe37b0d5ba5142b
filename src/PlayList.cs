using UnityEngine;
using System;

[Serializable]
public class PlayList
{
	public string ID;
	public string[] list;
	/// <summary>
	/// Tracks play in array order.
	/// </summary>
	public bool loop;		// determines if the playlist should repeat at the end
}
