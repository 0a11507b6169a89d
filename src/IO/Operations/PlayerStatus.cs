namespace IO.Operations
{
    /// <summary>
    /// 玩家状态
    /// </summary>
    public enum PlayerStatus
    {
        /// <summary>
        /// 主页
        /// </summary>
        OffLine,
        /// <summary>
        /// 在线
        /// </summary>
        OnLine,
        /// <summary>
        /// 战斗中
        /// </summary>
        OnBattle,
        /// <summary>
        /// 组队中
        /// </summary>
        OnTeam
    }
}
