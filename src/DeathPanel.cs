/*
 * Fills the local player's death panel and runs its buttons. regDeathDelegate shows the killer's
 * nickname and stores the reborn and quit callbacks. For Warlock battles it shows only the leave
 * button; otherwise it starts a reborn countdown that swaps the invited button for the reborn
 * button at zero. The click handlers invoke the stored callbacks, and reborn also hides the panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DeathPanel : MonoBehaviour
{
    //构件
    public int _rebornTime;
    public Text _beSkillName;
    public Text _txtRebornTime;
    public GameObject btnReborn;
    public GameObject btnInvited;
    public GameObject btnLeaveRoom;
    public GameObject btnWatchGame;

    //逻辑
    private System.Action reborn_del;
    private System.Action quitRoom_del;
    private System.Action watchGame_del;
    //暴露方法
    public void regDeathDelegate(System.Action rb, System.Action qr)
    {
        var killerData = RoomDataManager.instance.GetPlayerDataByPlayerId(PlayerCtrl.LocalPlayerInstance.ppData.wasKilledby_ID);
        // A killer ID of 0 with no matching player gets a fixed label; any other unknown ID shows
        // an empty name.
        if (killerData != null)
        {
            _beSkillName.text = killerData.NickName;
        }
        else if (PlayerCtrl.LocalPlayerInstance.ppData.wasKilledby_ID == 0)
        {
            _beSkillName.text = "岩浆";
        }
        else 
        {
            _beSkillName.text = string.Empty;
        }

        reborn_del = rb;
        quitRoom_del = qr;
        CommonFunction.SetObjActive(btnReborn, false);
        CommonFunction.SetObjActive(btnInvited, false);
        CommonFunction.SetObjActive(btnLeaveRoom, false);

        // Lava (warlock) battles, where death is final, offer only the leave button and no countdown.
        if (BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() == (int)BattleType.Warlock) 
        {
            CommonFunction.SetObjActive(btnReborn, false);
            CommonFunction.SetObjActive(btnInvited, false);
            CommonFunction.SetObjActive(btnLeaveRoom, true);
        }else
        {
            if (reborn_del != null)
            {
                CommonFunction.SetObjActive(btnReborn, false);
                CommonFunction.SetObjActive(btnLeaveRoom, false);
                CommonFunction.SetObjActive(btnInvited, true);
                CommonFunction.SetText(_txtRebornTime, _rebornTime.ToString());
            }
            // The countdown starts even without a reborn callback, but in that case the initial
            // count is never written to the text.
            StartCoroutine(RebornCountDown(_rebornTime));
        }
    }

    //逻辑
    private IEnumerator RebornCountDown(int _time)
    {
        // With _rebornTime 5, the text reads 4, 3, 2, 1, 0 one second apart, and the reborn button
        // appears after about 5 s. A value of 0 or less shows it at once, because the coroutine
        // runs up to its first yield inside StartCoroutine.
        while (_time > 0)
        {
            yield return new WaitForSeconds(1f);
            _time--;
            CommonFunction.SetText(_txtRebornTime, _time.ToString());
        }
        CommonFunction.SetObjActive(btnReborn, true);
        CommonFunction.SetObjActive(btnInvited, false);
    }
    //暴露方法
    public void ClickRebornButton()
    {
        if (reborn_del != null) reborn_del();
        // The panel hides itself after the callback runs.
        gameObject.SetActive(false);
    }
    //暴露方法
    public void ClickQuitRoomButton()
    {
        if (quitRoom_del != null) quitRoom_del();
    }
    //暴露方法
    public void ClickWatchGameButton() 
    {
        if (watchGame_del != null) watchGame_del();
    }
}
