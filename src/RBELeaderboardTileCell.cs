/*
 * Scroller data item carrying one RBEEntry for a leaderboard cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class RBELeaderboardTileCell : ScrollerDataBase
{
    public RBEEntry Entry;
}
