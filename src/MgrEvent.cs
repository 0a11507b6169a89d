/*
 * Runs the eight-day sign-in event. It checks whether a new day's sign is available and sends the
 * claim for the next day. It applies the server's reply to the user info and rewards, and reports
 * pending sign-in or level rewards while lighting the event window's dots.
 */
using LitJson;

public class MgrEvent : BaseMgrSingleton<MgrEvent> {

    public void RequestEightDaySignReward(int _index) {
        // Sends only when the index equals the stored progress and a day has passed; with progress
        // 3 and eight entries it sends 4, while index 8 sends nothing.
        if (_index == MgrLogin.Instance.UserInfo.EventEightDaySign && IsHadSign()) {
            JsonValue json = new JsonValue();
            if (_index < RefEventEightDayList.Instance.refList.Count) {
                json.Add("EventEightDaySign", _index + 1);
                BaseProtocolRequest.SendProtocalContent(IO.Operations.MyOperationCode.MyUsers, IO.Operations.MySubOperationCode.UpdateEightDaySign, json);
            }
        }
    }

    public void RequestLevelReward(int _index) {

    }

    public void ReceiveEightDaySignReward(JsonValue _value) {
        JsonValue json = _value.Get(0);
        MgrLogin.Instance.UserInfo.EventEightDaySign = json.Get("EventEightDaySign").GetInt();
        MgrLogin.Instance.UserInfo.LastEightDaySignTime = json.Get("LastEightDaySignTime").GetInt();

        WndEvent.Instance.event8Day.Show();

        MgrItem.Instance.GetRewardListForMy(json.Get("RewardList"), true);
        MgrItem.Instance.GetRewardListForShow(json.Get("RewardList"));
    }

    public bool IsHadNewSign() {
        bool daySign = IsHadSign();
        bool milepostSign = IsHadMilepost();

        WndEvent.Instance.mono.objDaySignDot.gameObject.SetActive(daySign);
        WndEvent.Instance.mono.objMilepostDot.gameObject.SetActive(milepostSign);
        return daySign || milepostSign;
    }

    public bool IsHadSign() {
        return CommonFunction.GetDayBetweenTwoTime(MgrLogin.Instance.serverTime, MgrLogin.Instance.UserInfo.LastEightDaySignTime) >= 1;
    }

    /// <summary>
    /// Checks levels 1 up to the role level and stops at the first unclaimed one; role level 0
    /// returns false.
    /// </summary>
    public bool IsHadMilepost() {
        for (int i = 1; i <= MgrLogin.Instance.UserInfo.RoleLevel; i++) {
            if (!MgrRewardLvl.Instance.RewardLvlInfoIsGet(i)) {
                return true;
            }
        }
        return false;
    }
}
