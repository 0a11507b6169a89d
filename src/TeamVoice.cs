/*
 * Joins a team voice room on Android, outside guild battles and the battle-step guide. It first
 * waits until the local player exists and has finished initializing. The room name is the local
 * room name plus the player's side id. Mic and speaker buttons toggle the engine, and each toggle
 * updates mask objects and MgrMusic's team-talk mode. The state flags are static, so they are
 * shared by every TeamVoice instance. Update polls the engine only after a join was attempted, and
 * OnDestroy quits the room under the same conditions that Start used.
 */
using UnityEngine;
using System.Collections;
using gcloud_voice;

public class TeamVoice : MonoBehaviour
{
    IGCloudVoice m_voiceengine = null;
    static bool bIsMicOpen = false;
    static bool bIsSpeakerOpen = false;
    static bool bHaveJoin = false;
    public GameObject micPhoneMask;
    public GameObject speakerMask;
    public GameObject micGO;
    public GameObject speakerGO;

    static bool bIsStart = false;
    string m_roomName = "100";

    IEnumerator Start()
    {
        bIsStart = false;

        if (Application.platform == RuntimePlatform.Android && BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() != (int)BattleType.Guild
            && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid != (int)EGuideType.BattleStep)
        {
            // Waits a frame at a time because the room name needs
            // PlayerCtrl.LocalPlayerInstance.SideID, which is only valid once that player reports
            // InitDown.
            do
            {
                yield return new WaitForEndOfFrame();
            }
            while (PlayerCtrl.LocalPlayerInstance == null || PlayerCtrl.LocalPlayerInstance.InitDown == false);

            m_voiceengine = GCloudVoice.GetEngine();
            JoinRoomInit();
        }
        else
        {
            // On any path that skips voice, both buttons are hidden, so the click handlers cannot
            // run with a null engine.
            micGO.SetActive(false);
            speakerGO.SetActive(false);
        }
    }

    void Update()
    {
        // bIsStart is set only in JoinRoomInit, so no polling happens before a join is attempted.
        if (bIsStart && m_voiceengine != null)
        {
            m_voiceengine.Poll();
        }
    }

    public void JoinRoomInit()
    {
        // The name is also stored on LaunchManager. For example, a LocalRoomName of "Room" with
        // SideID 2 gives "Room2".
        m_roomName = LaunchManager.instance.LocalTeamTalkRoomName = LaunchManager.instance.LocalRoomName + PlayerCtrl.LocalPlayerInstance.SideID.ToString();
        DebugGame.Log("LocalTeamTalkRoomName == " + m_roomName, DebugColor.Cyan);

        // The side id always adds at least one character. A length of 1 or less therefore means
        // LocalRoomName was empty, and joining is skipped with the buttons left as they were.
        if (m_roomName.Length > 1)
        {
            Debug.Log("JoinRoomInit");
            if (!micGO.activeSelf)
                micGO.SetActive(true);

            if (!speakerGO.activeSelf)
                speakerGO.SetActive(true);

            // Both channels start closed with their masks shown, whatever state a previous
            // instance left in the static flags.
            bIsMicOpen = false;
            micPhoneMask.SetActive(true);
            bIsSpeakerOpen = false;
            speakerMask.SetActive(true);

            // Set before JoinTeamRoom, so polling and the buttons are enabled even if the join
            // call fails; its return code is only logged.
            bIsStart = true;
            int iRet = m_voiceengine.JoinTeamRoom(m_roomName, 15000);
            Debug.Log("joinroom ret=" + iRet);
        }
    }

    void JoinRoomUI()
    {
        bIsMicOpen = false;
        bIsSpeakerOpen = false;
    }

    void ShowNotJoinUI()
    {
        
    }

    /// <summary>
    /// Does nothing before a join attempt. State and mask change only when the engine returns 0, so
    /// any failure leaves the mic as it was.
    /// </summary>
    public void MicBtn_Click()
    {
        if (!bIsStart)
            return;

        Debug.Log("Open/Close Mic btn clieck");

        int iRet = 0;
        if (!bIsMicOpen)
        {
            iRet = m_voiceengine.OpenMic();
            if (iRet == 0)
            {
                bIsMicOpen = true;
                micPhoneMask.SetActive(false);
                MgrMusic.Instance.OpenMicPhoneTeamTalk();
            }
            else if (iRet == 12291) //权限没有得到允许
            {
                Android2Unity.AndroidLog(BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage("NoMicPhonePermission"), ToastType.SHORT);
            }
        }
        else
        {
            iRet = m_voiceengine.CloseMic();
            if (iRet == 0)
            {
                bIsMicOpen = false;
                micPhoneMask.SetActive(true);

                // Team-talk audio mode stays on while either the mic or the speaker is open, and
                // it is closed only when both are off.
                if (!bIsSpeakerOpen)
                    MgrMusic.Instance.CloseMicPhoneTeamTalk();
            }
        }
        DebugGame.Log("Open/Close Mic ret=" + iRet);
    }

    /// <summary>
    /// 切换听筒
    /// </summary>
    public void SpeakerBtn_Click()
    {
        if (!bIsStart)
            return;

        Debug.Log("closeSpeaker btn click");

        int iRet = 0;
        if (!bIsSpeakerOpen)
        {
            iRet = m_voiceengine.OpenSpeaker();
            if (iRet == 0)
            {
                bIsSpeakerOpen = true;
                speakerMask.SetActive(false);
                MgrMusic.Instance.OpenMicPhoneTeamTalk();
            }
        }
        else
        {
            iRet = m_voiceengine.CloseSpeaker();
            if (iRet == 0)
            {
                bIsSpeakerOpen = false;
                speakerMask.SetActive(true);
                if (!bIsMicOpen)
                    MgrMusic.Instance.CloseMicPhoneTeamTalk();
            }
        }
        DebugGame.Log("Open/closeSpeaker ret=" + iRet);
    }

    /// <summary>
    /// isTeamTalk is cleared unconditionally. The room is quit only when Start would have joined
    /// and an engine was obtained; otherwise m_roomName may still hold its initial "100".
    /// </summary>
    void OnDestroy()
    {
        MgrMusic.Instance.isTeamTalk = false;
        if (Application.platform == RuntimePlatform.Android && BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType() != (int)BattleType.Guild
            && BaseMgrSingleton<MgrLogin>.Instance.UserInfo.IsOpenGuid != (int)EGuideType.BattleStep
            && m_voiceengine != null)
        {
            DebugGame.Log("OnQuitRoomComplete");
            m_voiceengine.QuitRoom(m_roomName, 15000);
        }
    }
}
