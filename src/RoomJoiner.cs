/*
 * Joins the Photon room named by RoomName when Join is called.
 */
using UnityEngine;

public class RoomJoiner : MonoBehaviour
{
    public string RoomName
    {
        get;
        set;
    }

    public void Join()
    {
        PhotonNetwork.JoinRoom(RoomName);
    }
}
