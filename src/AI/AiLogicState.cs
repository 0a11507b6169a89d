namespace AI
{
    // 逻辑状态
    public enum AiLogicState
    {
        // 未被激活和行动
        Hold,
        // 执行中
        Running,
        // 暂停中
        Pause,
        // 执行完毕
        Finished
    }
}
