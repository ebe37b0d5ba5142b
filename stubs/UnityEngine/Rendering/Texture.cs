// Stand-in for UnityEngine.Texture (a blank texture; its size is 0 by 0).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; }
		public int height { get; }
	}
}
