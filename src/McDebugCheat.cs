/*
 * Draws a debug panel with immediate-mode GUI that sends a mail command carrying reward text to a
 * user id. It also edits two locally stored settings, an IP-and-port string and a guide/CG toggle.
 * Both settings are static properties backed by PlayerPrefs and cached in static fields. The panel
 * shares McDebug's offsets and sizes, and it hands visibility back to McDebug through the two
 * isShow flags.
 */
using System;
using System.Text;
using IO.Operations;
using UnityEngine;

public class McDebugCheat : MonoBehaviour
{
    public static bool isShow = false;
    private string ItemInfo = string.Empty;
    private string UserId = string.Empty;

    /// <summary>
    /// Restores the reward text that the Cheat button last saved, so the field is prefilled on the
    /// next run.
    /// </summary>
    public McDebugCheat()
    {
        ItemInfo = PlayerPrefs.GetString("cheatSting");
    }

    /// <summary>
    /// The setter writes PlayerPrefs and the cache only when the value differs from the stored one.
    /// The getter reloads from PlayerPrefs whenever the cache is empty, so an empty stored value is
    /// read again on every call.
    /// </summary>
    public static string IpAndPort
    {
        set
        {
            if (!PlayerPrefs.GetString("localSetIpPort").Equals(value))
            {
                ipAndPort = value;
                PlayerPrefs.SetString("localSetIpPort", value);
            }
        }
        get
        {
            if (ipAndPort.Equals(string.Empty))
            {
                ipAndPort = PlayerPrefs.GetString("localSetIpPort");
                return ipAndPort;
            }
            else
            {
                return ipAndPort;
            }
        }
    }

    /// <summary>
    /// The setter writes PlayerPrefs when the key is missing or holds a different value, and it
    /// always updates the cache. The getter lets a stored key win over the cache. With no key, it
    /// returns the cached default of true.
    /// </summary>
    public static bool IsOpenGuideAndCG
    {
        set
        {
            if (PlayerPrefs.HasKey("localSetIsOpenGuideAndCG"))
            {
                bool temp = PlayerPrefs.GetInt("localSetIsOpenGuideAndCG") == 1 ? true : false;
                if (temp != value)
                {
                    if (value)
                    {
                        PlayerPrefs.SetInt("localSetIsOpenGuideAndCG", 1);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("localSetIsOpenGuideAndCG", 0);
                    }
                }
            }
            else
            {
                PlayerPrefs.SetInt("localSetIsOpenGuideAndCG", value ? 1 : 0);
            }

            isOpenGuideAndCG = value;
        }
        get
        {
            if (PlayerPrefs.HasKey("localSetIsOpenGuideAndCG"))
            {
                isOpenGuideAndCG = PlayerPrefs.GetInt("localSetIsOpenGuideAndCG") == 1 ? true : false;
            }

            return isOpenGuideAndCG;
        }
    }

    /// <summary>
    /// Draws nothing unless isShow is set. Rows are stacked at McDebug.yOffset plus multiples of
    /// McDebug.height. Buttons sit at McDebug.xOffset, and text fields sit 150 pixels in from the
    /// right edge.
    /// </summary>
    public void OnGuiUpdate()
    {
        if (isShow)
        {
            if (GUI.Button(new Rect(McDebug.xOffset, McDebug.yOffset, McDebug.width, McDebug.height), "Back"))
            {
                // Back hands the screen to the main debug panel by swapping the two flags.
                isShow = false;
                McDebug.isShow = true;
            }

            ItemInfo = GUI.TextField(new Rect(Screen.width - 150, McDebug.yOffset + McDebug.height, 200, McDebug.height), ItemInfo);
            UserId = GUI.TextField(new Rect(Screen.width - 150, McDebug.yOffset + 2 * McDebug.height, 200, McDebug.height), UserId);

            if (GUI.Button(new Rect(McDebug.xOffset, McDebug.yOffset + 3 * McDebug.height, McDebug.width, McDebug.height), "Cheat"))
            {
                JsonValue managerCommand = new JsonValue();
                managerCommand.Add("MailTitle", "gmtest1");
                managerCommand.Add("MailContent", "i am gm");
                managerCommand.Add("MailRewardString", ItemInfo);
                managerCommand.Add("MailSenderName", "gm");
                managerCommand.Add("MailSenderIcon", "Avatar_1");

                // An empty id falls back to the logged-in user's id, which also fills the text
                // field for later presses.
                if (UserId.Equals(string.Empty))
                {
                    UserId = (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.Id).ToString();
                }
                managerCommand.Add("MailSendToId", UserId);

                BaseProtocolRequest.SendProtocalContent(MyOperationCode.MyMails, MySubOperationCode.AddItem, managerCommand, true);

                // The reward text is saved only after a send, and the constructor reads it back.
                PlayerPrefs.SetString("cheatSting", ItemInfo);
            }

            if (GUI.Button(new Rect(McDebug.xOffset, McDebug.yOffset + 4 * McDebug.height, McDebug.width, McDebug.height), "CloseDebug"))
            {
                McDebug.isShow = false;
                isShow = false;
            }

            // Reassigned every frame, but the setter only touches PlayerPrefs when the text
            // actually changes.
            IpAndPort = GUI.TextField(new Rect(Screen.width - 150, McDebug.yOffset + 5 * McDebug.height, 200, McDebug.height), IpAndPort);

            if (GUI.Button(new Rect(McDebug.xOffset, McDebug.yOffset + 6 * McDebug.height, McDebug.width, McDebug.height), "SetIPAndPort"))
            {
            }

            // Shares row 6 with the SetIPAndPort button, placed at the right-hand column.
            IsOpenGuideAndCG = GUI.Toggle(new Rect(Screen.width - 150, McDebug.yOffset + 6 * McDebug.height, 200, McDebug.height), IsOpenGuideAndCG, "OpenGuideAndCG");
        }
    }

    static string ipAndPort = string.Empty;
    static bool isOpenGuideAndCG = true;
}
