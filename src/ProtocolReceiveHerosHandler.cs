/*
 * Applies hero list, add and update responses to MgrHero. After a list or add reply,
 * MgrItem.RemindItemByPanel is also called. After an update reply, the hero edit and robot match
 * windows are refreshed when shown. The event overload matches only UpdateItem and does nothing
 * with it.
 */
using UnityEngine;
using IO.Operations;
using ExitGames.Client.Photon;

public class ProtocolReceiveHerosHandler : BaseProtocolReceive
{
	#region Override Properties

	public override MyOperationCode operationCode
	{
		get { return MyOperationCode.MyHeros; }
	}

	#endregion

	#region Override Methods

	public override void ReceieveProtocol(OperationResponse _response)
	{
		base.ReceieveProtocol(_response);

		if (!jsonData.IsNull()) 
		{
			switch (curSubOpCode) 
			{
			case MySubOperationCode.GetList:
				{
					BaseMgrSingleton<MgrHero>.Instance.GetHeroListResult(jsonData);
					// Runs after the hero manager call, here and in AddItem, but not in
					// UpdateItem.
					BaseMgrSingleton<MgrItem>.Instance.RemindItemByPanel();
					break;
				}
			case MySubOperationCode.AddItem:
				{
					BaseMgrSingleton<MgrHero>.Instance.AddHeroResult(jsonData);
					BaseMgrSingleton<MgrItem>.Instance.RemindItemByPanel();
					break;
				}
			case MySubOperationCode.DeleteItem:
				{
					break;
				}
			case MySubOperationCode.UpdateItem:
				{
					// An update refreshes windows instead of calling RemindItemByPanel. Each
					// window is redrawn only if IsShow is true.
					BaseMgrSingleton<MgrHero>.Instance.UpdateHeroResult(jsonData);
					//刷新英雄培养界面
					if (BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.IsShow)
					{
						BaseWndSingleton<WndHeroEdit, WndHeroEditMono>.Instance.SetInfo();
					}

					//刷新选角界面
					if (BaseWndSingleton<WndRobotMatch, WndRobotMatchMono>.Instance.IsShow)
					{
						BaseWndSingleton<WndRobotMatch, WndRobotMatchMono>.Instance.SetInfo();
					}
					break;
				}
			}
		}
	}

	public override void ReceieveProtocol(EventData eventData)
	{
		base.ReceieveProtocol(eventData);

		if (!jsonData.IsNull()) 
		{
			switch (curSubOpCode) 
			{
			case MySubOperationCode.UpdateItem:
				break;
			}
		}
	}
	#endregion
}
