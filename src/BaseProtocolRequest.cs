/*
 * Sends JSON requests to the Photon server and tracks the ones still waiting for a reply.
 * SendProtocalContent serializes the payload, sends it reliably and can add a ProtocolRequset to
 * the shared static protocolList. PushProtocolRequset resends entries older than 3 server-time
 * units and opens the loading window. ReceiveProtocolRequset drops the first entry that matches a
 * reply's codes and closes that window.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using IO.Operations;

/// <summary>
/// One sent request: its two codes, the Photon parameter dictionary, the JSON text used for
/// logging, and the server time of its last send.
/// </summary>
public class ProtocolRequset
{
	public MyOperationCode BaseOperationCode;

	public MySubOperationCode subOperationCode;

	public Dictionary<byte, object> parameter;

	public string tempJsonStr;

	public long requestTime;

	public ProtocolRequset(MyOperationCode _BaseOperationCode, MySubOperationCode _subOperationCode, Dictionary<byte, object> _parameter, string _tempJsonStr, long _requestTime)
	{
		BaseOperationCode = _BaseOperationCode;
		subOperationCode = _subOperationCode;
		parameter = _parameter;
		tempJsonStr = _tempJsonStr;
		requestTime = _requestTime;
	}
}
public class BaseProtocolRequest
{
	public static List<ProtocolRequset> protocolList = new List<ProtocolRequset>();

	public static void SendProtocalContent(MyOperationCode BaseOperationCode, MySubOperationCode subOperationCode, JsonValue BaseJson, bool isAddWattingList = true)
	{
		string tempJsonStr = JsonWriter.Write(BaseJson);
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		// The JSON string is keyed by the sub-operation code's byte value, inside an operation
		// sent under the base code.
		dictionary.Add((byte)subOperationCode, tempJsonStr);
		ProtocolRequset protocolRequset = new ProtocolRequset(BaseOperationCode, subOperationCode, dictionary, tempJsonStr, BaseMgrSingleton<MgrLogin>.Instance.serverTime);
		MyIOPhotonListener.peer.OpCustom((byte)protocolRequset.BaseOperationCode, protocolRequset.parameter, sendReliable: true);
		DebugGame.ShowSendLog(protocolRequset.BaseOperationCode.ToString(), protocolRequset.subOperationCode.ToString(), protocolRequset.tempJsonStr);
		// Every send that asks for the waiting list is added as pending, including a repeat of an
		// identical request.
		if (isAddWattingList)
		{
			protocolList.Add(protocolRequset);
		}
	}

	public static void PushProtocolRequset()
	{
		if (protocolList.Count <= 0)
		{
			return;
		}
		ProtocolRequset protocolRequset = null;
		for (int i = 0; i < protocolList.Count; i++)
		{
			protocolRequset = protocolList[i];
			// Example: an entry sent at server time 100 is resent at 104, since 4 > 3, but not at
			// 103. Entries with a requestTime of 0 are never retried.
			if (protocolRequset != null && protocolRequset.requestTime > 0 && BaseMgrSingleton<MgrLogin>.Instance.serverTime - protocolRequset.requestTime > 3)
			{
				if (!BaseWndSingleton<WndLoading, WndLoadingMono>.Instance.isOpen)
				{
					BaseWndSingleton<WndLoading, WndLoadingMono>.Instance.OnOpen();
				}
				// Resetting the timestamp keeps retries at least 4 units apart. MyGameRooms
				// entries get this reset and the loading window, but they are never resent.
				protocolRequset.requestTime = BaseMgrSingleton<MgrLogin>.Instance.serverTime;
				if (protocolRequset.BaseOperationCode != MyOperationCode.MyGameRooms)
				{
					MyIOPhotonListener.peer.OpCustom((byte)protocolRequset.BaseOperationCode, protocolRequset.parameter, sendReliable: true);
					DebugGame.ShowSendLog(protocolRequset.BaseOperationCode.ToString(), protocolRequset.subOperationCode.ToString(), protocolRequset.tempJsonStr + "|||超时了，超过3秒未接收到信息！");
				}
			}
		}
	}

	public static void ReceiveProtocolRequset(MyOperationCode BaseOperationCode, MySubOperationCode subOperationCode)
	{
		ProtocolRequset protocolRequset = null;
		for (int i = 0; i < protocolList.Count; i++)
		{
			// Only the first entry whose two codes both match is removed, so one reply clears one
			// pending send.
			if (protocolList[i] != null && protocolList[i].BaseOperationCode == BaseOperationCode && protocolList[i].subOperationCode == subOperationCode)
			{
				protocolRequset = protocolList[i];
				break;
			}
		}
		if (protocolRequset != null)
		{
			protocolList.Remove(protocolRequset);
			if (BaseWndSingleton<WndLoading, WndLoadingMono>.Instance.isOpen)
			{
				BaseWndSingleton<WndLoading, WndLoadingMono>.Instance.OnClose();
			}
		}
	}
}
