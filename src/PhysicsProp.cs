using UnityEngine;

/// <summary>
/// Destroys the prop once the hall it was last recorded in no longer exists.
/// </summary>
public class PhysicsProp : MonoBehaviour
{
    public HallPart currentHallPart;
    
    void Update()
    {
        if (currentHallPart == null)
        {
            Destroy(this.gameObject);
        }
    }
}
