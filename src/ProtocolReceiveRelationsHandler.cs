/*
 * Applies relation responses and events to MgrRelation, using one manager method per sub-code. A
 * list response also makes the search window show its result when it is open. No jsonData.IsNull
 * guard is used, so every call below gets jsonData as it is. The event overload handles only
 * UpdateItem, through SetRelationsUpdate2 instead of the response path's SetRelationsUpdate.
 */
using UnityEngine;
using IO.Operations;
using ExitGames.Client.Photon;

public class ProtocolReceiveRelationsHandler : BaseProtocolReceive
{
    #region Override Properties

    public override MyOperationCode operationCode
    {
        get { return MyOperationCode.MyRelations; }
    }

    #endregion

    #region Override Methods

    public override void ReceieveProtocol(OperationResponse response)
    {
        base.ReceieveProtocol(response);
        switch (curSubOpCode)
        {
            case MySubOperationCode.AddItem://关系操作
                BaseMgrSingleton<MgrRelation>.Instance.OperationMgrRelation(jsonData);
                break;
            case MySubOperationCode.UpdateItem://关系赠送情况
                BaseMgrSingleton<MgrRelation>.Instance.SetRelationsUpdate(jsonData);
                break;
            case MySubOperationCode.GetList://关系信息
                BaseMgrSingleton<MgrRelation>.Instance.GetRelationsList(jsonData);
                // ShowResult runs after GetRelationsList, and only while the search window is
                // open.
                if (BaseWndSingleton<WndSearch, WndSearchMono>.Instance.isOpen)
                {
                    BaseWndSingleton<WndSearch, WndSearchMono>.Instance.ShowResult();
                }
                break;
            case MySubOperationCode.DeleteItem://删除关系
                BaseMgrSingleton<MgrRelation>.Instance.SetRelationsReadUpdate(jsonData);
                break;
        }
    }

    public override void ReceieveProtocol(EventData eventData)
    {
        base.ReceieveProtocol(eventData);
        switch (curSubOpCode)
        {
            // Events use SetRelationsUpdate2, while responses with the same sub-code use
            // SetRelationsUpdate; these are two separate methods.
            case MySubOperationCode.UpdateItem://关系赠送情况
                BaseMgrSingleton<MgrRelation>.Instance.SetRelationsUpdate2(jsonData);
                break;
        }
    }
    #endregion
}
