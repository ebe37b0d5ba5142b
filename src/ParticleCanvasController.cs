using UnityEngine;

// The canvas over the fight where effects fly: spawn points and effects placed over their targets.
public class ParticleCanvasController : Singleton<ParticleCanvasController>
{
	public Transform VFXSpawnPointAbility;

	public GameObject SpawnVFX(GameObject prefab, Transform target)
	{
		GameObject vfx = transform.InstantiateAsChild(prefab);
		vfx.transform.position = target.position;
		return vfx;
	}
}
