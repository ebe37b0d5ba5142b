// Stand-in for UnityEngine.Rect (engine math).
namespace UnityEngine
{
	public struct Rect
	{
		/// <summary>
		/// Read-only here; Unity's Rect properties are settable.
		/// </summary>
		public float x { get; }
		public float y { get; }
		public float width { get; }
		public float height { get; }

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}
}
