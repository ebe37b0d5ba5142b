using UnityEngine;

// Takes the animation events of a wrestler's clips: each hit of an attack deals its share of the move's damage.
public class WrestlerClipEventReceiver : MonoBehaviour
{
	public void OnAttackHit(float damagePercentage)
	{
		Singleton<WPGame>.Instance.OnAttackAnimationEvent(this, damagePercentage);
	}
}
