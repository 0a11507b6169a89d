namespace IO.Operations
{
    /// <summary>
    /// 子操作code
    /// </summary>
    public enum MySubOperationCode
    {
        /// <summary>
        /// 获取列表
        /// </summary>
        GetList,
        /// <summary>
        /// 新增
        /// </summary>
        AddItem,
        /// <summary>
        /// 修改
        /// </summary>
        UpdateItem,
        /// <summary>
        /// 删除
        /// </summary>
        DeleteItem,
        /// <summary>
        /// 查询自己模型数据
        /// </summary>
        GetMyUsersItemInfo,
        /// <summary>
        /// 更新角色昵称
        /// </summary>
        UpdateRoleNameInfo,
        /// <summary>
        /// 查询当前玩家代币
        /// </summary>
        GetCurUserCurrency,
        /// <summary>
        /// 领取每日签到奖励
        /// </summary>
        UpdateEightDaySign,
        /// <summary>
        /// 获取服务器时间
        /// </summary>
        GetServerTime,
        /// <summary>
        /// 排行榜
        /// </summary>
        GetRankList,
        /// <summary>
        /// 分数排行榜
        /// </summary>
        GetPointRankList,
        /// <summary>
        /// 胜利排行榜
        /// </summary>
        GetWinRankList,
        /// <summary>
        /// 粉丝排行榜
        /// </summary>
        GetFollowerRankList,
        /// <summary>
        /// 点赞排行榜
        /// </summary>
        GetLikeRankList,
        /// <summary>
        /// 角色修改图标
        /// </summary>
        UpdateRoleIcon,
        /// <summary>
        /// 领取奖励
        /// </summary>
        AddReward,
        /// <summary>
        /// 取消等待
        /// </summary>
        CancelTeamWait,
        /// <summary>
        /// 通用数值操作
        /// </summary>
        GetCommmonValue,
        /// <summary>
        /// 发送等到
        /// </summary>
        SendWait,
        /// <summary>
        /// Buff商店购买物品
        /// </summary>
        BuyBuffShopItem,
        /// <summary>
        /// 添加战斗记录
        /// </summary>
        AddWarlockRecord,
    }
}
