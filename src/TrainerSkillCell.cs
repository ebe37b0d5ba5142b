/*
 * Scroller cell data holding one TrainerBuffs value, with a fixed tile prefab name.
 */
using UnityEngine;
using TMPro;

public class TrainerSkillCell : MultiViewScrollerData {

    public TrainerBuffs buff;

    public override string GetPrefabName() {
        return "frontEnd_ss_trainer_skill_tile";
    }

}
