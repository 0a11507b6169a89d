using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Project-wide helpers: null-safe UI setters, hints, item-window cloning, reward strings and the
/// time texts. Times are server seconds since 1970 (MgrLogin.serverTime), shown in local time.
/// </summary>
public static class CommonFunction
{
	public static void SetObjActive(GameObject go, bool active)
	{
		if (go != null && go.activeSelf != active)
		{
			go.SetActive(active);
		}
	}

	public static void SetText(Text text, string value)
	{
		if (text != null)
		{
			text.text = value;
		}
	}

	public static void SetButtonClick(GameObject go, EventTriggerListener.VoidDelegate onClick)
	{
		if (go != null)
		{
			EventTriggerListener.Get(go).onClick = onClick;
		}
	}

	public static Sprite loadSprite(string name)
	{
		return string.IsNullOrEmpty(name) ? null : BaseMgrSingleton<MgrSprite>.Instance.GetSprite(name);
	}

	public static void SetIcon(Image image, string name)
	{
		if (image != null)
		{
			image.sprite = loadSprite(name);
		}
	}

	/// <summary>Shows the language text of key in the hint window (and logs it).</summary>
	public static void ShowHint(string key)
	{
		ShowHintText(BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage(key));
	}

	/// <summary>Like ShowHint, with arg put into the {0} of the language text.</summary>
	public static void ShowHit(string key, string arg)
	{
		ShowHintText(string.Format(BaseRefDataSingleton<RefLanguageList>.Instance.GetLanguage(key), arg));
	}

	private static void ShowHintText(string text)
	{
		DebugGame.Log("[Hint] " + text);
		WndHint hint = BaseWndSingleton<WndHint, WndHintMono>.Instance;
		// Outside the menu scene the hint window is not bound; the hint is only logged then.
		if (hint.mono != null)
		{
			hint.OpenAndShow(text);
		}
	}

	/// <summary>Clones the item template under parent and shows it.</summary>
	public static GameObject GetItemWnd(GameObject parent, GameObject template)
	{
		GameObject go = UnityEngine.Object.Instantiate(template, parent.transform);
		go.SetActive(true);
		return go;
	}

	/// <summary>Moves a reused item window to the end of parent's children.</summary>
	public static GameObject ResetItemWnd(GameObject parent, GameObject go)
	{
		go.transform.SetParent(parent.transform, false);
		go.transform.SetAsLastSibling();
		go.SetActive(true);
		return go;
	}

	public static string GetRankShowDes(int ranking)
	{
		RefRank rank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(ranking);
		return rank != null ? rank.rankName : string.Empty;
	}

	public static string GetRankIconName(int ranking)
	{
		RefRank rank = BaseRefDataSingleton<RefRankList>.Instance.GetCurRank(ranking);
		return rank != null ? rank.rankIconName : string.Empty;
	}

	/// <summary>Splits an AI parameter string ("a|b", also "a,b"); null for an empty one.</summary>
	public static string[] ParseString(string param)
	{
		return string.IsNullOrEmpty(param) ? null : param.Split('|', ',');
	}

	/// <summary>Parses "type:id:count;type:id:count"; malformed entries are skipped.</summary>
	public static List<RewardStruct> GetRewardList(string rewards)
	{
		List<RewardStruct> list = new List<RewardStruct>();
		if (string.IsNullOrEmpty(rewards))
		{
			return list;
		}
		foreach (string entry in rewards.Split(';'))
		{
			string[] parts = entry.Split(':');
			int type, id, count;
			if (parts.Length >= 3 && int.TryParse(parts[0], out type) && int.TryParse(parts[1], out id) && int.TryParse(parts[2], out count))
			{
				list.Add(new RewardStruct(id, type, count));
			}
		}
		return list;
	}

	private static int ServerTime
	{
		get { return BaseMgrSingleton<MgrLogin>.Instance.serverTime; }
	}

	private static DateTime ToLocal(int time)
	{
		return DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime;
	}

	/// <summary>Seconds as "HH:MM:SS" (hours may pass 24; negative counts as 0).</summary>
	private static string FormatSeconds(int seconds)
	{
		seconds = Math.Max(0, seconds);
		return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	/// <summary>The date of a time stamp, with the time of day when withTime.</summary>
	public static string GetDateTime(int time, bool withTime)
	{
		return ToLocal(time).ToString(withTime ? "yyyy-MM-dd HH:mm:ss" : "yyyy-MM-dd");
	}

	/// <summary>Whole calendar days from start to end.</summary>
	public static int DateDiff(DateTime start, DateTime end)
	{
		return (end.Date - start.Date).Days;
	}

	/// <summary>Calendar days between two time stamps (time1 later gives a positive count).</summary>
	public static int GetDayBetweenTwoTime(int time1, int time2)
	{
		return DateDiff(ToLocal(time2), ToLocal(time1));
	}

	/// <summary>A remaining number of seconds as "HH:MM:SS".</summary>
	public static string GetShowStrBetweenTwoTime(int seconds)
	{
		return FormatSeconds(seconds);
	}

	/// <summary>Time left until endTime as text; remain gets the seconds left (may be negative).</summary>
	public static string GetTimeEndTwoTime(int endTime, out int remain)
	{
		remain = endTime - ServerTime;
		return FormatSeconds(remain);
	}

	/// <summary>Time left of a buff ending at endTime.</summary>
	public static string GetBuffTime(int endTime)
	{
		return FormatSeconds(endTime - ServerTime);
	}

	/// <summary>Shows obj only while the buff runs, with its remaining seconds in text.</summary>
	public static void SetBuffTimeTxt(GameObject obj, Text text, int remain)
	{
		SetObjActive(obj, remain > 0);
		SetText(text, FormatSeconds(remain));
	}

	/// <summary>Time left until the next local midnight: format 0 "HH:MM:SS", otherwise "HH:MM".</summary>
	public static string GetNextDayCountTime(int format)
	{
		DateTime now = ToLocal(ServerTime);
		string text = FormatSeconds((int)(now.Date.AddDays(1) - now).TotalSeconds);
		return format == 0 ? text : text.Substring(0, text.Length - 3);
	}

	/// <summary>The screen point of a world point, and whether it lies on screen (border pixels in).</summary>
	public static bool IsWorldPointInScreen(Vector3 world, out Vector2 screen, int border)
	{
		Camera cam = Camera.main;
		if (cam == null)
		{
			screen = Vector2.zero;
			return false;
		}
		Vector3 p = cam.WorldToScreenPoint(world);
		screen = new Vector2(p.x, p.y);
		return p.z > 0 && p.x >= border && p.x <= Screen.width - border && p.y >= border && p.y <= Screen.height - border;
	}
}
