using UnityEngine;

public class VFX_ParticlePositionFollower : MonoBehaviour {
    public Transform BoneToFollow;

    // Update is called once per frame
    void Update() {
        // Copies position only, not rotation; BoneToFollow must be set.
        transform.position = BoneToFollow.position;
    }
}
