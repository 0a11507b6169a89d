namespace IO.Operations
{
    /// <summary>
    /// 技能类型
    /// </summary>
    public enum MySkillType
    {
        /// <summary>
        /// 主动技能
        /// </summary>
        ACTIVE,
        /// <summary>
        /// 被动技能
        /// </summary>
        PASSIVE,
        /// <summary>
        /// 英雄技能
        /// </summary>
        HERO,       
        // RefSkillList's name for the active skills a player equips (the skill list, robots' picks).
        NORMAL = ACTIVE,
    }
}
