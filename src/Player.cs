using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The user's hands: look, move, spark and scan, all locked while noControlTime runs; staticTime
/// shows as the alpha of the static overlay.
/// </summary>
public class Player : MonoBehaviour
{
    public static Player Instance;
    public static float staticTime = 0f;

    public float sparkCharge = 0f;
    public float noControlTime = 0f;
    public HallPart currentHall;
    public Rigidbody rb;

    public Transform cameraT;
    public Image staticOverlay;
    // A held move axis starts at walkSpeed and gains acceleration each second, so a long run
    // keeps getting faster.
    public float walkSpeed = 4f;
    public float acceleration = 4f;
    float pitch = 0f;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // Falls back towards 0; at 0 the overlay is left to the intro.
        if (staticTime > 0f)
        {
            staticTime = Mathf.Max(0f, staticTime - Time.deltaTime);
            Color overlayColor = staticOverlay.color;
            overlayColor.a = Mathf.Clamp01(staticTime);
            staticOverlay.color = overlayColor;
        }
        if (noControlTime > 0f)
        {
            noControlTime -= Time.deltaTime;
            return;
        }

        transform.rotation = transform.rotation * Quaternion.Euler(0f, Input.GetAxis("Mouse X"), 0f);
        pitch -= Input.GetAxis("Mouse Y");
        cameraT.localRotation = Quaternion.Euler(pitch, 0f, 0f);

        Vector3 move = transform.rotation * new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        if (move.magnitude > 0f)
        {
            rb.velocity = move.normalized * (Mathf.Max(walkSpeed, rb.velocity.magnitude) + acceleration * Time.deltaTime);
        }else
        {
            rb.velocity = Vector3.zero;
        }

        RaycastHit hit;
        if (Input.GetButtonDown("Fire1") && Physics.Raycast(cameraT.position, cameraT.rotation * Vector3.forward, out hit))
        {
            SparkDetector detector = hit.collider.GetComponent<SparkDetector>();
            if (detector != null)
            {
                detector.onSpark();
            }
            GetComponentInChildren<ELine>().HitLine(hit.point);
        }
        if (Input.GetButtonDown("Fire2") && Physics.Raycast(cameraT.position, cameraT.rotation * Vector3.forward, out hit))
        {
            ScanObject scanObject = hit.collider.GetComponent<ScanObject>();
            if (scanObject != null)
            {
                scanObject.onScan();
            }
        }
    }
}
