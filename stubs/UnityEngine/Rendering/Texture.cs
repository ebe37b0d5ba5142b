// Stand-in for UnityEngine.Texture (a blank texture with a size).
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; }
		public int height { get; set; }
	}
}
