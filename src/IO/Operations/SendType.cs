namespace IO.Operations
{
    /// <summary>
    /// 发送聊天类型
    /// </summary>
    public enum SendType
    {
        /// <summary>
        /// 世界
        /// </summary>
        World,
        /// <summary>
        /// 私聊
        /// </summary>
        Person,
        /// <summary>
        /// 队伍
        /// </summary>
        Room,
        /// <summary>
        /// 队伍邀请
        /// </summary>
        Invite,
        /// <summary>
        /// 点对点的队伍邀请
        /// </summary>
        PersonInvite
    }
}
