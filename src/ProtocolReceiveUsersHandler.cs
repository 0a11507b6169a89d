/// <summary>
/// Handles MyUsers traffic, the path by which login, registration, profile and currency results
/// reach their managers. After the base receive call and a non-null check on jsonData, each
/// response sub-code goes to one MgrLogin, MgrUser, MgrEvent or MgrShop method. Events handle only
/// AddItem and GetCurUserCurrency, and they reuse the response handlers.
/// </summary>
public class ProtocolReceiveUsersHandler : BaseProtocolReceive
{
	public override IO.Operations.MyOperationCode operationCode => IO.Operations.MyOperationCode.MyUsers;

	public override void ReceieveProtocol(ExitGames.Client.Photon.OperationResponse _response)
	{
		base.ReceieveProtocol(_response);
		if (!jsonData.IsNull())
		{
			switch (curSubOpCode)
			{
			case IO.Operations.MySubOperationCode.GetList:
				// A GetList response carries the login result, which is passed to LoginSuccess.
				BaseMgrSingleton<MgrLogin>.Instance.LoginSuccess(jsonData);
				break;
			case IO.Operations.MySubOperationCode.AddItem:
				BaseMgrSingleton<MgrLogin>.Instance.RegistSuccess(jsonData);
				break;
			case IO.Operations.MySubOperationCode.UpdateItem:
				BaseMgrSingleton<MgrLogin>.Instance.UpdateSuccess(jsonData);
				break;
			case IO.Operations.MySubOperationCode.GetMyUsersItemInfo:
				// A user lookup with a length of zero shows the UnknowPlayer hint instead of
				// adding an entry, so MgrUser.AddUserInfo only receives data with at least one
				// element.
				if (jsonData.GetLength() == 0)
				{
					CommonFunction.ShowHint("UnknowPlayer");
				}
				else
				{
					BaseMgrSingleton<MgrUser>.Instance.AddUserInfo(jsonData);
				}
				break;
			case IO.Operations.MySubOperationCode.UpdateRoleNameInfo:
				BaseMgrSingleton<MgrLogin>.Instance.UpdateRoleNameInfo(jsonData);
				break;
			case IO.Operations.MySubOperationCode.GetCurUserCurrency:
				BaseMgrSingleton<MgrLogin>.Instance.RefreshCurrency(jsonData);
				break;
			case IO.Operations.MySubOperationCode.UpdateEightDaySign:
				BaseMgrSingleton<MgrEvent>.Instance.ReceiveEightDaySignReward(jsonData);
				break;
			case IO.Operations.MySubOperationCode.BuyBuffShopItem:
				BaseMgrSingleton<MgrShop>.Instance.ReceiveBuffShopItem(jsonData);
				break;
			case IO.Operations.MySubOperationCode.UpdateRoleIcon:
				BaseMgrSingleton<MgrLogin>.Instance.RefreshRoleIcon(jsonData);
				break;
			}
		}
	}

	public override void ReceieveProtocol(ExitGames.Client.Photon.EventData eventData)
	{
		base.ReceieveProtocol(eventData);
		if (!jsonData.IsNull())
		{
			switch (curSubOpCode)
			{
			// Registration and currency events pushed by the server reuse the same MgrLogin
			// methods as the matching responses.
			case IO.Operations.MySubOperationCode.AddItem:
				BaseMgrSingleton<MgrLogin>.Instance.RegistSuccess(jsonData);
				break;
			case IO.Operations.MySubOperationCode.GetCurUserCurrency:
				BaseMgrSingleton<MgrLogin>.Instance.RefreshCurrency(jsonData);
				break;
			}
		}
	}
}
