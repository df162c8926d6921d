/*
 * Shows a fading line from this object to the last hit point: HitLine sets time to 1, and Update
 * draws the line with alpha time*0.9 until time decays past zero.
 */
using UnityEngine;


public class ELine : MonoBehaviour
{
    public LineRenderer line;
    public float decaySpeed = 1f;
    float time = 0f;
    Vector3 tPos;
    
    void Start()
    {
        line = GetComponent<LineRenderer>();
        line.positionCount = 2;
        line.enabled = false;
    }
    void Update()
    {
        if (time > 0f)
        {
            line.enabled = true;
            line.SetPosition(0, transform.position);
            line.SetPosition(1, tPos);
            
            Color c = line.material.color;
            c.a = time*0.9f;
            line.material.color = c;
            
            // With decaySpeed 1 the line lasts one second, starting at alpha 0.9.
            time -= Time.deltaTime * decaySpeed;
        }else
        {
            line.enabled = false;
        }
    }
    public void HitLine(Vector3 pos)
    {
        tPos = pos;
        time = 1f;
    }
}
