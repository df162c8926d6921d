/*
 * Counts timer down each frame and destroys its GameObject once it drops below zero.
 */
using UnityEngine;

public class DeleteTimer : MonoBehaviour
{
    public float timer = 0f;
    void Update()
    {
        timer -= Time.deltaTime;
        if (timer< 0f)
        {
            Destroy(this.gameObject);
        }
    }
}
