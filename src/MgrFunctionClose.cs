/*
 * Asks the server which features are switched off and keeps the answer both as an id-to-status map
 * and as four flags.
 */
using System.Collections.Generic;
using LitJson;

public class MgrFunctionClose : BaseMgrSingleton<MgrFunctionClose> {
    public bool IsCloseTask = false;  //功能关闭 任务
    public bool IsCloseRank = false;  //功能关闭 段位赛
    public bool IsCloseSummon = false; //功能关闭抽卡
    public bool IsVersionPass = false; //功能关闭 版本

    public Dictionary<int, int> CloseList = new Dictionary<int, int>();
    public void Init() {
        BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyFunctionClose, IO.Operations.MySubOperationCode.GetList, new JsonValue());
    }

    public void GetFunctionCloseList(JsonValue jsonData) {
        CloseList.Clear();
        for (int i = 0; i < jsonData.GetLength(); i++) {
            JsonValue json = jsonData.Get(i);
            int functionCloseId = json.Get("FunctionCloseId").GetInt();
            int functionCloseStatus = json.Get("FunctionCloseStatus").GetInt();
            // A repeated id in one reply makes Dictionary.Add throw.
            CloseList.Add(functionCloseId, functionCloseStatus);
            // Ids 1, 2 and 3 set their flag when status is 1; id 0 sets the version flag when
            // status equals the client's version. A flag whose id is absent from the reply keeps
            // its previous value.
            if (functionCloseId == 1) {
                IsCloseTask = functionCloseStatus == 1;
            }

            if (functionCloseId == 2) {
                IsCloseRank = functionCloseStatus == 1;
            }

            if (functionCloseId == 3) {
                IsCloseSummon = functionCloseStatus == 1;
            }

            if (functionCloseId == 0) {
                IsVersionPass = functionCloseStatus == MgrMain.instance.Version;
            }
        }
    }
}
