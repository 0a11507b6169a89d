/// <summary>
/// A second, plain logger used by a few windows.
/// </summary>
public static class LogHelper
{
	public static void Log(string msg)
	{
		DebugGame.Log(msg);
	}
}
