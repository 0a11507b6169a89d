/*
 * Handles responses for MyHeroCombatConfig by passing list and update replies to
 * MgrHeroCombatConfig.GetConfig. An update reply also redraws the hero edit and robot match
 * windows, but only when they are showing. No EventData override is present, so events with this
 * code take the base class behaviour.
 */
using UnityEngine;
using IO.Operations;
using ExitGames.Client.Photon;

public class ProtocolReceiveHeroCombatConfigHandler : BaseProtocolReceive
{
    #region Constructor
    public ProtocolReceiveHeroCombatConfigHandler()
    {
    }
    #endregion

    #region Override Properties

    public override MyOperationCode operationCode
    {
        get { return MyOperationCode.MyHeroCombatConfig; }
    }

    #endregion

    #region Override Methods

    public override void ReceieveProtocol(OperationResponse response)
    {
        // Runs before the checks below, which read the jsonData and curSubOpCode fields inherited
        // from BaseProtocolReceive.
        base.ReceieveProtocol(response);
        if (!jsonData.IsNull())
        {
            // GetList and UpdateItem feed the same GetConfig call. AddItem and DeleteItem are
            // accepted but do nothing.
            switch (curSubOpCode)
            {
                case MySubOperationCode.GetList:
                    BaseMgrSingleton<MgrHeroCombatConfig>.Instance.GetConfig(jsonData);
                    break;
                case MySubOperationCode.AddItem:
                    break;
                case MySubOperationCode.DeleteItem:
                    break;
                case MySubOperationCode.UpdateItem:
                    BaseMgrSingleton<MgrHeroCombatConfig>.Instance.GetConfig(jsonData);
                    // Each window is redrawn only while shown, and only after GetConfig has taken
                    // in the new data.
                    if (BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.IsShow)
                    {
                        BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.SetInfo();
                    }
                    if (BaseWndSingleton<WndRobotMatch, WndRobotMatchMono>.Instance.IsShow)
                    {
                        BaseWndSingleton<WndRobotMatch, WndRobotMatchMono>.Instance.SetInfo();
                    }
                    break;
            }
        }

    }
    #endregion
}
