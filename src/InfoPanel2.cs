/*
 * Shows the last scanned object's name and description. ScanObject stores them in statics and sets
 * timeToScan to 1, and Update then reveals the description over about a second.
 */
using UnityEngine;


public class InfoPanel2 : InfoPanel
{
    public static string scanName = "none";
    public static string scanDesc = "...........";
    public static float timeToScan = 0f;
    
    
    void Update()
    {
        texts[1].text = "-[ " + scanName.ToUpper() + " ]-";
        string displayText = "";
        if (timeToScan > 0)
        {
            for (int i = 0; i < scanDesc.Length; i++)
            {
                // Each character is masked with probability timeToScan and re-rolled every frame,
                // e.g. at 0.75 about three quarters show as dots.
                if (Random.Range(0f, 1f)<timeToScan)
                {
                    displayText += ".";
                }else
                {
                    displayText += scanDesc.Substring(i, 1);
                }
            }

            timeToScan -= Time.deltaTime;
        }else
        {
            displayText = scanDesc;
        }
        texts[2].text = displayText;
    }
    
    public static void ScanObject(string name, string desc)
    {
        scanName = name;
        scanDesc = desc;
        timeToScan = 1f;
    }
}
