/*
 * Puzzle over the AltSpark switches found under mRoot: it completes once each switch in the first
 * half differs from its partner in the second half. Completion destroys the switch components,
 * swaps this mesh's material and sets the Portal, BigCoreManager and InfoPanel1 stages. While core
 * stage is 2 or more and the puzzle is unfinished, each frame adds charge and toggles every second
 * switch before checking.
 */
using UnityEngine;


public class AltSpark2 : SparkDetector
{
    public AltSpark[] minis;
    public MeshRenderer mr;
    public Material nm;
    public Transform mRoot;
    public bool did = false;
    
    public void Start()
    {
        minis = mRoot.GetComponentsInChildren<AltSpark>();
    }
    public void Update()
    {
        if (did) return;
        if (BigCoreManager.stage >= 2)
        {
            bool toggle = false;
            for (int i = 0; i < minis.Length; i++)
            {
                Player.Instance.sparkCharge += 2;
                if (toggle)
                {
                    minis[i].onSpark();
                }
                toggle = !toggle;
            }
            onSpark();
        }
    }
    public override void onSpark()
    {
        // Pairs index j with j + Length/2, e.g. six switches pair 0-3, 1-4 and 2-5; any equal pair
        // aborts.
        for (int j = 0; j < minis.Length/2; j++)
        {
            if (minis[j].on == minis[j+minis.Length/2].on)
            {
                return;
            }
        }
        for (int i = 0; i < minis.Length; i++)
        {
            Destroy(minis[i]);
        }
        did = true;
        mr.material = nm;
        Portal.portalStage = 1;
        BigCoreManager.stage = 2;
        InfoPanel1.Instance.stage = 98;
    }
}
