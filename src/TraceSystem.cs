/*
 * A networked projectile that moves along its local forward axis every physics step, can steer
 * toward a target player, and resolves one hit when it touches an enemy player. The owner calls
 * SkillStart, which broadcasts RPC_SetPublicValue so every copy has the same damage, side,
 * shooter, effect list and hit type. Homing begins only after BeginFollowPlayer, and
 * OnTriggerEnter ignores contacts until RPC_SetNeedFollow arrives. Hits are resolved only on the
 * client that owns the shooter; removal goes through RPC_Destroy or the timer started by
 * AutoDestroy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Photon;
using DG.Tweening;

public class TraceSystem : PunBehaviour, IPunObservable
{

    public TraceComponent traceCom;
    // 基本配置
    bool needFollow = false;
    bool needFly = false;
    // 私有变量
    private Vector3 _speed = Vector3.zero;
    private RefSkillInfo _refSkillInfo;
    PlayerCtrl fromPC;
    PlayerCtrl targetPC;

    private Quaternion targetQ;
    private List<SkillEffect> skillEffectList = new List<SkillEffect>();

    /// <summary>
    /// Placeholder damage until RPC_SetPublicValue replaces it.
    /// </summary>
    private int _damage = 10;

    TraceType traceType;
    int skillSideID;
    private bool isLiving;


	/// <summary>
	/// Counts frames so steering runs only on every third frame.
	/// </summary>
	int frameCounter = 0;

    private int HitTimes;

	/// <summary>
	/// Set from the skill id in RPC_SetPublicValue and sent with the timed destroy so each client
	/// picks the same effect.
	/// </summary>
	private HitPoolType hitType;

    void Start()
	{

	}
	void Update()
	{
        if (traceType == TraceType.LineTrace)
        {
            if (needFollow && targetPC != null)
            {
                if (targetPC.Health > 0)
                {
                    frameCounter++;
                    // The counter goes 1, 2, 3 and then resets, so the projectile turns 20% of the
                    // way toward the target once every three frames.
                    if (frameCounter > 2)
                    {
                        frameCounter = 0;
                        Vector3 temp = targetPC.transform.position - transform.position;

                        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(temp), 0.2f);

                    }
                }

            }
        }
        else if (traceType == TraceType.BounceTrace)
        {
            
        }
             
        
		
		
	}

    void FixedUpdate()
    {
        if (needFly)
        {
            // The offset is in local space and applied once per fixed step, so speed_z is distance
            // per physics step, not per second.
            transform.Translate (_speed, Space.Self);
        }
    }

    // Interface
    public void SkillStart(PlayerCtrl pc, float speed_z,RefSkillInfo _skillInfo,int sideID, TraceType tType,int hittimes =1)
    {
        // A LineTrace without a tracking component stops here, so no RPC is sent and the
        // projectile never starts flying.
        if (tType == TraceType.LineTrace && traceCom == null)
        {
            DebugGame.LogError("追踪组件未拖拽请检查！");
            return;
        }

        HitTimes = hittimes;

        skillSideID = sideID;


        _refSkillInfo = _skillInfo;


        // Damage is the base value plus the rounded-up share of the shooter's max AP. For example,
        // skillValue 20, playerMaxAp 100 and rate 0.155 give 20 + ceil(15.5) = 36.
        int tempDamage = _skillInfo.skillValue + Mathf.CeilToInt(pc.ppData.playerMaxAp * _skillInfo.skillValueRate);
       
		//更新同步数据
		photonView.RPC ("RPC_SetPublicValue", PhotonTargets.All, _refSkillInfo.skillId, sideID, tempDamage,HitTimes,pc.PlayerID);

        needFly = true;
        // Only the z component is set, so the projectile moves straight ahead along its own
        // facing.
        this._speed = new Vector3(0,0,speed_z);

        traceType = tType;
        if (traceType == TraceType.LineTrace)
        {
            //开始追踪组件
            traceCom.BeginTrace(this, fromPC);
        }
    }

    public void AutoDestroy(float autoTime)
    {
        StartCoroutine(delayDestroy(autoTime));
    }

    public void BeginFollowPlayer(PlayerCtrl pc)
    {
        targetPC = pc;
        StartCoroutine(delayFollow());
    }

    IEnumerator delayFollow()
    {
        // Waits until the end of the frame, then enables following on every client, including this
        // one.
        yield return new WaitForEndOfFrame();
        photonView.RPC("RPC_SetNeedFollow", PhotonTargets.All, true);
    }

    private IEnumerator delayDestroy(float t)
    {
        yield return new WaitForSeconds(t);

		// The hit effect is shown on all clients, but only the owner removes the networked object.
		photonView.RPC ("RPC_DestroyAndCreateHitEffect",PhotonTargets.All,hitType);

		//销毁
		if(photonView.isMine)
			PhotonNetwork.Destroy(photonView);
    }

	[PunRPC]
	void RPC_DestroyAndCreateHitEffect(HitPoolType _hitType){
		// Only skill 4001 gets an effect; any other hit type does nothing.
		if (_hitType == HitPoolType.SKILL_ID_4001) {
			
			CreateOneHitEffect (transform.position, HitPoolType.SKILL_ID_4001);
		}
	}


    #region IPunObservable implementation talk to all player(only can transport base data type)


    /// <summary>
    /// Nothing is written to the stream; all shared state travels through the RPCs below.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
        }
    }


    #endregion
    #region FrameCall Sync by photon interface


    [PunRPC]
    void RPC_SetNeedFollow(bool b)
    {
        needFollow = b;
    }

    [PunRPC]
    public void RPC_SetPublicValue(int _skillId,int id, int damage,int hittimes,int playerId)
    {
		// Skill 4001 maps to its own hit pool type; every other id maps to no effect.
		if (_skillId == 4001) {
			hitType = HitPoolType.SKILL_ID_4001;
		} else {
			hitType = HitPoolType.HIT_EFFECT_NONE;
		}
		
        // Re-arms the single-hit guard checked in OnTriggerEnter.
        isLiving = true;

        skillSideID = id;

        fromPC = RoomDataManager.instance.GetPlayerCtrl(playerId);
        // The effect list is read from the local player instance, not from the shooter.
        skillEffectList = PlayerCtrl.LocalPlayerInstance.GetSelfSkillEffectList(_skillId);

        _damage = damage;
        this.HitTimes = hittimes;
    }


    [PunRPC]
    void RPC_Destroy(int shoterid)
    {
        
        // The object is removed only on the client that owns the shooter, and only when the id
        // matches that shooter.
        if(fromPC!= null)
        {
            if (fromPC.photonView.isMine)
            {
                if (shoterid == fromPC.PlayerID)
                {
                    PhotonNetwork.Destroy(photonView);
                }
            }
        }
    }

    /// <summary>
    /// 创建一个命中特效。
    /// </summary>
    /// <param name="pos">位置.</param>
    /// <param name="pc">该特效属于谁.</param>
    void CreateOneHitEffect(Vector3 pos, HitPoolType _hpType, PlayerCtrl pc = null)
    {
        // Takes a pooled object for the type and scales it 7x for skill 4001, otherwise 1x. When a
        // player is given, the object is parented to that player and placed at the player's x and
        // z, at the height of its shot point.
        GameObject obj = WeaponPool.instance.GetHitGO(_hpType);

        float tempScale = 1.0f;

        if (_hpType == HitPoolType.SKILL_ID_4001)
        {
            tempScale = 7.0f;
            
        }
        obj.transform.localScale = Vector3.one * tempScale;

        if (pc != null)
        {
            obj.transform.SetParent(pc.transform);

            pos = new Vector3(pc.transform.position.x, pc.bulletShotPoint_T.position.y, pc.transform.position.z);
        }


        obj.transform.position = pos;


        if (obj.GetComponent<HitPoolTick>() != null)
        {
            // Hands the object to its HitPoolTick; pooled objects without that component only log
            // an error.
            obj.GetComponent<HitPoolTick>().DestorySelf();
        }
        else
        {
            DebugGame.LogError("未使用对象池对象请检查");
        }


    }




    private void OnTriggerEnter(Collider other)
    {
        // Contacts are ignored until following has been enabled on this client.
        if (!needFollow)
        {
            return;
        }
        if (other.gameObject != null)
        {
            if (other.CompareTag("Player"))
            {
                PlayerCtrl tempPC = other.gameObject.GetComponent<PlayerCtrl>();
                if (tempPC != null)
                {
                    if (traceType == TraceType.LineTrace)
                    {
                        // A hit counts only against the other side, and only on the client that
                        // owns the shooter.
                        if (skillSideID != tempPC.SideID && fromPC.photonView.isMine)
                        {

                            if (isLiving)
                            {
                                //射杀一次
                                isLiving = false;

                                //修复特效时飞机死亡不回收的问题
                                StopAllCoroutines();

                                bool canHit = false;

                                // A reflecting player removes this projectile and fires the same
                                // skill back from itself, marked as reflected. Nothing then
                                // reaches the damage branch.
                                if (tempPC.IsReflect)
                                {
                                    canHit = true;

                                    //反弹射击
                                    if (fromPC != null)
                                    {
                                        //防止命中自己
                                        photonView.RPC("RPC_Destroy", PhotonTargets.All, fromPC.PlayerID);

                                        //创建反弹子弹
                                        SkillParameterData data = new SkillParameterData();
                                        data.skillID = _refSkillInfo.skillId;
                                        data.instanceID = tempPC.GetBulletID();
                                        data.isReflect = true;
                                        if (tempPC.baseSkillEventDic.ContainsKey(_refSkillInfo.skillId))
                                        {
                                            tempPC.baseSkillEventDic[_refSkillInfo.skillId].SkillActionLocal(data);
                                        }
                                        else
                                        {
                                            DebugGame.LogError("调用了未配置baseSkillEvent的技能,ID =" + _refSkillInfo.skillId);
                                        }

                                        return;
                                    }
                                }
                                else
                                {
                                    if (!canHit)
                                    {
                                        // Damage is applied locally, the hit effect is broadcast
                                        // through the victim's view, and then this projectile is
                                        // removed.
                                        tempPC.OnDamage(_damage, fromPC.PlayerID, skillEffectList, _refSkillInfo.skillId, fromPC != null ? fromPC.transform : null);
                                        tempPC.photonView.RPC("RPC_HitEffectShow", PhotonTargets.All, transform.position, hitType, fromPC.PlayerID);

                                        photonView.RPC("RPC_Destroy", PhotonTargets.All, fromPC.PlayerID);

                                    }
                                }


                            }
                        }
                    }
                    else if (traceType == TraceType.BounceTrace)
                    {

                        
                    }
                }
            }
        }
    }
    #endregion
}
