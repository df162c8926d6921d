/*
 * Despawns halls away from the player: each frame it calls OnNotVisible on its parent when that
 * hall is more than 3 steps away, or more than 1 step away and outside the camera's 80-degree
 * cone. Once the parent is gone, it removes itself.
 */
using UnityEngine;


public class NotVisibleDetector : MonoBehaviour
{
    public HallPart parrent;
    
    public void Update()
    {
        if (parrent == null)
        {
            Destroy(this);
            return;
        }
        
        if (parrent.hallsAwayFromPlayer > 3)
        {
            parrent.OnNotVisible();
        }else if (parrent.hallsAwayFromPlayer > 1 && !IsVisible())
        {
            parrent.OnNotVisible();
        }
    }
    public bool IsVisible()
    {
        Vector3 camLookVector = Camera.main.transform.rotation * Vector3.forward;
        Vector3 toTarget = this.transform.position - Camera.main.transform.position;
        return (Vector3.Angle(camLookVector, toTarget) < 80f);
    }
}
