/*
 * Window that lists expressions of the current type as reusable SubExpressionItem cells. Opening
 * builds the list, registers for the expression-info broadcast so that the list is rebuilt on
 * change, and registers a timer callback that ticks every cell's countdown. Closing removes both
 * registrations.
 */
using UnityEngine;
using IO.Operations;
using System.Collections.Generic;

public class WndExpression : BaseWndSingleton<WndExpression,WndExpressionMono> {
    private List<SubExpressionItem> list;
    private ExpressionType _currentExpressionType;

    public override void OnInit(GameObject _wnd) {
        isAddUiStack = false;
        base.OnInit(_wnd);
        list = new List<SubExpressionItem>();
    }

    public override void OnOpen() {
        base.OnOpen();
        SetExpressionList();
        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshExpressionInfo, RefreshInfo);
        MgrTimeDelegate.Instance.OnReginTimeDelegate(TimeDelegateType.UIFreeFaceTime, RefreshCountDown, 1, true);
    }




    public override void OnClose() {
        base.OnClose();
        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshExpressionInfo);
        MgrTimeDelegate.Instance.OnUnReginTimeDelegate((int)TimeDelegateType.UIFreeFaceTime);
    }

    private void RefreshInfo(params object[] _obj) {
        SetExpressionList();
    }

    /// <summary>
    /// Cells are reused by index and are never destroyed. With 5 records and 3 cells, cells 0 to 2
    /// are refilled and 2 new ones are made. With 2 records and 3 cells, cell 2 is hidden.
    /// </summary>
    private void SetExpressionList() {
        List<RefExpression> _reslist = RefExpressionList.Instance.GetSortList(_currentExpressionType);
        int count = _reslist.Count;
        int SubItemCount = list.Count;

        for(int i = 0;i < count;i++) {
            // True when i lies past the last existing cell, so a new cell is created from the
            // prefab under the grid.
            if(i > SubItemCount - 1) {
                GameObject obj = CommonFunction.GetItemWnd(mono.grid.gameObject, mono.prefab.gameObject);
                SubExpressionItem item = new SubExpressionItem();
                item.Init(obj);
                item.SetData(_reslist[i].expressionId,i);
                item.Show();
		list.Add(item);
            }
	    else {
                list[i].Show();
                list[i].SetData(_reslist[i].expressionId,i);
            }
        }

        // Extra cells are hidden rather than removed so that a later, longer list can reuse them.
        for(int i = count;i < SubItemCount;i++) {
            list[i].Hide();
        }
    }

    private void RefreshCountDown() {
       // Hidden cells are visited too; each cell checks its own free marker before changing
       // anything.
       for(int i=0;i<list.Count;i++) {
            list[i].RefreshCountDown();
        }

    }
}
