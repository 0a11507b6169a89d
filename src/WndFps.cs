/*
 * Shows a frame-rate label and a Photon ping label, each refreshed every half second and colored
 * by thresholds. Each call to update advances both counters. Each label's visibility follows the
 * MgrMusic isShowFps or isShowPing flag on every call, and a counter restarts when its interval
 * runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class WndFps : BaseWndSingleton<WndFps, WndFpsMono>
{
	private int frames = 0;  // Frames drawn over the interval

	private int fps;

	// The framerate is updated over a timespan
	private float accum = 0; // FPS accumulated over the interval

	/// <summary>
	/// Starts at 0, so the first call ends an interval at once and reports a one-frame reading.
	/// </summary>
	private float timeLeft; // Left time for current interval

	private float pingTimeLeft;
	private int ping;

	private bool isShowPing = false;

	private float updateInterval = 0.5f;

	public override void OnInit(GameObject _wnd)
	{
		base.OnInit(_wnd);
	}

	public void SetPingIsOn(bool isOn)
	{
		isShowPing = isOn;
		// UpdatePing resets this label's visibility from MgrMusic.isShowPing on its next call.
		CommonFunction.SetObjActive(mono.Txt_PingValue.gameObject, isOn);
	}

	/// <summary>
	/// Uses Time.deltaTime, so it measures correctly only when called once per frame.
	/// </summary>
	public void update()
	{
		UpdateFps();
		UpdatePing();
	}

	private void UpdateFps()
	{
		if (mono.Txt_FpsValue == null) return;

		if (!MgrMusic.Instance.isShowFps)
		{
			if(mono.Txt_FpsValue.gameObject.activeSelf)
				CommonFunction.SetObjActive(mono.Txt_FpsValue.gameObject, false);
			return;
		}
		else
			if (!mono.Txt_FpsValue.gameObject.activeSelf)
				CommonFunction.SetObjActive(mono.Txt_FpsValue.gameObject, true);


		timeLeft -= Time.deltaTime;
		// Each frame adds its instantaneous rate, and the interval average is the sum divided by
		// the frame count. For example, 30 frames of about 0.0167 s at time scale 1 add about
		// 1800, and 1800 / 30 = 60.
		accum += Time.timeScale / Time.deltaTime;


		++frames;

		// Interval ended - update GUI text and start new interval
		if( timeLeft <= 0.0 )
		{
			fps = (int)(accum / frames);
			timeLeft = updateInterval;
			accum = 0.0f;
			frames = 0;

			// Colors split at 45 and above, 30 to 44, and below 30. With a time scale of 0 every
			// frame adds 0, so fps reads 0.
			CommonFunction.SetText(mono.Txt_FpsValue, fps.ToString());
			//速度分三种颜色表示(≥45，30-45部分卡顿，＜30严重卡顿)
			if (fps >= 45)
			{
				mono.Txt_FpsValue.color = mono.Col_FpsBetween4560;
				mono.Txt_FpsUnit.color = mono.Col_FpsBetween4560;
			}
			else if (fps >= 30)
			{
				mono.Txt_FpsValue.color = mono.Col_FpsBetween3045;
				mono.Txt_FpsUnit.color = mono.Col_FpsBetween3045;
			}
			else if (fps < 30)
			{
				mono.Txt_FpsValue.color = mono.Col_FpsBelow30;
				mono.Txt_FpsUnit.color = mono.Col_FpsBelow30;
			}
		}
	}

	private void UpdatePing()
	{
		if (mono.Txt_PingValue == null) return;

		if (!MgrMusic.Instance.isShowPing)
		{
			if(mono.Txt_PingValue.gameObject.activeSelf)
				CommonFunction.SetObjActive(mono.Txt_PingValue.gameObject, false);
			return;
		}
		else
			if (!mono.Txt_PingValue.gameObject.activeSelf)
				CommonFunction.SetObjActive(mono.Txt_PingValue.gameObject, true);

		pingTimeLeft -= Time.deltaTime;

		// Interval ended - update GUI text and start new interval  // 响应时间分三种颜色表示(＞150，80-150，＜80)
		if (pingTimeLeft <= 0.0)
		{
			ping = PhotonNetwork.GetPing();
			pingTimeLeft = updateInterval;
			CommonFunction.SetText(mono.Txt_PingValue, ping.ToString());
			// Ping colors split at above 150, 80 to 150, and below 80.
			if (ping > 150)
			{
				mono.Txt_PingValue.color = mono.Col_PingUp200;
				mono.Txt_PingUnit.color = mono.Col_PingUp200;
			}
			else if (ping >= 80)
			{
				mono.Txt_PingValue.color = mono.Col_PingBetween100200;
				mono.Txt_PingUnit.color = mono.Col_PingBetween100200;
			}
			else
			{
				mono.Txt_PingValue.color = mono.Col_PingBelow100;
				mono.Txt_PingUnit.color = mono.Col_PingBelow100;
			}
		}
	}
}
