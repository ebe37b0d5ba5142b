/*
 * Displays one PVP opponent card. Populate stores the opponent data, turns each resolvable
 * wrestler entry into a WrestlerItem, rebuilds one character blade per item under the grid, and
 * fills in the name, elo and talent text. Each frame, Update fades the info panel by the card's
 * world x position, so only cards near the center show details. Boost visuals are set separately
 * through SetBoostCount.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PVPOpponentMatchTileScript : MonoBehaviour
{
    public LORNETIATextMeshProUGUI OpponentName;
    public LORNETIATextMeshProUGUI OpponentElo;
    public LORNETIATextMeshProUGUI TeamTalent;

    [SerializeField] GameObject OpponentCharacterBladeGrid;
    [SerializeField] GameObject InfoRoot;
    [SerializeField] UITweenController ShowInfoTween;
    [SerializeField] UITweenController HideInfoTween;

    PVPOffensiveSSController pvpController;

    WPOpponentData mData;
    PVEPrepScreenWrestlerSlot[] mOpponentSlots;

    public List<WrestlerItem> opponentItems;

    public GameObject BoostVFX;
    public LORNETIATextMeshProUGUI val_BoostCounter;
    public GameObject BuffVFX;
    public LORNETIATextMeshProUGUI BuffCountText;
    public List<CharacterBladeScript> opponentBlades;

    public Action onClickTalent;
    public WPOpponentData data
    {
        get
        {
            return mData;
        }
    }

    public void Populate(WPOpponentData aData, bool _player_owned_ss = false)
    {
        if (pvpController == null)
        {
            // Resolved once and then cached; the search starts at the parent, so a controller on
            // this object itself is not found.
            pvpController = transform.parent.GetComponentInParent<PVPOffensiveSSController>();
        }

        mData = aData;
        List<WrestlerItem> tempItemList = new List<WrestlerItem>();

        if (mData.wrestlerData != null)
        {
            for (int i = 0; i < mData.wrestlerData.Length; i++)
            {               
                // Null entries, and IDs the wrestler data manager cannot resolve, are dropped
                // without leaving a gap, so blade index i counts only the kept wrestlers.
                if (mData.wrestlerData[i] != null)
                {
                    WrestlerData wrestlerData = DataManager<WrestlerDataManager, WrestlerData>.Instance.GetData(mData.wrestlerData[i].ID, true);

                    if (wrestlerData != null)
                    {
                        WrestlerItem item = new WrestlerItem(mData.wrestlerData[i], 0, _player_owned_ss);
                        tempItemList.Add(item);
                    }
                }
            }
        }
        opponentItems = tempItemList;

        int teamTalent = 0;
        // Old blades are destroyed and the list is cleared before rebuilding, so repeated Populate
        // calls don't stack blades.
        OpponentCharacterBladeGrid.transform.DestroyAllChildren();
        opponentBlades.Clear();
        for (int i = 0; i < tempItemList.Count; i++)
        {
            GameObject tempObj = OpponentCharacterBladeGrid.InstantiateAsChild(UIPrefabs.GetPrefab("frontEnd_characterBlade_opponent"));
            CharacterBladeScript characterBladeScript = tempObj.GetComponent<CharacterBladeScript>();            
            opponentBlades.Add(characterBladeScript);
            characterBladeScript.Populate(tempItemList[i], true, i, false, null, false);
        }

        // Each text field is optional; an unassigned reference is skipped.
        if (OpponentName)
            OpponentName.text = mData.playerName;
        if (OpponentElo)
            OpponentElo.text = mData.elo.ToString();
        if (TeamTalent)
            TeamTalent.text = mData.talent.ToString();

        UpdateBoostCount();
    }
    public void UpdateBoostCount()
    {
    }

    public void SetBoostCount(int boostCount = 0)
    {
        // Zero or negative counts hide the effect and return early, leaving the old counter text
        // in place.
        if(boostCount < 1)
        {
            BoostVFX.SetActive(false);
            return;
        }

        BoostVFX.SetActive(true);
        val_BoostCounter.text = boostCount.ToString();
    }


    public IEnumerator UpdateRPSFXSequence(float _wait = 0f)
    {
        // A zero wait skips the timed yield; after that the coroutine checks once per frame until
        // the object is active in the hierarchy.
        if (_wait != 0f)
        {
            yield return new WaitForSeconds(_wait);
        }

        while (!gameObject.activeInHierarchy)
        {
            yield return null;
        }

        UpdateRPSFX();
    }
    void UpdateRPSFX()
    {
    }
    public void StopRPSCoroutine()
    {
    }
    public void OnClickInfo()
    {
        // Looks the controller up through UIManager rather than using the field Populate caches;
        // nothing happens if no such screen is found.
        PVPOffensiveSSController pvpController = UIManager.Instance.GetScreen<PVPOffensiveSSController>();
        if (pvpController != null)
        {
            pvpController.ShowSSInfo(0, true);
        }
    }


    void Update()
    {
        float baseDistance = 1.2f;
        float modDistance = 0.1f;

        // Cards within 1.2 units of x = 0 show info; inside 0.1 the alpha is full, and beyond that
        // it falls linearly.
        if (gameObject.transform.position.x < baseDistance && gameObject.transform.position.x > -baseDistance)
        {
            if (gameObject.transform.position.x < modDistance && gameObject.transform.position.x > -modDistance)
            {
                InfoRoot.SetActive(true);
                InfoRoot.GetComponent<CanvasGroup>().alpha = 1f;
            }
            else
            {
                // Maps |x| from 0.1..1.2 onto 0..1; for x = 0.65, (0.65 - 0.1) / 1.1 = 0.5, giving
                // alpha 0.5.
                float distanceAdjusted = (Mathf.Abs(gameObject.transform.position.x) - modDistance) / (baseDistance - modDistance);

                InfoRoot.SetActive(true);
                InfoRoot.GetComponent<CanvasGroup>().alpha = 1f - distanceAdjusted;
            }
        }
        else
        {
            InfoRoot.SetActive(false);
        }
    }
}
