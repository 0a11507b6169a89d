// Stand-in for PUN classic's small types: PunRPC, PhotonTargets, CloudRegionCode, PhotonMessageInfo, PhotonStream, NetworkingPeer, SceneManagerHelper.
using System;
using System.Collections.Generic;

namespace Photon.Chat { }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

/// <summary>
/// Only eu exists here, where PUN lists every cloud region.
/// </summary>
public enum CloudRegionCode { eu = 0 }

/// <summary>
/// Empty here; PUN's info carries sender and timestamp.
/// </summary>
public struct PhotonMessageInfo { }

public class PhotonStream
{
	readonly bool write;
	readonly List<object> data;
	int readPos;
	public PhotonStream(bool write, object[] incomingData) { this.write = write; data = incomingData == null ? new List<object>() : new List<object>(incomingData); }
	public bool isWriting { get { return write; } }
	public void SendNext(object obj) { if (!write) throw new InvalidOperationException("Error: you cannot write/send to a stream that is in read mode"); data.Add(obj); }
	public object ReceiveNext() { if (write) throw new InvalidOperationException("Error: you cannot read this stream that you are writing!"); return data[readPos++]; }
}

public class NetworkingPeer
{
	public CloudRegionCode CloudRegion { get; protected internal set; }
}

public class SceneManagerHelper
{
	public static string ActiveSceneName { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
}
