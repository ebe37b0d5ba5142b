// Stand-in for UnityEngine.WaitForEndOfFrame (resume after LateUpdate of the frame).
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
