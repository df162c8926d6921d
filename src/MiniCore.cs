/*
 * Start and Update are empty, so attaching this adds no behaviour.
 */
using UnityEngine;

public class MiniCore : MonoBehaviour
{
    void Start()
    {
        
    }
    
    void Update()
    {
        
    }
}
