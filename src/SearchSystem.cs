/*
 * Turns a direction transform toward the nearest visible living enemy of the local player. Start
 * subscribes SearchImmediatly to fromPC's Notify under event 101; each call asks GetTarget for a
 * target drawn from RoomDataManager's player list and aims direction_T at it on the horizontal
 * plane, or copies the animation transform's rotation when nobody is in range. BeginSearch sets
 * the source controller and the direction transform.
 */
using UnityEngine;
using System.Collections.Generic;

public class SearchSystem : MonoBehaviour
{
    bool needSearch = false;
    public PlayerCtrl fromPC;
    public Transform direction_T;
    [HideInInspector]
    public Transform temp_T;
    int frameCounter = 0;
    List<PlayerCtrl> aroundPlayers = new List<PlayerCtrl>();
    
    void Start()
    {
        fromPC.Notify.add(101, SearchImmediatly);
    }
    void SearchImmediatly()
    {
        temp_T = GetTarget();
        if (temp_T != null)
        {
            Vector3 lookAt = temp_T.position;
            // Matching the height keeps LookAt a turn about the vertical axis, with no tilt up or
            // down.
            lookAt.y = direction_T.position.y;
            direction_T.LookAt(lookAt);
        }
        else
        {
            if (!fromPC.playerAni.Equals(null))//如果没有找到直接射向敌人，则查看动画Transform
            {
                direction_T.rotation = fromPC.playerAni.transform.rotation;
            }
        }
    }
    /// <summary>
    /// Skips the local player, dead or invisible players and anyone whose AreaNumber is neither 0
    /// nor fromPC's, and judges enemies by the local player's side rather than fromPC's. Only
    /// horizontal distance counts, and the squared limit of 100 means 10 units: an offset of (6, 8)
    /// gives exactly 100 and is not chosen.
    /// </summary>
    public Transform GetTarget()
    {
        Transform result = null;
        float nearestSqrDis = 100f;
        for (int i = 0, len = RoomDataManager.instance.GetAllPlayerData().Count; i < len; i++)
        {
            if (RoomDataManager.instance.GetAllPlayerData()[i] != null)
            {
                PlayerCtrl _pc = RoomDataManager.instance.GetAllPlayerData()[i].playerCtrl;
                if (_pc != null && _pc != PlayerCtrl.LocalPlayerInstance && _pc.Health > 0 && _pc.IsInvisible == false)
                {
                    if (_pc.AreaNumber == 0 || _pc.AreaNumber == fromPC.AreaNumber)
                    {
                        if (PlayerCtrl.LocalPlayerInstance.SideID != _pc.SideID)
                        {
                            Vector3 distance = fromPC.transform.position - _pc.transform.position;
                            distance.y = 0;
                            float crtdist = Vector3.SqrMagnitude(distance);
                            if (crtdist < nearestSqrDis)
                            {
                                nearestSqrDis = crtdist;
                                result = _pc.transform;
                            }
                        }
                    }
                }
            }

        }

        return result;
    }

    public void BeginSearch(PlayerCtrl from, Transform dir_t)
    {
        fromPC = from;
        direction_T = dir_t;
        needSearch = true;

    }
}
