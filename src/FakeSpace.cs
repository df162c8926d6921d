/*
 * Moves this object to the main camera's position every frame so it follows the view.
 */
using UnityEngine;


public class FakeSpace : MonoBehaviour
{
    void Update()
    {
        transform.position = Camera.main.transform.position;
    }
}
