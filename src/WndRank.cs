/*
 * Runs the leaderboard window. One row of board toggles and one row of time toggles together
 * choose which list MgrRank requests. A board toggle sets curRankType, lights its title and sets
 * how many time toggles are visible. A time toggle sets curRankTimeType and requests the current
 * board again with period 0, 1 or 2. OnRefreshRankInfo then reads that board and period's list
 * from MgrRank and renders it into pooled rows; rows read the public Anim before they accept
 * clicks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using IO.Operations;

public class WndRank : BaseWndSingleton<WndRank, WndRankMono>
{
    private WndRankType curRankType;
    private WndRankTimeType curRankTimeType;
    /// <summary>
    /// Pool of row items that OnRefreshRankInfo grows and never shrinks; surplus rows are hidden.
    /// </summary>
    private List<SubWndRankItem> list;
    public Animator Anim;
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        list = new List<SubWndRankItem>();

        CommonFunction.SetButtonClick(mono.Btn_Close, (GameObject obj) =>
        {
            OnClose();
        });

        // Each toggle is copied to a local, so every listener passes its own toggle.
        for (int i = 0; i < mono.Tog_RankTypeList.Count; i++)
        {
            Toggle tog = mono.Tog_RankTypeList[i];
            tog.onValueChanged.AddListener((bool isOn) =>
            {
                OnRankValueChanged(isOn, tog.gameObject);
            });
        }
        for (int i = 0; i < mono.Tog_RankTimeTypeList.Count; i++)
        {
            Toggle tog = mono.Tog_RankTimeTypeList[i];
            tog.onValueChanged.AddListener((bool isOn) =>
            {
                OnRankTimeValueChanged(isOn, tog.gameObject);
            });
        }

        // Fetched once here; SubWndRankItem reads its state on every click, and PlayAnim plays
        // through it.
        Anim = mono.gameObject.GetComponent<Animator>();
    }

    public override void OnOpen()
    {
        base.OnOpen();
        for (int i = 0; i < mono.Obj_RankTitleList.Count; i++)
        {
            CommonFunction.SetObjActive(mono.Obj_RankTitleList[i], false);
        }
        // OnOpen sets up the rank board itself, because setting isOn on a toggle that is already
        // on raises no change event.
        curRankType = WndRankType.Rank;
        CommonFunction.SetObjActive(mono.Obj_RankTitleList[0], true);
        // -1 hides every time toggle and turns the third one off.
        TogTimeTypeListShow(-1);
        MgrRank.Instance.RequestRankList();
        mono.Tog_RankTypeList[0].isOn = true;
    }

    public override void OnClose()
    {
        base.OnClose();
    }

    public void PlayAnim()
    {
        Anim.Play("Open");
    }

    private void OnRankValueChanged(bool _isOn, GameObject _obj)
    {
        if (_isOn)
        {
            MgrMusic.Instance.SoundPlayShot(3, 1f);
            // All board titles are hidden first, so only the chosen board's title is lit.
            for (int i = 0; i < mono.Obj_RankTitleList.Count; i++)
            {
                CommonFunction.SetObjActive(mono.Obj_RankTitleList[i], false);
            }
            switch (_obj.name)
            {
                case "Tab_Rank":
                    curRankType = WndRankType.Rank;
                    CommonFunction.SetObjActive(mono.Obj_RankTitleList[0], true);
                    TogTimeTypeListShow(-1);
                    MgrRank.Instance.RequestRankList();
                    break;
                case "Tab_Point":
                    curRankType = WndRankType.Point;
                    CommonFunction.SetObjActive(mono.Obj_RankTitleList[1], true);
                    // The point board gets the first two time toggles, and the win, follower and
                    // like boards get the first three; each call also turns the first toggle on.
                    TogTimeTypeListShow(1);
                    MgrRank.Instance.RequestPointRankList(0);
                    break;
                case "Tab_Win":
                    curRankType = WndRankType.Win;
                    CommonFunction.SetObjActive(mono.Obj_RankTitleList[2], true);
                    TogTimeTypeListShow(2);
                    MgrRank.Instance.RequestWinRankList(0);
                    break;
                case "Tab_Follower":
                    curRankType = WndRankType.Follower;
                    CommonFunction.SetObjActive(mono.Obj_RankTitleList[3], true);
                    TogTimeTypeListShow(2);
                    MgrRank.Instance.RequestFollowerRankList(0);
                    break;
                case "Tab_Like":
                    curRankType = WndRankType.Like;
                    CommonFunction.SetObjActive(mono.Obj_RankTitleList[4], true);
                    TogTimeTypeListShow(2);
                    MgrRank.Instance.RequestLikeRankList(0);
                    break;
            }
        }
    }
    private void OnRankTimeValueChanged(bool _isOn, GameObject _obj)
    {
        if (_isOn)
        {
            MgrMusic.Instance.SoundPlayShot(3, 1f);
            switch (_obj.name)
            {
                case "Tab_Daily":
                    curRankTimeType = WndRankTimeType.Daily;
                    // Periods are sent as 0 for Daily, 1 for Weekly and 2 for All. The rank board
                    // matches no branch, so it requests nothing here.
                    if (curRankType == WndRankType.Point)
                    {
                        MgrRank.Instance.RequestPointRankList(0);
                    }
                    else if (curRankType == WndRankType.Win)
                    {
                        MgrRank.Instance.RequestWinRankList(0);
                    }
                    else if (curRankType == WndRankType.Follower)
                    {
                        MgrRank.Instance.RequestFollowerRankList(0);
                    }
                    else if (curRankType == WndRankType.Like)
                    {
                        MgrRank.Instance.RequestLikeRankList(0);
                    }
                    break;
                case "Tab_Weekly":
                    curRankTimeType = WndRankTimeType.Weekly;
                    if (curRankType == WndRankType.Point)
                    {
                        MgrRank.Instance.RequestPointRankList(1);
                    }
                    else if (curRankType == WndRankType.Win)
                    {
                        MgrRank.Instance.RequestWinRankList(1);
                    }
                    else if (curRankType == WndRankType.Follower)
                    {
                        MgrRank.Instance.RequestFollowerRankList(1);
                    }
                    else if (curRankType == WndRankType.Like)
                    {
                        MgrRank.Instance.RequestLikeRankList(1);
                    }
                    break;
                // The point board has no All request, and its third toggle is hidden by
                // TogTimeTypeListShow(1).
                case "Tab_All":
                    curRankTimeType = WndRankTimeType.All;
                    if (curRankType == WndRankType.Win)
                    {
                        MgrRank.Instance.RequestWinRankList(2);
                    }
                    else if (curRankType == WndRankType.Follower)
                    {
                        MgrRank.Instance.RequestFollowerRankList(2);
                    }
                    else if (curRankType == WndRankType.Like)
                    {
                        MgrRank.Instance.RequestLikeRankList(2);
                    }
                    break;
            }
            // The increase titles for the win, like and follower boards are hidden only for All.
            CommonFunction.SetObjActive(mono.Obj_TitleWinIncrease, !(curRankTimeType == WndRankTimeType.All));
            CommonFunction.SetObjActive(mono.Obj_TitleLikeIncrease, !(curRankTimeType == WndRankTimeType.All));
            CommonFunction.SetObjActive(mono.Obj_TitleFollowerIncrease, !(curRankTimeType == WndRankTimeType.All));
        }
    }

    private void TogTimeTypeListShow(int _index)
    {
        for (int i = 0; i < mono.Tog_RankTimeTypeList.Count; i++)
        {
            // Example: _index 1 shows toggles 0 and 1 and hides the rest, while _index 2 shows the
            // first three.
            if (i <= _index)
            {
                CommonFunction.SetObjActive(mono.Tog_RankTimeTypeList[i].gameObject, true);
            }
            else
            {
                CommonFunction.SetObjActive(mono.Tog_RankTimeTypeList[i].gameObject, false);
            }
        }
        // Whenever any time toggles are visible, the first one is turned on.
        if (_index != -1)
        {
            mono.Tog_RankTimeTypeList[0].isOn = true;
        }
        // When the third toggle is hidden, it is also turned off so that it is not left selected.
        if (_index < 2)
        {
            mono.Tog_RankTimeTypeList[2].isOn = false;
        }
    }

    public void OnRefreshRankInfo(WndRankType _type, int _rankType)
    {
        // The rows' increase column follows curRankTimeType, not _rankType.
        List<RankInfo> list = MgrRank.Instance.dicRankList[_type][_rankType];
        int listNum = list.Count;
        int itemNum = this.list.Count;
        // Example: with 10 pooled rows and 4 entries, rows 0 to 3 are refilled and rows 4 to 9 are
        // hidden; with 0 rows and 4 entries, 4 rows are created.
        for (int i = 0; i < listNum; i++)
        {
            if (i > itemNum - 1)
            {
                GameObject obj = CommonFunction.GetItemWnd(mono.Grid_Parents.gameObject, mono.Obj_prefabs.gameObject);
                SubWndRankItem item = new SubWndRankItem();
                item.Init(obj);
                item.SetData(list[i], i, _type, curRankTimeType);
                item.Show();
                this.list.Add(item);
            }
            else
            {
                this.list[i].SetData(list[i], i, _type, curRankTimeType);
                this.list[i].Show();
            }
        }

        // Surplus rows from a longer earlier list are hidden, not destroyed, so they can be reused
        // later.
        for (int i = listNum; i < itemNum; i++)
        {
            this.list[i].Hide();
        }
    }
}
