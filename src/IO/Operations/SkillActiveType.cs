namespace IO.Operations
{
    /// <summary>
    /// 技能类型
    /// </summary>
    public enum SkillActiveType
    {
        /// <summary>
        /// NONE is 0. These numbers differ from skillToggleType: FIRE is 6 here but 1 there.
        /// </summary>
        NONE=0,
        /// <summary>
        /// 自然
        /// </summary>
        NATURAL=1,
        /// <summary>
        /// 黑暗
        /// </summary>
        DARK=2,
        /// <summary>
        /// 光明
        /// </summary>
        LIGHT=3,
        /// <summary>
        /// 雷
        /// </summary>
        THUNDER=4,
        /// <summary>
        /// 水
        /// </summary>
        WATER=5,
        /// <summary>
        /// 火
        /// </summary>
        FIRE=6,
    }
}
