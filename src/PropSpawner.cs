using System.Collections.Generic;
using UnityEngine;

public class PropSpawner : MonoBehaviour
{
    public List<GameObject> prefabs;
    public bool randomRotation = true;
    void Start()
    {
        // Integer Random.Range excludes Count, so any index can be picked; an empty list throws.
        Transform transform = Instantiate(prefabs[Random.Range(0, prefabs.Count)]).transform;
        transform.position = this.transform.position;
        if (randomRotation)
        {
            transform.rotation = Random.rotation;
        }else
        {
            transform.rotation = this.transform.rotation;
        }

        PhysicsProp prop = transform.GetComponent<PhysicsProp>();
        if (prop!=null)
        {
            // Tied to the enclosing hall so the prop is removed with it.
            prop.currentHallPart = GetComponentInParent<HallPart>();
        }
        
        Destroy(this.gameObject);
    }
}
