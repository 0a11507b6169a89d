/*
 * Grass zone trigger, run on every client. A collider tagged Player is put into GrassAreaNumber on
 * enter and taken out on exit, through PlayerCtrl.PlayerChangeArea.
 */
using UnityEngine;

public class GrassSystem : MonoBehaviour 
{
    public int GrassAreaNumber;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player")) 
        {
            PlayerCtrl ctrl = other.GetComponent<PlayerCtrl>();
            ctrl.PlayerChangeArea(GrassAreaNumber, true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player")) 
        {
            PlayerCtrl ctrl = other.GetComponent<PlayerCtrl>();
            ctrl.PlayerChangeArea(GrassAreaNumber, false);
        }
    }
}
