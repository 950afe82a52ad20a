/*
 * Drives a spawned spell object. Awake caches its Rigidbody and the main camera. Shoot pushes it
 * away from the camera and destroys it after 10 seconds. Explode starts a per-frame growth in
 * Update.
 */
using UnityEngine;

public class ShotFlame : MonoBehaviour
{
    Rigidbody  physics;
    float currentScale = 1;
    GameObject mainCamera;
    bool  isExploding;
    public void Awake()
    {
        physics = GetComponent<Rigidbody>();
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
    }
    public  void Shoot()
    {
        // The impulse scales with the distance from the camera: an object 3 units away receives an
        // impulse of 9.
        physics.AddForce((transform.position - mainCamera.transform.position) * 3, ForceMode.Impulse);
        Destroy(this.gameObject, 10);
    }
    public void Explode()
    {
        isExploding = true;
    }
    void Update()
    {
        if (isExploding == true)
        {
            // Growth compounds at 2% per frame, so the scale roughly doubles after 35 frames
            // (1.02^35 ≈ 2.0).
            currentScale *= 1.02f;
            this.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
        }
    }
}
