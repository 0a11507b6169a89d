namespace IO.Operations
{
    /// <summary>
    /// 道具类型
    /// </summary>
    public enum ItemType
    {
        /// <summary>
        /// None is 0, so an unset item type reads as None; Currency is 1 and OtherItem 6.
        /// </summary>
        None,
        /// <summary>
        /// 货币
        /// </summary>
        Currency,
        /// <summary>
        /// 英雄碎片
        /// </summary>
        HeroChip,
        /// <summary>
        /// 技能碎片
        /// </summary>
        SkillChip,
        /// <summary>
        /// 表情碎片
        /// </summary>
        FaceChip,
        /// <summary>
        /// 召唤书
        /// </summary>
        SummonBook,
        /// <summary>
        /// 其他道具
        /// </summary>
        OtherItem,
        // Reward item types (RewardInfo) whose ids are item-table rows.
        EA_EQUIPMENT = 7,
        EA_CONSUMABLE_ITEM = 8,
        EA_RESOULOVE = 10,
    }
}
