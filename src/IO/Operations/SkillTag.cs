namespace IO.Operations
{
    /// <summary>
    /// 技能标签
    /// </summary>
    public enum SkillTag
    {
        /// <summary>
        /// 全部
        /// </summary>
        All,
        /// <summary>
        /// 伤害
        /// </summary>
        Damage,
        /// <summary>
        /// 防御
        /// </summary>
        Defense,
        /// <summary>
        /// 增益
        /// </summary>
        Buff,
        /// <summary>
        /// 位移
        /// </summary>
        Move,
        /// <summary>
        /// 飞行物
        /// </summary>
        Projectile,
        /// <summary>
        /// 引导
        /// </summary>
        Channel,
        /// <summary>
        /// 范围
        /// </summary>
        Aoe,
        /// <summary>
        /// 自身
        /// </summary>
        Self,
    }
}
