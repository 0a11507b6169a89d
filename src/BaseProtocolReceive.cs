/// <summary>
/// Base class for receive handlers. It takes a Photon operation response or event and uses the
/// first parameter key as the sub-operation code. It parses that parameter's value as JSON into
/// jsonData and, unless the server reports the user as logged out, records the sub code. Subclasses
/// supply operationCode, call the base method first, then switch on curSubOpCode and read jsonData.
/// </summary>
public abstract class BaseProtocolReceive
{
    public JsonValue jsonData;
    public IO.Operations.MySubOperationCode curSubOpCode;

    public abstract IO.Operations.MyOperationCode operationCode { get; }

    protected BaseProtocolReceive()
    {

    }

    public virtual void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse response)
    {
        // 255 stands for "no key": an empty parameter table, or one whose first key is 255, ends
        // here with an error log.
        byte subCode = 255;
        foreach (byte key in response.Parameters.Keys)
        {
            subCode = key;
            break;
        }
        if (subCode == 255)
        {
            DebugGame.LogError("_mySubOperationCode==255");
            return;
        }
        object content;
        response.Parameters.TryGetValue(subCode, out content);
        if (ReadContent(content))
        {
            if (jsonData != null)
            {
                // Set only when parsing produced data; otherwise the code from the previous
                // message stays.
                curSubOpCode = (IO.Operations.MySubOperationCode)subCode;
                // Only the response path forwards the operation and sub code pair to
                // BaseProtocolRequest; the event path skips this call.
                BaseProtocolRequest.ReceiveProtocolRequset(operationCode, curSubOpCode);
            }
            DebugGame.ShowReceiveLog(operationCode.ToString(), curSubOpCode.ToString(), content.ToString());
        }
    }

    public virtual void ReceieveProtocol(ExitGames.Client.Photon.EventData eventData)
    {
        byte subCode = 255;
        foreach (byte key in eventData.Parameters.Keys)
        {
            subCode = key;
            break;
        }
        if (subCode == 255)
        {
            DebugGame.LogError("_mySubOperationCode==255");
            return;
        }
        object content;
        eventData.Parameters.TryGetValue(subCode, out content);
        if (ReadContent(content))
        {
            if (jsonData != null)
            {
                curSubOpCode = (IO.Operations.MySubOperationCode)subCode;
            }
            DebugGame.ShowReceiveLog(operationCode.ToString(), curSubOpCode.ToString(), content.ToString());
        }
    }

    /// <summary>
    /// 解析数据，未登录时返回false
    /// </summary>
    private bool ReadContent(object content)
    {
        jsonData = JsonUtility.ToObjectFromJS(content.ToString());
        if (!IsCheckLogin(jsonData))
        {
            return false;
        }
        // A non-null "root" value replaces the whole object, so subclasses see only the inner
        // data.
        if (jsonData != null && !jsonData.Get("root").IsNull())
        {
            jsonData = jsonData.Get("root");
        }
        return true;
    }

    private bool IsCheckLogin(JsonValue jsonData)
    {
        bool isLogin = true;
        // A LoginStatus that is non-empty and reads as 0 means logged out: a hint is shown, a
        // reconnect starts, and the caller gets false.
        if (jsonData.Get("LoginStatus") != null && jsonData.Get("LoginStatus").GetString() != string.Empty && jsonData.Get("LoginStatus").GetInt() == 0)
        {
            UnityEngine.Debug.LogError("收到服务端下发的当前用户没有登陆状态，重新登陆中...");
            BaseWndSingleton<WndHint, WndHintMono>.Instance.OpenAndShow("收到服务端下发的当前用户没有登陆状态，重新登陆中...");
            MyIOPhotonListener.instance.OnRetryConnect();
            isLogin = false;
        }
        return isLogin;
    }
}
