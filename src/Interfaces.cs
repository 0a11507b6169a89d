/*
 * Contracts for network-serialized views, for a pool that creates and removes GameObjects by
 * string id, and for window lifecycle callbacks.
 */
using UnityEngine;

public interface IPunObservable
{
    void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}

public interface IPunPrefabPool
{
    GameObject Instantiate(string prefabId, Vector3 position, Quaternion rotation);
    void Destroy(GameObject gameObject);
}

public interface InterFaceWnd
{
    void OnInit(GameObject _wnd);
    void OnOpen();
    void OnClose();
    void OnRefresh();
}
