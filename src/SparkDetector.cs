/*
 * Spark-powered switch: onSpark spends powerRequired charge and swaps the toDisable and toEnable
 * objects; too little charge does nothing. A detector with powerRequired exactly 12 sets portal
 * and core stage to 1 when it fires while core stage is below 1. Once core stage is 1 or more, it
 * refunds its cost and fires again every physics step.
 */
using UnityEngine;


public class SparkDetector : MonoBehaviour
{
    public GameObject[] toDisable;
    public GameObject[] toEnable;
    public float powerRequired;
    
    public void FixedUpdate()
    {
        if (powerRequired == 12f && BigCoreManager.stage >= 1)
        {
            Player.Instance.sparkCharge += powerRequired;
            onSpark();
        }
    }
    
    public virtual void onSpark()
    {
        if (Player.Instance.sparkCharge < powerRequired)
        {
            return;
        }
        Player.Instance.sparkCharge -= powerRequired;
        foreach (GameObject go in toDisable)
        {
            go.SetActive(false);
        }
        foreach (GameObject go in toEnable)
        {
            go.SetActive(true);
        }

        if (powerRequired == 12f && BigCoreManager.stage < 1)
        {
            Portal.portalStage = 1;
            BigCoreManager.stage = 1;
        }
    }
}
