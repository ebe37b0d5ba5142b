/*
 * Serializable set of UI references: info group, league image, player name and talent text.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

[Serializable]
public class PVPLabels
{
    public GameObject InfoGroup;
    
    public Image League;

    public TMPro.LORNETIATextMeshProUGUI PlayerName;
   
    public TMPro.LORNETIATextMeshProUGUI PlayerTalent;
}
