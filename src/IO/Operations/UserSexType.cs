namespace IO.Operations
{
    /// <summary>
    /// Unknown is 0 and thus the default; Man is 1, Women 2.
    /// </summary>
    public enum UserSexType
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown,
        /// <summary>
        /// 男性
        /// </summary>
        Man,
        /// <summary>
        /// 女性 
        /// </summary>
        Women
    }
}
