/*
 * Shows the rank ladder for a player and lets the viewer step through neighbouring ranks.
 * SetInfoAndShow resolves the player's PlayerRanking to a RefRank, records whether the player is
 * the logged-in user, and renders it through RefreshCurRankInfo. The arrow buttons look up the
 * RefRank one smallLvlRank below or above curRank and render that instead. RefreshCurRankInfo
 * compares the viewed rank with the player's own to choose the protect score, the current-or-other
 * marker and how many stars are lit. A reward panel lists the viewed rank's ';'-separated rewards
 * on pooled items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SubWndPlayerRank : BaseSubWndItem<SubPlayerRankMono>
{
    /// <summary>
    /// Rank currently displayed; the arrow handlers step from it, so they rely on SetInfoAndShow
    /// having set it.
    /// </summary>
    RefRank curRank;

    /// <summary>
    /// Raw PlayerRanking of the player, kept so RefreshCurRankInfo can derive userRefRank again on
    /// every step.
    /// </summary>
    int userRank;
    RefRank userRefRank;
    /// <summary>
    /// True when the shown player is the logged-in user; it gates the protect score.
    /// </summary>
    bool isSelf;

    /// <summary>
    /// Reward item pool, reused across openings of the reward panel.
    /// </summary>
    private List<SubPlayerRankRewardItemMono> itemList;
    public override void Init(GameObject _baseWnd)
    {
        base.Init(_baseWnd);
        itemList = new List<SubPlayerRankRewardItemMono>();
        CommonFunction.SetButtonClick(mono.Btn_Left, (obj) => 
        {
            // Steps one smallLvlRank down; a null lookup means there is no such rank and the click
            // is ignored. RefreshCurRankInfo already hides this button when that lookup is null.
            RefRank mRankInfo = BaseRefDataSingleton<RefRankList>.Instance.GetCurLevelRank(curRank.smallLvlRank - 1);
            if(mRankInfo !=null)
            {
                RefreshCurRankInfo(mRankInfo);
            }
        });
        CommonFunction.SetButtonClick(mono.Btn_Right, (obj) =>
        {
            // Same as the left arrow, but one smallLvlRank up.
            RefRank mRankInfo = BaseRefDataSingleton<RefRankList>.Instance.GetCurLevelRank(curRank.smallLvlRank + 1);
            if (mRankInfo != null)
            {
                RefreshCurRankInfo(mRankInfo);
            }
        });
        CommonFunction.SetButtonClick(mono.Btn_Point,(obj)=> {

        });
        CommonFunction.SetButtonClick(mono.Btn_Rule, (obj) =>
        {
            CommonFunction.SetObjActive(mono.Panel_Rule,true);
        });

        CommonFunction.SetButtonClick(mono.Btn_Reward, (obj) =>
        {
            ShowRankRewardList();
        });

        CommonFunction.SetButtonClick(mono.rewardListMono.objClose, (obj) =>
        {
            CommonFunction.SetObjActive(mono.Panel_Reward, false);
        });
        }

    public override void Show()
    {
        base.Show();
    }
    public override void Hide()
    {
        base.Hide();
    }


    public void SetInfoAndShow(UserInfo _curUser)
    {
        Show();
        RefRank mRankInfo = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(_curUser.PlayerRanking);
        // An unknown ranking logs an error and returns; the panel is already shown by then but is
        // not refreshed.
        if(mRankInfo ==null)
        {
            DebugGame.LogError("RefRankList表格没有这个排行数据   " + _curUser.PlayerRanking);
            return;
        }
        // userRank and isSelf must be set before RefreshCurRankInfo, which reads both.
        userRank = _curUser.PlayerRanking;
        userRefRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(userRank);
        isSelf = _curUser.Id == BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id;
        RefreshCurRankInfo(mRankInfo);
    }

    void RefreshCurRankInfo(RefRank _curRank)
    {
        curRank = _curRank;
        userRefRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(userRank);
        // Each arrow is visible only if the table has a rank next to the viewed one, so the ends
        // of the ladder hide it.
        CommonFunction.SetObjActive(mono.Btn_Left, BaseRefDataSingleton<RefRankList>.Instance.GetCurLevelRank(curRank.smallLvlRank - 1) !=null);
        CommonFunction.SetObjActive(mono.Btn_Right, BaseRefDataSingleton<RefRankList>.Instance.GetCurLevelRank(_curRank.smallLvlRank + 1) != null);
        CommonFunction.SetIcon(mono.icon, _curRank.bigRankIcon);
        CommonFunction.SetText(mono.Txt_Name, _curRank.rankName);
        CommonFunction.SetText(mono.txtRankDes,_curRank.rankName);
        // The protect score appears only for the logged-in user viewing their own current rank;
        // any other combination shows 0.
        int protectScore = isSelf ? BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ProtectScore : 0;
        if(userRefRank.smallLvlRank != _curRank.smallLvlRank)
        {
            protectScore = 0;
        }
        CommonFunction.SetText(mono.Txt_ProtectScore, protectScore.ToString());
        CommonFunction.SetText(mono.Txt_EnableProtectScore, _curRank.updateProtectScore.ToString());
        // The slider fill is the protect score over the score needed: 30 of 100 gives 0.3. The
        // float cast avoids integer division, which would give 0.
        mono.objSlider.value = (float)protectScore / _curRank.updateProtectScore;
        // Exactly one Obj_Star entry is active, the one at index starCount-3: 3 stars picks index
        // 0, and 6 picks index 3. If no index matches, all are hidden.
        for (int i = 0; i < mono.Obj_Star.Count; i++)
        {
            if (_curRank.starCount - 3 == i)
            {
                CommonFunction.SetObjActive(mono.Obj_Star[i], true);
            }
            else
			{
				CommonFunction.SetObjActive(mono.Obj_Star[i], false);
			}
		}
        CommonFunction.SetText(mono.Txt_RankRule, _curRank.rankDes);
        CommonFunction.SetText(mono.Txt_MinRank, _curRank.addStarRank.ToString());
        CommonFunction.SetText(mono.Txt_MaxRank, _curRank.deletStarRank.ToString());
        CommonFunction.SetObjActive(mono.Txt_Des.gameObject, false);
        CommonFunction.SetObjActive(mono.Txt_Des2.gameObject, false);
        // Both description texts were hidden above, so only one shows: Txt_Des2 for levelRank 1,
        // Txt_Des otherwise.
        if (_curRank.levelRank == 1)
        {
            CommonFunction.SetObjActive(mono.Txt_Des2.gameObject, true);
        }
        else
        {
            CommonFunction.SetObjActive(mono.Txt_Des.gameObject, true);
        }


        // Marks whether the viewed rank is the player's own rank.
        CommonFunction.SetObjActive(mono.Obj_CurRank, userRefRank.smallLvlRank == _curRank.smallLvlRank);
        CommonFunction.SetObjActive(mono.Obj_OtherRank, userRefRank.smallLvlRank != _curRank.smallLvlRank);

        // Only the star row matching starCount, 3 to 6, is updated; any other value leaves every
        // row as it was.
        switch (_curRank.starCount)
        {
            case 3:
                // On the player's own rank, the first curStarCount stars light up: 2 of 4 lights
                // indices 0 and 1. Ranks below the player's are fully lit, and ranks above are
                // fully dark.
                for (int i = 0; i < mono.Obj_Star3List.Count; i++)
                {
                    if(userRefRank.smallLvlRank == _curRank.smallLvlRank)
                    {
                        if (userRefRank.curStarCount > i)
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star3List[i], true);
                        }
                        else
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star3List[i], false);
                        }
                    }
                    else
                    {
                        if(_curRank.smallLvlRank < userRefRank.smallLvlRank)
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star3List[i], true);
                        }
                        else
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star3List[i], false);
                        }
                    }
                }
                break;
            case 4:
                for (int i = 0; i < mono.Obj_Star4List.Count; i++)
                {
                    if (userRefRank.smallLvlRank == _curRank.smallLvlRank)
                    {
                        if (userRefRank.curStarCount > i)
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star4List[i], true);
                        }
                        else
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star4List[i], false);
                        }
                    }
                    else
                    {
                        if (_curRank.smallLvlRank < userRefRank.smallLvlRank)
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star4List[i], true);
                        }
                        else
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star4List[i], false);
                        }
                    }
                }
                break;
            case 5:
                for (int i = 0; i < mono.Obj_Star5List.Count; i++)
                {
                    if (userRefRank.smallLvlRank == _curRank.smallLvlRank)
                    {
                        if (userRefRank.curStarCount > i)
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star5List[i], true);
                        }
                        else
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star5List[i], false);
                        }
                    }
                    else
                    {
                        if (_curRank.smallLvlRank < userRefRank.smallLvlRank)
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star5List[i], true);
                        }
                        else
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star5List[i], false);
                        }
                    }
                }
                break;
            case 6:
                for (int i = 0; i < mono.Obj_Star6List.Count; i++)
                {
                    if (userRefRank.smallLvlRank == _curRank.smallLvlRank)
                    {
                        if (userRefRank.curStarCount > i)
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star6List[i], true);
                        }
                        else
                        {
                            CommonFunction.SetObjActive(mono.Obj_Star6List[i], false);
                        }
                    }
                    else
                    {
                        if (_curRank.smallLvlRank < userRefRank.smallLvlRank)
                        {
							CommonFunction.SetObjActive(mono.Obj_Star6List[i], true);
						}
						else
						{
							CommonFunction.SetObjActive(mono.Obj_Star6List[i], false);
						}
                    }
                }
                break;
        }
    }

    void ShowRankRewardList()
    {
        CommonFunction.SetObjActive(mono.Panel_Reward, true);
        // One item per ';'-separated piece: "a;b;c" gives three. String.Split keeps empty pieces,
        // so a trailing ';' adds an empty one.
        string reward = curRank.rankRewards;
        string[] strArray = reward.Split(';');
        int preCount = itemList.Count;
        int maxCount = strArray.Length;
        for (int i = 0; i < maxCount; i++)
        {
            string text = strArray[i];
            // Indices beyond the pool create new items from ItemPrefab under the grid, which are
            // activated and initialised; earlier indices reactivate and re-initialise existing
            // items.
            if (i > preCount - 1)
            {
                GameObject _leftParent = CommonFunction.GetItemWnd(mono.rewardListMono.Grid.gameObject, mono.rewardListMono.ItemPrefab.gameObject);
                _leftParent.gameObject.SetActive(true);
                SubPlayerRankRewardItemMono item = _leftParent.GetComponent<SubPlayerRankRewardItemMono>();
                item.InitData(text);
                itemList.Add(item);
            }
            else
            {
                itemList[i].gameObject.SetActive(true);
                itemList[i].InitData(text);
            }
        }

        // Items beyond this rank's reward count are hidden but kept for later reuse.
        for (int i = maxCount; i < preCount; i++)
        {
            itemList[i].Hide();
        }
    }
}
