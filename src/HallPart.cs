/*
 * One hallway segment in a graph linked through its HallConnectPoints. Start makes it the parent
 * of its child connect points and of its NotVisibleDetector. RecursiveGetHallsAway floods out
 * through linked points, storing each hall's step count, with the flipping scan flag as the
 * visited mark. When the manager is quantum, OnNotVisible unlinks neighbours and destroys the
 * hall; Update calls it for halls judged disconnected.
 */
using UnityEngine;


public class HallPart : MonoBehaviour
{
    public HallManager manager;
    public HallConnectPoint[] connectPoints;

    public int hallsAwayFromPlayer;
    
    public NotVisibleDetector visDetector;
    
    public bool lastScanID = true;

    public bool ignoreDisconnected = false;
    
    // Start is called before the first frame update
    void Start()
    {
        manager = HallManager.Instance;
        visDetector = GetComponentInChildren<NotVisibleDetector>();
        visDetector.parrent = this;
        connectPoints = GetComponentsInChildren<HallConnectPoint>();
        for (int i = 0; i < connectPoints.Length; i++)
        {
            connectPoints[i].parrentPart = this;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GetIsDisconnected())
        {
            OnNotVisible();
        }
    }

    public bool GetIsDisconnected()
    {
        if (ignoreDisconnected || Player.Instance.currentHall == this) return false;
        // Distance 0 on a hall that is not the player's current hall counts as disconnected.
        if (hallsAwayFromPlayer == 0) return true;
        bool success = false;
        // One linked connect point is enough to keep the hall; none means disconnected.
        for (int i = 0; i < connectPoints.Length; i++)
        {
            if (connectPoints[i].otherConnectPoint != null)
            {
                success = true;
                break;
            }
        }
        if (!success)
        {
            return true;
        }
        return false;
    }
    
    public void OnNotVisible()
    {
        if (manager.isQuantum)
        {
            for (int i = 0; i < connectPoints.Length; i++)
            {
                if (connectPoints[i].otherConnectPoint == null) continue;
                // Clearing the neighbour's side lets that point spawn a fresh hall later, since
                // its Update only acts when connectedHallPart is null.
                connectPoints[i].otherConnectPoint.connectedHallPart = null;
                connectPoints[i].otherConnectPoint.otherConnectPoint = null;
            }
            Destroy(this.gameObject);
        }
    }
    
    public void RecursiveGetHallsAway(int last, bool scanID)
    {
        hallsAwayFromPlayer = last;
        lastScanID = scanID;
        for (int i = 0; i < connectPoints.Length; i++)
        {
            if (connectPoints[i].otherConnectPoint == null) continue;
            // Depth-first: each hall is set once per scan by whichever path reaches it first,
            // which need not be the shortest.
            if (connectPoints[i].otherConnectPoint.parrentPart.lastScanID != scanID)
            {
                connectPoints[i].otherConnectPoint.parrentPart.RecursiveGetHallsAway(last + 1, scanID);
            }
        }
    }
}
