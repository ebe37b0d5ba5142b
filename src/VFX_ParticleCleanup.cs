using UnityEngine;

public class VFX_ParticleCleanup : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Destroys the renderer's materials along with the object so they are not left behind.
    /// </summary>
    void OnDestroy() {
        Renderer renderer = GetComponent<Renderer>();
        if (renderer != null) {
            if (renderer.materials != null) {
                foreach (var mat in renderer.materials) {
                    UnityEngine.Object.DestroyImmediate(mat);
                }
            }
        }
    }
}
