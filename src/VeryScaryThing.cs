/*
 * Shows a random sprite that always faces the camera with a random roll, fades out, and destroys
 * its GameObject when the timer runs out.
 */
using UnityEngine;

public class VeryScaryThing : MonoBehaviour
{
    public Sprite[] sprites;
    public SpriteRenderer sr;
    private Vector3 upDir;
    private Transform cameraT;

    public void Start()
    {
        upDir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
        cameraT = Camera.main.transform;
        sr = GetComponentInChildren<SpriteRenderer>();
        sr.sprite = sprites[Random.Range(0, sprites.Length)];
    }

    public float timeLeft = 1.5f;

    public void Update()
    {
        transform.rotation = Quaternion.LookRotation(cameraT.position - transform.position, upDir);
        var white = Color.white;
        // Alpha holds at 0.3 while timeLeft is at least 1, then falls linearly to 0; for example,
        // timeLeft 0.5 gives 0.15.
        white.a = Mathf.Clamp01(timeLeft) * 0.3f;
        sr.color = white;
        timeLeft -= Time.deltaTime;
        if (timeLeft < 0f)
        {
            Destroy(gameObject);
        }
    }
}
