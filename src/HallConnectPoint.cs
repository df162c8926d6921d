/*
 * Grows the hallway on demand: an unlinked point spawns a random hall prefab at its own position
 * and rotation when its parent hall is near the player and in view, then links with the new hall's
 * root point in both directions. Entering its trigger renumbers hall distances starting from this
 * hall for the player, or records the hall for a physics prop.
 */
using UnityEngine;


public class HallConnectPoint : MonoBehaviour
{
    public HallPart connectedHallPart;
    public HallConnectPoint otherConnectPoint;

    public bool isRoot = false;
    public HallPart parrentPart;
    public void Update()
    {
        if (connectedHallPart != null) return;
        // Spawns when the parent is at most 2 halls away and inside the view cone, or at distance
        // 0 regardless of view.
        if ((parrentPart.hallsAwayFromPlayer <= 2 && IsVisible()) || parrentPart.hallsAwayFromPlayer <= 0)
        {
            GameObject newHall = HallManager.Instance.RandomHallPrefab();
            connectedHallPart = Instantiate(newHall).GetComponent<HallPart>();
            connectedHallPart.transform.position = this.transform.position;
            // Integer Random.Range excludes the max, so the extra yaw is 0, 90 or 180 degrees.
            connectedHallPart.transform.rotation = this.transform.rotation * Quaternion.Euler(0f, 90*Random.Range(0, 3), 0f);
            

            // Gives the new hall the scan flag and distance (parent + 1) a scan would have
            // assigned.
            connectedHallPart.lastScanID = HallManager.Instance.scanID;
            
            connectedHallPart.hallsAwayFromPlayer = parrentPart.hallsAwayFromPlayer + 1;

            HallConnectPoint[] points = connectedHallPart.gameObject.GetComponentsInChildren<HallConnectPoint>();
            for (int i = 0; i < points.Length; i++)
            {
                // Only the first root point is linked; if the prefab has none, this point keeps
                // connectedHallPart but no otherConnectPoint.
                if (points[i].isRoot)
                {
                    points[i].connectedHallPart = parrentPart;
                    points[i].otherConnectPoint = this;
                    otherConnectPoint = points[i];
                    return;
                }
            }
        }
    }
    public bool IsVisible()
    {
        Vector3 camLookVector = Camera.main.transform.rotation * Vector3.forward;
        Vector3 toTarget = this.transform.position - Camera.main.transform.position;
        // Visible means within 80 degrees of the camera's forward, regardless of distance or
        // occlusion.
        return (Vector3.Angle(camLookVector, toTarget) < 80f);
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.GetComponentInParent<Player>() != null)
        {
            // Flipping scanID makes every hall's lastScanID stale, so the scan revisits all
            // connected halls.
            HallManager.Instance.scanID = !HallManager.Instance.scanID;
            parrentPart.RecursiveGetHallsAway(0, HallManager.Instance.scanID);
            collider.GetComponentInParent<Player>().currentHall = parrentPart;
        }else if (collider.GetComponentInParent<PhysicsProp>() != null)
        {
            collider.GetComponentInParent<PhysicsProp>().currentHallPart = parrentPart;
        }
    }
}
