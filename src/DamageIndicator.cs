/*
 * Shows a damage number and plays one tween for player 0 or player 1, then destroys its own object
 * when that tween finishes. A static per-player list, shared by all indicators, records the tweens
 * that are playing. Its length picks the next tween controller in round-robin order, finished
 * entries are set to -1, and the list is cleared once every entry is done.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;

public class DamageIndicator : MonoBehaviour
{
    public LORNETIATextMeshProUGUI damageLabel;

    public UITweenController[] tweenControllers_P1;
    public UITweenController[] tweenControllers_P2;

    /// <summary>
    /// The list is static, so it spans every indicator; it is indexed by player, and only 0 and 1
    /// exist.
    /// </summary>
    private static List<int>[] playingList = new List<int>[2] { new List<int>(), new List<int>() };

    private class CallbackParam
    {
        public int idx;
        public int playerIndex;

        public CallbackParam(int i, int pi)
        {
            idx = i;
            playerIndex = pi;
        }
    };

    public void Setup(int playerIndex, int damage)
    {
        Color negativeColor = Color.red;
        Color positiveColor = Color.green;

        if (damageLabel != null)
        {
            damageLabel.text = Mathf.Abs(damage).ToString();
            // Zero or positive damage is shown in red and negative damage in green, always as an
            // absolute value, e.g. -15 shows "15" in green.
            damageLabel.color = (damage >= 0) ? negativeColor : positiveColor;
        }

        UITweenController[] tweenController = playerIndex == 0 ? tweenControllers_P1 :
                                              playerIndex == 1 ? tweenControllers_P2 : null;

        if (tweenController != null)
        {
            // For example, with 3 controllers and 4 entries already in the list, controller 1 is
            // used.
            int idx = GetTweenIndex(playerIndex);
            if (idx >= 0 && idx < tweenController.Length && tweenController[idx] != null)
            {
                int srcIdx = idx;
                playingList[playerIndex].Add(idx);
                // idx now becomes this entry's position in the list, which the callback uses to
                // mark it finished; the tween itself is still chosen by srcIdx.
                idx = playingList[playerIndex].Count - 1;

                tweenController[srcIdx].PlayWithCallbackAndParam(TweenDoneCallback, new CallbackParam(idx, playerIndex), true);
            }
        }
    }

    private void TweenDoneCallback(object param)
    {
        CallbackParam cbParam = (CallbackParam)param;
        int idx = cbParam.idx;
        if (idx >= 0 && idx < playingList[cbParam.playerIndex].Count)
        {
            playingList[cbParam.playerIndex][idx] = -1;
        }

        // destroy if all animations done
        bool bIsAllDone = true;
        for (int i = 0; i < playingList[cbParam.playerIndex].Count; i++)
        {
            if (playingList[cbParam.playerIndex][i] >= 0)
            {
                bIsAllDone = false;
                break;
            }
        }
        // The list is cleared only once all of its entries are done, so the round-robin restarts
        // at controller 0.
        if (bIsAllDone)
        {
            playingList[cbParam.playerIndex].Clear();
        }

        // The indicator destroys itself when its own tween ends, whether or not other entries are
        // still playing.
        Destroy(this.gameObject);
    }

    private int GetTweenIndex(int playerIndex)
    {
        UITweenController[] tweenController = playerIndex == 0 ? tweenControllers_P1 :
                                              playerIndex == 1 ? tweenControllers_P2 : null;

        return playingList[playerIndex].Count % tweenController.Length;
    }
}
