/*
 * Handles a pooled bean or experience pickup. When a Collector-tagged collider of the local,
 * living player enters its trigger, the bean locks itself and reports that player through
 * MyGameManager.BeanWannaFly. BeginFly then homes it toward the player each frame; on arrival
 * EatBean is called with a value chosen by beanType, and the object goes back to BuildingPool.
 * UpdatePosition places the bean, jumping it out from a death spot when _isDeath is set. OnDisable
 * clears the lock and flight flags so a reused instance starts fresh.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class BeanSystem : MonoBehaviour
{
    //bean属性
    [HideInInspector]
    public int beanID;
    [HideInInspector]
    public int beanExp;
    [HideInInspector]
    public int beanType = 1;
    public SpriteRenderer beanIcon;
    //属性
    private bool isLock;
    private Sequence myJumpSeq;
    private PlayerCtrl _target;
    private bool _startFly;
    private float _flyRate;

    public void BeginFly(int playerID)
    {
        _target = RoomDataManager.instance.GetPlayerCtrl(playerID);
        if (_target != null)
        {
            _startFly = true;
            // Stops any jump still playing, so the tween and the homing do not both move the bean.
            if (myJumpSeq != null && myJumpSeq.IsPlaying())
            {
                myJumpSeq.Kill();
            }
            _flyRate = 0.3f;
        }
        else
        {
            _startFly = false;
            DebugGame.LogError("豆子追踪玩家为空playerID=" + playerID);
            GetComponent<BuildingPoolTick>().DestorySelf();
        }
    }

    public void UpdatePosition(Vector3 _locPos, Vector3 _deathPos, bool _isDeath)
    {
        if (!_isDeath)
        {
            transform.position = _locPos;
        }
        else
        {
            transform.position = _deathPos;
            StartCoroutine(AddBeansObj_Delay(gameObject, _locPos));
        }
    }

    private IEnumerator AddBeansObj_Delay(GameObject obj, Vector3 targetPos)
    {
        myJumpSeq = obj.transform.DOJump(targetPos, 0.75f, 1, 0.5f).SetEase(DG.Tweening.Ease.Linear);
        yield return new WaitForSeconds(0.0f);
    }

    private void Update()
    {
        if (!_startFly) return;

        // 0.09 is 0.3 squared, so the bean is finished within 0.3 units. If the target is gone it
        // is recycled without calling EatBean.
        if (_target != null && (_target.transform.position - transform.position).sqrMagnitude > 0.09f)
        {
            transform.position = Vector3.Lerp(transform.position, _target.transform.position, _flyRate);
            // The lerp factor starts at 0.3 and grows by 0.02 per frame, reaching 1 after 35
            // frames, when a step lands exactly on the player.
            _flyRate = Mathf.Clamp(_flyRate + 0.02f, 0.3f, 1f);
        }
        else
        {
            int beanReturn = 0;
            System.Random r = new System.Random();
            switch (beanType)
            {
                case 1:
                    // Next excludes its upper bound, so type 1 and unknown types give 1 or 2.
                    beanReturn = r.Next(1, 3);
                    break;
                case 2:
                    beanReturn = 5;
                    break;
                case 3:
                    beanReturn = 25;
                    break;
                default:
                    beanReturn = r.Next(1, 3);
                    break;
            }
            if (_target != null) _target.EatBean(beanID, beanReturn, beanType);
            GetComponent<BuildingPoolTick>().DestorySelf();
            _startFly = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!isLock && other.CompareTag("Collector"))
        {
            PlayerCtrl playerCtrl = other.transform.root.gameObject.GetComponent<PlayerCtrl>();
            if (playerCtrl != null && playerCtrl.photonView.isMine && !playerCtrl.HasDead)
            {
                isLock = true;
                MyGameManager.Instance.BeanWannaFly(beanID, playerCtrl.PlayerID);
            }
        }
    }

    void OnDisable()
    {
        isLock = false;
        _startFly = false;
    }
}
