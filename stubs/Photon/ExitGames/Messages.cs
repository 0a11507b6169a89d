// Stand-in for ExitGames.Client.Photon's OperationResponse and EventData (a reply and a pushed event from the server).
namespace ExitGames.Client.Photon
{
	using System.Collections.Generic;

	public class OperationResponse
	{
		public byte OperationCode;
		public short ReturnCode;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
	}

	public class EventData
	{
		public byte Code;
		public Dictionary<byte, object> Parameters = new Dictionary<byte, object>();
	}
}
