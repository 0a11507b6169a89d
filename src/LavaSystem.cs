/*
 * Lava trigger volume that damages players, with all work done only on the Photon master client.
 * Entering marks the player unsafe, resets its damage count and deals one LavaDamage at once.
 * Staying adds frame time to the player's InLavaTime and deals damage whenever it passes 0.5 s.
 * Leaving clears the flag and both counters. The _inLavaTime field is one value shared by every
 * player inside this volume.
 */
using UnityEngine;

public class LavaSystem : MonoBehaviour
{
    float _time = 0;
    float _inLavaTime = 1f;
    private void OnTriggerEnter(Collider other)
    {
        // Only the master client continues past this point, so damage is applied by one client in
        // the room rather than by each client.
        if (!PhotonNetwork.isMasterClient)
            return;
        if (other.gameObject != null && other.CompareTag("Player"))
        {
            PlayerCtrl p = other.GetComponent<PlayerCtrl>();
            if (p == null)
                return;
            p.InUnsafeArea = true;//进入危险区域 - 不安全区域

            p.LavaDamageCount = 0;

            p.LavaDamage();

            _inLavaTime = 1;

            DebugGame.Log("进入岩浆中.......", DebugColor.Blue);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (!PhotonNetwork.isMasterClient)
            return;
        if (other.gameObject != null && other.CompareTag("Player"))
        {
            PlayerCtrl p = other.GetComponent<PlayerCtrl>();
            if (p == null)
                return;
            p.InUnsafeArea = true;

            p.InLavaTime +=  Time.deltaTime;

            // The check is strict and the timer resets to 0, so any overshoot is dropped. Damage
            // lands roughly every half second while the player stays in the lava.
            if (p.InLavaTime > 0.5f)
            {              
                p.InLavaTime = 0;
                p.LavaDamage();
            }

            _inLavaTime += Time.deltaTime;
            if (_inLavaTime >= 1f)
            {
                _inLavaTime = 0;
            }

        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (!PhotonNetwork.isMasterClient)
            return;
        if (other.gameObject != null && other.CompareTag("Player"))
        {
            PlayerCtrl p = other.GetComponent<PlayerCtrl>();
            if (p == null)
                return;
            p.InUnsafeArea = false;
            p.InLavaTime = 0;

            p.LavaDamageCount = 0;
            _inLavaTime = 1f;
            DebugGame.Log("离开岩浆.......", DebugColor.Blue);
        }
    }
}
