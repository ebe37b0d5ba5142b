/*
 * On enable, collects every ParticleSystem under this object, inactive ones included, adds a
 * VFX_ParticleCleanup to any lacking one, then polls every half second until all have stopped and
 * deactivates or destroys the object as OnlyDeactivate says.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System.Collections;

public class VFXAutoDestructShuriken : MonoBehaviour {

    public bool OnlyDeactivate;

    List<ParticleSystem> pSystems = new List<ParticleSystem>();
    List<ParticleSystem> finished = new List<ParticleSystem>();

    void OnEnable() {
        var systems = GetComponentsInChildren<ParticleSystem>(true);

        //for self-cleaning of materials

        pSystems = systems.ToList();
        foreach (var system in pSystems) {
            if (system.GetComponent<VFX_ParticleCleanup>() == null)
                system.gameObject.AddComponent<VFX_ParticleCleanup>();
        }

        StartCoroutine("CheckIfAlive");
    }

    IEnumerator CheckIfAlive() {
        while (true) {
            yield return new WaitForSeconds(0.5f);

            finished.Clear();
            foreach (var system in pSystems) {
                if (!system.IsAlive(true)) {
                    finished.Add(system);
                }
            }

            // With no particle systems at all, 0 >= 0 holds, so the object goes on the first
            // check.
            if (finished.Count >= pSystems.Count) {
                if (OnlyDeactivate) { gameObject.SetActive(false); }
                else { Destroy(gameObject); }

                break;
            }
        }
    }
}
