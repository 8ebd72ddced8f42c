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
    public AnnouncerManager AnnouncerManager;
    public AISpawner AISpawner;
    public PropsSpawner PropsSpawner;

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
        PropsSpawner.StartSpawn();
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
        PropsSpawner.StopSpawn();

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
        PropsSpawner.ResumeSpawn(ResumeDelay);
    }

    public void Pause()
    {
        GameState = GameState.Pause;
        AISpawner.PauseSpawn();
        PropsSpawner.PauseSpawn();
    }

    public void Resume()
    {
        GameState = GameState.Play;
        AISpawner.ResumeSpawn();
        PropsSpawner.ResumeSpawn();
    }

    /// <summary>
    /// Points count double under Rage and under DoubleScore, times the rank's bonus; credits count
    /// double under DoubleCredits.
    /// </summary>
    public void AddIgReward(int points, int credits)
    {
        PlayerConf conf = GlobalController.Instance.PlayerConf;
        if (GamePlayEffects.Contains(EffectType.Rage))
        {
            points *= 2;
        }
        if (conf.DoubleScore)
        {
            points *= 2;
        }
        points *= conf.CurrentRank.RankBonus;
        if (conf.DoubleCredits)
        {
            credits *= 2;
        }
        AddIgPrecalculatedReward(points, credits);
    }

    public void AddHpBonus(float hp)
    {
        PlayerHp = Mathf.Clamp(PlayerHp + hp, 0, PlayerMaxHp);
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
