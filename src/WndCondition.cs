/*
 * Modal window that shows one of three states, chosen by OnSetData, each pairing a message with a
 * single button. The switch button logs out and loads the login scene with autoLoad off. The
 * cancel button quits the application. The back button asks MgrTeam to reset the room, closes any
 * open wait, team, room or robot-match window, and then closes itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WndCondition : BaseWndSingleton<WndCondition, WndConditionMono>
{
	public override void OnInit(GameObject _wnd)
	{
		base.OnInit(_wnd);
		CommonFunction.SetButtonClick(mono.objBtnSwitch, OnClickBtnSwitch);
		CommonFunction.SetButtonClick(mono.objBtnCancel, OnClickBtnCancel);
		CommonFunction.SetButtonClick(mono.objBtnBack, OnClickBtnBack);
	}

	public override void OnOpen()
	{
		base.OnOpen();
	}

	public override void OnClose()
	{
		base.OnClose();
	}

	public void OnSetData(int _curType)
	{
		// Everything is hidden first, so a type that matches no CaseType value leaves the window
		// with no text and no button.
		CommonFunction.SetObjActive(mono.objTxtBan, false);
		CommonFunction.SetObjActive(mono.objTxtMismatch, false);
		CommonFunction.SetObjActive(mono.objTxtOverTime, false);
		CommonFunction.SetObjActive(mono.objBtnSwitch, false);
		CommonFunction.SetObjActive(mono.objBtnCancel, false);
		CommonFunction.SetObjActive(mono.objBtnBack, false);
		switch (_curType)
		{
			case (int)CaseType.Ban:
				CommonFunction.SetObjActive(mono.objTxtBan, true);
				CommonFunction.SetObjActive(mono.objBtnSwitch, true);
				break;
			case (int)CaseType.Mismatch:
				CommonFunction.SetObjActive(mono.objTxtMismatch, true);
				CommonFunction.SetObjActive(mono.objBtnCancel, true);
				break;
			case (int)CaseType.OverTime:
				CommonFunction.SetObjActive(mono.objTxtOverTime, true);
				CommonFunction.SetObjActive(mono.objBtnBack, true);
				break;
		}
	}

	void OnClickBtnSwitch(GameObject go)
	{
		MgrLogin.Instance.Logout();
		// The flag is cleared before Scene_Login loads, so it is already false when that scene
		// starts.
		LoginController.autoLoad = false;
		SceneManager.LoadScene("Scene_Login");
	}

	void OnClickBtnCancel(GameObject go)
	{
		// Application.Quit has no effect when running inside the Unity editor.
		Application.Quit();
	}

	void OnClickBtnBack(GameObject go)
	{
		MgrTeam.Instance.ReqSendResetRoomInfoToUser();
        // Each window is closed only if it is open, so the back button works whichever of them is
        // showing.
        if (WndWait.Instance.isOpen)
        {
            WndWait.Instance.OnClose();
        }
        if (WndTeam.Instance.isOpen)
        {
            WndTeam.Instance.OnClose();
        }
        if (WndRoom.Instance.isOpen)
        {
            WndRoom.Instance.OnClose();
        }
        if (WndRobotMatch.Instance.isOpen)
        {
            WndRobotMatch.Instance.OnClose();
        }
        this.OnClose();
	}
}
