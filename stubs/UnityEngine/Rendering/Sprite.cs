// Stand-in for UnityEngine.Sprite (a blank named sprite).
namespace UnityEngine
{
	public class Sprite : Object
	{
		// The sprite takes its texture's name, so the screen print shows what was loaded.
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { name = texture.name };
		}
	}
}
