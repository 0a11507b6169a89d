/*
 * Shows a kill notice with the killer and victim names and a marker chosen from the kill count,
 * then hides itself through a callback registered with the shared timer manager.
 */
using UnityEngine;

public class SubWndCombo : BaseSubWndItem<WndComboItemMono>
{
    #region [Basic]

    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
    }

    #endregion
    #region [Method]

    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    public void SetData(string KillerName,string KilledName,int time)
    {
        CommonFunction.SetText(mono.Txt_Killer, KillerName);
        CommonFunction.SetText(mono.Txt_Victim, KilledName);
        // The marker list starts at a count of 2. For example, time 3 lights only Obj_Times[1].
        // Counts below 2, or past the end of the list, leave every marker off.
        for (int i = 0;i<mono.Obj_Times.Count;i++)
        {
            CommonFunction.SetObjActive(mono.Obj_Times[i],time -2 == i);
        }
        // Hiding is left to the timer callback, so the notice stays on screen until that callback
        // runs.
        BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginCommonTimeDelegate(() => {
            Hide();
        }, 3, false, 0);
    }
    #endregion
}
