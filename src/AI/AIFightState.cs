namespace AI
{
    // 动作状态

    public enum AIFightState
    {
        // 正常
        Normal,
        // 被攻击
        BeAttack,
        // 死亡
        Dead
    }
}
