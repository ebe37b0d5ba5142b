/*
 * Builds one leaderboard trophy tile: a header with the trophy name, an optional faction flag, and
 * a grid of prize tiles. Populate resets the tile straight away and stores the rewards, but the
 * prize tiles are built later. Update waits one frame and then calls PopulateTiles. PopulateTiles
 * creates one child per reward, starts a coroutine that fills each child once its
 * PrizeButtonTileScript exists, and then puts the two spacers at the grid's ends.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class FactionFeudLeaderboardTrophyTileScript : MonoBehaviour
{
    public GameObject TrophyHeader;
    public LORNETIATextMeshProUGUI val_trophyName;
    public GameObject PrizeTileTemplate;
    public GameObject PrizeGridRoot;
    public GameObject[] Spacers;
    public GameObject MyFactionFlagRoot;


    private int populateWaitTicks = 0;
    private bool isPopulating = false;
    private RewardEntry[] rewardArray = null;
    
    public void Populate(string trophyName, RewardEntry[] rewardArray, bool isMyRank = false)
    {
        // The prize template is fetched again on every call, so any template assigned in the
        // Inspector is replaced.
        this.PrizeTileTemplate = UIPrefabs.GetPrefab("frontEnd_prize_button_tile");

        // trophy header
        if (string.IsNullOrEmpty(trophyName))
        {
            // A reused tile shows the header again once it has a name.
            if (this.TrophyHeader != null)
                this.TrophyHeader.SetActive(false);
        }
        else
        {
            if (this.TrophyHeader != null)
                this.TrophyHeader.SetActive(true);
            if (this.val_trophyName != null)
                this.val_trophyName.text = trophyName;
        }

        // My faction flag root
        if (this.MyFactionFlagRoot != null)
        {
            if (isMyRank == true)
                this.MyFactionFlagRoot.SetActive(true);
            else
                this.MyFactionFlagRoot.SetActive(false);
        }

        // hide spacers
        this.Spacers[0].SetActive(false);
        // The spacers are hidden before the clear-out loop below, so its activeSelf check skips
        // them. Spacers must hold at least two entries.
        this.Spacers[1].SetActive(false);

        // clear out rewards
        foreach (Transform pointRewardTile in this.PrizeGridRoot.transform)
        {
            // Only active children are destroyed, so inactive objects in the grid survive, such as
            // the spacers just hidden. Unity's Destroy takes effect at the end of the frame.
            if (pointRewardTile.gameObject.activeSelf)
            {
                GameObject.Destroy(pointRewardTile.gameObject);
            }
        }

        // These three fields hand the work over to Update. Calling Populate again before the build
        // runs replaces the stored rewards and restarts the one-frame wait.
        this.populateWaitTicks = 0;
        this.isPopulating = true;
        this.rewardArray = rewardArray;
    }

    void Update()
    {
        if (this.isPopulating == true)
        {
            // The first Update after Populate only raises the count from 0 to 1, and the second
            // Update builds the tiles. This gives the Destroy calls above a frame to finish first.
            if (populateWaitTicks < 1)
            {
                populateWaitTicks += 1;
            }
            else
            {
                PopulateTiles();
                this.isPopulating = false;
            }
        }
    }

    public void PopulateTiles()
    {
        // rewards
        if (this.rewardArray != null)
        {
            for (int i = 0; i < this.rewardArray.Length; i++)
            {
                GameObject pointRewardTile = this.PrizeGridRoot.InstantiateAsChild(this.PrizeTileTemplate);
                pointRewardTile.SetActive(true);
                StartCoroutine(PopulatePrizeTile(pointRewardTile, this.rewardArray[i]));
            }
        }

        // show spacers
        this.Spacers[0].SetActive(true);
        this.Spacers[1].SetActive(true);

        // position spacers
        this.Spacers[0].transform.SetSiblingIndex(0);
        // childCount already includes the newly created prize tiles. With 3 tiles and 2 spacers
        // there are 5 children, so the second spacer moves to index 4.
        this.Spacers[1].transform.SetSiblingIndex(this.Spacers[1].transform.parent.childCount - 1);
    }

    private IEnumerator PopulatePrizeTile(GameObject tile, RewardEntry rewardEntry)
    {
        // Polls once per frame until the component is found. If the component never appears, the
        // loop never ends.
        while (tile.GetComponent<PrizeButtonTileScript>() == null)
        {
            yield return 0;
        }

        tile.GetComponent<PrizeButtonTileScript>().Populate(rewardEntry, false, false);
    }
}
