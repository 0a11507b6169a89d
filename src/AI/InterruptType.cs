namespace AI
{
    // 中断类型
    public enum InterruptType
    {
        // 不能中断
        CantInterrupt   =0,
        // 任意中断
        Any             =1,
        // 时间结束
        AfterTime       =2,
    }
}
