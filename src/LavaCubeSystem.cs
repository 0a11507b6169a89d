/*
 * Plays a two-second shake as a fall warning, then moves the cube down to
 * GameMode_WarlockBattle.MinHeight at a linear rate over the given seconds. The exit trigger only
 * logs when a collider tagged Player that carries a PlayerCtrl leaves.
 */
using UnityEngine;
using DG.Tweening;

public class LavaCubeSystem : MonoBehaviour
{
    public bool Test = false;
    /// <summary>
    /// 地块掉落预警表现
    /// </summary>
    public void FallWarnning(int seconds)
    {
        // An inactive cube gets neither the shake nor the drop.
        if (this.gameObject.activeSelf)
        {
            DebugGame.Log("换色", DebugColor.Blue);
            transform.DOShakePosition(2.0f, 0.1f, 10, 90, false, true);
            // The 2000 ms delay equals the 2.0 s shake duration, so the drop begins as the shake
            // ends.
            TimerSystem.Inst.AddTimer(2000, () =>
            {
                StartDrop(seconds);
            });
        }
    }
    private void StartDrop(float seconds)
    {
        transform.DOMoveY(GameMode_WarlockBattle.MinHeight, seconds).SetEase(Ease.Linear);
    }

    //离开地块检测
    private void OnTriggerExit(Collider other)
    {

        if (other.gameObject != null && other.CompareTag("Player"))
        {
            PlayerCtrl p = other.GetComponent<PlayerCtrl>();
            if (p == null)
            {
                return ;
            }
            else
            {
                DebugGame.Log("离开地块.......", DebugColor.Blue);
            }
        }
    }
   
}
