/*
 * Tracks which level rewards the logged-in player has already claimed and exchanges them with the
 * server through the MyRewardLvl operation. Init creates the list and requests it, and
 * GetRewardLvlListResult replaces it from the reply. ReqMyRewardLvlByLvl asks to claim one level.
 * ReceiveLvlReward records the claim, applies buff time changes and hands the reward list to
 * MgrItem. RewardLvlInfoIsGet answers from the cached list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using IO.Operations;

public class MgrRewardLvl : BaseMgrSingleton<MgrRewardLvl>
{
    /// <summary>
    /// Each entry pairs a user id with a claimed level, but lookups compare only the level.
    /// </summary>
    public List<RewardLvlInfo> myRewardLvlList;

    public void Init()
    {
        myRewardLvlList = new List<RewardLvlInfo>();
        ReqMyRewardLvlList();
    }

    public void InitLogout()
    {
        // Clears in place, so Init must have run first.
        myRewardLvlList.Clear();
    }


    public void ReqMyRewardLvlList()
    {
        JsonValue jsonValue = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRewardLvl, MySubOperationCode.GetList, jsonValue);
    }

    public void GetRewardLvlListResult(JsonValue jsonData)
    {
        // Rebuilt from scratch on every list reply, skipping null elements.
        myRewardLvlList.Clear();
        for (int i = 0; i < jsonData.GetLength(); i++)
        {
            JsonValue jsonValue = jsonData.Get(i);
            if (!jsonValue.IsNull())
            {
                int userId = jsonValue.Get("UserId").GetInt();
                int rewardLvl = jsonValue.Get("RewardLvl").GetInt();

                RewardLvlInfo rewardLvlInfo = new RewardLvlInfo(userId , rewardLvl);

                if (!myRewardLvlList.Contains(rewardLvlInfo))
                {
                    myRewardLvlList.Add(rewardLvlInfo);
                }
            }

        }

    }

    /// <summary>
    /// Returns true at the first non-null entry with the given level, ignoring its user id. An
    /// empty list gives false.
    /// </summary>
    public bool RewardLvlInfoIsGet(int _lvl)
    {
        for (int i = 0; i < myRewardLvlList.Count; i++)
        {
            RewardLvlInfo rewardLvlInfo = myRewardLvlList[i];
            if (rewardLvlInfo == null)
                continue;
            if (rewardLvlInfo.rewardLvl == _lvl)
                return true;
        }
        return false;
    }

    public void ReqMyRewardLvlByLvl(int _lvl)
    {
        JsonValue jsonValue = new JsonValue();
        jsonValue.Add("RewardLvl", _lvl);
        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyRewardLvl, MySubOperationCode.AddItem, jsonValue);

    }

    public void ReceiveLvlReward(JsonValue value)
    {
        JsonValue jsonValue = value.Get(0);
        if(!jsonValue.IsNull())
        {
            // Only result 1 counts as a successful claim. Any other value takes the error path.
            int result = jsonValue.Get("result").GetInt();
            if(result == 1)
            {
                int rewardLvl = jsonValue.Get("RewardLvl").GetInt();

                RewardLvlInfo rewardLvlInfo = new RewardLvlInfo(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id , rewardLvl);
                if (!myRewardLvlList.Contains(rewardLvlInfo))
                {
                    myRewardLvlList.Add(rewardLvlInfo);
                }

                // Each buff time is copied to UserInfo only when its IsChange flag is 1. Otherwise
                // the client keeps its current value.
                int GoldBuffTimeIsChange = jsonValue.Get("GoldBuffTimeIsChange").GetInt();
                int ExpBuffTimeIsChange = jsonValue.Get("ExpBuffTimeIsChange").GetInt();
                int GoldBuffTime = jsonValue.Get("GoldBuffTime").GetInt();
                int ExpBuffTime = jsonValue.Get("ExpBuffTime").GetInt();

                if (GoldBuffTimeIsChange == 1)
                {
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.GoldBuffTime = GoldBuffTime;
                }
                if (ExpBuffTimeIsChange == 1)
                {
                    BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ExpBuffTime = ExpBuffTime;
                }
                // The event panel is shown before the rewards are added to the inventory and
                // displayed.
                BaseWndSingleton<WndEvent, WndEventMono>.Instance.eventRewardLvlNew.Show();
                BaseMgrSingleton<MgrItem>.Instance.GetRewardListForMy(jsonValue.Get("RewardList") , true);
                BaseMgrSingleton<MgrItem>.Instance.GetRewardListForShow(jsonValue.Get("RewardList"), false);
            }
            else
            {
                string errorMsg = jsonValue.Get("errorMsg").GetString();
                // The error "thedayHadSign" still records the level as claimed and shows the event
                // panel. It then shows the same hint as every other error.
                if (errorMsg.Equals("thedayHadSign"))
                {
                    int rewardLvl = jsonValue.Get("RewardLvl").GetInt();

                    RewardLvlInfo rewardLvlInfo = new RewardLvlInfo(BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id, rewardLvl);
                    if (!myRewardLvlList.Contains(rewardLvlInfo))
                    {
                        myRewardLvlList.Add(rewardLvlInfo);
                    }
                    BaseWndSingleton<WndEvent, WndEventMono>.Instance.eventRewardLvlNew.Show();
                }
                
                CommonFunction.ShowHint(errorMsg);
            }
        }
        
    }
}

/// <summary>
/// Plain holder pairing a user id with a claimed reward level.
/// </summary>
public class RewardLvlInfo
{
    public int userId;
    public int rewardLvl;
 
    public RewardLvlInfo(int _userId , int _rewardLvl)
    {
        userId = _userId;
        rewardLvl = _rewardLvl;
    }
}
