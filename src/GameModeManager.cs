/*
 * Scene component that picks a game mode object from the team manager's current battle type and
 * drives it. Start sets the static instance, makes sure a TimerSystem exists, then builds and
 * initializes the mode. Update forwards to the mode's OnUpdate, and OnDestroy calls its Clear.
 */
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameModeManager : MonoBehaviour
{
    void Start()
    {
        // The instance must be set before InitMode, because a mode's Init can read
        // GameModeManager.Instance.
        _instance = this;
        if (TimerSystem.Inst == null)
        {
            GameObject tim = new GameObject("TimerSystem");
            tim.AddComponent<TimerSystem>();
        }

        InitMode();
    }
    private static GameModeManager _instance;
    public static GameModeManager Instance 
    {
        get
        {
            return _instance;
        }
    }

    protected GameModeBase _gameMode;
    public GameModeBase GameMode 
    {
        get
        {
            return _gameMode;
        }
    }

    private void InitMode()
    {
        // Rank and CustomRoom get the normal mode, Warlock gets the collapse battle mode, and any
        // other value falls back to GameModeBasic.
        int gameMode = BaseMgrSingleton<MgrTeam>.Instance.GetCurrBattleType();
        switch (gameMode)
        {
            case (int)BattleType.Rank:
            case (int)BattleType.CustomRoom:
                _gameMode = new GameModeNormal();
                break;
            case (int)BattleType.Warlock:
                _gameMode = new GameMode_WarlockBattle();
                break;
            default:
                _gameMode = new GameModeBasic();
                break;
        }
        if (_gameMode != null)
            _gameMode.Init();
    }

    void Update()
    {
        _gameMode.OnUpdate();
    }

    void OnDestroy()
    {
        _gameMode.Clear();
    }
}
