/*
 * Routes every incoming Photon operation response and server event to the receiver object
 * registered for its operation code. The constructor fills protocolListenList with one
 * BaseProtocolReceive subclass per MyOperationCode. The two SelectReceiveProtocol overloads then
 * cast the incoming code to MyOperationCode, look it up, and call the matching ReceieveProtocol
 * overload on the receiver. Responses and events share this one table, so a single receiver
 * instance serves both kinds of message for its code. Codes with no entry are only logged.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon;
using IO.Operations;
using ExitGames.Client.Photon;

/// <summary>
/// 协议处理总控类
/// </summary>
public class ProtocolReceiveHandler
{
    /// <summary>
    /// Keyed by operation code. Each value is created once in the constructor and reused for every
    /// later message with that code. The field is public, so entries can also be added or replaced
    /// from outside after construction.
    /// </summary>
    public Dictionary<MyOperationCode, BaseProtocolReceive> protocolListenList;

    public ProtocolReceiveHandler()
    {
        // Dictionary.Add throws ArgumentException on a repeated key, so registering the same code
        // twice fails when this object is built. A new receiver needs a code that is not already
        // listed below.
        protocolListenList = new Dictionary<MyOperationCode, BaseProtocolReceive>();

        //协议注册
        protocolListenList.Add(MyOperationCode.MyItems, new ProtocolReceiveItemsHandler());
        protocolListenList.Add(MyOperationCode.MyMails, new ProtocolReceiveMailsHandler());
        protocolListenList.Add(MyOperationCode.MyUsers, new ProtocolReceiveUsersHandler());
        protocolListenList.Add(MyOperationCode.MyChats, new ProtocolReceiveChatsHandler());
        protocolListenList.Add(MyOperationCode.MyRelations, new ProtocolReceiveRelationsHandler());
        protocolListenList.Add(MyOperationCode.MyHeros, new ProtocolReceiveHerosHandler());
        protocolListenList.Add(MyOperationCode.MyFightRecords, new ProtocolReceiveFightRecordsHandler());
        protocolListenList.Add(MyOperationCode.MySkills, new ProtocolReceiveSkillsHandler());
        protocolListenList.Add(MyOperationCode.MyLikes, new ProtocolReceiveLikesHandler());//赞系统
        protocolListenList.Add(MyOperationCode.MyReports, new ProtocolReceiveReportsHandler());//举报系统
        protocolListenList.Add(MyOperationCode.MyTeam, new ProtocolReceiveTeamsHandler());//配阵系统
        protocolListenList.Add(MyOperationCode.MyTeamInvite, new ProtocolReceiveTeamInviteHandler());//战斗发起方固定配阵
        protocolListenList.Add(MyOperationCode.MyHeroCombatConfig, new ProtocolReceiveHeroCombatConfigHandler());
        protocolListenList.Add(MyOperationCode.MySummon, new ProtocolReceiveSummonHandler());
        protocolListenList.Add(MyOperationCode.MyBattleResult, new ProtocolReceiveBattleResultHandler());
        protocolListenList.Add(MyOperationCode.MyCommons, new ProtocolReceiveCommonsHandler());//资源相关
        protocolListenList.Add(MyOperationCode.MyRanks, new ProtocolReceiveRanksHandler());
        protocolListenList.Add(MyOperationCode.MyBattleRoom, new ProtocolReceiveBattleRoomHandler());
        protocolListenList.Add(MyOperationCode.MyGuid, new ProtocolReceiveGuidHandler());
        protocolListenList.Add(MyOperationCode.MyBattleTeam, new ProtocolReceiveBattleTeamHandler());
        protocolListenList.Add(MyOperationCode.MyRobotOp, new ProtocolReceiveRobotsHandler());
        protocolListenList.Add(MyOperationCode.MyTeamExtend, new ProtocolReceiveTeamExtendHandler());

        protocolListenList.Add(MyOperationCode.MyTasks, new ProtocolReceiveTasksHandler());

        protocolListenList.Add(MyOperationCode.MyCurrency, new ProtocolReceiveCurrencyHandler());
        protocolListenList.Add(MyOperationCode.MyTaskReward, new ProtocolReceiveTaskRewardHandler());
        protocolListenList.Add(MyOperationCode.MyDayTask, new ProtocolReceiveDayTaskHandler());
        protocolListenList.Add(MyOperationCode.MyFunctionClose, new ProtocolReceiveFunctionCloseHandler());
        protocolListenList.Add(MyOperationCode.MyRandomHero, new ProtocolReceiveRandomHeroHandler());
        protocolListenList.Add(MyOperationCode.MyRandomSkill, new ProtocolReceiveRandomSkillHandler());
        protocolListenList.Add(MyOperationCode.MyGameRooms, new ProtocolReceiveGameRoomsHandler());
        protocolListenList.Add(MyOperationCode.MyRecharge, new ProtocolReceiveRechargeHandler());
        protocolListenList.Add(MyOperationCode.MyNormalTrade, new ProtocolReceiveNormalTradeHandler());
        protocolListenList.Add(MyOperationCode.MySecretTrade, new ProtocolReceiveSecretTradeHandler());
        protocolListenList.Add(MyOperationCode.MyWalletBuy, new ProtocolReceiveWalletBuyHandler());
        protocolListenList.Add(MyOperationCode.MyExpressions, new ProtocolReceiveExpressionsHandler());
        protocolListenList.Add(MyOperationCode.MyRandomExpressions, new ProtocolReceiveRandomExpressionsHandler());
        protocolListenList.Add(MyOperationCode.MyRewardLvl, new ProtocolReceiveRewardLvlHandler());
        protocolListenList.Add(MyOperationCode.MySeason, new ProtocolReceiveSeasonHandler());
        protocolListenList.Add(MyOperationCode.MyPrivateChat, new ProtocolReceivePrivateChatsHandler());
        //保存本地数据
        protocolListenList.Add(MyOperationCode.MyShake, new ProtocolReceiveMyShakeHandler());
    }


    #region 请求
    /// <summary>
    /// Response path: the OperationCode is cast to MyOperationCode and checked with ContainsKey
    /// before the indexer is used, so a missing key never throws. For example, a response whose
    /// code equals MyOperationCode.MyRanks is handed whole to ProtocolReceiveRanksHandler.
    /// </summary>
    public void SelectReceiveProtocol(OperationResponse _response)
    {
        if (protocolListenList.ContainsKey((MyOperationCode)_response.OperationCode))
        {
            BaseProtocolReceive listener = protocolListenList[(MyOperationCode)_response.OperationCode] as BaseProtocolReceive;
            listener.ReceieveProtocol(_response);
        }
        else
        {
            // An unregistered code does not throw; it is logged and the response is dropped. A
            // value with no named enum member prints as its number.
            DebugGame.LogError("协议出错，未监听   " + (MyOperationCode)_response.OperationCode);
        }
    }
    #endregion


    #region 事件
    /// <summary>
    /// Event path: the same lookup as the response overload, but keyed on EventData.Code and
    /// calling the EventData overload. An event and a response with equal codes therefore reach the
    /// same receiver object.
    /// </summary>
    public void SelectReceiveProtocol(EventData _eventData)
    {
        if (protocolListenList.ContainsKey((MyOperationCode)_eventData.Code))
        {
            BaseProtocolReceive listener = protocolListenList[(MyOperationCode)_eventData.Code] as BaseProtocolReceive;
            listener.ReceieveProtocol(_eventData);
        }
        else
        {
            // The "Event" prefix in the log tells an unhandled event apart from an unhandled
            // response.
            DebugGame.LogError("Event协议出错，未监听   " + (MyOperationCode)_eventData.Code);
        }
    }
    #endregion

}
