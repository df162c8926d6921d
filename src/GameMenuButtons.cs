/*
 * Menu button handlers that toggle the toHide objects, restart the Main scene and quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameMenuButtons : MonoBehaviour
{
    [SerializeField]
    public GameObject[] toHide;

    public bool isHidden = false;
    
    void Start()
    {
        // isHidden starts false, so this first toggle hides the objects.
        showHideClicked();
    }
    
    public void showHideClicked()
    {
        isHidden = !isHidden;
        for (int i = 0; i < toHide.Length; i++)
        {
            toHide[i].SetActive(!isHidden);
        }
    }
    
    public void resetClicked()
    {
        // Static fields survive a scene load, so they are cleared before reloading.
        Portal.portalStage = 0;
        Player.staticTime = 0f;
        SceneManager.LoadScene("Main");
    }
    
    public void quitClicked()
    {
        Application.Quit();
    }
}
