/*
 * Singleton that holds show and hide tweens plus a tile prefab and a vertical layout group for
 * listing tiles.
 */
using UnityEngine;
using UnityEngine.UI;

public class PVPTopPlayerRankingController : Singleton<PVPTopPlayerRankingController>
{

    public UITweenController ShowTween;
    public UITweenController HideTween;

    public GameObject TilePrefab;
    public VerticalLayoutGroup TileGrid;

    public void Populate()
    {
    }
}
