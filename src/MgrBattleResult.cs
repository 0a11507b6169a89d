/*
 * Reports a finished battle to the server. RequestBattlerResult works out the player's new ranking
 * and protect score from the current ranking-table row and the battle placement. It shows the
 * gained score in the battle-end window and sends both values. The two AddResult requests send
 * match statistics, then clear the task manager's skill-use counter.
 */
using IO.Operations;

public class MgrBattleResult : BaseMgrSingleton<MgrBattleResult>
{

    /// <summary>
    /// 请求对战结果
    /// </summary>
    /// <param name="_battleRank">战斗排名</param>
    public void RequestBattlerResult(int _battleRank)
    {
        // Rankings are indices into RefRankList.refList. Most steps below keep them between 0 and
        // Count - 1.
        int oldRank = BaseMgrSingleton<MgrLogin>.Instance.UserInfo.PlayerRanking;
        int newRank = oldRank;

        int oldScore = BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ProtectScore;
        RefRank refRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(oldRank);
        bool isAdd = false;
        // A smaller placement number is better. With addStarRank 2, placements 1 and 2 gain a
        // step, stopping at the last table index.
        if (refRank.addStarRank >= _battleRank)
        {
            newRank = oldRank < BaseRefDataSingleton<RefRankList>.Instance.refList.Count - 1 ? oldRank + 1 : oldRank;

            RefRank newRefRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(newRank);
            // If the step up lands in a different levelRank, the ranking moves one step further.
            if (newRefRank.levelRank != refRank.levelRank)
            {
                newRank++;
            }
            isAdd = true;

        }
        else if (refRank.deletStarRank <= _battleRank && refRank.deletStarRank != 0)
        {
            newRank = oldRank != 0 ? oldRank - 1 : oldRank;
            RefRank newRefRank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(newRank);
            if (newRefRank.levelRank != refRank.levelRank)
            {
                // Crossing a levelRank boundary on the way down drops one more step. If that would
                // go below 0, oldRank is restored. For example, oldRank 1 goes to 0 and then back
                // to 1.
                newRank = newRank != 0 ? newRank - 1 : oldRank;
            }
        }

        int gainScore;
        int addScore = 0;
        // Only placements 1 to 3 earn score; any other placement leaves addScore at 0.
        switch (_battleRank)
        {
            case 1:
                addScore = refRank.firstScore;
                break;
            case 2:
                addScore = refRank.secondScore;
                break;
            case 3:
                addScore = refRank.thirdScore;
                break;
        }

        // On a gain, the added score counts toward updateProtectScore. For example, 80 + 30 = 110
        // reaches 100, which adds one more step (clamped) and resets the score to 0.
        if (isAdd)
        {
            oldScore += addScore;
            gainScore = addScore;
            if (oldScore >= refRank.updateProtectScore)
            {
                newRank = newRank < BaseRefDataSingleton<RefRankList>.Instance.refList.Count - 1 ? newRank + 1 : newRank;
                oldScore = 0;
            }
        }
        else
        {
            // On a loss or no change, reaching enableProtectScore cancels any drop by restoring
            // oldRank, and the score resets to 0.
            oldScore += addScore;
            gainScore = addScore;
            if (oldScore >= refRank.enableProtectScore)
            {
                newRank = oldRank;
                oldScore = 0;
            }
        }

        BaseWndSingleton<WndBattleEnd, WndBattleEndMono>.Instance.SetAddProtectScore(gainScore);

        JsonValue json = new JsonValue();
        json.Add("ChangeRank", newRank);
        json.Add("ProtectScore", oldScore);
        json.Add("CombatHero", BaseMgrSingleton<MgrHeroCombatConfig>.Instance.curHero.heroId);

        // Task21Value is sent only when task 21 is present. It is 1 when MgrTeam's teamList holds
        // more than one member, otherwise 0.
        if (BaseMgrSingleton<MgrTasks>.Instance.GetTaskInfoByITaskId(21) != null)
        {
            json.Add("Task21Value", BaseMgrSingleton<MgrTeam>.Instance.teamList.Count > 1 ? 1 : 0);
        }

        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyBattleResult, MySubOperationCode.UpdateItem, json, true);
    }

    /// <summary>
    /// 添加对战结果
    /// </summary>
    /// <param name="_resultInfo">对战结果</param>
    /// <param name="_personRank">个人排名</param>
    /// <param name="_otherAddGold">额外金币</param>
    public void ReqBattleAddResult(BattleResultInfo _resultInfo, int _personRank, int _otherAddGold) //加款
    {
        JsonValue json = new JsonValue();
        json.Add("FightSeason", 1);
        json.Add("FightType", BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType());
        json.Add("BattleScore", _resultInfo.battleScore);
        json.Add("BattleRank", _resultInfo.battleRank);
        json.Add("BattleKillNum", _resultInfo.battleKillNum);
        json.Add("BattleBeKillNum", _resultInfo.battleBeKillNum);
        json.Add("BattleAssistNum", _resultInfo.battleAssistNum);
        json.Add("PresonRank", _personRank);
        json.Add("OtherAddGold", _otherAddGold);

        // Task6Value carries the skill-use count. The count is cleared right after sending, so the
        // next battle starts from zero.
        json.Add("Task6Value", BaseMgrSingleton<MgrTasks>.Instance.skillUseCount);

        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyBattleResult, MySubOperationCode.AddItem, json, true);
        BaseMgrSingleton<MgrTasks>.Instance.skillUseCount = 0;
    }
    /// <summary>
    /// 添加对战结果
    /// </summary>
    /// <param name="_resultInfo">对战结果</param>
    /// <param name="_otherAddGold">额外金币</param>
    public void ReqWarlockBattleAddResult(BattleResultInfo _resultInfo, int _otherAddGold) //加款
    {
        JsonValue json = new JsonValue();
        json.Add("FightSeason", 1);
        json.Add("FightType", BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType());
        json.Add("BattleRank", _resultInfo.battleRank);
        json.Add("BattleKillNum", _resultInfo.battleKillNum);
        json.Add("BattleBeKillNum", _resultInfo.battleBeKillNum);
        // PresonRank reuses the battle rank here. The skill-use counter is cleared the same way as
        // in ReqBattleAddResult.
        json.Add("PresonRank", _resultInfo.battleRank);
        json.Add("OtherAddGold", _otherAddGold);

        BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyBattleResult, MySubOperationCode.AddWarlockRecord, json, true);
        BaseMgrSingleton<MgrTasks>.Instance.skillUseCount = 0;
    }
}
