using UnityEngine;

/// <summary>
/// Holds effect prefabs for battle; the suffixes mark high- and low-resolution variants, and only
/// the gem match effect has no high-resolution field here.
/// </summary>
public class BattleVFXContainerScript : MonoBehaviour
{
    public GameObject GemMatch_LowRezPrefab;
    public GameObject Blast_HiRezPrefab;
    public GameObject Blast_LowRezPrefab;
    public GameObject GemAdd_HiRezPrefab;
    public GameObject GemAdd_LowRezPrefab;
    public GameObject GemFly_HiRezPrefab;
    public GameObject GemFly_LowRezPrefab;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
