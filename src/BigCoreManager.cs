/*
 * Awake puts the shared static stage back to 0, e.g. on scene load.
 */
using UnityEngine;


public class BigCoreManager : MonoBehaviour
{
    public BigCoreManager Instance;
    public static int stage = 0;
    void Awake()
    {
        Instance = this;
        stage = 0;
    }
    
}
