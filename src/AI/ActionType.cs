namespace AI
{
    // 行为类型
    public enum ActionType
    {
        // 使用技能
        UseSkill    = 1,
        // 拾取分数
        GetScore    = 2,
        // 表情
        Expression  = 3,
        // 逃跑
        Escape      = 4,
        // 闲逛
        Saunter     = 5,
        // 前往陆地
        GoToLand    = 6,
    }
}
