using UnityEngine;

/// <summary>
/// Hands out the prefab of each new hall; in quantum mode halls go once unseen.
/// </summary>
public class HallManager : MonoBehaviour
{
    public static HallManager Instance;
    public GameObject[] commonHallPrefabs;
    public GameObject[] rareHallPrefabs;
    public bool allowRare = false;
    public bool isQuantum = true;
    // Flipped on each recount of the halls' distances; it starts equal to HallPart.lastScanID.
    public bool scanID = true;
    public float rareChance = 0.2f;

    void Awake()
    {
        Instance = this;
    }

    public GameObject RandomHallPrefab()
    {
        if (allowRare && Random.Range(0f, 1f) < rareChance)
        {
            return rareHallPrefabs[Random.Range(0, rareHallPrefabs.Length)];
        }
        return commonHallPrefabs[Random.Range(0, commonHallPrefabs.Length)];
    }
}
