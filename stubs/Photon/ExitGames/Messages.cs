// Stand-in for ExitGames.Client.Photon's OperationResponse and EventData (a reply and a pushed event from the server).
namespace ExitGames.Client.Photon
{
	using System.Collections.Generic;

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public string DebugMessage;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte parameterCode]
		{
			get { object v; Parameters.TryGetValue(parameterCode, out v); return v; }
			set { Parameters[parameterCode] = value; }
		}
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();

		public object this[byte key]
		{
			get { object v; Parameters.TryGetValue(key, out v); return v; }
			set { Parameters[key] = value; }
		}
	}
}
