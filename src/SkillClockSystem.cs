using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cooldown clock on a skill button: a radial fill and the seconds left, then the done callback.
/// </summary>
public class SkillClockSystem : MonoBehaviour
{
	public Image clockImage;
	public Text clockText;
	[HideInInspector]
	public bool isCD;
	private float _cdTime;
	private float _endTime;
	private Action _done;

	/// <summary>
	/// The cooldown-speed rate shortens the wait: 10 s at rate 0.2 gives 8 s.
	/// </summary>
	public void NeedShowClock(float cdTime, float cdRate, Action done = null)
	{
		_cdTime = Mathf.Max(0f, cdTime * (1f - cdRate));
		_done = done;
		if (_cdTime <= 0f)
		{
			Finish();
			return;
		}
		_endTime = Time.time + _cdTime;
		isCD = true;
		CommonFunction.SetObjActive(clockImage.gameObject, true);
	}

	/// <summary>
	/// Ends a running cooldown at once.
	/// </summary>
	public void ReSetClick()
	{
		if (isCD)
		{
			Finish();
		}
	}

	void Update()
	{
		if (!isCD)
		{
			return;
		}
		float left = _endTime - Time.time;
		if (left <= 0f)
		{
			Finish();
			return;
		}
		clockImage.fillAmount = left / _cdTime;
		clockText.text = Mathf.CeilToInt(left).ToString();
	}

	private void Finish()
	{
		isCD = false;
		clockImage.fillAmount = 0f;
		clockText.text = string.Empty;
		CommonFunction.SetObjActive(clockImage.gameObject, false);
		Action done = _done;
		_done = null;
		if (done != null)
		{
			done();
		}
	}
}
