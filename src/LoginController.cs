/*
 * Runs the login screen. It starts loading "Scene_Ui" in the background but holds back the scene
 * switch. When autoLoad is set, it hides the login buttons and shows a progress bar and rotating
 * tips until WeaponPool reports it has loaded. StartInit then wires up the buttons and reads the
 * saved login platform from PlayerPrefs: a saved tourist login, or a saved WeChat login with a
 * stored ID, goes straight to LoadSence when autoLoad is set; otherwise the buttons are shown.
 * LoadSence releases the scene switch, so it depends on AsyncLoading having already assigned
 * asyncOperation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using IO;

public class LoginController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened controller in the scene.
    /// </summary>
    public static LoginController instance;

    /// <summary>
    /// Static, so it keeps its value across scene loads. When false, Start skips the progress loop,
    /// and a saved login does not start the scene on its own.
    /// </summary>
    public static bool autoLoad = true;

    public const string A_Method_InitWeChat = "RegisterToWeChat";
    public const string A_Method_WeChatLogin = "weiLogin";

    /// <summary>
    /// LoginPlat holds the integer written by the login handlers: 0 for a tourist login and 1 for a
    /// WeChat login.
    /// </summary>
    public const string PlayerPrefs_Key_LoginPlat = "LoginPlat";
    public const string PlayerPrefs_Key_WeChatID = "WeChatID";

    public GameObject wechatLoginButton;
    public GameObject touristLoginButton;
    public GameObject loginText;
    public GameObject loadRootObj;
    public Slider loadPercentSlider;
    public Text loadPercentText;
    public Text loadTipText;
    /// <summary>
    /// Seconds each tip stays on screen. Start adds frame time to a counter and compares it against
    /// this value.
    /// </summary>
    public float scrollTipSpeed = .5f;

    public List<string> scrollTipList;

    /// <summary>
    /// Assigned by AsyncLoading. LoadSence later sets its allowSceneActivation so the pending load
    /// can finish.
    /// </summary>
    AsyncOperation asyncOperation;

    /// <summary>
    /// Set when a WeChat request is sent, so repeated taps send no second request while it stays
    /// true.
    /// </summary>
    [HideInInspector]
    public bool inWaitWeChatCallback = false;
    public GameObject HintRootObj;
    public Text HintText;

    /// <summary>
    /// The coroutine is started and stopped by this name, which lets ShowHint cancel a running hint
    /// before starting a new one.
    /// </summary>
    public static string Method_ShowHint = "IE_ShowHint";

    // Use this for initialization
    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        // Loading starts before the wait loop, so the scene keeps loading while the tips scroll.
        // The bar itself follows WeaponPool's progress, not this operation's.
        StartCoroutine(AsyncLoading());

        if (autoLoad)
        {
            CommonFunction.SetObjActive(loginText, false);
            CommonFunction.SetObjActive(wechatLoginButton, false);
            CommonFunction.SetObjActive(touristLoginButton, false);

            float counter = 0f;
            int tipIndex = 0;

            if (scrollTipList.Count > 0)
            {
                // Shows the first tip at once instead of after the first interval.
                CommonFunction.SetText(loadTipText, scrollTipList[tipIndex]);
            }

            do
            {
                loadPercentSlider.value = WeaponPool.instance.loadPercent;
                // The cast truncates. For example, a loadPercent of 0.456 becomes 45 and is shown
                // as "45%".
                loadPercentText.text = ((int)(WeaponPool.instance.loadPercent * 100)).ToString() + "%";

                //滚动提示
                counter += Time.deltaTime;
                // With scrollTipSpeed 0.5, the tip advances once about half a second of frames has
                // built up. The counter then resets to zero, dropping any excess time.
                if (counter > scrollTipSpeed)
                {
                    counter = 0;
                    if (scrollTipList.Count > 0)
                    {
                        tipIndex++;
                        // Wraps back to the first tip after the last one.
                        if (tipIndex >= scrollTipList.Count)
                        {
                            tipIndex = 0;
                        }

                        CommonFunction.SetText(loadTipText, scrollTipList[tipIndex]);
                    }
                }

                // Because this is a do-while, the bar and text update for at least one frame even
                // if WeaponPool has already loaded.
                yield return new WaitForEndOfFrame();
            } while (!WeaponPool._isLoad);
        }

        // The load panel is hidden on both paths, whether or not the progress loop ran.
        CommonFunction.SetObjActive(loadRootObj, false);

        StartInit();
    }

    void StartInit()
    {
        CommonFunction.SetButtonClick(this.wechatLoginButton, OnWeChatLogin);
        CommonFunction.SetButtonClick(this.touristLoginButton, OnTouristLogin);

        // GetInt returns 888 when no platform has been saved, so 888 acts as the marker for a
        // first login.
        if (PlayerPrefs.GetInt(PlayerPrefs_Key_LoginPlat, 888) == 888)
        {
            ResetButton();
        }
        else
        {
            MgrLogin.loginPlatform = (LoginPlatform)PlayerPrefs.GetInt(PlayerPrefs_Key_LoginPlat);

            if (MgrLogin.loginPlatform == LoginPlatform.Tourist)
            {
                if (autoLoad)
                {
                    LoadSence();
                }
            }
            else if (MgrLogin.loginPlatform == LoginPlatform.WeChat)
            {
                // "NONE" is the default for a missing ID. A saved WeChat platform without a stored
                // ID falls back to showing the buttons.
                if (PlayerPrefs.GetString(PlayerPrefs_Key_WeChatID, "NONE") != "NONE")
                {
                    if (autoLoad)
                    {
                        LoadSence();
                    }
                }
                else
                {
                    ResetButton();
                }
            }
        }
    }

    /// <summary>
    /// 按鈕回到初始化的狀態
    /// </summary>
    public void ResetButton()
    {
        CommonFunction.SetObjActive(loginText, false);
        CommonFunction.SetObjActive(wechatLoginButton, true);
        CommonFunction.SetObjActive(touristLoginButton, true);
    }

    IEnumerator AsyncLoading()
    {
        // With allowSceneActivation false, Unity finishes most of the load but does not switch
        // scenes, so the login screen stays up until LoadSence.
        asyncOperation = SceneManager.LoadSceneAsync("Scene_Ui");
        asyncOperation.allowSceneActivation = false;
        yield return asyncOperation;
    }

    public void LoadSence()
    {
        CommonFunction.SetObjActive(loginText, true);
        CommonFunction.SetObjActive(wechatLoginButton, false);
        CommonFunction.SetObjActive(touristLoginButton, false);
        // Setting this lets the pending load complete and switch to Scene_Ui.
        asyncOperation.allowSceneActivation = true;
    }

    public void OnTouristLogin(GameObject go)
    {
        MgrLogin.loginPlatform = LoginPlatform.Tourist;
        PlayerPrefs.SetInt(PlayerPrefs_Key_LoginPlat, 0);

        LoadSence();
    }



    public void OnWeChatLogin(GameObject go)
    {
        // Acts only on Android and only while no request is pending. Elsewhere the button does
        // nothing.
        if (Android2Unity.InAndroid && !inWaitWeChatCallback)
        {
            if (!Android2Unity.instance.isWechatAvilible())
            {
                ShowHint("尚未安装微信");
                return;
            }
            // Set before the request so that taps during the wait are ignored.
            inWaitWeChatCallback = true;
            Android2Unity.instance.WeChatLoginRequest();
        }
    }

    public void WeChatLoginWithID(string openid)
    {
        // Storing the ID lets StartInit log in automatically on the next launch.
        PlayerPrefs.SetString(PlayerPrefs_Key_WeChatID, openid);

        MgrLogin.loginPlatform = LoginPlatform.WeChat;
        PlayerPrefs.SetInt(PlayerPrefs_Key_LoginPlat, 1);

        LoadSence();
    }

    public void ShowHint(string msg)
    {
        // Stopping by name first means only one hint timer runs, and a new message restarts the
        // full 1.5 seconds.
        StopCoroutine(Method_ShowHint);
        StartCoroutine(Method_ShowHint, msg);
    }


    IEnumerator IE_ShowHint(string hintMsg)
    {
        CommonFunction.SetObjActive(HintRootObj, true);
        CommonFunction.SetText(HintText, hintMsg);
        yield return new WaitForSeconds(1.5f);
        CommonFunction.SetObjActive(HintRootObj, false);
    }
}
