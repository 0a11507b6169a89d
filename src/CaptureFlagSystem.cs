/*
 * A capture-flag trigger zone. It spawns a TowerPointCtrl marker under a UI layer and keeps it on
 * the flag's screen point while that point is on screen. It also accumulates how long the local
 * player stays inside. Each time a player's stay time crosses a whole second, an RPC to all
 * clients adds 1 to that player's team time for flagNum. Only the player whose photonView isMine
 * is tracked, so each client reports just its own player.
 */
using System.Collections.Generic;
using UnityEngine;

public class CaptureFlagSystem : MonoBehaviour
{
    public GameObject TowerPointPrefab;
    [HideInInspector]
    public TowerPointCtrl myTower;
    public GameObject TowerLight_White;
    public GameObject TowerLight_Green;
    public GameObject TowerLight_Red;
    public GameObject TowerLight_Purple;

    public GameObject InCapturedLight;

    public int flagNum = 1;

    /// <summary>
    /// Seconds per PlayerID since that player last entered; reset to 0 on every entry.
    /// </summary>
    private Dictionary<int, float> stayTimeDic = new Dictionary<int, float>();

    void Start()
    {
        // The marker starts at y -2000 until Update moves it. Init gives it a reference back to
        // this flag, and the flag is then registered with MyGameManager.
        myTower = Instantiate(TowerPointPrefab).GetComponent<TowerPointCtrl>();
        myTower.transform.localScale = Vector3.one;
        myTower.transform.SetParent(MyGameManager.Instance.Ins_Layer_Bottom_1);
        myTower.transform.position = new Vector3(0, -2000, 0);
        
        myTower.Init(this);
        MyGameManager.Instance.AddFlag(this);
    }

    void Update()
    {
        // The marker is left untouched until it reports InitDown.
        if (myTower.InitDown)
        {
            Vector2 pos;
            if (CommonFunction.IsWorldPointInScreen(this.transform.position, out pos, 0))
            {
                // The activeSelf checks only change the marker's state when visibility actually
                // flips.
                if (myTower.gameObject.activeSelf == false)
                {
                    myTower.gameObject.SetActive(true);
                }
                myTower.transform.position = pos;
            }
            else
            {
                if (myTower.gameObject.activeSelf == true)
                {
                    myTower.gameObject.SetActive(false);
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject != null && other.CompareTag("Player"))
        {
            PlayerCtrl pc = other.GetComponent<PlayerCtrl>();
            if (pc == null || pc.photonView == null || !pc.photonView.isMine)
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
            if (pc == null || pc.photonView == null || !pc.photonView.isMine)
            {
                return;
            }

            if (stayTimeDic.ContainsKey(pc.PlayerID))
            {
                // Only a change in the whole-second floor sends an RPC. Going from 0.98 to 1.02
                // sends one; the frames up to 2.0 send none. A single frame going from 1.9 to 3.1
                // still sends one RPC with 1.
                int oldCount = Mathf.FloorToInt(stayTimeDic[pc.PlayerID]);
                stayTimeDic[pc.PlayerID] += Time.deltaTime;
                int newCount = Mathf.FloorToInt(stayTimeDic[pc.PlayerID]);
                if (oldCount < newCount)
                {
                    // The arguments are the team id, this flag's number and an increment of 1.
                    LaunchManager.instance.photonView.RPC(
                        "RPC_FlagTimeAdd",
                        PhotonTargets.All,
                        pc.ppData.TeamID,
                        flagNum,
                        1
                        );
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject != null && other.CompareTag("Player"))
        {
            PlayerCtrl pc = other.GetComponent<PlayerCtrl>();
            if (pc == null || pc.photonView == null || !pc.photonView.isMine)
            {
                return;
            }
        }
    }

    /// <summary>
    /// 当该物体对摄像机可见时调用
    /// </summary>
    void OnBecameVisible()
    {

    }
}
