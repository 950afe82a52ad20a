/*
 * Each time the object is enabled, adds a random angle from 0 to 360 degrees to each selected
 * local axis. Because the angles are added, not set, the offsets build up over repeated enables.
 */
using UnityEngine;

public class randomParticleRotation : MonoBehaviour
{
    public bool x;
    public bool y;
    public bool z;
    void OnEnable()
    {
        // パーティクルのスタートの回転角度x、y、zをランダムに決める
        if (x == true)
            transform.localEulerAngles += new Vector3(UnityEngine.Random.value * 360, 0, 0);
        if (y == true)
            transform.localEulerAngles += new Vector3(0, UnityEngine.Random.value * 360, 0);
        if (z == true)
            transform.localEulerAngles += new Vector3(0, 0, UnityEngine.Random.value * 360);
    }
}
