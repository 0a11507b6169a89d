/*
 * Keeps this object at a fixed offset from target_T. The offset is captured in Start and reapplied
 * every frame, so target_T must be assigned before Start runs.
 */
using UnityEngine;

public class MyCameraFollow : MonoBehaviour
{
    [SerializeField]
    private Transform target_T;
    private Vector3 distanceV3;
    void Start()
    {
        distanceV3 = transform.position - target_T.position;
    }
    void Update()
    {
        transform.position = distanceV3 + target_T.position;
    }
}
