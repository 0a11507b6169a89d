/*
 * Runs the player profile window, which has a main panel with a nested main list, plus rank,
 * history and season panels, and a button that logs out to the login scene. OnInit creates each
 * sub-panel once. SetInfo or RefreshInfo stores the user to show and reopens the window, and every
 * tab switch reads that stored user. While open, the window listens for a broadcast that updates
 * the name, signature and sex icons; OnClose hides all sub-panels and drops that listener.
 */
using IO.Operations;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WndPlayer : BaseWndSingleton<WndPlayer, WndPlayerMono>
{
    public SubWndPlayerMain wndMain;
    public SubWndPlayerRank wndRank;
    public SubWndPlayerHistory wndHistory;
    public SubWndPlayerSeasons wndSeason;
    private UserInfo curUserInfo;
    private Animator Anim;
    /// <summary>
    /// Name of the tab last turned on, used to ignore repeat toggles and to drop history replies
    /// that arrive after the user has left the tab.
    /// </summary>
    private string curTypeName = string.Empty;
    public override void OnInit(GameObject _wnd)
    {
        base.OnInit(_wnd);

        CommonFunction.SetButtonClick(mono.Btn_Back, (GameObject obj) =>
        {
            OnClose();
        });

        for (int i = 0; i < mono.Toggle_List.Count; i++)
        {
            Toggle tog = mono.Toggle_List[i];
            // Each pass copies the toggle into its own local, so each closure reports its own
            // toggle.
            tog.onValueChanged.AddListener((bool isOn) =>
            {
                OnValueChanged(isOn, tog.gameObject);
            });
        }

        wndMain = new SubWndPlayerMain();
        wndMain.Init(mono.Obj_Main.gameObject);
        wndRank = new SubWndPlayerRank();
        wndRank.Init(mono.Obj_Rank.gameObject);
        wndHistory = new SubWndPlayerHistory();
        wndHistory.Init(mono.Obj_History.gameObject);
        wndMain.wndMainList = new SubWndPlayerMainList();
        wndMain.wndMainList.Init(mono.Obj_MainList.gameObject);
        wndSeason = new SubWndPlayerSeasons();
        wndSeason.Init(mono.objMySeasons.gameObject);

        CommonFunction.SetButtonClick(mono.Btn_Switch, OnSwitch);
    }

    public override void OnOpen()
    {
        base.OnOpen();
        // Turning the first tab on runs OnValueChanged only if it was off and curTypeName does not
        // already hold its name.
        mono.Toggle_List[0].isOn = true;

        // The broadcast carries the name, signature and sex as its first three items; an empty or
        // null signature clears the text and hides the signature object.
        MgrBroadCast.ReginBroadCast(BroadCastType.UIRefreshPlayerNameInfo, (_obj) =>
        {
            var name = _obj[0].ToString();
            var sign = _obj[1].ToString();
            var sex = (UserSexType)_obj[2];

            CommonFunction.SetText(wndMain.mono.Txt_Name, name);
            if (string.IsNullOrEmpty(sign))
            {
                CommonFunction.SetText(wndMain.mono.Txt_Signature, string.Empty);
                CommonFunction.SetObjActive(wndMain.mono.objSignature, false);
            }
            else
            {
                CommonFunction.SetText(wndMain.mono.Txt_Signature, sign);
                CommonFunction.SetObjActive(wndMain.mono.objSignature, true);
            }
            CommonFunction.SetObjActive(wndMain.mono.Obj_Male, sex == UserSexType.Man);
            CommonFunction.SetObjActive(wndMain.mono.Obj_Female, sex == UserSexType.Women);
            CommonFunction.SetObjActive(wndMain.mono.Obj_Secret, sex == UserSexType.Unknown);
        });

        PlayAnim();
    }

    /// <summary>
    /// Same as RefreshInfo except that the main list object is hidden first.
    /// </summary>
    public void SetInfo(UserInfo _info)
    {
        CommonFunction.SetObjActive(mono.Obj_MainList.gameObject, false);
        curUserInfo = _info;
        OnOpen();
        wndMain.Show();
        wndMain.RefreshInfo(_info);
    }

    public void PlayAnim()
    {
        // The Animator is fetched on first use and cached; if the window has none, no animation
        // plays.
        if (Anim == null)
        {
            Anim = mono.gameObject.GetComponent<Animator>();
        }
        if (Anim != null)
        {
            Anim.Play("Open");
        }
    }

    public void RefreshInfo(UserInfo _info)
    {
        curUserInfo = _info;
        OnOpen();
        wndMain.Show();
        wndMain.RefreshInfo(_info);
    }

    public override void OnClose()
    {
        base.OnClose();
        wndMain.Hide();
        wndRank.Hide();
        wndHistory.Hide();
        wndMain.wndMainList.Hide();
        wndSeason.Hide();
        MgrBroadCast.UnReginBroadCast(BroadCastType.UIRefreshPlayerNameInfo);
    }

    public void OnSwitch(GameObject go)
    {
        // Log out and clear the auto-load flag before the login scene loads.
        MgrLogin.Instance.Logout();
        LoginController.autoLoad = false;
        SceneManager.LoadScene("Scene_Login");
    }

    private void OnValueChanged(bool _isOn, GameObject _obj)
    {
        if (_isOn)
        {
            // Re-selecting the tab already shown does nothing, and no click sound plays.
            if (curTypeName.Equals(_obj.name))
            {
                return;
            }
            curTypeName = _obj.name;

            MgrMusic.Instance.SoundPlayShot(3, 1f);

            // Every panel is hidden first, so only the chosen tab's panel ends up visible.
            wndMain.Hide();
            wndRank.Hide();
            wndHistory.Hide();
            wndMain.wndMainList.Hide();
            wndSeason.Hide();
            switch (_obj.name)
            {
                case "Tab_Main":
                    wndMain.Show();
                    wndMain.RefreshInfo(curUserInfo);
                    break;
                case "Tab_Rank":
                    wndRank.SetInfoAndShow(curUserInfo);
                    break;
                case "Tab_History":
                    // The reply can arrive after another tab was chosen, so the list is shown only
                    // if history is still current.
                    MgrFightRecord.Instance.RequestRecordList(curUserInfo.Id, () =>
                    {
                        if (curTypeName == "Tab_History")
                        {
                            wndHistory.SetInfoAndShow(MgrFightRecord.Instance.list);
                        }
                    });
                    break;
                case "Tab_Season":
                    wndSeason.Show();
                    break;
            }
        }
    }
}
