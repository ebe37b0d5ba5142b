// Cell data for a scroller that mixes tile kinds: each cell names the prefab it is shown with.
public abstract class MultiViewScrollerData : ScrollerDataBase
{
	public abstract string GetPrefabName();
}
