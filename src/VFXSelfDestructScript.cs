/*
 * Destroys its object DestroyTime seconds after Start, and when destroyed, immediately destroys
 * the materials of its Renderer if one is present.
 */
using UnityEngine;

public class VFXSelfDestructScript : MonoBehaviour {

    //self-destruction settings
    public float DestroyTime = 1.3f;

    // Use this for initialization
    void Start() {
        Destroy(gameObject, DestroyTime);
    }

    void OnDestroy() {
        Renderer renderer = GetComponent<Renderer>();
        if (renderer != null) {
            if (renderer.materials != null) {
                foreach (var mat in renderer.materials) {
                    DestroyImmediate(mat);
                }
            }
        }
    }
}
