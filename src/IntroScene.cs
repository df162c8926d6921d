/*
 * Timed intro cutscene driven by timeLeft counting down from 4.5 at half speed. Between 2.5 and
 * 1.5 the player's yaw turns from 180 to 0; over the last 0.5 the dock light turns green and the
 * door swings to -102 degrees; below zero the player light turns on and the script disables
 * itself.
 */
using UnityEngine;

public class IntroScene : MonoBehaviour
{
    public Transform player;
    public Transform door;
    
    public GameObject playerLight;

    public MeshRenderer dockLight;

    public float timeLeft = 4.5f;
    void Update()
    {
        if (timeLeft<=.5f)
        {
            dockLight.material.SetColor("_EmissionColor", Color.green);
            float doorOpen = 1f-Mathf.Clamp01(timeLeft * 2f);
            door.rotation = Quaternion.Euler(doorOpen * -102f, 0f, 0f);
        }
        
        if (timeLeft<2.5f && timeLeft>0.5f)
        {
            float turn = Mathf.Clamp01(timeLeft-1.5f);
            player.rotation = Quaternion.Euler(0, 180f * turn, 0);
            // With the decrement below, the turn window runs at full speed instead of half.
            timeLeft -= Time.deltaTime/2f;
        }
        if (timeLeft<0)
        {
            playerLight.SetActive(true);
            this.enabled = false;
        }

        timeLeft -= Time.deltaTime/2f;
    }
}
