/*
 * When the component starts, puts one active copy of VFX_Prefab under each object in TrailObjs.
 */
using UnityEngine;

public class VFX_Fuse_Trail : MonoBehaviour {

	public GameObject VFX_Prefab;
	public GameObject[] TrailObjs;

	void Start(){
		foreach(GameObject trail in TrailObjs){
			GameObject obj = trail.InstantiateAsChild(VFX_Prefab);
			obj.SetActive(true);
		}
	}

}
