/*
 * Spends powerRequired spark charge to flip the on flag and swap the mesh between the on and off
 * materials; with too little charge nothing changes.
 */
using UnityEngine;


public class AltSpark : SparkDetector
{
    public bool on = false;
    public Material onM;
    public Material offM;
    
    public override void onSpark()
    {
        if (Player.Instance.sparkCharge < powerRequired)
        {
            return;
        }
        Player.Instance.sparkCharge -= powerRequired;
        on = !on;
        
        if (on)
        {
            GetComponent<MeshRenderer>().material = onM;
        }
        else
        {
            GetComponent<MeshRenderer>().material = offM;
        }
    }
}
