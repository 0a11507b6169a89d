// Stand-in for ExitGames.Client.Photon.PhotonPeer: a line-JSON TCP client (PhotonWire) to the game-server stand-in.
namespace ExitGames.Client.Photon
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Net.Sockets;
	using System.Text;
	using System.Threading;
	using PhotonWire;

	public enum DebugLevel : byte { ERROR = 1 }

	public enum ConnectionProtocol : byte { Tcp = 1 }

	public enum PeerStateValue : byte { Disconnected = 0, Connecting = 1, Connected = 3, Disconnecting = 4 }

	public enum StatusCode
	{
		ExceptionOnConnect = 1023, Connect = 1024, Disconnect = 1025, TimeoutDisconnect = 1040
	}

	public interface IPhotonPeerListener
	{
		void DebugReturn(DebugLevel level, string message);
		void OnOperationResponse(OperationResponse operationResponse);
		void OnStatusChanged(StatusCode statusCode);
		void OnEvent(EventData eventData);
	}

	public class PhotonPeer
	{
		readonly IPhotonPeerListener listener;
		readonly Queue<Action> incoming = new Queue<Action>();
		TcpClient client;
		StreamWriter writer;

		public PeerStateValue PeerState { get; private set; }

		public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocol)
		{
			// protocol is ignored: this stub always talks line-JSON over TCP, unlike the real
			// PhotonPeer, which uses the protocol chosen here.
			this.listener = listener;
		}

		// serverAddress is "host:port"; the connection is made on a background thread and reported by Service().
		public bool Connect(string serverAddress, string applicationName)
		{
			// applicationName is ignored, whereas the real peer sends it to the server to select
			// the application.
			int colon = serverAddress == null ? -1 : serverAddress.LastIndexOf(':');
			int port;
			if (PeerState != PeerStateValue.Disconnected || colon < 0 || !int.TryParse(serverAddress.Substring(colon + 1), out port))
			{
				return false;
			}
			string host = serverAddress.Substring(0, colon);
			var c = new TcpClient();
			lock (incoming) { client = c; }
			PeerState = PeerStateValue.Connecting;
			new Thread(() => Run(c, host, port)) { IsBackground = true, Name = "PhotonPeer" }.Start();
			return true;
		}

		void Run(TcpClient c, string host, int port)
		{
			StreamReader reader;
			try
			{
				c.NoDelay = true;
				c.Connect(host, port);
				NetworkStream s = c.GetStream();
				reader = new StreamReader(s, new UTF8Encoding(false));
				var w = new StreamWriter(s, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
				Post(c, () => { writer = w; PeerState = PeerStateValue.Connected; listener.OnStatusChanged(StatusCode.Connect); });
			}
			catch (Exception e)
			{
				Post(c, () => Closed(StatusCode.ExceptionOnConnect, e.Message));
				return;
			}
			try
			{
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					if (line.Length == 0) continue;
					WireMessage m = WireMessage.Parse(line);
					if (m.Kind == "event")
					{
						var ev = new EventData { Code = m.Op, Parameters = m.Params };
						Post(c, () => listener.OnEvent(ev));
					}
					else
					{
						var r = new OperationResponse { OperationCode = m.Op, ReturnCode = m.Code, Parameters = m.Params };
						Post(c, () => listener.OnOperationResponse(r));
					}
				}
				Post(c, () => Closed(StatusCode.Disconnect, null));
			}
			catch (Exception e)
			{
				Post(c, () => Closed(StatusCode.Disconnect, e.Message));
			}
		}

		// Queues a callback unless its connection has been replaced or dropped meanwhile.
		void Post(TcpClient c, Action a)
		{
			lock (incoming)
			{
				if (client == c) incoming.Enqueue(a);
			}
		}

		void Closed(StatusCode code, string error)
		{
			lock (incoming) { if (client != null) client.Dispose(); client = null; }
			writer = null;
			PeerState = PeerStateValue.Disconnected;
			if (error != null) listener.DebugReturn(DebugLevel.ERROR, error);
			listener.OnStatusChanged(code);
		}

		public void Service()
		{
			while (true)
			{
				Action a;
				lock (incoming)
				{
					if (incoming.Count == 0) return;
					a = incoming.Dequeue();
				}
				a();
			}
		}

		public void Disconnect()
		{
			if (PeerState == PeerStateValue.Disconnected || PeerState == PeerStateValue.Disconnecting) return;
			lock (incoming)
			{
				if (client != null) client.Dispose();
				client = null;
				incoming.Clear();
				incoming.Enqueue(() => Closed(StatusCode.Disconnect, null));
			}
			writer = null;
			PeerState = PeerStateValue.Disconnecting;
		}

		public bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
		{
			// sendReliable is ignored and the line is written at once, whereas the real peer
			// queues the operation and sends it on a later Service or SendOutgoingCommands call.
			StreamWriter w = writer;
			if (PeerState != PeerStateValue.Connected || w == null) return false;
			var m = new WireMessage { Kind = "request", Op = customOpCode, Params = customOpParameters ?? new Dictionary<byte, object>() };
			try
			{
				lock (w) { w.WriteLine(m.ToLine()); }
				return true;
			}
			catch (Exception e)
			{
				listener.DebugReturn(DebugLevel.ERROR, "OpCustom failed: " + e.Message);
				return false;
			}
		}
	}
}
