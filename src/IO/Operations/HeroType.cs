namespace IO.Operations
{
    /// <summary>
    /// 英雄类型
    /// </summary>
    public enum HeroType
    {
        /// <summary>
        /// NONE is 0, the default value for an unset hero type.
        /// </summary>
        NONE,
        /// <summary>
        /// 普通
        /// </summary>
        NORMAL,
        /// <summary>
        /// 皮肤
        /// </summary>
        SKIN,
    }
}
