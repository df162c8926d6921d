/*
 * Collects every Text under this object at Start so subclasses can write to them by index.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPanel : MonoBehaviour
{
    public Text[] texts;
    public Player player;
    
    void Start()
    {
        texts = this.gameObject.GetComponentsInChildren<Text>();
    }
}
