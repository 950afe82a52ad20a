/*
 * Copies the main camera's rotation onto this object every frame, so it always faces the same way
 * as the camera.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour
{
    // メインカメラを向かせる
    void Start()
    {
    }

    void Update()
    {
        this.transform.rotation = Camera.main.transform.rotation;
    }
}
