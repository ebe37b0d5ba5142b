/*
 * Adds per-ability target tweens to the enemy ability tray, and scales the tray down when it is
 * narrow. PlayTargetTween maps an ability index onto the tween arrays in reverse order. Each
 * frame, Update shrinks scaleOffset when there are three or more tiles and the width is under 680.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HUDEnemyAbilitiesController : HUDCommonAbilitiesController {
    public static string PREFAB_NAME = "battle_hud_enemy_abilities";
    
    public UITweenController[] showTargetTweens;
    public UITweenController[] hideTargetTweens;

    public GameObject scaleOffset;
    
    // Reverse iteration to go bottom up
    public void PlayTargetTween(bool show, int abilityIndex) {
        // With 4 tiles, ability 0 maps to tween 3; an index past the tween array plays nothing.
        abilityIndex = TileScripts.Count - 1 - abilityIndex;
        UITweenController[] tweens = show ? showTargetTweens : hideTargetTweens;
        var tween = abilityIndex < tweens.Length ? tweens[abilityIndex] : null;
        if (tween != null) {
            tween.Play();
        }
    }

    public bool isPlayingShowTargetTween() {
        // Null entries are skipped.
        return showTargetTweens.Any(t => t != null && t.AnyTweenPlaying());
    }
    
    private void Update() {
        // Check width to make sure things fit
        RectTransform rt = gameObject.GetComponent<RectTransform>();
        // With two or fewer tiles the scale is left as it is.
        if (rt != null && TileScripts.Count > 2) {
            // The min width for 3 buttons is 576f. Up to 680f for 4 buttons.
            float rectWidth = rt.GetWidth(); 
            if (rectWidth < 680f) {

                // A width of 628 gives a factor of 0.5 and a scale of 0.925; at 576 or below,
                // Mathf.Lerp clamps its factor and the scale stays 0.85.
                float lerpFactor = (rectWidth - 576f) / 104f;
                float scaleValue = Mathf.Lerp(1f, 0.85f, 1f - lerpFactor);
                scaleOffset.transform.localScale = new Vector3(scaleValue, scaleValue, 1f);
            } else {
                scaleOffset.transform.localScale = Vector3.one;
            }
        }
    }
}
