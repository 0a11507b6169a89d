/*
 * Shows a kill announcement: a kill count picks a sound, one of two panels (up to four kills, or
 * more) and one kill-count marker, and writes the killer and victim names onto that panel. Both
 * panels are hidden again by a one-shot timer. The timer's id is kept in timeType so that a newer
 * kill cancels the older timer first, and the hide delay always counts from the latest kill.
 */
using UnityEngine;

/// <summary>
/// 连杀提示界面
/// </summary>
public class WndCombo : BaseWndSingleton<WndCombo, WndComboMono> {

    /// <summary>
    /// Id of the pending hide timer, or -1 while none is registered.
    /// </summary>
    int timeType;

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        // Starts with no timer registered, so the first AddRecord has nothing to cancel.
        timeType = -1;
    }
    public override void OnOpen()
    {
        base.OnOpen();

    }
    public override void OnClose()
    {
        base.OnClose();
        
    }
       
    public void AddRecord(string KillerName,string KilledName,int times)
    {
       // Sound id is 100 plus the kill count, capped at 106: 3 kills give 103 and 9 kills give
       // 106. A count of 1 gives 101, which plays no sound.
       int tag = 100+times;
        if(tag > 106)
        {
            tag = 106;
        }
        if(tag != 101)//FIRSTBLOOD
        MgrMusic.Instance.SoundPlay(tag);

        if(timeType != -1)
        {
            // Cancels the previous hide timer, so it cannot hide the panels this call is about to
            // show.
            BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate(timeType);
        }

        if (times <= 4)
        {
            CommonFunction.SetText(mono.Txt_FourKiller, KillerName);
            CommonFunction.SetText(mono.Txt_FourKilled, KilledName);
        }
        else
        {
            CommonFunction.SetText(mono.Txt_SuperKiller, KillerName);
            CommonFunction.SetText(mono.Txt_SuperKilled, KilledName);
        }
        


        CommonFunction.SetObjActive(mono.Obj_FourPanel, times <= 4);
        CommonFunction.SetObjActive(mono.Obj_SuperPanel, times > 4);
        // Past six kills only the last marker is switched on and the others keep their state.
        // Otherwise marker i is shown only when i equals times minus 2: 2 kills light index 0 and
        // 6 kills light index 4.
        if(times > 6)
        {
            CommonFunction.SetObjActive(mono.killCountList[mono.killCountList.Count - 1], true);
        }
        else
        {
            for (int i = 0; i < mono.killCountList.Count; i++)
            {
                CommonFunction.SetObjActive(mono.killCountList[i], times - 2 == i);
            }
        }


        // Registers the hide with a value of 2 passed to the time manager and keeps the returned
        // id, so the next call can cancel it.
        timeType = BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginCommonTimeDelegate(delegate {
            CommonFunction.SetObjActive(mono.Obj_FourPanel, false);
            CommonFunction.SetObjActive(mono.Obj_SuperPanel, false);
           },2,false);
    }
}
