/*
 * Keeps this text object on its local z axis at its starting distance. When a ray cast along the
 * main camera's view hits a surface closer than that, the text is pulled in to the hit distance.
 */
using UnityEngine;

public class SetTextPosition : MonoBehaviour
{
    /// <summary>
    /// The starting local z, used as the farthest distance the text may sit.
    /// </summary>
    private float defaultPosZ;

    private void Start()
    {
        defaultPosZ = transform.localPosition.z;
    }

    private void Update()
    {
        // mainカメラの位置と向き
        Transform cameraTransform = Camera.main.transform;
        Vector3 position = cameraTransform.position;
        Vector3 localForward = cameraTransform.rotation * Vector3.forward;

        // レイキャストを投射して壁などにぶつかった時のヒット情報を取得
        RaycastHit hit;
        if (Physics.Raycast(new Ray(position, localForward), out hit))
        {
            // テキストを距離に合わせて移動
            if (hit.distance <= defaultPosZ)
            {
                transform.localPosition = new Vector3(0, 0, hit.distance);
            }
            else
            {
                transform.localPosition = new Vector3(0, 0, defaultPosZ);
            }
        }
    }
}
