/*
 * onScan sends this object's name and description to the scan panel.
 */
using UnityEngine;


public class ScanObject : MonoBehaviour
{
    public string scanName;
    public string scanDesc;
    
    public void onScan()
    {
        InfoPanel2.ScanObject(scanName, scanDesc);
    }
}
