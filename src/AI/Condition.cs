namespace AI
{
    // 条件
    public enum Condition
    {
        /// <summary>
        /// Zero means no condition; explicit values keep numbering stable under reordering.
        /// </summary>
        None            = 0,
        // 低于生命
        BelowHp         = 1,
        // 没有找到敌人
        NotFoundEnemy   = 2,
        // 找到敌人
        FoundEnemy      = 3,
        // 被攻击
        BeAttack        = 4,
        // 技能冷却结束
        SkillCD         = 5,
        // 可以Saunter
        CanGoToPlan     = 6,
        // 袋子有分
        HaveScore       = 7,
        // No ConditionBase handles these two yet, so AIBase treats them as met.
        SkillHitCounts  = 8,
        HPPercent       = 9
    }
}
