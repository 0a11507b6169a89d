using UnityEngine;

/// <summary>
/// Base for game modes: lifecycle state, a per-mode event hub and a game timer.
/// </summary>
public abstract class GameModeBase  {
	public enum ModeState
	{
		None = 0,
		Start = 1,
		End = 2,
		// The warlock mode's state before its countdown ends: the default value, as None.
		Init = None,
	}
	protected ModeState _modeState;

	protected EventNotifyBase<ushort> _notify;

	protected TimerSystem.Timer _gameTime = new TimerSystem.Timer();

	/// <summary>
	/// Read-only; only subclasses change the state.
	/// </summary>
	public ModeState ModeState1
	{
		get{ return _modeState;}
	}

	public EventNotifyBase<ushort> Notify
	{
		get{ return _notify;}
	}

	public abstract void Init();

	protected abstract void GameStart(object[] data);

	public abstract void OnUpdate();

	public abstract void GameOver();

	public abstract void Clear();
}
