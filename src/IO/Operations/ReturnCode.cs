namespace IO.Operations
{
    /// <summary>
    /// 通用返回code
    /// </summary>
    public enum ReturnCode
    {
        #region 通用的返回
        /// <summary>
        /// 成功
        /// </summary>
        Success=1,
        /// <summary>
        /// 失败
        /// </summary>
        Fail=0,  
        #endregion

        #region 属于HeroModule的返回
        /// <summary>
        /// 英雄碎片不足
        /// </summary>
        HeroCostCountNoFull = -20001,
        /// <summary>
        /// 英雄兑换失败
        /// </summary>
        HeroExchangeError = -20002,
        /// <summary>
        /// 英雄不存在
        /// </summary>
        HeroNoExist = -20003,
        /// <summary>
        /// 英雄已存在
        /// </summary>
        HeroIsExist = -20004,
        #endregion
        #region 属于登录模块的返回
        /// <summary>
        /// 用户名已存在
        /// </summary>
        LoginNameIsBe = -32768,
        /// <summary>
        /// 用户名不存在
        /// </summary>
        LoginNameIsNotBe = -32767,
        /// <summary>
        /// 用户密码不匹配
        /// </summary>
        LoginNameErrorPwd = -32765,
        #endregion
    }
}
