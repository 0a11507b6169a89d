/*
 * Game mode whose Init sets the state straight to Start; GameOver, OnUpdate and GameStart do
 * nothing.
 */
using ExitGames.Client.Photon;
using UnityEngine;

public class GameModeNormal: GameModeBasic
{
    public GameModeNormal()
        : base()
    {

    }

    public override void Clear()
    {
        // Only cleans up the notifier and does not call the base Clear.
        _notify.CleanUp();
    }

    public override void GameOver()
    {
    }

    public override void Init()
    {
        base.Init();
        _modeState = ModeState.Start;
    }

    public override void OnUpdate()
    {

    }

    protected override void GameStart(object[] data)
    {
    }
}
