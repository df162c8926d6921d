/*
 * Intro menu that keeps the player locked while open and fades the static overlay after Start is
 * pressed. Start faces the player to 180 degrees yaw, shows the main panel and holds IntroScene
 * disabled; the button hides the menu and enables the info panels and IntroScene.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroPanel : MonoBehaviour
{
    public Image staticOverlay;
    public Player player;

    public float staticStartAlpha;
    public bool panelOpen = true;
    
    public GameObject mainPanel;
    public GameObject[] infoPanels;

    public IntroScene inScene;
    
    void Start()
    {
        staticStartAlpha = staticOverlay.color.a;
        Reopen();
        player.transform.rotation = Quaternion.Euler(0,180,0);
        inScene.enabled = false;
    }
    
    void Update()
    {
        if (!panelOpen)
        {
            if (staticOverlay.color.a>0)
            {
                Color overlayColor = staticOverlay.color;
                // Alpha falls by 1 per second; the last step may go slightly below zero, which
                // ends the fade.
                overlayColor.a -= Time.deltaTime;
                staticOverlay.color = overlayColor;
            }
        }else
        {
            // Refreshed every frame while open, so it holds at 3.5 until the panel closes.
            player.noControlTime = 3.5f;
        }
    }

    public void StartButtonPressed()
    {
        panelOpen = false;
        mainPanel.SetActive(false);
        for (int i = 0; i < infoPanels.Length; i++)
        {
            infoPanels[i].SetActive(true);
        }
        inScene.enabled = true;
    }

    public void Reopen()
    {
        for (int i = 0; i < infoPanels.Length; i++)
        {
            infoPanels[i].SetActive(false);
        }
        panelOpen = true;
        mainPanel.SetActive(true);
    }
    
    
    
}
