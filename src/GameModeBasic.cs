/*
 * Basic game mode: Init creates the notifier, subscribes GameStart to it and passes it to a new
 * FightTaskManager. Clear cleans up that notifier, and the other overrides do nothing.
 */
using UnityEngine;


public class GameModeBasic : GameModeBase
{
	protected FightTaskManager _taskManger;
	public GameModeBasic()
	{
		
	}
	
	public override void Clear()
	{
		_notify.CleanUp();
	}

	public override void GameOver()
	{

	}
	
	public override void Init()
	{
		_notify =new EventNotifyBase<ushort>();
		_notify.add<object[]>((ushort)ModeMsg.GameStart, GameStart);
		_taskManger = new FightTaskManager();
		_taskManger.Init(_notify);
	}

	public override void OnUpdate()
	{

	}

	protected override void GameStart(object[] data)
	{

	}

	
}
