/// <summary>
/// Caches three refresh counts that the server returns for the player. Init requests them on the
/// MyCommons operation, GetList copies them out of the reply items, and InitLogout zeros them. If
/// the reply holds several items, a later item overwrites values taken from an earlier one.
/// </summary>
public class MgrCommonValue : BaseMgrSingleton<MgrCommonValue>
{
    /// <summary>
    /// 刷新任务次数
    /// </summary>
    public int TaskRefreshTimes;
    /// <summary>
    /// 刷新普通交易次数
    /// </summary>
    public int NormalTradeRefreshTimes;
    /// <summary>
    /// 刷新秘密交易次数
    /// </summary>
    public int SecretTradeRefreshTime;

    public void Init()
    {
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyCommons, IO.Operations.MySubOperationCode.GetCommmonValue, new JsonValue(), true);
    }
    public void InitLogout()
    {
        TaskRefreshTimes = 0;
        NormalTradeRefreshTimes = 0;
        SecretTradeRefreshTime = 0;
    }

    public void GetList(JsonValue jsonData)
    {
        for (int i = 0, len = jsonData.GetLength(); i < len; i++)
        {
            JsonValue itemObj = jsonData.Get(i);

            if (!itemObj.IsNull())
            {
                // A missing key leaves the previous value unchanged, so a partial reply updates
                // only the fields it carries.
                if (!itemObj.Get("TaskRefreshTimes").IsNull())
                {
                    TaskRefreshTimes = itemObj.Get("TaskRefreshTimes").GetInt();
                }
                if (!itemObj.Get("NormalTradeRefreshTimes").IsNull())
                {
                    NormalTradeRefreshTimes = itemObj.Get("NormalTradeRefreshTimes").GetInt();
                }
                if (!itemObj.Get("SecretTradeRefreshTime").IsNull())
                {
                    SecretTradeRefreshTime = itemObj.Get("SecretTradeRefreshTime").GetInt();
                }
            }
        }
    }
}
