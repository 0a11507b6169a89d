/*
 * Manages the waiting window shown during matchmaking, which on open plays a sound and shows
 * either the guide loading view or the normal view with a time text, random team tips and a cancel
 * button. The setter methods let other code update the time, value and guide texts. Cancelling
 * removes two timers and sends a cancel request; the window itself is not closed there.
 */
using UnityEngine;

public class WndWait : BaseWndSingleton<WndWait, WndWaitMono>
{
    public WndWait()
        : base()
    {

    }
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        CommonFunction.SetButtonClick(mono.btn_Cancel, OnCancelClick);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        MgrMusic.Instance.SoundPlayShot(1L, 1f);

        // All three parts are hidden first so that only the chosen branch's parts end up visible.
        CommonFunction.SetObjActive(this.mono.Obj_GuideLoading, false);
        CommonFunction.SetObjActive(mono.btn_Cancel, false);

        CommonFunction.SetObjActive(this.mono.objNormalLoading, false);

        // The guide view needs the listener flag, loaded user info and IsOpenGuid equal to 1; null
        // user info falls through to the normal view.
        if (MyIOPhotonListener.instance.IsOpenGuid && BaseMgrSingleton<MgrLogin>.Instance.UserInfo != null && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid == 1)
        {
            BaseRefDataSingleton<RefRandomTipsList>.Instance.ShowGuidRandomTips();
            CommonFunction.SetObjActive(this.mono.Obj_GuideLoading, true);
        }
        else
        {
            // Only this branch touches the time text, so in the guide branch it keeps whatever
            // visibility it had before.
            this.SetTextTimeVisible(true);
            BaseRefDataSingleton<RefRandomTipsList>.Instance.ShowTeamRandomTips();
            CommonFunction.SetObjActive(this.mono.objNormalLoading, true);
            CommonFunction.SetObjActive(mono.btn_Cancel, true);
            
        }
        if (BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() == (int)BattleType.CustomRoom)
        {
        }


    }

    public override void OnClose()
    {
        // The wait timer is cancelled before the base close runs.
        LaunchManager.instance.CancelWaitTime();
        base.OnClose();
    }

    public void SetTextTimeVisible(bool _flag)
    {
        CommonFunction.SetObjActive(mono.Txt_Time.gameObject, _flag);
    }
        
    public void SetBtnCancelVisible(bool _flag)
    {
        CommonFunction.SetObjActive(mono.btn_Cancel, _flag);
    }

    public void SetTextInfo(string _content)
    {
        CommonFunction.SetText(mono.Txt_Time, _content);
    }

    public void SetTextValue(string _content)
    {
        CommonFunction.SetText(mono.Txt_Value, _content);
    }
    public void SetGuideTextValue(string _content)
    {
        CommonFunction.SetText(mono.Txt_GuideLoadingValue, _content);
    }
    private void OnCancelClick(GameObject obj)
    {
        // Both timers are removed before the cancel request is sent.
        LaunchManager.instance.EnterGameRoomRemoveTimer();
        BaseRefDataSingleton<RefRandomTipsList>.Instance.EnterRoomGameRemoveTimer();
        BaseMgrSingleton<MgrGameRoom>.Instance.ReqCancelTeamToRoom();
    }
}
