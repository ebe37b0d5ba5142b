// Stand-in for UnityEngine.Canvas (the root of a UI tree).
namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public float scaleFactor { get; } = 1f;
	}
}
