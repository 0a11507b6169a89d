/*
 * Drives the tutorial's progress: normally the server advances it and replies with the new levels,
 * but after a reset the client advances it locally. Each update either continues the tutorial or
 * ends it.
 */
using LitJson;

public class MgrGuid : BaseMgrSingleton<MgrGuid> {
    bool isReset = false;
    public void Init() {

    }

    public void ReqGuidForNext() {
        if (!isReset) {
            JsonValue json = new JsonValue();
            BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyGuid, IO.Operations.MySubOperationCode.UpdateItem, json);
        }
        else {
            // Local advance: large level 1 goes to 2, 2 to 3, and at 3 the tutorial is switched
            // off.
            if (MgrLogin.Instance.UserInfo.InGuidLargeLevel < 3) {
                MgrLogin.Instance.UserInfo.InGuidLargeLevel++;
            }
            else {
                MgrLogin.Instance.UserInfo.IsOpenGuid = 0;
            }
            UpdateGuidTask();
        }
    }

    public void ReqResetGuid() {
        MgrLogin.Instance.UserInfo.IsOpenGuid = 1;
        MgrLogin.Instance.UserInfo.InGuidLargeLevel = 1;
        MgrLogin.Instance.UserInfo.InGuidSmallLevel = 1;
        // Once set, isReset is not cleared in this class, so later steps stay local.
        isReset = true;
        StartGuidTask();
    }

    public void StartGuidTask() {
        if (MyIOPhotonListener.instance.IsOpenGuid && MgrLogin.Instance.UserInfo.IsOpenGuid == 1) {
            // The tutorial starts only when both the listener and the user info have it on, using
            // battle type 0.
            MgrTeam.Instance.SetCurrBattleType(0);
            MgrGameRoom.Instance.ReqTeamAddToRoom(0);
        }
        else {
            //正常流程
        }
    }

    public void ResGuidResult(JsonValue _value) {
        _value = _value.Get(0);

        MgrLogin.Instance.UserInfo.IsOpenGuid = _value.Get("IsOpenGuid").GetInt();
        MgrLogin.Instance.UserInfo.InGuidLargeLevel = _value.Get("InGuidLargeLevel").GetInt();
        MgrLogin.Instance.UserInfo.InGuidSmallLevel = _value.Get("InGuidSmallLevel").GetInt();

        UpdateGuidTask();
    }


    void UpdateGuidTask() {
        if (MgrLogin.Instance.UserInfo.IsOpenGuid == 1) {
            MyGameManager.Instance.UpdateGuidTest();
        }
        else {
            LaunchManager.instance.OnGuidOverGame();
        }
    }
}
