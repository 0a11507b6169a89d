/*
 * Shows the end-of-battle results window: a pooled row for each player, a fixed row for the
 * logged-in player, the gold and experience reward, and buff timers that are visible while their
 * buttons are held. OnInit must run first, since it builds the self row and wires the return and
 * buff buttons. SetDataInit sorts the players by score and totals the scores of teams 1 to 3. It
 * gives placement 1 to the top scorer's team and 2 or 3 to the rest by team total, fills one
 * WndBattleResultItem per entry and reports the self entry to MgrBattleResult. SetRankReward is
 * independent and only toggles and fills the reward texts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// 结算界面
/// </summary>
public class WndBattleResult : BaseWndSingleton<WndBattleResult, WndBattleResultMono>
{
    /// <summary>
    /// 结算界面的数据字典
    /// </summary>
    Dictionary<int, WndBattleResultItem> _m_lItemDic = new Dictionary<int, WndBattleResultItem>();
    /// <summary>
    /// 自己的结算数据
    /// </summary>
    WndBattleResultItem _selfItem;
    /// <summary>
    /// Recreates the row dictionary, so rows pooled before a second OnInit are no longer tracked.
    /// The buff buttons use press and release events rather than clicks, so their panels show only
    /// while a button is held.
    /// </summary>
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);
        _m_lItemDic = new Dictionary<int, WndBattleResultItem>();
        _selfItem = new WndBattleResultItem();
        _selfItem.Init(mono.selfItem.gameObject);

        CommonFunction.SetButtonClick(mono.returnBtn, OnReturnBtnClick);

        EventTriggerListener.Get(mono.GoldBuffBtn).onDown = OnGoldBuffPressDown;
        EventTriggerListener.Get(mono.ExpBuffBtn).onDown = OnExpBuffPressDown;
        EventTriggerListener.Get(mono.GoldBuffBtn).onUp = OnGoldBuffPressUp;
        EventTriggerListener.Get(mono.ExpBuffBtn).onUp = OnExpBuffPressUp;
    }
    public override void OnOpen()
    {
        base.OnOpen();
        // Sets each buff button's time text from the remaining buff time at the moment the window
        // opens.
        CommonFunction.SetBuffTimeTxt(mono.GoldBuffBtn, mono.Txt_GoldBuffTime, MgrLogin.Instance.GetRemainGoldBuffTime());
        CommonFunction.SetBuffTimeTxt(mono.ExpBuffBtn, mono.Txt_ExpBuffTime, MgrLogin.Instance.GetRemainExpBuffTime());
    }
    public override void OnClose()
    {
        base.OnClose();
    }
    /// <summary>
    /// 返回主界面按钮点击事件 关闭结算界面
    /// </summary>
    /// <param name="obj"></param>
    void OnReturnBtnClick(GameObject obj)
    {
        // The return button only closes this window.
        OnClose();
    }
    /// <summary>
    /// 设置金币和经验奖励
    /// </summary>
    /// <param name="rewardGold"></param>
    /// <param name="buffGold"></param>
    /// <param name="baseExp"></param>
    /// <param name="buffExp"></param>
    public void SetRankReward(int rewardGold, int buffGold, int baseExp, int buffExp)
    {
        // The 'no reward' text shows only when the gold and experience totals are both zero.
        // Arguments (0, 0, 0, 0) hide Group_Coin; (50, 0, 20, 0) show it, with both buff lines
        // hidden because their buff parts are not positive.
        if ((rewardGold + buffGold) == 0 && (baseExp + buffExp) == 0)
        {
            CommonFunction.SetObjActive(mono.Text_noreward_Obj, true);
            CommonFunction.SetObjActive(mono.Group_Coin, false);
        }
        else
        {
            CommonFunction.SetObjActive(mono.Text_noreward_Obj, false);
            CommonFunction.SetObjActive(mono.Group_Coin, true);

            CommonFunction.SetText(mono.Txt_RewardCount, rewardGold.ToString());
            CommonFunction.SetText(mono.Txt_BuffReward, buffGold.ToString());
            CommonFunction.SetText(mono.Txt_BuffExp, buffExp.ToString());
            CommonFunction.SetText(mono.Txt_BaseExp, baseExp.ToString());

            // Buff lines are hidden for zero or negative values, even though their text was
            // already written above.
            if (buffExp <= 0)
            {
                CommonFunction.SetObjActive(mono.objBuffExp.gameObject, false);
            }
            else
            {
                CommonFunction.SetObjActive(mono.objBuffExp.gameObject, true);
            }

            if (buffGold <= 0)
            {
                CommonFunction.SetObjActive(mono.objBuffReward.gameObject, false);
            }
            else
            {
                CommonFunction.SetObjActive(mono.objBuffReward.gameObject, true);
            }
        }
    }

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_dataList"></param>
    public void SetDataInit(List<PlayerPrivateData> _dataList)
    {
        // Unlike OnOpen, these texts are formatted from the buff times stored in UserInfo.
        mono.Txt_GoldBuffTime.text = CommonFunction.GetBuffTime(MgrLogin.Instance.UserInfo.GoldBuffTime);
        mono.Txt_ExpBuffTime.text = CommonFunction.GetBuffTime(MgrLogin.Instance.UserInfo.ExpBuffTime);
        // Hides every pooled row first. Rows needed again are shown in the fill loop below, and
        // rows past the new entry count stay hidden.
        for (int i = 0; i < _m_lItemDic.Count; i++)
        {
            _m_lItemDic[i].Hide();
        }
        int redScore = 0, blueScore = 0, yellowScore = 0;
        // The list passed in is sorted in place, so the caller sees the new order.
        _dataList.Sort((a, b) => b.PlayerScore.CompareTo(a.PlayerScore));
        int index = 1;
        // winPPD ends up as the first player with the highest score. After the descending sort
        // that is element 0, and on a tie the earlier entry is kept. It stays null for an empty
        // list, and in that case the later loops do nothing.
        PlayerPrivateData winPPD = null;
        for (int i = 0; i < _dataList.Count; i++)
        {
            PlayerPrivateData _ppd = _dataList[i];
            if (winPPD == null)
                winPPD = _ppd;
            else if (_ppd.PlayerScore > winPPD.PlayerScore)
                winPPD = _ppd;

            // Team totals only count TeamID 1, 2 and 3; players with any other team id add to no
            // total.
            if (_ppd.TeamID == 1)
                redScore += _ppd.PlayerScore;
            else if (_ppd.TeamID == 2)
                blueScore += _ppd.PlayerScore;
            else if (_ppd.TeamID == 3)
                yellowScore += _ppd.PlayerScore;
        }

        List<BattleResultInfo> brs = new List<BattleResultInfo>();
        for (int i = 0; i < _dataList.Count; i++)
        {
            PlayerPrivateData _ppd = _dataList[i];
            if (_ppd == null)
                continue;

            // Every player on the top scorer's team gets placement 1, whatever their own score.
            if (_ppd.TeamID == winPPD.TeamID)
            {
                BattleResultInfo bri = new BattleResultInfo(1, _ppd);
                brs.Add(bri);
            }
            else
            {
                // Of the other two teams, the one with the larger total gets 2 and the other gets
                // 3, and a tie goes to the lower team number. Example with team 1 winning, blue 30
                // and yellow 30: team 2 players get 2 (30 >= 30) and team 3 players get 3 (30 > 30
                // is false). If the winning TeamID is outside 1–3, no case matches and the other
                // players get no entry.
                switch (winPPD.TeamID)
                {
                    case 1:
                        if (_ppd.TeamID == 2)
                        {
                            if (blueScore >= yellowScore)
                            {
                                BattleResultInfo bri = new BattleResultInfo(2, _ppd);
                                brs.Add(bri);
                            }
                            else
                            {
                                BattleResultInfo bri = new BattleResultInfo(3, _ppd);
                                brs.Add(bri);
                            }
                        }
                        else
                        {
                            // This branch also covers any TeamID other than 1 and 2, which is
                            // placed like team 3.
                            if (yellowScore > blueScore)
                            {
                                BattleResultInfo bri = new BattleResultInfo(2, _ppd);
                                brs.Add(bri);
                            }
                            else
                            {
                                BattleResultInfo bri = new BattleResultInfo(3, _ppd);
                                brs.Add(bri);
                            }
                        }
                            
                        break;
                    case 2:
                        if (_ppd.TeamID == 1)
                        {
                            if (redScore >= yellowScore)
                            {
                                BattleResultInfo bri = new BattleResultInfo(2, _ppd);
                                brs.Add(bri);
                            }
                            else
                            {
                                BattleResultInfo bri = new BattleResultInfo(3, _ppd);
                                brs.Add(bri);
                            }
                        }
                        else
                        {
                            if (yellowScore > redScore)
                            {
                                BattleResultInfo bri = new BattleResultInfo(2, _ppd);
                                brs.Add(bri);
                            }
                            else
                            {
                                BattleResultInfo bri = new BattleResultInfo(3, _ppd);
                                brs.Add(bri);
                            }
                        }
                            
                        break;
                    case 3:
                        if (_ppd.TeamID == 1)
                        {
                            if (redScore >= blueScore)
                            {
                                BattleResultInfo bri = new BattleResultInfo(2, _ppd);
                                brs.Add(bri);
                            }
                            else
                            {
                                BattleResultInfo bri = new BattleResultInfo(3, _ppd);
                                brs.Add(bri);
                            }
                        }
                        else
                        {
                            if (blueScore > redScore)
                            {
                                BattleResultInfo bri = new BattleResultInfo(2, _ppd);
                                brs.Add(bri);
                            }
                            else
                            {
                                BattleResultInfo bri = new BattleResultInfo(3, _ppd);
                                brs.Add(bri);
                            }
                        }
                            
                        break;
                }
            }
        }

        // The final row order is descending sortNum, a value held by BattleResultInfo.
        brs.Sort((a, b) => {
            return b.sortNum.CompareTo(a.sortNum);
        });

        for (int i = 0; i < brs.Count; i++)
        {
            var br = brs[i];
            if (br == null)
                continue;

            // Rows are pooled by position: key i is row i, created from itemPrefab under itemGrid
            // the first time it is needed and reused afterwards. The number passed to the row is i
            // + 1, so row numbering starts at 1.
            if (!_m_lItemDic.ContainsKey(i))
            {
                GameObject _obj = CommonFunction.GetItemWnd(mono.itemGrid.gameObject, mono.itemPrefab.gameObject);
                _obj.SetActive(true);
                WndBattleResultItem tempItem = new WndBattleResultItem();
                tempItem.Init(_obj);
                tempItem.SetData(br, _dataList, br._ppData, i + 1);
                _m_lItemDic.Add(i, tempItem);
            }
            else
            {
                _m_lItemDic[i].Show();
                _m_lItemDic[i].SetData(br, _dataList, br._ppData, i + 1);
            }
            // The logged-in player's entry is also drawn into the fixed self row with number 0.
            // That entry, index and its player_5015_Value are sent to MgrBattleResult.
            if (MgrLogin.Instance.UserInfo.Id == br.userId)
            {
                _selfItem.Show();
                _selfItem.SetData(br, _dataList, br._ppData, 0);
                MgrBattleResult.Instance.ReqBattleAddResult(br, index, br._ppData.player_5015_Value);

                Debug.Log("MgrTeam.Instance.teamList    " + MgrTeam.Instance.teamList.Count);
            }
        }
    }
    void OnGoldBuffPressDown(GameObject go)
    {
        // The panel is shown only while the button is held, and the release handler hides it
        // again. The time text is refreshed on each press.
        mono.Panel_Gold.SetActive(true);
        mono.Txt_GoldBuffTime.text = CommonFunction.GetBuffTime(MgrLogin.Instance.UserInfo.GoldBuffTime);
    }
    void OnExpBuffPressDown(GameObject go)
    {
        mono.Panel_Exp.SetActive(true);
        mono.Txt_ExpBuffTime.text = CommonFunction.GetBuffTime(MgrLogin.Instance.UserInfo.ExpBuffTime);
    }
    void OnGoldBuffPressUp(GameObject go)
    {
        mono.Panel_Gold.SetActive(false);
    }
    void OnExpBuffPressUp(GameObject go)
    {
        mono.Panel_Exp.SetActive(false);
    }
}

/// <summary>
/// 玩家结算数据项
/// </summary>
public class WndBattleResultItem : BaseSubWndItem<WndBattleResultItemMono>
{
    private BattleResultInfo _itemInfo;
    /// <summary>
    /// Returns the entry last passed to SetData, or null before the first call.
    /// </summary>
    public BattleResultInfo GetBattleResultInfo
    {
        get
        {
            return _itemInfo;
        }
    }
    /// <summary>
    /// Button handlers are attached once here; SetData decides which buttons are visible.
    /// </summary>
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        CommonFunction.SetButtonClick(mono.followBtn, OnFollowBtnClick);
        CommonFunction.SetButtonClick(mono.niceBtn, OnNiceBtnClick);
        CommonFunction.SetButtonClick(mono.reportBtn, OnReportBtnClick);
    }
    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="_info"></param>
    public void SetData(BattleResultInfo _info, List<PlayerPrivateData> _dataList, PlayerPrivateData _dataInfo, int _index)
    {
        _itemInfo = _info;
        // All badges are reset first because rows are reused. Only ranks 1, 2 and 3 show a badge;
        // any other value shows none.
        CommonFunction.SetObjActive(mono.objImgDouble,false);
        CommonFunction.SetObjActive(mono.objImgRank1, false);
        CommonFunction.SetObjActive(mono.objImgRank2, false);
        CommonFunction.SetObjActive(mono.objImgRank3, false);
        switch (_info.battleRank)
        {
            case 1:
                CommonFunction.SetObjActive(mono.objImgRank1, true);
                break;
            case 2:
                CommonFunction.SetObjActive(mono.objImgRank2, true);
                break;
            case 3:
                CommonFunction.SetObjActive(mono.objImgRank3, true);
                break;
        }

        // Even row numbers (2, 4, 6 …) get the alternate background. Odd numbers and the self
        // row's 0 do not.
        if(_index > 0 && _index % 2 == 0)
        {
            CommonFunction.SetObjActive(mono.objImgDouble, true);
        }

        CommonFunction.SetText(mono.txtBattleRank, _info.battleRank.ToString());
        // Icons are only replaced when the entry has one, so a reused row keeps its previous icon
        // wherever the new entry has none.
        if (_info.heroIcon != null)
        {
            CommonFunction.SetIcon(mono.playerIcon, _info.heroIcon);
        }
        CommonFunction.SetText(mono.playerName, _info.roleName);
        if (_info.skill1Icon != null)
        {
            CommonFunction.SetIcon(mono.playerSkill_1, _info.skill1Icon);
        }
        if (_info.skill2Icon != null)
        {
            CommonFunction.SetIcon(mono.playerSkill_2, _info.skill2Icon);
        }
        if (_info.skill3Icon != null)
        {
            CommonFunction.SetIcon(mono.playerSkill_3, _info.skill3Icon);
        }
        if (_info.skillTfIcon != null)
        {
            CommonFunction.SetIcon(mono.playerSkill_tf, _info.skillTfIcon);
        }
        CommonFunction.SetText(mono.battleScoreText, _info.battleScore.ToString());
        CommonFunction.SetText(mono.battleKillNumText, _info.battleKillNum.ToString());
        CommonFunction.SetText(mono.battleBeKillNumText, _info.battleBeKillNum.ToString());
        CommonFunction.SetText(mono.battleAssistNumText, _info.battleAssistNum.ToString());
        if (_info.battleAchieveIcon != null)
        {
            CommonFunction.SetIcon(mono.achieveIcon, _info.battleAchieveIcon);
        }

        // Every action button starts hidden, report included. The player's own row shows selfText
        // and none of the buttons.
        CommonFunction.SetObjActive(mono.followBtn, false);
        CommonFunction.SetObjActive(mono.niceBtn, false);
        CommonFunction.SetObjActive(mono.reportBtn, false);
        CommonFunction.SetObjActive(mono.selfText, false);
        if (MgrLogin.Instance.UserInfo.Id == _info.userId)
        {
            CommonFunction.SetObjActive(mono.selfText, true);
        }
        else
        {
            CommonFunction.SetObjActive(mono.niceBtn, true);
            TeamFriendInfo tfi = MgrTeam.Instance.GetTeamFriendInfo(_info.userId);
            // The nice button is offered for every other player. Follow is offered only for
            // players who are not in MgrTeam's friend info and are not robots.
            if (tfi == null && !_dataInfo.playerCtrl.isRobot)
            {
                CommonFunction.SetObjActive(mono.followBtn, true);
            }
        }
    }
    public override void Show()
    {
        base.Show();
    }
    public override void Hide()
    {
        base.Hide();
    }
    public override void Discard()
    {
        base.Discard();
    }

    void OnFollowBtnClick(GameObject obj)
    {
        // The player's own row is ignored. Otherwise the button is hidden at once, so the row
        // sends the follow request only once until SetData shows the button again.
        if(MgrLogin.Instance.UserInfo.Id == _itemInfo.userId)
        {
            return;
        }

        CommonFunction.SetObjActive(mono.followBtn, false);
        MgrRelation.Instance.ReqRelationtypeById(_itemInfo.userId, IO.Operations.RelationType.Follow);
    }

    void OnNiceBtnClick(GameObject obj)
    {
        // Follows the same pattern as follow: it hides the nice button and sends one like for this
        // player.
        if (MgrLogin.Instance.UserInfo.Id == _itemInfo.userId)
        {
            return;
        }

        CommonFunction.SetObjActive(mono.niceBtn, false);
        MgrLike.Instance.SendLikeInfo(_itemInfo.userId);
    }

    void OnReportBtnClick(GameObject obj)
    {
        
    }
}
