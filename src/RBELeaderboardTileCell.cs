using UnityEngine;
using UnityEngine.UI;
using LORNETIAUniwalDoodads.Constants;

/// <summary>
/// Holds one RBEEntry for the scroller cell.
/// </summary>
public class RBELeaderboardTileCell : ScrollerDataBase
{
    public RBEEntry Entry;
}
