/*
 * A debug overlay drawn with IMGUI buttons near the right edge, plus an FPS counter updated about
 * once a second. Two GM buttons build a mail JsonValue granting the current user every hero, or
 * every ready normal skill. They send it through BaseProtocolRequest. Another button checks a
 * server page. "openDebug" hides this menu for good and hands OnGUI over to McDebugCheat.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using IO.Operations;

public class McDebug : MonoBehaviour
{

    /// <summary>
    /// These are shared layout values; button rows sit at yOffset + n*height, and rows 0, 2, 3 and
    /// 5 are used.
    /// </summary>
    public static float width = 80;
    public static float height = 30;
    public static float yOffset = 80;
    public static float yInterval = 20;
    McDebugCheat debugCheat;
    public static bool isShow;
    public static float xOffset;
    private int frames = 0;
    private string fps;
    private const float updateInterval = 1.0F;
    private float accum = 0f;
    /// <summary>
    /// timeLeft starts at 0, so the first Update already produces a reading.
    /// </summary>
    private float timeLeft;
    string connectIp = string.Empty;
    public static string ResPath = string.Empty;

    public string Name = string.Empty;             
    void Start()
    {
        // The column's x is the screen width minus yOffset.
        xOffset = Screen.width - yOffset;
        isShow = true;
        debugCheat = new McDebugCheat();
    }


    public static bool StartRefreshCombat = false;
    void Update()
    {
        timeLeft -= Time.deltaTime;
        // Sums per-frame FPS and averages it over the window. 60 frames at 1/60 s with timeScale 1
        // gives 3600/60 = "60.00"; with timeScale 0.5 it shows "30.00".
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeLeft <= 0)
        {
            fps = (accum / frames).ToString("f2");
            timeLeft = updateInterval;
            accum = 0;
            frames = 0;
        }

        if (StartRefreshCombat)
        {
        }
    }

    void OnGUI()
    {
        if (isShow)
        {
            if (GUI.Button(new Rect(xOffset, yOffset, width, height), "openDebug"))
            {
                // After this, the else branch calls debugCheat.OnGuiUpdate each frame instead.
                isShow = false;
                McDebugCheat.isShow = true;
            }

            if (GUI.Button(new Rect(xOffset, yOffset + 2 * height, width, height), "AllHero"))
            {
                JsonValue jObject = new JsonValue();
                jObject.Add("MailTitle", "gmtest1");
                jObject.Add("MailContent", "i am gm");

                string rewardString = string.Empty;
                for (int i = 0; i < BaseRefDataSingleton<RefHeroList>.Instance.refList.Count; i++)
                {
                    // Builds "heroId:cost;" for every hero, then drops the last ';'. Heroes 1
                    // (cost 100) and 2 (cost 200) give "1:100;2:200".
                    rewardString = rewardString + BaseRefDataSingleton<RefHeroList>.Instance.refList[i].heroId + ":" + BaseRefDataSingleton<RefHeroList>.Instance.refList[i].heroExchangeCost + ";";
                }
                rewardString = rewardString.Remove(rewardString.Length - 1);
                jObject.Add("MailRewardString", rewardString);

                jObject.Add("MailSenderName", "gm");
                jObject.Add("MailSenderIcon", "Avatar_1");
                jObject.Add("MailSendToId", BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id);

                BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyMails, MySubOperationCode.AddItem, jObject, true);
            }

            if (GUI.Button(new Rect(xOffset, yOffset + 3 * height, width, height), "Allskill"))
            {
                JsonValue jObject = new JsonValue();
                jObject.Add("MailTitle", "gmtest1");
                jObject.Add("MailContent", "i am gm");

                string rewardString = string.Empty;
                for (int i = 0; i < BaseRefDataSingleton<RefSkillList>.Instance.refList.Count; i++)
                {
                    // Only skills marked skillIsReady with type NORMAL are added.
                    if (BaseRefDataSingleton<RefSkillList>.Instance.refList[i].skillIsReady == true &&
                        BaseRefDataSingleton<RefSkillList>.Instance.refList[i].skillType == MySkillType.NORMAL)
                    {
                        rewardString = rewardString + BaseRefDataSingleton<RefSkillList>.Instance.refList[i].skillId + ":" + BaseRefDataSingleton<RefSkillList>.Instance.refList[i].skillExchangeCost + ";";
                    }
                }
                rewardString = rewardString.Remove(rewardString.Length - 1);
                jObject.Add("MailRewardString", rewardString);

                jObject.Add("MailSenderName", "gm");
                jObject.Add("MailSenderIcon", "Avatar_1");
                jObject.Add("MailSendToId", BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id);

                BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyMails, MySubOperationCode.AddItem, jObject, true);
            }

            // The button is labelled with Name and starts GetText.
            if (GUI.Button(new Rect(xOffset, yOffset + 5 * height, width, height), Name))
            {
                StartCoroutine(GetText());
            }
        }
        else
        {
            debugCheat.OnGuiUpdate();
        }
    }

    IEnumerator GetText()
    {
        // Fetches helloWorld.php under the listener's httpUrl; an exact "Hello World!" body hides
        // the overlay, and the body is printed in any case.
        WWW myWWW = new WWW(MyIOPhotonListener.instance.httpUrl + "/helloWorld.php");
        yield return myWWW;

        if (myWWW.text.Equals("Hello World!"))
        {
            isShow = false;
        }

        print(myWWW.text);
    }

    public void Success(string[] datas)
    {
        foreach (string data in datas)
        {
            DebugGame.Log("Success" + data, DebugColor.Null);
        }
    }

    public void Error(string errorMessage)
    {
        DebugGame.Log("Error" + errorMessage, DebugColor.Null);
    }

    string GetWriteToTxtPath()
    {
        string assetPath = Application.persistentDataPath + "/DebugConfig.txt";
        return assetPath;
    }

    /// <summary>
    /// Reads DebugConfig.txt from persistentDataPath, polling each frame until done. A non-empty,
    /// error-free result replaces the static ResPath; otherwise ResPath keeps its value.
    /// </summary>
    public IEnumerator dealCoroutine()
    {
        string realURL = GetWriteToTxtPath();
        WWW _m_wDownloadingObj = new WWW(realURL);
        if (null == _m_wDownloadingObj)
            yield break;
        while (!_m_wDownloadingObj.isDone)
        {
            yield return 0;
        }
        if (!string.IsNullOrEmpty(_m_wDownloadingObj.error))
        {
            Debug.Log(_m_wDownloadingObj.error);
        }
        else  // success!
        {
            Debug.Log(_m_wDownloadingObj.text);

            if (!_m_wDownloadingObj.text.Equals(string.Empty))
            {
                ResPath = _m_wDownloadingObj.text;
            }
        }
    }
}
