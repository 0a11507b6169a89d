/*
 * A trigger that grows from zero to scale 20 over one second after BeginTrace and hands the first
 * enemy player it touches to its TraceSystem, which then follows that player.
 */
using UnityEngine;
using DG.Tweening;
using Photon;

public class TraceComponent : UnityEngine.MonoBehaviour // qualified: with "using Photon;" the bare name is ambiguous with Photon.MonoBehaviour
{
    private bool needTrace = false;

    private TraceSystem targetTS;
    PlayerCtrl fromPC =null;
    private Tweener myTweener;

    public void BeginTrace(TraceSystem ts, PlayerCtrl pc)
    {
        fromPC = pc;
        transform.localScale = Vector3.zero;
        this.targetTS = ts;
        needTrace = true;
        // Scaling up widens the trigger's reach, which is how nearby players are found.
        myTweener = transform.DOScale(Vector3.one * 20, 1f);

    }

    private void OnTriggerEnter(Collider other)
    {
        if (!needTrace)
        {
            return;
        }
        if (other.gameObject != null)
        {
            if (other.CompareTag("Player"))
            {
                PlayerCtrl tempPC = other.gameObject.GetComponent<PlayerCtrl>();
                // Only the client that owns the casting player acts on hits, so the handoff
                // happens on one client.
                if(tempPC != null && fromPC.photonView.isMine)
                {
                    if (fromPC.SideID != tempPC.SideID)
                    {
                        DebugGame.Log("找到玩家");
                        // Cleared first so later trigger events return early and the handoff
                        // happens once.
                        needTrace = false;
                        if(myTweener!=null && myTweener.IsPlaying())
                        {
                            myTweener.Kill();
                        }

                        // Collider off and scale zero make the sphere stop detecting and vanish
                        // before following begins.
                        transform.GetComponent<SphereCollider>().enabled = false;
                        transform.localScale = Vector3.zero;

                        targetTS.BeginFollowPlayer(tempPC);

                    }
                }
                
            }
        }
    }


}
