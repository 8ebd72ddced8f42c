using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Runs the game: starts a run, takes the enemies' hits, ends the run at the player's death,
/// revives, pauses and resumes, and keeps the run's score.
/// </summary>
public class GameController : Singleton<GameController>
{
    public PlayerController Player;
    public Camera mainCamera;
    public GameObject hudParentGo;
    public WaypointManager waypointManager;
    public AISpawner AISpawner;

    public GameState GameState;
    public bool TutorialPlayed;
    public List<EffectType> GamePlayEffects = new List<EffectType>();

    public ObscuredInt Score;
    public float PlayerMaxHp = 100f;
    public float PlayerHp;
    /// <summary>
    /// Seconds after a revive before the spawners go on.
    /// </summary>
    public float ResumeDelay = 5f;

    void Awake()
    {
        TutorialPlayed = ObscuredPrefs.GetBool("TutorialPlayed", false);
        PlayerHp = PlayerMaxHp;
        GameState = GameState.Menu;
    }

    public void StartGame()
    {
        Score = 0;
        PlayerHp = PlayerMaxHp;
        GameState = GameState.Play;
        SetPlayerState(PlayerState.Moving);
        AISpawner.StartSpawn();
    }

    /// <summary>
    /// An enemy's strike: the shield flashes and the player loses attackPower of health.
    /// </summary>
    public void EnemyHit(float attackPower)
    {
        if (GameState != GameState.Play || Player.PlayerState == PlayerState.Dead)
        {
            return;
        }

        Player.ActivateShield();
        PlayerHp = Mathf.Clamp(PlayerHp - attackPower, 0, PlayerMaxHp);
        if (PlayerHp <= 0)
        {
            GameOver();
        }
    }

    void GameOver()
    {
        GameState = GameState.GameOver;
        SetPlayerState(PlayerState.Dead);
        AISpawner.StopSpawn();

        PlayerConf conf = GlobalController.Instance.PlayerConf;
        if (Score > conf.BestScore)
        {
            conf.BestScore = Score;
        }
        GlobalController.Instance.SaveState();
    }

    public void Revive()
    {
        PlayerHp = PlayerMaxHp;
        GameState = GameState.Play;
        SetPlayerState(PlayerState.Revive);
        AISpawner.ResumeSpawn(ResumeDelay);
    }

    public void Pause()
    {
        GameState = GameState.Pause;
        AISpawner.PauseSpawn();
    }

    public void Resume()
    {
        GameState = GameState.Play;
        AISpawner.ResumeSpawn();
    }

    public void AddIgPrecalculatedReward(int points, int credits)
    {
        Score += points;
        GlobalController.Instance.PlayerConf.Credits += credits;
    }

    void SetPlayerState(PlayerState state)
    {
        Player.PlayerState = state;
        Player.PlayerTransitionState = TransitionState.Init;
    }
}
