using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 断线重连界面
/// </summary>
public class WndReConnectMono : BaseMono {

    public GameObject btnCancel;//<取消按钮

    public GameObject btnReconnect;//<重连按钮
}
