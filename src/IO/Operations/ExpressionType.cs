namespace IO.Operations
{
    /// <summary>
    /// 表情类型
    /// </summary>
    public enum ExpressionType
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default,
    }
}
