namespace AI
{
    // 技能状态
    public enum SkillState
    {
        // 没状态
        None,
        // 准备完成
        Ready,
        // 执行中
        Execute,
        // 执行完成
        Finish
    }
}
