using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Connection to the game server (address McDebugCheat.IpAndPort): services the peer every frame,
/// hands replies and events to ProtocolReceiveHandler, resends overdue requests, logs in on each
/// connect, retries while offline behind the offline panels, and opens the result windows when
/// the game returns from a battle. Lives on its own root object and survives scene loads, since
/// battles send requests too.
/// </summary>
public class MyIOPhotonListener : MonoBehaviour, IPhotonPeerListener
{
	public static MyIOPhotonListener instance;
	public static PhotonPeer peer;

	public string applicationName = "GameServer";
	/// <summary>
	/// Compared with the ApplicationNo of the user row; a different value shows the mismatch window.
	/// </summary>
	public string myApplicationNo = "1";
	/// <summary>
	/// Role level that opens ranked, custom-room and single battles.
	/// </summary>
	public int battleLockLevel = 1;
	public float retryInterval = 3f;
	public int retryTimesBeforeError = 3;
	public float pushInterval = 1f;

	[NonSerialized]
	public bool isNetOffLine;
	/// <summary>
	/// Set by the MyFunctionClose reply, the first answer after each connect.
	/// </summary>
	[NonSerialized]
	public bool isConnnet;
	[NonSerialized]
	public bool IsBattleResultData;
	[NonSerialized]
	public List<PlayerPrivateData> allPlayerDataList = new List<PlayerPrivateData>();

	private ProtocolReceiveHandler _handler;
	private float _nextRetry;
	private float _nextPush;
	private int _retryCount;

	/// <summary>
	/// The client's tutorial switch (debug page toggle, on by default).
	/// </summary>
	public bool IsOpenGuid
	{
		get { return McDebugCheat.IsOpenGuideAndCG; }
	}

	public bool Connected
	{
		get { return peer != null && peer.PeerState == PeerStateValue.Connected; }
	}

	/// <summary>
	/// The notice pages come from the game server's own address: the server stand-in answers plain
	/// HTTP GETs on its game port, so "127.0.0.1:5055" gives "http://127.0.0.1:5055".
	/// </summary>
	public string httpUrl
	{
		get { return "http://" + McDebugCheat.IpAndPort; }
	}

	void Awake()
	{
		// Scene_Ui is loaded again after every battle and every logout; the first listener stays.
		if (instance != null && instance != this)
		{
			// After a logout the new account logs in on the connection that is already open.
			if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo == null && Connected)
			{
				instance.Login();
			}
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		_handler = new ProtocolReceiveHandler();
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	void Start()
	{
		ShowOffLine(false, false);
		Connect();
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			SceneManager.sceneLoaded -= OnSceneLoaded;
		}
	}

	private void Connect()
	{
		_nextRetry = Time.time + retryInterval;
		peer = new PhotonPeer(this, ConnectionProtocol.Tcp);
		DebugGame.Log("连接服务器：" + McDebugCheat.IpAndPort, DebugColor.Null);
		if (!peer.Connect(McDebugCheat.IpAndPort, applicationName))
		{
			SetOffLine();
		}
	}

	private void Login()
	{
		BaseMgrSingleton<MgrFunctionClose>.Instance.Init();
		BaseMgrSingleton<MgrLogin>.Instance.Init();
	}

	void Update()
	{
		if (peer == null)
		{
			return;
		}
		peer.Service();
		// Overdue requests are resent from the menu scene, where the loading window lives.
		if (Connected && Time.time >= _nextPush && SceneManager.GetActiveScene().buildIndex == (int)GameSceneIndex.Scene_Ui)
		{
			_nextPush = Time.time + pushInterval;
			BaseProtocolRequest.PushProtocolRequset();
		}
		if (isNetOffLine && Time.time >= _nextRetry && peer.PeerState == PeerStateValue.Disconnected)
		{
			Connect();
		}
	}

	/// <summary>
	/// Logs in again when connected (the server answered LoginStatus 0); otherwise connects now.
	/// </summary>
	public void OnRetryConnect()
	{
		if (Connected)
		{
			BaseMgrSingleton<MgrLogin>.Instance.Init();
			return;
		}
		_retryCount = 0;
		ShowOffLine(true, false);
		if (peer.PeerState == PeerStateValue.Disconnected)
		{
			Connect();
		}
	}

	private void SetOffLine()
	{
		isNetOffLine = true;
		isConnnet = false;
		_retryCount++;
		ShowOffLine(true, _retryCount > retryTimesBeforeError);
	}

	/// <summary>
	/// Offline panel with either the reconnecting panel or, after several failed tries, the error
	/// panel, which retries when clicked.
	/// </summary>
	private void ShowOffLine(bool offLine, bool error)
	{
		WndMono wndMono = MgrMain.instance != null ? MgrMain.instance.wndMono : null;
		if (wndMono == null)
		{
			GameObject ui = GameObject.Find("Canvas/Ui_Main");
			wndMono = ui != null ? ui.GetComponent<WndMono>() : null;
		}
		if (wndMono == null)
		{
			return;
		}
		CommonFunction.SetObjActive(wndMono.Obj_OffLineWnd, offLine);
		CommonFunction.SetObjActive(wndMono.Obj_OffLineWndConnect, offLine && !error);
		CommonFunction.SetObjActive(wndMono.Obj_OffLineWndConnectError, offLine && error);
		if (offLine && error)
		{
			CommonFunction.SetButtonClick(wndMono.Obj_OffLineWndConnectError, delegate (GameObject go) { OnRetryConnect(); });
		}
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.buildIndex == (int)GameSceneIndex.Scene_Ui)
		{
			StartCoroutine(ShowBattleResult());
		}
	}

	/// <summary>
	/// Waits two frames so the new Scene_Ui has bound its windows (MgrMain.Start) and
	/// LaunchManager's game-over callback has run, then opens the result flow: the warlock result,
	/// or the battle end window that leads to the battle result.
	/// </summary>
	IEnumerator ShowBattleResult()
	{
		yield return null;
		yield return null;
		ShowOffLine(isNetOffLine, _retryCount > retryTimesBeforeError);
		if (!IsBattleResultData)
		{
			yield break;
		}
		IsBattleResultData = false;
		if (BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() == (int)BattleType.Warlock)
		{
			BaseWndSingleton<WndBattleResult2, WndBattleResult2Mono>.Instance.OnOpen();
		}
		else
		{
			BaseWndSingleton<WndBattleEnd, WndBattleEndMono>.Instance.SetAfterBattleInfo(allPlayerDataList);
			BaseWndSingleton<WndBattleEnd, WndBattleEndMono>.Instance.OnOpen();
		}
	}

	public void DebugReturn(DebugLevel level, string message)
	{
		DebugGame.Log("Photon " + level + ": " + message, DebugColor.Null);
	}

	public void OnOperationResponse(OperationResponse operationResponse)
	{
		try
		{
			_handler.SelectReceiveProtocol(operationResponse);
		}
		catch (Exception e)
		{
			Debug.LogError("处理回复出错 " + (IO.Operations.MyOperationCode)operationResponse.OperationCode + ": " + e);
		}
	}

	public void OnEvent(EventData eventData)
	{
		try
		{
			_handler.SelectReceiveProtocol(eventData);
		}
		catch (Exception e)
		{
			Debug.LogError("处理事件出错 " + (IO.Operations.MyOperationCode)eventData.Code + ": " + e);
		}
	}

	/// <summary>
	/// Connect: clear the offline state and log in (function switches first, then the user).
	/// Disconnect, timeout or a failed connect: offline panels, retried every retryInterval.
	/// </summary>
	public void OnStatusChanged(StatusCode statusCode)
	{
		DebugGame.Log("服务器连接状态：" + statusCode, DebugColor.Null);
		if (statusCode == StatusCode.Connect)
		{
			isNetOffLine = false;
			_retryCount = 0;
			ShowOffLine(false, false);
			Login();
		}
		else if (statusCode == StatusCode.Disconnect || statusCode == StatusCode.TimeoutDisconnect || statusCode == StatusCode.ExceptionOnConnect)
		{
			SetOffLine();
		}
	}
}
