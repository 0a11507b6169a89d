/*
 * Shows the player's relation lists (follow, fans, blacklist) in one tabbed window with pooled
 * rows. Opening turns on the first tab, sets the type to Follow and asks MgrRelation to request
 * relations. While the window is open, a UIRefreshRelationsInfo broadcast redraws the rows.
 * Turning a tab on also redraws them, using the manager's list for the current type. The same
 * window wires a user search that hands results to WndSearch, and a make-friend subwindow held by
 * the mono.
 */
using System.Collections.Generic;
using IO.Operations;
using UnityEngine;
using UnityEngine.UI;

public class WndRelation : BaseWndSingleton<WndRelation, WndRelationMono>
{
    /// <summary>
    /// Pool of row items that only grows: index i always displays entry i of the latest data, and
    /// rows beyond the data count are hidden rather than removed.
    /// </summary>
    private List<SubWndRelationItem> list;

    /// <summary>
    /// The list type currently displayed; it selects the data from MgrRelation and is passed to
    /// every row's SetData.
    /// </summary>
    private RelationType curWndType = RelationType.Follow;

    public Animator Anim;
    
    private static System.Action ns;

    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        list = new List<SubWndRelationItem>();
        // The template item is hidden so it only serves as the source that GetItemWnd clones into
        // Grid_Parent.
        CommonFunction.SetObjActive(mono.Obj_Item.gameObject, false);
        CommonFunction.SetButtonClick(mono.Btn_Back, obj => { OnClose(); });
        CommonFunction.SetButtonClick(mono.Obj_PanelSearch, delegate
        {
            // Sends the typed text with the value 2 to RequestUserInfo; the callback opens
            // WndSearch, which reads MgrUser's search result list.
            BaseMgrSingleton<MgrUser>.Instance.RequestUserInfo(mono.inputFieldInfo.text,
                2, () => { BaseWndSingleton<WndSearch, WndSearchMono>.Instance.ShowResult(); });
        });
        CommonFunction.SetButtonClick(mono.Btn_MakeFriend, OnOpenMakeFriend);
        mono.wndMF.OnInit();

        foreach (var tog in mono.toggleList)
        {
            // The lambda captures tog, which is scoped to each iteration in current C#, so every
            // listener reports its own toggle's GameObject.
            tog.onValueChanged.AddListener(delegate(bool isOn) { OnValueChanged(isOn, tog.gameObject); });
        }

        Anim = mono.gameObject.GetComponent<Animator>();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        SetInfo();
        // Registered after SetInfo and removed in OnClose, so broadcasts only redraw rows while
        // this window is open.
        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshRelationsInfo, RefreshInfo);
    }

    public override void OnClose()
    {
        base.OnClose();
        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshRelationsInfo);
    }

    public void PlayAnim()
    {
        Anim.Play("Open");
    }

    public void SetInfo()
    {
        //用首次检查执行，屏蔽后面两个
        mono.toggleList[0].isOn = true;
        // Assigning isOn raises onValueChanged only when the value actually changes, so if the
        // first tab was already on no handler runs; that is why curWndType is also set directly
        // below.
        mono.toggleList[1].isOn = false;
        mono.toggleList[2].isOn = false;

        curWndType = RelationType.Follow;
        // No rows are drawn here; they come from RefreshRelationList, run by the toggle handler or
        // the UIRefreshRelationsInfo broadcast.
        BaseMgrSingleton<MgrRelation>.Instance.RequestRelations();
    }

    void RefreshInfo(params object[] _obj)
    {
        RefreshRelationList();
    }

    public void OnOpenMakeFriend(GameObject go)
    {
        mono.wndMF.OnOpenWnd();
    }

    void OnValueChanged(bool _isOn, GameObject _obj)
    {
        // Only a toggle turning on reacts; the one turning off in the same switch is ignored, so
        // each tab change plays one sound and does one redraw.
        if (_isOn)
        {
            MgrMusic.Instance.SoundPlayShot(3, 1.0f);
            // Tabs are matched by GameObject name; an unmatched name keeps the previous curWndType
            // but still redraws.
            switch (_obj.name)
            {
                case "Tab_Follow":
                    curWndType = RelationType.Follow;
                    break;
                case "Tab_Fan":
                    curWndType = RelationType.Fans;
                    break;
                case "Tab_Blacklist":
                    curWndType = RelationType.BlackList;
                    break;
            }

            RefreshRelationList();
        }
    }

    void RefreshRelationList()
    {
        List<RelationInfo> list =
            BaseMgrSingleton<MgrRelation>.Instance.GetRelationListByType(curWndType);
        SetRelationList(list);
        UpdateHasNewFollower();
    }

    public void UpdateHasNewFollower()
    {
        // The follower red dot follows MgrRelation's flag on every redraw, whichever tab is
        // showing.
        CommonFunction.SetObjActive(mono.Obj_FollowerRedTog, BaseMgrSingleton<MgrRelation>.Instance.HasNewFollower());
    }

    /// <summary>
    /// Reuses pooled rows before creating new ones. Example: with 2 pooled rows and 4 entries, rows
    /// 0–1 get new data and rows 2–3 are cloned and added. With 5 pooled rows and 3 entries, rows
    /// 0–2 are refilled and rows 3–4 are hidden. An empty list hides every row.
    /// </summary>
    void SetRelationList(List<RelationInfo> _relationlist)
    {
        int DataNub = _relationlist.Count;
        int ListNub = list.Count;

        for (int i = 0; i < DataNub; i++)
        {
            if (i > (ListNub - 1))
            {
                GameObject wnd = CommonFunction.GetItemWnd(mono.Grid_Parent.gameObject, mono.Obj_Item.gameObject);
                SubWndRelationItem item = new SubWndRelationItem();
                item.Init(wnd);
                item.SetData(_relationlist[i], curWndType);
                item.Show();
                list.Add(item);
            }
            else
            {
                list[i].SetData(_relationlist[i], curWndType);
                list[i].Show();
            }
        }

        for (int i = DataNub; i < ListNub; i++)
        {
            list[i].Hide();
        }
    }
}
