/*
 * Runs the share window: today's share value and total share value, the two share buttons, and a
 * ten-minute cooldown countdown. Opening the window requests fresh share info, draws the current
 * state, starts a repeating one-interval timer on ReFreshTime, and subscribes to the share-info
 * broadcast. Closing the window removes both the timer and the subscription.
 */
using UnityEngine;

public class WndShare : BaseWndSingleton<WndShare, WndShareMono>
{
  
	public override void OnInit (GameObject _wnd)
	{
		base.OnInit (_wnd);
		CommonFunction.SetButtonClick (mono.btnClose, OnClickClose);
		CommonFunction.SetButtonClick (mono.objBgClose, OnClickClose);
		CommonFunction.SetButtonClick (mono.btnShare, OnClickShare);
		CommonFunction.SetButtonClick (mono.btnShare_TimeLine, OnClickShareTimeLine);
	}

	public override void OnOpen ()
	{
		base.OnOpen ();
		BaseMgrSingleton<MgrMyShake>.Instance.RequestGetMyShareInfo();

		OnData ();

		// A repeating timer, so the countdown label updates every interval while the window is
		// open.
		BaseMgrSingleton<MgrTimeDelegate>.Instance.OnReginTimeDelegate (TimeDelegateType.UIShareTime, ReFreshTime, 1, true);

		MgrBroadCast.ReginBroadCast (BroadCastType.UIRefreshShareInfo,RefreshInfo);

		// Fills the countdown at once instead of waiting for the first timer tick.
		ReFreshTime ();
	}
		

	public override void OnClose ()
	{
		base.OnClose ();
		MgrBroadCast.UnReginBroadCast (BroadCastType.UIRefreshShareInfo);
		BaseMgrSingleton<MgrTimeDelegate>.Instance.OnUnReginTimeDelegate ((int)TimeDelegateType.UIShareTime);
	}

	void OnClickClose (GameObject go)
	{
		OnClose ();
	}

	void OnClickShare(GameObject go)
	{
		// The flag is the only difference between the two share buttons: false for this one, true
		// for the timeline button.
		Android2Unity.instance.ShareUrl (false);
	}

	void OnClickShareTimeLine (GameObject go)
	{
		Android2Unity.instance.ShareUrl (true);
	}

	void RefreshInfo(params object[] _obj)
	{
		OnData ();
	}
		
	void OnData ()
	{
		// Starts with everything hidden. At 500 or more today nothing is shown again.
		CommonFunction.SetObjActive (mono.btnShare,false);
		CommonFunction.SetObjActive (mono.btnShare_TimeLine,false);
		CommonFunction.SetObjActive (mono.objCooldown,false);

		CommonFunction.SetText (mono.txtTodayShareValue,BaseMgrSingleton<MgrLogin>.Instance.UserInfo.TodayShareValue.ToString());
        CommonFunction.SetText(mono.txtShareValue, BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ShareValue.ToString());

		if (BaseMgrSingleton<MgrLogin>.Instance.UserInfo.TodayShareValue < 500) {
			// Share buttons need at least 600 seconds since the last share. Before that the
			// cooldown object shows instead.
			if ((BaseMgrSingleton<MgrLogin>.Instance.serverTime - BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ShareTime) >= 600) {
				CommonFunction.SetObjActive (mono.btnShare,true);
				CommonFunction.SetObjActive (mono.btnShare_TimeLine,true);
				return;
			} else {
				CommonFunction.SetObjActive (mono.objCooldown,true);
			}
		}
	}

	/// <summary>
	/// After the cooldown it refreshes the data. Example: 150 seconds since sharing leaves 450, shown as
	/// 07:30.
	/// </summary>
	void ReFreshTime ()
	{
		if ((BaseMgrSingleton<MgrLogin>.Instance.serverTime - BaseMgrSingleton<MgrLogin>.Instance.UserInfo.ShareTime) < 600) {
		}else {
			// Once the cooldown is over, this redraws the share state rather than the countdown
			// text.
			OnData ();
            return;
		}
		// Duration keeps the span non-negative, so the minutes and seconds are always formatted
		// without a sign.
		System.TimeSpan ts = new System.TimeSpan (0, 0, (600 - (BaseMgrSingleton<MgrLogin>.Instance.serverTime - BaseMgrSingleton< MgrLogin>.Instance.UserInfo.ShareTime))).Duration();
		string times = ts.Minutes.ToString("D2") + ":" + ts.Seconds.ToString("D2");
		CommonFunction.SetText (mono.txtCooldown, times);
	}
}
