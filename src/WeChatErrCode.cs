/// <summary>
/// WeChat SDK result code (BaseResp.errCode) passed back to Android2Unity; 0 is success.
/// </summary>
public enum WeChatErrCode
{
	Success = 0,
}
