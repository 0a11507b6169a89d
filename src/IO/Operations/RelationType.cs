namespace IO.Operations
{
    /// <summary>
    /// 好友关系类型
    /// </summary>
    public enum RelationType
    {
        /// <summary>
        /// None is -1, so an unassigned RelationType defaults to BlackList (0), not None.
        /// </summary>
        None = -1,
        /// <summary>
        /// 黑名单
        /// </summary>
        BlackList = 0,
        /// <summary>
        /// 关注
        /// </summary>
        Follow = 1,
        /// <summary>
        /// 粉丝
        /// </summary>
        Fans = 2,
        /// <summary>
        /// 互相关注
        /// </summary>
        EachFollow = 3,
        // MgrRelation's older name for a blacklist entry.
        Normal = BlackList,
    }
}
