/*
 * A single persistent bridge between Unity and the Android activity. On Android, Start fetches the
 * current activity once and registers the chat SDK. Later calls for toasts, login, share and the
 * installed-app check all go to Java methods on that activity. The callback methods parse a
 * '|'-separated string whose first field is an integer WeChatErrCode. They then route the result
 * to LoginController, or, after a successful share, to a coroutine that waits for the server
 * connection before recording the share. Every Java call needs localJavaObject, which is only set
 * by Start on Android.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public enum ToastType
{
    SHORT, LONG
}

public class Android2Unity : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; that object is kept across scene loads.
    /// </summary>
    public static Android2Unity instance;

    //判断是否在安卓平台
    public static bool InAndroid
    {
        get
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Static and shared by every instance; it stays null until Start runs on Android.
    /// </summary>
    private static AndroidJavaObject localJavaObject;

    /// <summary>
    /// WriteTxtLine uses this as the folder for its files.
    /// </summary>
    public static string TxtWritePath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    //是否开启热云SDK
    public bool OpenReYunGame = false;


    /// <summary>
    /// The first instance claims the singleton and survives scene changes; any later copy destroys
    /// its own GameObject, so only one bridge object remains.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            if (instance != this)
            {
                Destroy(gameObject);
                return;
            }
        }
    }

    // Use this for initialization
    void Start()
    {
        // Because the field is static, the activity fetch and Init run only while it is still
        // null.
        if (InAndroid && localJavaObject == null)
        {
            var jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            localJavaObject = jc.GetStatic<AndroidJavaObject>("currentActivity");
            Init();
        }
        if (OpenReYunGame == true && InAndroid)
        {
            // ReYunGame obtains its own context through getApplicationContext, so this does not
            // rely on localJavaObject. It passes an empty channel id.
            ReYunGame.Instance.Game_Init("YOUR_REYUN_APP_KEY", string.Empty);
        }
    }

    void OnGUI()
    {

    }

    //安卓Toast调用
    public static void AndroidLog(string s, ToastType type = ToastType.SHORT)
    {
        // The enum is cast to int, so SHORT sends 0 and LONG sends 1.
        localJavaObject.Call("ShowToast", s, (int)type);
    }

    //安卓Log打印调用
    public void LogFromAndroid(string msg)
    {
        DebugGame.Log("安卓Log：" + msg, DebugColor.Custom_PurplePlus);
    }

    //Unity微信标识注册
    public void Init()
    {
        localJavaObject.Call("RegisterToWeChat");
        DebugGame.Log("初始化微信SDK", DebugColor.Custom_PurplePlus);
    }

    //安装微信检测
    public bool isWechatAvilible()
    {
        return localJavaObject.Call<bool>("isWechatAvilible");
    }

    //微信授权回调
    public void WeChatLoginCallback(string msg)
    {
        //按｜分割字符串
        string[] arrMsg = msg.Split('|');
        if (arrMsg.Length < 1)
        {
            return;
        }
        // int.Parse throws on a non-numeric first field. For "code|openid" with a success code, an
        // openid such as "abcd" (4 characters) logs in. "abc" only logs an error.
        int err = int.Parse(arrMsg[0]);
        WeChatErrCode errCode = (WeChatErrCode)err;
        if (errCode == WeChatErrCode.Success)
        {
            DebugGame.Log("设置Openid=" + arrMsg[1], DebugColor.Custom_PurplePlus);
            if (arrMsg[1].Length > 3)
            {
                LoginController.instance.WeChatLoginWithID(arrMsg[1]);
            }
            else
            {
                DebugGame.LogError("回传Openid有错，请检查！Openid=" + arrMsg[1]);
            }
        }
        else
        {
            // Clears the wait flag and resets the button so the player can retry; the hint shows
            // the enum name of the code.
            LoginController.instance.inWaitWeChatCallback = false;
            LoginController.instance.ResetButton();
            DebugGame.Log("异常回调：" + (WeChatErrCode)err, DebugColor.Null);
            LoginController.instance.ShowHint("异常回调：" + (WeChatErrCode)err);
        }
    }

    //微信分享回调
    public void WeChatShareCallback(string msg)
    {
        string[] arrMsg = msg.Split('|');
        if (arrMsg.Length < 1)
        {
            return;
        }
        int err = int.Parse(arrMsg[0]);
        WeChatErrCode errCode = (WeChatErrCode)err;
        if (errCode == WeChatErrCode.Success)
        {
            DebugGame.Log("分享成功！", DebugColor.Custom_PurplePlus);
            Android2Unity.AndroidLog("分享成功！", ToastType.SHORT);

            // Recording runs as a coroutine because it must wait until MyIOPhotonListener reports
            // a connection.
            StartCoroutine(IE_RequestAddMyShareInfo());
        }
        else
        {
            // On failure, the second field is appended to the log text.
            DebugGame.Log("分享异常回调：" + (WeChatErrCode)err + arrMsg[1], DebugColor.Null);
        }
    }

    #region 微信登录部分
    //微信登录调用
    public void WeChatLoginRequest()
    {
        localJavaObject.Call("weiLogin");
    }
    #endregion



    #region 微信分享部分
    //微信分享请求
    public void ShareUrl(bool isTimeLine = false)
    {
        // Does nothing off Android, where localJavaObject is never set.
        if (!InAndroid)
        {
            return;
        }

        if (!isWechatAvilible())
        {
            // The hint depends on the active scene's build index: 0 uses LoginController's hint, 1
            // uses the CommonFunction key "NoWechat", and any other scene shows nothing.
            switch (SceneManager.GetActiveScene().buildIndex)
            {
                case 0:
                    LoginController.instance.ShowHint("尚未安装微信");
                    break;
                case 1:
                    CommonFunction.ShowHint("NoWechat");
                    break;
                default:
                    break;
            }
            return;
        }

        // Builds "flag|link|title|text", where flag is "1" for timeline sharing and "0" otherwise;
        // ShareLink receives this one string.
        string connectChar = "|";
        string shareMsg = isTimeLine == true ? "1" : "0";
        shareMsg = shareMsg + connectChar + "http://www.game-studio.example/";
        shareMsg = shareMsg + connectChar + "羞羞的魔法师";
        shareMsg = shareMsg + connectChar + GetRandomShareText();

        DebugGame.Log("发起微信分享", DebugColor.Custom_PurplePlus);
        localJavaObject.Call("ShareLink", shareMsg);
    }

    private IEnumerator IE_RequestAddMyShareInfo()
    {
        // Because this is a do-while, it always waits at least one end of frame, even if already
        // connected, and it polls until Connected is true.
        do
        {
            yield return new WaitForEndOfFrame();
        } while (!MyIOPhotonListener.instance.Connected);

        BaseMgrSingleton<MgrMyShake>.Instance.RequestAddMyShareInfo();
    }

    /// <summary>
    /// Appends each list entry as its own line to persistentDataPath/txtName.txt; the true argument
    /// opens in append mode, creating the file if absent.
    /// </summary>
    public void WriteTxtLine(string txtName, List<string> saveString)
    {
        if (!InAndroid)
        {
            return;
        }
        string filePathName = Path.Combine(TxtWritePath, txtName + ".txt");
        StreamWriter sw = new StreamWriter(filePathName, true);
        for (int i = 0; i < saveString.Count; i++)
        {
            sw.WriteLine(saveString[i]);
        }
        sw.Close();
    }

    private string GetRandomShareText()
    {
        string backText = "一起来玩吧~~~";
        // Integer Random.Range excludes the upper bound, so the key is WeChatShareContent1, 2 or
        // 3; the returned text is whatever RefLanguageList gives for that key.
        int randomNum = UnityEngine.Random.Range(1, 4);
        backText = BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("WeChatShareContent" + randomNum.ToString());
        return backText;
    }
    #endregion
}
