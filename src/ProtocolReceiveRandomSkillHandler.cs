/*
 * Stores the random skill list from list responses through MgrRandomHeroAndSkill. When the skill
 * window is open, it also has that window rebuild its skill list. All other response sub-codes,
 * and every event sub-code, do nothing.
 */
using UnityEngine;
using IO.Operations;
using ExitGames.Client.Photon;

public class ProtocolReceiveRandomSkillHandler : BaseProtocolReceive
{
    #region Override Properties

    public override MyOperationCode operationCode
    {
        get { return MyOperationCode.MyRandomSkill; }
    }

    #endregion

    #region Override Methods

    public override void ReceieveProtocol(OperationResponse response)
    {
        base.ReceieveProtocol(response);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case MySubOperationCode.GetList:
                    BaseMgrSingleton<MgrRandomHeroAndSkill>.Instance.GetRandomSkillList(jsonData);
                    // The manager call runs in every case, but the window is updated only when
                    // isOpen is true.
                    if (BaseWndSingleton<WndSkill, WndSkillMono>.Instance.isOpen)
                    {
                        BaseWndSingleton<WndSkill, WndSkillMono>.Instance.SetSkillList();
                    }
                    break;
                case MySubOperationCode.AddItem:
                    break;
                case MySubOperationCode.DeleteItem:
                    break;
                case MySubOperationCode.UpdateItem:
                    break;
                default:
                    break;
            }
        }

    }

    /// <summary>
    /// Overridden with empty branches only, so events with this code stop here after the base call.
    /// </summary>
    public override void ReceieveProtocol(EventData eventData)
    {
        base.ReceieveProtocol(eventData);
        if (!jsonData.IsNull())
        {
            switch (curSubOpCode)
            {
                case MySubOperationCode.GetList:
                    break;
                case MySubOperationCode.AddItem:
                    break;
                case MySubOperationCode.DeleteItem:
                    break;
                case MySubOperationCode.UpdateItem:
                    break;
                default:
                    break;
            }
        }
    }

    #endregion
}
