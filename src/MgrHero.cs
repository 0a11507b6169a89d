/*
 * Keeps the list of heroes the user owns. The list-reply and add-reply handlers merge server data
 * by hero id, updating an existing entry in place or adding a new one, then broadcast a refresh;
 * skin replies set one skin on every owned hero tied to an appoint id. Heroes can also be added
 * locally without a server call, and GetSortList orders the shared list by quality.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class MgrHero : BaseMgrSingleton<MgrHero> {
    public List<HeroInfo> list;

    public void Init() {
        list = new List<HeroInfo>();

        ReqHeroList();
    }

    public void InitLogout() {
        // Logout swaps in a new empty list instead of clearing the old one.
        list = new List<HeroInfo>();
    }

    public void ReqHeroList() {
        JsonValue json = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyHeros, IO.Operations.MySubOperationCode.GetList, json);
    }

    public void ReqHeroAddItem(int _heroId) {
        JsonValue json = new JsonValue();
        json.Add(("HeroId"), _heroId);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyHeros, IO.Operations.MySubOperationCode.AddItem, json);
    }

    public void ReqHeroUpdateSkin(int _heroId) {
        JsonValue json = new JsonValue();
        json.Add(("HeroId"), _heroId);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyHeros, IO.Operations.MySubOperationCode.UpdateItem, json);
    }

    public void AddHero() {

    }
    /// <summary>
    /// Linear scan returning the first hero with this id, or null.
    /// </summary>
    public HeroInfo GetHeroInfo(int _heroId) {
        for (int i = 0; i < list.Count; i++) {
            if (_heroId == list[i].heroId) {
                return list[i];
            }
        }
        return null;
    }

    public void GetHeroListResult(JsonValue jsonData) {
        // The reply is merged into the list rather than replacing it, so heroes missing from it
        // stay.
        for (int i = 0; i < jsonData.GetLength(); i++) {
            JsonValue json = jsonData.Get(i);
            if (!json.IsNull()) {
                int heroId = json.Get(("HeroId")).GetInt();
                HeroInfo heroInfo = GetHeroInfo(heroId);
                if (heroInfo == null) {
                    heroInfo = CommomJsonToObj.GetHeroInfo(json);
                    list.Add(heroInfo);
                }
                else {
                    heroInfo.ReSetInfo(json);
                }
            }
        }

        MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshHeroInfo);
    }

    public void AddHeroResult(JsonValue jsonData) {
        JsonValue json = jsonData.Get(0);
        // Here an ErrorCode of 1 means success; any other value only logs an error.
        if (json.Get("ErrorCode").GetInt() == 1) {
            if (!json.IsNull()) {
                int heroId = json.Get("HeroId").GetInt();
                HeroInfo heroInfo = GetHeroInfo(heroId);
                if (heroInfo == null) {
                    heroInfo = CommomJsonToObj.GetHeroInfo(json);
                    list.Add(heroInfo);
                }
                else {
                    heroInfo.ReSetInfo(json);
                }
            }

            RefHero result = RefHeroList.Instance.GetRefHeroByHeroId(json.Get("HeroId").GetInt());
            if (result != null) {
                List<RewardInfo> rewardInfos = new List<RewardInfo>();
                RewardInfo rewardInfo = new RewardInfo();
                // The reward popup shows item type 3 for a normal hero and 9 for any other hero
                // type.
                if (result.heroType == IO.Operations.HeroType.NORMAL) {
                    rewardInfo.itemType = 3;
                }
                else {
                    rewardInfo.itemType = 9;
                }
                rewardInfo.itemId = result.heroId;
                rewardInfo.itemConvertValue = 0;
                rewardInfos.Add(rewardInfo);
                WndReward.Instance.SetRewardAndOpen(rewardInfos, true);
            }

            MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshHeroInfo);
        }
        else {
            UnityEngine.Debug.LogError("AddHero ||| errorCode :" + json.Get("ErrorCode").GetString());
        }
    }

    //抽到已获得物品
    public void AddHeroByHeroId(int _heroId, int _heroSkinId) {
        // Adds the hero locally with the user's id, the server time and the given skin; an already
        // owned hero keeps its current data.
        HeroInfo info = GetHeroInfo(_heroId);
        if (info == null) {
            HeroInfo heroInfo = new HeroInfo(_heroId, MgrLogin.Instance.UserInfo.Id, MgrLogin.Instance.serverTime, _heroSkinId);
            list.Add(heroInfo);
        }
    }

    public void UpdateHeroResult(JsonValue jsonData) {
        if (jsonData.GetLength() > 0) {
            JsonValue json = jsonData.Get(0);
            // The reply's heroId field holds the skin id, and heroAppoint selects the group of
            // heroes to update.
            int heroSkinId = json.Get("heroId").GetInt();
            int heroAppointId = json.Get("heroAppoint").GetInt();

            List<RefHero> refList = RefHeroList.Instance.GetRefListByHeroAppointId(heroAppointId);
            foreach (RefHero refHero in refList) {
                if (refHero == null) {
                    continue;
                }

                HeroInfo info = GetHeroInfo(refHero.heroId);
                if (info != null) {
                    // Removing and re-adding moves each updated hero to the end of the list.
                    list.Remove(info);
                    info.heroSkinId = heroSkinId;
                    list.Add(info);
                }
            }

            MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshHeroDetailInfo);
        }

    }

    //监听
    public void UpdateHeroByHeroId(int _heroId, int _heroSkinId) {
        // Same update as UpdateHeroResult without a broadcast; the first argument is used as the
        // appoint id.
        List<RefHero> refList = RefHeroList.Instance.GetRefListByHeroAppointId(_heroId);
        foreach (RefHero refHero in refList) {
            if (refHero == null) {
                continue;
            }

            HeroInfo info = GetHeroInfo(refHero.heroId);
            if (info != null) {
                list.Remove(info);
                info.heroSkinId = _heroSkinId;
                list.Add(info);
            }
        }
    }

    public List<HeroInfo> GetSortList() {
        // Sorts the shared list in place and returns that same list, so callers holding it also
        // see the new order.
        list.Sort(SortHerolList);
        return list;
    }

    public int SortHerolList(HeroInfo info1, HeroInfo Info2) {
        // Higher quality sorts first: qualities 3 and 1 return -1, putting the quality 3 hero
        // ahead; ties return 0 and List.Sort may reorder them.
        if (info1.refHero.heroQuality < Info2.refHero.heroQuality) {
            return 1;
        }
        else if (info1.refHero.heroQuality > Info2.refHero.heroQuality) {
            return -1;
        }
        else {
            return 0;
        }
    }
}
