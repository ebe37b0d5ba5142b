// Stand-in for UnityEngine.Camera (kept for its enabled state; nothing is drawn).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
	}
}
