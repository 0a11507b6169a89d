/*
 * Trigger on an effect that bounces its owner off walls, on the master client only. When it
 * touches a collider tagged Wall or BoundWall, it sphere-casts from one unit behind fromPC along
 * WalkingDir_T.forward. It reflects that direction about the hit normal and turns WalkingDir_T to
 * face the result.
 */
using UnityEngine;

public class EffectSystem : MonoBehaviour {
    [HideInInspector]
    public PlayerCtrl fromPC;
    float spColliderRadius = 0.1f;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != null) {
            if (other.CompareTag("Wall")||other.CompareTag("BoundWall")) {
                
                if (PhotonNetwork.isMasterClient) {
                    RaycastHit hit;
                    // The cast starts one unit behind the player because a sphere cast does not
                    // report a collider it starts inside.
                    Vector3 startPos = fromPC.transform.position - fromPC.WalkingDir_T.forward;
                    DebugGame.DrawLine(startPos, startPos + new Vector3(0f,2f,0f), Color.cyan, 2f);
                    if (Physics.SphereCast(
                        startPos,
                        spColliderRadius,
                        fromPC.WalkingDir_T.forward,
                        out hit,
                        5f,
                        1<<LayerMask.NameToLayer("Wall")
                        )) {
                        // Example: moving along +x into a wall whose normal is -x gives a
                        // reflected direction of -x, so the player turns straight back.
                        Vector3 refV3 = Vector3.Reflect(fromPC.WalkingDir_T.forward, hit.normal);
                        DebugGame.DrawLine(startPos, startPos + refV3*2, Color.red, 2f);
                        DebugGame.DrawLine(hit.point, hit.point + new Vector3(0, 2f, 0f), Color.blue, 2f);

                        fromPC.WalkingDir_T.rotation = Quaternion.LookRotation(refV3);
                    }
                }
            }
        }
    }
}
