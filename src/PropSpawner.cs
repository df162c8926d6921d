/*
 * Single-use spawner: at Start it instantiates a random prefab from the list at its position, with
 * a random rotation or its own, ties any PhysicsProp to the enclosing HallPart, then destroys
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class PropSpawner : MonoBehaviour
{
    public List<GameObject> prefabs;
    public bool randomRotation = true;
    void Start()
    {
        // Integer Random.Range excludes Count, so every index in the list can be chosen.
        Transform spawned = Instantiate(prefabs[Random.Range(0, prefabs.Count)]).transform;
        spawned.position = this.transform.position;
        if (randomRotation)
        {
            spawned.rotation = Random.rotation;
        }else
        {
            spawned.rotation = this.transform.rotation;
        }

        PhysicsProp prop = spawned.GetComponent<PhysicsProp>();
        if (prop!=null)
        {
            // Without this link the prop would destroy itself on its first Update, since
            // PhysicsProp deletes props whose hall is null.
            prop.currentHallPart = GetComponentInParent<HallPart>();
        }
        
        Destroy(this.gameObject);
    }
}
