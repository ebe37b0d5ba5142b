/// <summary>
/// Pairs a float priority with an untyped object parameter.
/// </summary>
public class SortItem
{
	public float priority;
	public object param;
}
