/*
 * Keeps two per-user lists of expressions, owned and random, filled from server replies. Init
 * creates the lists and sends both list requests; the replies replace the lists, and a purchase
 * reply or a local grant adds one entry. Each ExpressionInfo looks up its reference data when
 * built, and lookups by id scan the owned or random list in order. InitLogout only clears the
 * lists, so Init must have run first.
 */
using System.Collections.Generic;
using LitJson;

public class MgrExpression : BaseMgrSingleton<MgrExpression> {
    public List<ExpressionInfo> myExpressionList;
    public List<ExpressionInfo> myRandomExpressionList;

    public void Init() {
        myExpressionList = new List<ExpressionInfo>();
        myRandomExpressionList = new List<ExpressionInfo>();

        ReqMyExpressionList();
        ReqMyRandomExpressionList();
    }

    public void InitLogout() {
        myExpressionList.Clear();
        myRandomExpressionList.Clear();
    }

    #region 表情

    public void ReqMyExpressionList() {
        JsonValue json = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyExpressions, IO.Operations.MySubOperationCode.GetList, json);
    }

    /// <summary>
    /// Replaces the whole owned list with the reply; null array entries are skipped.
    /// </summary>
    public void GetExpressionListResult(JsonValue jsonData) {
        myExpressionList.Clear();
        for (int i = 0; i < jsonData.GetLength(); i++) {
            JsonValue json = jsonData.Get(i);
            if (!json.IsNull()) {
                int expressionId = json.Get("ExpressionId").GetInt();
                int userId = json.Get("UserId").GetInt();
                int created = json.Get("Created").GetInt();

                ExpressionInfo expressionInfo = new ExpressionInfo(expressionId, userId, created);
                if (!myExpressionList.Contains(expressionInfo)) {
                    myExpressionList.Add(expressionInfo);
                }
            }
        }
    }

    public void AddExpressionInfo(JsonValue jsonData) {
        JsonValue json = jsonData.Get(0);

        // A reply without an ErrorCode field triggers a currency refresh before the result is
        // read.
        if (json.Get("ErrorCode").IsNull()) {
            MgrLogin.Instance.RequestFreshCurrency();
        }

        if (!json.IsNull()) {
            if (json.Get("result").GetInt() == 1) {
                int userId = json.Get("UserId").GetInt();
                int expressionId = json.Get("ExpressionId").GetInt();
                int created = json.Get("Created").GetInt();

                // Any existing entry with this id is dropped first, so the new data takes its
                // place rather than sitting beside it.
                ExpressionInfo refInfo = GetExpressionInfoByExpressionId(expressionId);
                if (refInfo != null) {
                    myExpressionList.Remove(refInfo);
                }

                ExpressionInfo expressionInfo = new ExpressionInfo(expressionId, userId, created);
                myExpressionList.Add(expressionInfo);

                // On success the detail window is closed if open, listeners are told to refresh,
                // and a hint is shown; result values other than 1 show an error hint instead.
                if (WndExpressionDetail.Instance.isOpen) {
                    WndExpressionDetail.Instance.OnClose();
                }

                MgrBroadCast.SendBroadCast(BroadCastType.UIRefreshExpressionInfo);
                CommonFunction.ShowHint("faceSuccess");
            }
            else {
                CommonFunction.ShowHint("SynthesisError");
            }
        }
    }

    /// <summary>
    /// Grants an expression locally, without a server call, stamped with the local user id and
    /// current server time; an id already owned is left unchanged.
    /// </summary>
    public void AddExpressionInfoByExpressionId(int _expressionId) {
        ExpressionInfo info = GetExpressionInfoByExpressionId(_expressionId);
        if (info == null) {
            ExpressionInfo expressionInfo = new ExpressionInfo(_expressionId, MgrLogin.Instance.UserInfo.Id, MgrLogin.Instance.serverTime);
            myExpressionList.Add(expressionInfo);
        }
    }

    #endregion

    #region 随机表情

    public void ReqMyRandomExpressionList() {
        JsonValue json = new JsonValue();
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyRandomExpressions, IO.Operations.MySubOperationCode.GetList, json);
    }

    public void GetRandomExpressionListResult(JsonValue jsonData) {
        myRandomExpressionList.Clear();
        // Random expressions take the current server time as their created time; the reply's
        // Created field is not read.
        int serverTime = MgrLogin.Instance.serverTime;
        for (int i = 0; i < jsonData.GetLength(); i++) {
            JsonValue json = jsonData.Get(i);
            if (!json.IsNull()) {
                int expressionId = json.Get("ExpressionId").GetInt();
                int userId = json.Get("UserId").GetInt();
                ExpressionInfo expressionInfo = new ExpressionInfo(expressionId, userId, serverTime);

                if (!myRandomExpressionList.Contains(expressionInfo)) {
                    myRandomExpressionList.Add(expressionInfo);
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Returns the first owned entry with this id, or null when none matches.
    /// </summary>
    public ExpressionInfo GetExpressionInfoByExpressionId(int _expressionId) {
        for (int i = 0; i < myExpressionList.Count; i++) {
            if (_expressionId == myExpressionList[i].expressionId) {
                return myExpressionList[i];
            }
        }
        return null;
    }

    public ExpressionInfo GetRandomExpressionInfoByExpressionId(int _expressionId) {
        for (int i = 0; i < myRandomExpressionList.Count; i++) {
            if (_expressionId == myRandomExpressionList[i].expressionId) {
                return myRandomExpressionList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Sends the id in an AddItem request on the expressions operation.
    /// </summary>
    public void ReqMyCostExpressionByExpressionId(int _expressionId) {
        JsonValue json = new JsonValue();
        json.Add("ExpressionId", _expressionId);
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyExpressions, IO.Operations.MySubOperationCode.AddItem, json);
    }
}
