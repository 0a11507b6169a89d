namespace IO.Operations
{
    /// <summary>
    /// 操作code
    /// </summary>
    public enum MyOperationCode
    {
        /// <summary>
        /// 用户模块
        /// </summary>
        MyUsers,
        /// <summary>
        /// 英雄模块
        /// </summary>
        MyHeros,
        /// <summary>
        /// 技能模块
        /// </summary>
        MySkills,
        /// <summary>
        /// 道具模块
        /// </summary>
        MyItems,
        /// <summary>
        /// 邮件模块
        /// </summary>
        MyMails,
        /// <summary>
        /// 聊天模块
        /// </summary>
        MyChats,
        /// <summary>
        /// 好友关系模块
        /// </summary>
        MyRelations,
        /// <summary>
        /// 战斗记录模块
        /// </summary>
        MyFightRecords,
        /// <summary>
        /// 点赞模块
        /// </summary>
        MyLikes,
        /// <summary>
        /// 举报模块
        /// </summary>
        MyReports,
        /// <summary>
        /// 队伍模块
        /// </summary>
        MyTeam,
        /// <summary>
        /// 队伍邀请模块
        /// </summary>
        MyTeamInvite,
        /// <summary>
        /// 战斗数值模块
        /// </summary>
        MyHeroCombatConfig,
        /// <summary>
        /// 召唤模块
        /// </summary>
        MySummon,
        /// <summary>
        /// 结算奖励模块
        /// </summary>
        MyBattleResult,
        /// <summary>
        /// 公共模块
        /// </summary>
        MyCommons,
        /// <summary>
        /// 排行榜模块
        /// </summary>
        MyRanks,
        /// <summary>
        /// 房间模块
        /// </summary>
        MyBattleRoom,
        /// <summary>
        /// Guid模块
        /// </summary>
        MyGuid,
        /// <summary>
        /// 对战队伍
        /// </summary>
        MyBattleTeam,
        /// <summary>
        /// 机器人操作
        /// </summary>
        MyRobotOp,
        /// <summary>
        /// 队伍拓展操作
        /// </summary>
        MyTeamExtend,
        /// <summary>
        /// 任务操作
        /// </summary>
        MyTasks,
        /// <summary>
        /// 货币操作
        /// </summary>
        MyCurrency,
        /// <summary>
        /// 任务奖励操作
        /// </summary>
        MyTaskReward,
        /// <summary>
        /// 活跃度操作
        /// </summary>
        MyDayTask,
        /// <summary>
        /// 功能开启度操作
        /// </summary>
        MyFunctionClose,
        /// <summary>
        /// 随机英雄模块
        /// </summary>
        MyRandomHero,
        /// <summary>
        /// 随机技能模块
        /// </summary>
        MyRandomSkill,    
        /// <summary>
        /// 游戏房间
        /// </summary>
        MyGameRooms,
        /// <summary>
        /// 充值
        /// </summary>
        MyRecharge,
        /// <summary>
        /// 官方皮肤交易
        /// </summary>
        MyNormalTrade,
        /// <summary>
        /// 玩家自由交易
        /// </summary>
        MySecretTrade,
        /// <summary>
        /// 钱包购买
        /// </summary>
        MyWalletBuy,
        /// <summary>
        /// 常用表情
        /// </summary>
        MyExpressions,
        /// <summary>
        /// 随机表情
        /// </summary>
        MyRandomExpressions,
        /// <summary>
        /// 段位奖励领取
        /// </summary>
        MyRewardLvl,
        /// <summary>
        /// 赛季
        /// </summary>
        MySeason,
        /// <summary>
        /// 私聊
        /// </summary>
        MyPrivateChat,
        /// <summary>
        /// 发送震动
        /// </summary>
        MyShake,
    }
}
