/*
 * Rift that, while static portalStage is 1, shows and spins its visual and enables its trigger.
 * When the player enters, it sets a static burst, advances InfoPanel1's stage, despawns every hall
 * except the player's current one and swaps HallManager's prefab sets for its own. It then resets
 * portalStage, switches the before and after objects and removes its trigger and itself.
 */
using UnityEngine;


public class Portal : MonoBehaviour
{

    public static int portalStage = 0;
    public GameObject portalThing;
    public float spin = 0f;

    public GameObject[] newCommonPrefabs;
    public GameObject[] newRarePrefabs;

    public GameObject beforeP;
    public GameObject afterP;

    public Collider trigger;
    void Start()
    {
        trigger = GetComponent<Collider>();
    }
    
    void Update()
    {
        UpdatePortalState();
        if (portalThing.activeSelf)
        {
            spin += Time.deltaTime * 500f;
            portalThing.transform.localRotation = Quaternion.Euler(0f, spin, 0f);
        }
    }
    
    public void UpdatePortalState()
    {
        // Stages other than 0 and 1 leave portalThing as it is but keep the trigger off.
        trigger.enabled = portalStage == 1;

        if (portalStage == 0)
        {
            portalThing.SetActive(false);
        }else if (portalStage == 1)
        {
            portalThing.SetActive(true);
        }
    }
    
    public void OnTriggerEnter(Collider other)
    {
        if (!trigger.enabled) return;
        if (other.GetComponentInParent<Player>() == null) return;
        
        Player.staticTime = 1.5f;
        InfoPanel1.Instance.stage++;

        foreach (HallPart hall in FindObjectsOfType<HallPart>())
        {
            if (hall != Player.Instance.currentHall)
            {
                // OnNotVisible only destroys halls when the manager is quantum.
                hall.OnNotVisible();
            }

        }
        
        HallManager.Instance.commonHallPrefabs = newCommonPrefabs;
        HallManager.Instance.rareHallPrefabs = newRarePrefabs;
        
        portalStage = 0;
        beforeP.SetActive(false);
        afterP.SetActive(true);
        
        
        portalThing.SetActive(false);
        Destroy(trigger);
        // With this component gone, later portalStage changes no longer affect this portal.
        Destroy(this);
    }
}
