/*
 * Fades the _TintColor alpha of every child renderer's material: after FadeStartDelay seconds,
 * alpha drops by deltaTime/FadeSpeed each frame, so FadeSpeed is the fade's length in seconds, and
 * Update stops working once alpha reaches zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class VFX_MeshFadeOut : MonoBehaviour {
    public float FadeStartDelay = 2f;
    public float FadeSpeed = 1f;

    private List<Material> mCurrentMats;

    private bool mInitDone;
    private float mTimer;
    private bool mFadeDone;
    private float mAlpha = 1f;

    void Start() {
        Init();
    }

    private void Init() {
        mCurrentMats = new List<Material>();

        var renderers = GetComponentsInChildren<Renderer>(true);
        foreach (var each in renderers) {
            var m = each.material;
            if (m != null) {
                mCurrentMats.Add(m);
            }
        }

        mInitDone = true;
    }

    void Update() {
        if (mFadeDone) {
            return;
        }

        if (!mInitDone) {
            Init();
        }

        mTimer += Time.deltaTime;

        if (mTimer >= FadeStartDelay) {
            // Example: with FadeSpeed 1 at 60 fps, alpha falls by about 1/60 per frame and reaches
            // 0 after roughly one second.
            mAlpha -= Time.deltaTime / FadeSpeed;
            foreach (var each in mCurrentMats) {
                // Materials without this property are left untouched.
                if (each.HasProperty("_TintColor")) {
                    var color = each.GetColor("_TintColor");
                    color.a = mAlpha;
                    each.SetColor("_TintColor", color);
                }
            }

            if (mAlpha <= 0f) {
                mFadeDone = true;
            }
        }
    }
}
