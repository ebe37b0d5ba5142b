/*
 * Plays a looping live feed of battle results between an ally and an opponent. AddToLiveFeed
 * stores each result in a list and starts a single coroutine the first time. The coroutine cycles
 * through the list forever, wrapping back to the first entry. For each entry it loads both
 * portraits and names, then plays either the victory ticker followed by the score ticker, or the
 * defeat ticker alone. Both paths take the same total time per entry.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine.UI;

public class FactionFeudLiveFeedTileScript : MonoBehaviour
{
    public Image AllyPortraitImg;
    public Image OppPortraitImg;

    public LORNETIATextMeshProUGUI val_AllyName;
    public LORNETIATextMeshProUGUI val_OppName;
    public LORNETIATextMeshProUGUI val_WarScorePlus;

    [Header("Ticker Box Roots")]
    public GameObject TickerVictoryRoot;
    public GameObject TickerDefeatRoot;
    public GameObject TickerScoreRoot;

    [Header("Tweens")]
    public UITweenController ResetTween;
    public UITweenController ShowTween;
    public UITweenController HideTween;
    public UITweenController AllyDefeatedTween;
    public UITweenController OppDefeatedTween;
    public UITweenController TickerShowTween;
    public UITweenController TickerHideTween;

    private Coroutine liveFeedCo;
    private List<LiveFeedData> LiveFeedDataList = new List<LiveFeedData>();

    /// <summary>
    /// Starts at -1 so that the coroutine's first step lands on index 0.
    /// </summary>
    private int curLiveFeedIndex = -1;

	/// <summary>
	/// Plays the reset tween at startup, so the tile begins in its reset pose before any feed entry
	/// is shown.
	/// </summary>
	void Start ()
    {
        this.ResetTween.Play();
	}

	void Update ()
    {

	}

    public void AddToLiveFeed(string allyName, string oppName, string allyPortraitPath, string oppPortraitPath, bool isAllyWinner, int warScorePlus)
    {
        LiveFeedData data = new LiveFeedData();
        data.allyName = allyName;
        data.oppName = oppName;
        data.allyPortraitPath = allyPortraitPath;
        data.oppPortraitPath = oppPortraitPath;
        data.isAllyWinner = isAllyWinner;
        data.warScorePlus = warScorePlus;
        
        this.LiveFeedDataList.Add(data);

        // Only one coroutine is started. Later entries are simply appended, and the running loop
        // reaches them when the list wraps.
        if (this.liveFeedCo == null)
            this.liveFeedCo = StartCoroutine(LiveFeedCo());
    }

    private IEnumerator LiveFeedCo()
    {
        for(;;)
        {
            // iterate
            if (this.curLiveFeedIndex + 1 < this.LiveFeedDataList.Count)
                this.curLiveFeedIndex += 1;
            else
            {
                // The index wraps once it passes the end. With 3 entries the order is 0, 1, 2, 0,
                // and so on. Entries added mid-cycle are shown before the wrap because Count is
                // read on each pass.
                this.curLiveFeedIndex = 0;
            }
                

            // An empty list sends the coroutine to yield break, which ends the feed.
            if (this.LiveFeedDataList.Count > 0)
            {
                // reset
                this.ResetTween.Play();
                // This short pause after the reset tween comes before the new names and portraits
                // are written.
                yield return new WaitForSeconds(0.1f);

                // prep
                LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(this.LiveFeedDataList[this.curLiveFeedIndex].allyPortraitPath, this.AllyPortraitImg);
                LORNETIAResourceManager.Instance.LoadOnDemandLooseTextureToImage(this.LiveFeedDataList[this.curLiveFeedIndex].oppPortraitPath, this.OppPortraitImg);

                this.val_AllyName.text = this.LiveFeedDataList[this.curLiveFeedIndex].allyName;
                this.val_OppName.text = this.LiveFeedDataList[this.curLiveFeedIndex].oppName;
                this.val_WarScorePlus.text = this.LiveFeedDataList[this.curLiveFeedIndex].warScorePlus.ToString();

                // The portrait tints are set to white before the show tween plays.
                this.AllyPortraitImg.color = Color.white;
                this.OppPortraitImg.color = Color.white;

                // show
                this.ShowTween.Play();
                yield return new WaitForSeconds(2f);

                // turn off ticker boxes
                this.TickerVictoryRoot.SetActive(false);
                this.TickerDefeatRoot.SetActive(false);
                this.TickerScoreRoot.SetActive(false);

                // ticker
                if (this.LiveFeedDataList[this.curLiveFeedIndex].isAllyWinner == true)
                {
                    // defeat other
                    this.OppDefeatedTween.Play();

                    // ticker box
                    this.TickerVictoryRoot.SetActive(true);

                    // show ticker
                    yield return new WaitForSeconds(1f);
                    this.TickerShowTween.Play();
                    // The victory path waits 1, 2, 2 and 2 seconds. The defeat path waits 1 and 6
                    // seconds. Both add up to 7 seconds, so each entry takes 0.1 + 2 + 7 + 1 + 0.4
                    // = 10.5 seconds either way.
                    yield return new WaitForSeconds(2f);
                    this.TickerHideTween.Play();
                    yield return new WaitForSeconds(2f);
                    this.TickerVictoryRoot.SetActive(false);

                    // show score
                    this.TickerScoreRoot.SetActive(true);
                    this.TickerShowTween.Play();
                    yield return new WaitForSeconds(2f);
                    this.TickerHideTween.Play();
                }
                else
                {
                    // defeat ally
                    this.AllyDefeatedTween.Play();

                    // ticker box
                    this.TickerDefeatRoot.SetActive(true);

                    // show ticker
                    yield return new WaitForSeconds(1f);
                    this.TickerShowTween.Play();
                    yield return new WaitForSeconds(6f);
                    this.TickerHideTween.Play();
                }

                // wait
                yield return new WaitForSeconds(1f);

                // hide
                this.HideTween.Play();
                yield return new WaitForSeconds(0.4f);
            }
            else
            {
                yield break;
            }
        }
    }
}

/// <summary>
/// Holds one feed entry. Every field is copied from AddToLiveFeed's arguments, and the coroutine
/// reads them by index.
/// </summary>
public class LiveFeedData : MonoBehaviour
{
    public string allyName;
    public string oppName;
    public string allyPortraitPath;
    public string oppPortraitPath;
    public bool isAllyWinner;
    public int warScorePlus;
}   
