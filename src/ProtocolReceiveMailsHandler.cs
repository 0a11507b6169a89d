/*
 * Keeps mail data in MgrMail in step with the server. A list response goes to GetMailListResult.
 * Delete and update responses are applied and then followed by a new ReqMailList call. A pushed
 * AddItem event also calls ReqMailList, so its body is not read by this handler.
 */
using UnityEngine;
using IO.Operations;
using ExitGames.Client.Photon;

public class ProtocolReceiveMailsHandler : BaseProtocolReceive
{
	#region Override Properties

	public override MyOperationCode operationCode
	{
		get { return MyOperationCode.MyMails; }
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
					// The second argument is false on this path.
					BaseMgrSingleton<MgrMail>.Instance.GetMailListResult(jsonData, false);
					break;
				}
			case MySubOperationCode.AddItem:
				{
					break;
				}
			case MySubOperationCode.DeleteItem:
				{
					BaseMgrSingleton<MgrMail>.Instance.DeleteMailSuccess(jsonData);
					// ReqMailList follows each delete or update, so the list is requested again
					// after every change.
					BaseMgrSingleton<MgrMail>.Instance.ReqMailList();
					break;
				}
			case MySubOperationCode.UpdateItem:
				{
					BaseMgrSingleton<MgrMail>.Instance.ReadMailSuccess(jsonData);    
					BaseMgrSingleton<MgrMail>.Instance.ReqMailList();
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
			case MySubOperationCode.GetList:
				{
					break;
				}
			case MySubOperationCode.AddItem:
				{
					// Only the AddItem event acts, and only by asking for the mail list again.
					BaseMgrSingleton<MgrMail>.Instance.ReqMailList();
					break;
				}
			case MySubOperationCode.DeleteItem:
				{
					break;
				}
			case MySubOperationCode.UpdateItem:
				{
					break;
				}
			}
		}
	}
	#endregion
}
