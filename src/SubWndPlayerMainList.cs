/*
 * Shows the players who liked the viewed profile, ten per page. SetData keeps the full list,
 * copies the first page into tempList and resets to page 1. The arrow buttons copy other slices of
 * likeInfoList into tempList. SetPage renders tempList onto a pool of SubPlayerMainListItem rows
 * that grows but never shrinks, hiding the surplus rows. Clicking a row loads that liker's profile
 * into the player window.
 */
using System;
using System.Collections.Generic;
using IO.Operations;

public class SubWndPlayerMainList : BaseSubWndItem<SubPlayerMainListMono>
{
    /// <summary>
    /// Row pool; row i shows tempList[i] when i &lt; tempList.Count and is hidden otherwise.
    /// </summary>
    private List<SubPlayerMainListItem> list;
    private const int MaxShowCount = 10;
    private int curPage;
    private List<LikeInfo> likeInfoList;
    /// <summary>
    /// Reused buffer holding the slice for the current page.
    /// </summary>
    private List<LikeInfo> tempList;
    private int maxPage;
    public override void Init(UnityEngine.GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        list = new List<SubPlayerMainListItem>();
        likeInfoList = new List<LikeInfo>();
        tempList = new List<LikeInfo>();
        CommonFunction.SetButtonClick(mono.Btn_Like, OnLikeClick);
        CommonFunction.SetObjActive(mono.Prefabs.gameObject, false);
        CommonFunction.SetButtonClick(mono.Btn_SendLike.gameObject, OnSendLikeClick);
        CommonFunction.SetButtonClick(mono.Btn_Left, LeftPage);
        CommonFunction.SetButtonClick(mono.Btn_Right, RightPage);
    }

    public override void Show()
    {
        base.Show();
        // The count comes from the main panel's curUserInfo, reached through WndPlayer, so that
        // panel must have been refreshed first; a count of zero shows Obj_NoTips.
        int cont = BaseMgrSingleton<MgrLike>.Instance.GetLikeList(BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.wndMain.curUserInfo.Id).Count;
        CommonFunction.SetText(mono.Txt_LikeCount, cont.ToString());
        CommonFunction.SetObjActive(mono.Obj_NoTips,cont==0);
    }

    public void SetData(List<LikeInfo> _list)
    {
        tempList.Clear();
        likeInfoList = _list;
        curPage = 1;
        // The first page holds min(Count, 10) entries: 23 likes give 10, and 4 likes give 4.
        int maxCount = _list.Count > MaxShowCount ? MaxShowCount : _list.Count;
        for (int i = 0; i < maxCount; i++)
        {
            tempList.Add(_list[i]);
        }
        SetPage(tempList);
        // The decimal cast keeps the fraction for Ceiling: 23 likes give 2.3, so 3 pages; 20 give
        // 2; and 0 give 0, which is displayed as "1".
        maxPage = (int)Math.Ceiling((decimal)_list.Count / MaxShowCount);
        CommonFunction.SetText(mono.Txt_CurPage, "1");
        CommonFunction.SetText(mono.Txt_MaxPage, maxPage == 0 ? "1" : maxPage.ToString());
    }

    void LeftPage(UnityEngine.GameObject obj)
    {
        // On page 1 nothing changes, but the current slice is rendered again below.
        if(curPage >1)
        {
            curPage--;
            tempList.Clear();
            // The slice is from (curPage-1)*10 up to min(curPage*10, Count): going back from page
            // 3 to page 2 with 23 likes copies indices 10 to 19.
            int maxCount = likeInfoList.Count > curPage * MaxShowCount ? curPage * MaxShowCount : likeInfoList.Count;

            for (int i = (curPage - 1) * MaxShowCount; i < maxCount; i++)
            {
                tempList.Add(likeInfoList[i]);
            }
        }
        SetPage(tempList);
        CommonFunction.SetText(mono.Txt_CurPage, curPage.ToString());
    }

    void RightPage(UnityEngine.GameObject obj)
    {
        if (curPage < maxPage)
        {
            curPage++;
            tempList.Clear();
            // Moving from page 2 to page 3 with 23 likes copies indices 20 to 22, because the end
            // is capped at Count, which is 23.
            int maxCount = likeInfoList.Count > curPage * MaxShowCount ? curPage * MaxShowCount : likeInfoList.Count;

            for (int i = (curPage - 1) * MaxShowCount; i < maxCount; i++)
            {
                tempList.Add(likeInfoList[i]);
            }
        }
        SetPage(tempList);
        CommonFunction.SetText(mono.Txt_CurPage, curPage.ToString());
    }

    void SetPage(List<LikeInfo> _pageList)
    {
        int maxCount = _pageList.Count;
        int preCount = list.Count;
        for (int i = 0; i < maxCount; i++)
        {
            // Indices beyond the pool get new rows cloned from Prefabs under Grid_Parents; earlier
            // indices reuse existing rows.
            if(i > preCount-1)
            {
                UnityEngine.GameObject _leftParent = CommonFunction.GetItemWnd(mono.Grid_Parents.gameObject, mono.Prefabs.gameObject);
                SubPlayerMainListItem item = new SubPlayerMainListItem();
                item.Init(_leftParent);
                item.SetData(_pageList[i]);
                item.Show();
                list.Add(item);
            }
            else
            {
                list[i].Show();
                list[i].SetData(_pageList[i]);
            }
        }

        // Rows left over from a longer earlier page are hidden, not destroyed.
        for (int i = maxCount; i < preCount; i++)
        {
            list[i].Hide();
        }
    }

    public override void Hide()
    {
        base.Hide();
    }

    void OnLikeClick(UnityEngine.GameObject obj)
    {
        Hide();
        // Returns to the main profile panel.
        BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.wndMain.Show();
    }

    void OnSendLikeClick(UnityEngine.GameObject obj)
    {
        // Likes the player shown on the main panel, reached through the WndPlayer singleton.
        BaseMgrSingleton<MgrLike>.Instance.SendLikeInfo(BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.wndMain.curUserInfo.Id);
    }
}

/// <summary>
/// One liker row. It keeps its LikeInfo so a click can request that user's full UserInfo, by UserId
/// as a string, and then reload the whole player window with MgrUser.curSearchUserInfo in the
/// callback.
/// </summary>
public class SubPlayerMainListItem : BaseSubWndItem<SubPlayerMainListItemMono>
{
    public override void Init(UnityEngine.GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        CommonFunction.SetButtonClick(mono.gameObject, OnClick);
      
    }
    LikeInfo _curInfo;

    public override void Show()
    {
        base.Show();
    }

    public void SetData(LikeInfo info)
    {
        _curInfo = info;
        CommonFunction.SetText(mono.Txt_Name, info.RoleName);
        CommonFunction.SetIcon(mono.Img_Icon, info.RolerIcon);
    }

    public override void Hide()
    {
        base.Hide();
    }

    void OnClick(UnityEngine.GameObject go)
    {
        BaseMgrSingleton<MgrUser>.Instance.RequestUserInfo(_curInfo.UserId.ToString(), 3, () =>
        {
            BaseWndSingleton<WndPlayer, WndPlayerMono>.Instance.SetInfo(BaseMgrSingleton<MgrUser>.Instance.curSearchUserInfo);
        });
    }
}
