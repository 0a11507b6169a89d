using UnityEngine;

/// <summary>
/// The game's logging front: everything goes to UnityEngine.Debug (the colour is a console hint only).
/// </summary>
public static class DebugGame
{
	public static void Log(string msg, DebugColor color = DebugColor.Null)
	{
		Debug.Log(msg);
	}

	public static void LogWarning(string msg, DebugColor color = DebugColor.Null)
	{
		Debug.LogWarning(msg);
	}

	public static void LogError(string msg)
	{
		Debug.LogError(msg);
	}

	public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration)
	{
		Debug.DrawLine(start, end, color, duration);
	}

	public static void ShowSendLog(string operation, string subOperation, string json)
	{
		Debug.Log("[Send] " + operation + "/" + subOperation + " " + json);
	}

	public static void ShowReceiveLog(string operation, string subOperation, string json)
	{
		Debug.Log("[Receive] " + operation + "/" + subOperation + " " + json);
	}
}
