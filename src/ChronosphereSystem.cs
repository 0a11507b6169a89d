/*
 * A teleport pad. Once the local player has stayed in the trigger for at least startTime (0.1 s)
 * and CanMove is true, it sends RPC_ChangePos to all clients with a destination. After 0.3 s it
 * sends RPC_HitEffectShow at the player's position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChronosphereSystem : MonoBehaviour
{
    public List<Transform> targetPosList = new List<Transform>();
    float startTime = 0.1f;
    private Dictionary<int, float> stayTimeDic = new Dictionary<int, float>();

    /// <summary>
    /// Picks a random target transform, or, if the list is empty, a random point within ±15 of the
    /// world origin on x/z, at the pad's height. The player's offset from the pad is kept: pad
    /// (0,0,0), player (1,0,2), target (10,0,5) gives (11,0,7).
    /// </summary>
    public Vector3 GetTargetPos(PlayerCtrl pc)
    {
        Vector3 targetPos = Vector3.zero;
        if (targetPosList.Count > 0)
        {
            // Integer Random.Range excludes its maximum, so the index stays in range.
            int ran = Random.Range(0, targetPosList.Count);
            targetPos = new Vector3(targetPosList[ran].position.x, transform.position.y, targetPosList[ran].position.z);
        }
        else
        {
            targetPos = new Vector3(Random.Range(-15f, 15f), transform.position.y, Random.Range(-15f, 15f));
        }

        Vector3 rPos = targetPos - transform.position;
        return pc.transform.position + rPos;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != null && other.CompareTag("Player"))
        {
            PlayerCtrl pc = other.GetComponent<PlayerCtrl>();
            if (pc == null || !pc.photonView.isMine)
            {
                return;
            }

            if (stayTimeDic.ContainsKey(pc.PlayerID))
            {
                stayTimeDic[pc.PlayerID] = 0;
            }
            else
            {
                stayTimeDic.Add(pc.PlayerID, 0);
            }
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject != null && other.CompareTag("Player"))
        {
            PlayerCtrl pc = other.GetComponent<PlayerCtrl>();
            if (pc == null || !pc.photonView.isMine)
            {
                return;
            }

            if (stayTimeDic.ContainsKey(pc.PlayerID))
            {
                stayTimeDic[pc.PlayerID] += Time.deltaTime;
                if (pc.CanMove && stayTimeDic[pc.PlayerID] >= startTime)
                {
                    // Removing the entry means later stay frames are ignored; the player must
                    // leave and re-enter, which re-adds the entry, to teleport again.
                    stayTimeDic.Remove(pc.PlayerID);
                    pc.photonView.RPC("RPC_ChangePos", PhotonTargets.All, GetTargetPos(pc), false);
                    StartCoroutine(DelayEffect(pc));
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject != null && other.CompareTag("Player"))
        {
            PlayerCtrl pc = other.GetComponent<PlayerCtrl>();
            if (pc == null || !pc.photonView.isMine)
            {
                return;
            }
        }
    }

    IEnumerator DelayEffect(PlayerCtrl pc)
    {
        // The position is read after the 0.3 s wait, so the effect uses wherever the player is at
        // that moment.
        yield return new WaitForSeconds(0.3f);
        pc.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, pc.transform.position, HitPoolType.Chronosphere, pc.PlayerID);
    }
}
