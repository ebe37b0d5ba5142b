// Stand-in for UnityEngine.RectOffset (padding of a rectangle's edges).
namespace UnityEngine
{
	public class RectOffset
	{
		public int top { get; set; }
	}
}
