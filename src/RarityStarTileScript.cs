/*
 * Groups star images, star sprites and five tweens for a rarity star display, exposing the first
 * star image as MainStar.
 */
using UnityEngine;
using UnityEngine.UI;

public class RarityStarTileScript : MonoBehaviour {
    
    public UITweenController EvolveTween;
    public UITweenController GlowTween;
    public UITweenController PulseTween;
    public UITweenController AmbientTween;
    public UITweenController FadeOutTween;

    [SerializeField]  Image[] mStars;

    [SerializeField]  Sprite[] StarSprites;

    /// <summary>
    /// Needs at least one entry in mStars; otherwise indexing throws.
    /// </summary>
    public Image MainStar { get { return mStars[0]; } }

    void Start() {

    }

    public void Populate()
    {
    }
}
