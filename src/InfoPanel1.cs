/*
 * Stage machine driving the coordinate panel and the ending. Each frame it picks three text lines
 * by stage, writes them to Text slots 1-3 and the spark charge to slot 5, and advances stage when
 * conditions hold; Portal increments stage and AltSpark2 sets it to 98. Stage 99 swaps in the
 * endless hall set and shows speed; above speed 100 it stops hall generation and enters stage 100,
 * where distance travelled raises Player.staticTime and spawns prefabs around the camera until
 * stage 101 shows the connection-lost screen and holds the player.
 */
using UnityEngine;

public class InfoPanel1 : InfoPanel
{
    public GameObject deployBay;
    public int stage = 0;
    public GameObject[] endlessSet;
    public static InfoPanel1 Instance;
    public GameObject connectionLostScreen;

    public AudioSource staticSound;
    public Vector3 endStartPos;

    public GameObject scaryThingPrefab;

    public GameObject viewierBlock;

    float scaryCooldown = 1f;
    void Awake()
    {
        Instance = this;
    }
    
    void Update()
    {
        string x = "";
        string y = "";
        string z = "";
        switch (stage)
        {
            case 0:
                // A destroyed deploy bay compares equal to null, which moves on to stage 1 and
                // enables rare halls.
                if (deployBay == null)
                {
                    stage = 1;
                    HallManager.Instance.allowRare = true;
                }else
                {
                    Vector3 dist = player.transform.position - deployBay.transform.position;
                    // Rounds to one decimal: 3.456 becomes 34.56, then 35, then 3.5 m.
                    x = (Mathf.Round(dist.x * 10) / 10f) + " m";
                    y = (Mathf.Round(dist.y * 10) / 10f) + " m";
                    z = (Mathf.Round(dist.z * 10) / 10f) + " m";
                }
                break;
            case 1:
                x = "UNABLE TO";
                y = "PINPOINT";
                z = "LOCATION";
                
                if (Portal.portalStage == 1)
                {
                    stage = 2;
                }
                break;
            case 2:
                x = "GOOD.";
                y = "NOW F1ND";
                z = "THE RIFT.";
                break;
            case 3:
                x = "FIND THE CORE.";
                y = "LI5TEN T0";
                z = "THE CORE.";
                break;
            case 98:
                x = "F1ND";
                y = "THE N3XT";
                z = "R1FT";
                break;
            case 99:
                HallManager.Instance.allowRare = false;
                HallManager.Instance.commonHallPrefabs = endlessSet;
                x = "1TS 4T TH3";
                y = "3ND 0F TH4T";
                z = "C0RR1D0R";
                float speed = player.rb.velocity.magnitude;
                if (speed > 10)
                {
                    x = "Y0U'R3";
                    // (speed/100)*100 equals speed, so this shows the rounded speed as a percent,
                    // e.g. 57.4 gives 57%.
                    y = Mathf.Round((speed/100f)*100f) + "%";
                    z = "TH3R3";
                }
                if (speed > 100)
                {
                    // Slows the player back to 10 along the same direction; disabling every
                    // connect point and destroying HallManager stops new halls from spawning.
                    player.rb.velocity = player.rb.velocity.normalized * 10;
                    foreach (HallConnectPoint point in FindObjectsOfType<HallConnectPoint>())
                    {
                        point.enabled = false;
                    }
                    Destroy(HallManager.Instance.gameObject);
                    viewierBlock.SetActive(false);
                    stage = 100;
                    // Stage 100 measures distance from this start point.
                    endStartPos = player.transform.position;
                }
                
                break;
            case 100:
                x = "";
                y = "";
                z = "";
                // Rises 0.01 per metre from 0.05: at 10 m it passes 0.15 and spawns begin; at 95 m
                // it reaches 1 and stage 101 follows.
                Player.staticTime = Vector3.Distance(endStartPos, player.rb.position)/100f+0.05f;
                if (Player.staticTime > 0.15f)
                {
                    // Counts down only above 0.15, so the first spawn comes 1 s later, then every
                    // 0.4 s.
                    scaryCooldown -= Time.deltaTime;
                }
                if (scaryCooldown<0)
                {
                    
                    Transform scaryThing = Instantiate(scaryThingPrefab).transform;
                    // Random direction up to 85 degrees off the camera's view in pitch and yaw,
                    // placed 26-28 units from the camera.
                    Vector3 spawnOffset = Camera.main.transform.rotation * Quaternion.Euler(Random.Range(-85f, 85f), Random.Range(-85f, 85f), 0f) * Vector3.forward;
                    spawnOffset.Normalize();
                    spawnOffset *= Random.Range(26f, 28f);
                    scaryThing.position = Camera.main.transform.position + spawnOffset;
                    scaryCooldown = 0.4f;
                }
                
                if (Player.staticTime >= 1)
                {
                    stage = 101;
                    connectionLostScreen.SetActive(true);
                    staticSound.Play();
                }
                break;
            case 101:
                // Re-pinned every frame, so the player stays locked out.
                Player.staticTime = 1;
                player.noControlTime = 1;
                break;
        }
        texts[1].text = "X: " + x;
        texts[2].text = "Y: " + y;
        texts[3].text = "Z: " + z;
        texts[5].text = Player.Instance.sparkCharge + " Kspks";
    }
}
