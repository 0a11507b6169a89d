/*
 * Requests a user's fight records and rebuilds the local list from the reply, then runs the
 * callback given with the request; it also uploads one finished fight's stats.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class MgrFightRecord : BaseMgrSingleton<MgrFightRecord> {
    public List<FightRecordInfo> list;
    System.Action callback;

    public void Init() {
        list = new List<FightRecordInfo>();
    }

    public void InitLogout() {
        list.Clear();
        callback = null;
    }

    public void RequestRecordList(int _userId, System.Action _callback = null) {
        // Only one callback is held, so a newer request replaces one still waiting, and it stays
        // set after running until the next request or logout.
        callback = _callback;
        JsonValue json = new JsonValue();
        json.Add("UserId", _userId);
        BaseProtocolRequest.SendProtocalContent(
            IO.Operations.MyOperationCode.MyFightRecords,
            IO.Operations.MySubOperationCode.GetList, json);
    }

    public void AddFightRecordItem(int _fightSeason, BattleType _FightType, int _killCount, int _deathCount, int _assistCount, int _fightDuringTime, int _fightScore, int _fightRanking) {
        JsonValue json = new JsonValue();
        json.Add("FightSeason", _fightSeason);
        // The battle type goes out as its integer enum value.
        json.Add("FightType", (int)_FightType);
        json.Add("KillCount", _killCount);
        json.Add("DeathCount", _deathCount);
        json.Add("AssistCount", _assistCount);
        json.Add("FightDuringTime", _fightDuringTime);
        json.Add("FightScore", _fightScore);
        json.Add("FightRanking", _fightRanking);

        BaseProtocolRequest.SendProtocalContent(
            IO.Operations.MyOperationCode.MyFightRecords,
            IO.Operations.MySubOperationCode.AddItem, json);
    }

    /// <summary>
    /// Drops every old record, adds one FightRecordInfo per non-null reply entry in reply order,
    /// and then invokes the stored callback if any.
    /// </summary>
    public void RecvRecordList(JsonValue _value) {
        for (int i = 0; i < list.Count; i++) {
            list[i] = null;
        }
        list.Clear();

        for (int i = 0; i < _value.GetLength(); i++) {
            JsonValue json = _value.Get(i);
            if (!json.IsNull()) {
                FightRecordInfo _info = new FightRecordInfo(json);

                list.Add(_info);
            }
        }

        if (callback != null) {
            callback();
        }
    }
}
