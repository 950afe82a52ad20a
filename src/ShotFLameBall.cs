/*
 * Spawns flame balls from movements of this object, treated as a hand. Each frame it compares the
 * current position with a reference point. A move of more than 0.5 units spawns a flame midway and
 * resets the reference. The reference is also reset every timeOut seconds, and the Space key
 * spawns a flame on demand.
 */
using UnityEngine;

public class ShotFLameBall : MonoBehaviour
{
    float handMoveDistance;
    float timeElapsed;
    Vector3 referencePosition = Vector3.zero;
    public float timeOut = 1;
    public GameObject flameBall;
    // Start is called before the first frame update
    void Start()
    {
        referencePosition = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 handPosition = transform.position;
        handMoveDistance = Vector3.Distance(referencePosition, handPosition);
        // With the reference at (0,0,0) and the hand at (0.6,0,0), the distance 0.6 exceeds 0.5,
        // so a flame appears at (0.3,0,0).
        if (handMoveDistance > 0.5)
        {
            ShotFLame(handPosition, referencePosition);
            referencePosition = transform.position;
        }
        timeElapsed += Time.deltaTime;
        // The timer is not cleared when a flame is shot, so this window counts from the last
        // timeout rather than from the last shot.
        if (timeElapsed >= timeOut) {
            referencePosition = transform.position;
            timeElapsed = 0;
        }
        
        if (Input.GetKeyDown(KeyCode.Space)){
            // Uses the same midpoint as a gesture; if the reference was just reset, the midpoint
            // is the hand position itself.
            ShotFLame(handPosition, referencePosition);

        }

    }
    void ShotFLame(Vector3 handPosition,Vector3 referencePosition) {
        GameObject flame = Instantiate(flameBall);

        flame.transform.position = (handPosition + referencePosition) / 2;
    }
    
}
