/// <summary>
/// Abstract base for move-tile cells in a multi-view scroller; it adds no members.
/// </summary>
public abstract class MoveTileCell : MultiViewScrollerData
{
}
