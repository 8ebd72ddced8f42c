/*
 * Plays through runs: starting and pausing, the walk along the waypoints and how it scores,
 * targeting and shooting an enemy, dying and being revived, and the enemy spawner's waves. The
 * helpers set the spawn interval and start the game, wait for the next enemy, and pin an enemy at
 * a set offset from the player frame by frame, so contact and facing happen whatever the enemy's
 * own movement does.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;
using PathologicalGames;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class RunTests : SceneTest
{
    readonly GameScene scene;

    public RunTests()
    {
        scene = GameScene.Build();
    }

    GameScene Started(float spawnTime = 1f)
    {
        scene.AISpawner.spawnTime = spawnTime;
        // One frame lets the scene's components start before StartGame, and the frame after lets
        // the game react to it.
        Engine.Step();
        scene.Game.StartGame();
        Engine.Step();
        return scene;
    }

    AIController NextEnemy()
    {
        int before = scene.AISpawner.MonstersOnScene;
        // At most 600 frames, 10 s, are waited. One more step lets the new enemy start, and the
        // last controller found is taken as the newest.
        for (int frame = 0; frame < 600 && scene.AISpawner.MonstersOnScene == before; frame++) Engine.Step();
        Engine.Step();
        return Object.FindObjectsOfType<AIController>().Last();
    }

    /// <summary>Holds the enemy at this offset from the player, frame by frame.</summary>
    void Hold(AIController enemy, Vector3 offset, float seconds)
    {
        // With seconds equal to 1/60 the loop runs exactly one frame: time 0 passes the check and
        // time 1/60 does not.
        for (float time = 0; time < seconds; time += 1 / 60f)
        {
            enemy.cTransform.position = scene.Player.transform.position + offset;
            Engine.Step();
        }
    }

    [Fact]
    public void RunStartsThePlayerAndTheEnemies()
    {
        Engine.Step();
        Assert.Equal(PlayerState.Idle, scene.Player.PlayerState);
        Started();
        Assert.Equal(PlayerState.Moving, scene.Player.PlayerState);
        Assert.True(scene.Player.cAnimator.GetBool("IsMoving"));
        Assert.Equal(GameState.Play, scene.Game.GameState);
        Assert.Equal(SpawnerState.Spawning, scene.AISpawner.State);

        // Pausing idles the spawner, and resuming sets it spawning again.
        scene.Game.Pause();
        Assert.Equal(SpawnerState.Idle, scene.AISpawner.State);
        scene.Game.Resume();
        Assert.Equal(SpawnerState.Spawning, scene.AISpawner.State);
    }

    [Fact]
    public void PlayerWalksTheWaypointsAndEarnsPointsForEachMetre()
    {
        var start = scene.Player.transform.position;
        Started(1000);
        Run(10);
        var player = scene.Player;
        Assert.True(Vector3.Distance(start, player.transform.position) > 5);
        int visits = scene.Waypoints.Waypoints.Sum(w => w.WalkedTimes);
        Assert.True(visits >= 4);
        Assert.Equal(visits - 1, MasterAudio.Heard.Count(s => s == "WaypointMove"));
        // Score follows the distance walked and stays between 90% and 100% of it.
        Assert.InRange((int)scene.Game.Score, player.totalDistanceTravelled * 0.9f, (float)player.totalDistanceTravelled);

        scene.Game.Score = 0;
        scene.Game.GamePlayEffects.Add(EffectType.Rage);
        scene.Global.PlayerConf.DoubleScore = true;
        scene.Global.PlayerConf.CurrentRank = scene.Global.PlayerConf.GetPlayerRank(3);
        Run(1);
        Assert.True(scene.Game.Score > 0);
        // With Rage, DoubleScore and rank 3 each point counts 12 times, so the score stays a
        // multiple of 12.
        Assert.Equal(0, scene.Game.Score % 12);

        Assert.Equal(1f, player.GetComponent<ThirdPersonCharacter>().m_MoveSpeedMultiplier);
        scene.Game.GamePlayEffects.Add(EffectType.SpeedUp);
        Engine.Step();
        // SpeedUp raises the move multiplier from 1 to 1.5 within one frame.
        Assert.Equal(1.5f, player.GetComponent<ThirdPersonCharacter>().m_MoveSpeedMultiplier);
    }

    [Fact]
    public void TappedEnemyIsShotOnceThePlayerFacesIt()
    {
        Started();
        scene.AISpawner.monstersToSpawn = 2;
        var first = NextEnemy();
        var enemy = NextEnemy();
        scene.AISpawner.StopSpawn();
        first.targetHud.TargetSelected();
        enemy.targetHud.TargetSelected();
        // Selecting a second target deselects the first, and the player aims at the last one
        // selected and starts shooting.
        Assert.False(first.targetHud.Selected);
        Assert.True(enemy.targetHud.Selected);
        Assert.Same(enemy, scene.Player.AITarget);
        Assert.Equal(PlayerState.Shooting, scene.Player.PlayerState);

        // Kept behind a player that cannot turn, the enemy is never shot.
        float hp = enemy.Hp;
        scene.Player.TurnSpeed = 0;
        Hold(enemy, scene.Player.transform.forward * -3, 0.5f);
        Assert.False(scene.Player.Weapon.isFiring);
        Assert.Equal(hp, enemy.Hp);

        // Once turning is allowed, the enemy dies within 2 s and leaves the character pool, and
        // the player walks on with no target.
        scene.Player.TurnSpeed = 20;
        Run(2);
        Assert.False(enemy.isAlive);
        Assert.False(PoolManager.Pools["CharacterPool"].IsSpawned(enemy.cTransform));
        Assert.Equal(1, scene.AISpawner.MonstersOnScene);
        Assert.Equal(PlayerState.Moving, scene.Player.PlayerState);
        Assert.Null(scene.Player.AITarget);
    }

    [Fact]
    public void EnemyStrikesKillThePlayerWhoIsRevived()
    {
        Started();
        var enemy = NextEnemy();
        // One frame of contact raises the shield and takes attackPower off the 100 hp.
        Hold(enemy, Vector3.zero, 1 / 60f);
        Assert.True(scene.Player.GetComponent<PlayerShield>().ForceFieldRoot.activeSelf);
        Assert.Equal(100 - enemy.attackPower, scene.Game.PlayerHp);

        scene.Game.PlayerHp = 1;
        // At 1 hp the next strike, within one attack interval, kills. The spawner idles, and the
        // run's score becomes the stored best score.
        Hold(enemy, Vector3.zero, enemy.attackInterval + 0.1f);
        Assert.Equal(PlayerState.Dead, scene.Player.PlayerState);
        Assert.True(scene.Player.cAnimator.GetBool("IsDead"));
        Assert.Equal(SpawnerState.Idle, scene.AISpawner.State);
        int score = scene.Game.Score;
        Assert.True(score > 0);
        Assert.Equal(score, scene.Global.PlayerConf.GetPlayerScore());

        scene.Game.Revive();
        Assert.Equal(100, scene.Game.PlayerHp);
        // Revive restores 100 hp and holds the revive state for about 3 s; the spawner resumes
        // within 2 s after that.
        Run(2.9f);
        Assert.Equal(PlayerState.Revive, scene.Player.PlayerState);
        Run(0.2f);
        Assert.Equal(PlayerState.Moving, scene.Player.PlayerState);
        Assert.Equal(SpawnerState.Idle, scene.AISpawner.State);
        Run(2);
        Assert.Equal(SpawnerState.Spawning, scene.AISpawner.State);

        // A target chosen, or a death, while reviving outlasts the revive's end.
        scene.Game.PlayerHp = 1;
        Hold(enemy, Vector3.zero, enemy.attackInterval + 0.1f);
        scene.Game.Revive();
        // A huge Hp keeps the enemy alive through all the shooting that follows.
        enemy.Hp = 1e6f;
        Run(1);
        scene.Player.SetTarget(enemy);
        Run(2.1f);
        // A target chosen one second into the revive is still held after the revive ends, with
        // aiming switched on.
        Assert.Same(enemy, scene.Player.AITarget);
        Assert.Equal(PlayerState.Shooting, scene.Player.PlayerState);
        Assert.True(scene.Player.aimIk.enabled);
        scene.Game.PlayerHp = 1;
        Hold(enemy, Vector3.zero, enemy.attackInterval + 0.1f);
        scene.Game.Revive();
        Run(1);
        scene.Game.PlayerHp = 1;
        Hold(enemy, Vector3.zero, enemy.attackInterval + 0.1f);
        Run(2.5f);
        // A death during the revive, here one second in, still stands 2.5 s later, and aiming is
        // off.
        Assert.Equal(PlayerState.Dead, scene.Player.PlayerState);
        Assert.False(scene.Player.aimIk.enabled);

        score = scene.Global.PlayerConf.GetPlayerScore();
        Engine.Reset();
        // The best score, stored over several deaths, survives a reset with no SaveState call.
        Assert.Equal(score, GameScene.Build().Global.PlayerConf.GetPlayerScore());
    }

    [Fact]
    public void EnemiesComeInWavesUpToAGrowingCap()
    {
        var spawner = Started().AISpawner;
        scene.Game.PlayerHp = 1e6f;
        spawner.monstersToSpawn = 3;
        Run(3.5f);
        var enemies = Object.FindObjectsOfType<AIController>();
        // With a cap of 3 and a 1 s interval, three enemies are out by 3.5 s, and no fourth comes
        // a second later.
        Assert.Equal(3, enemies.Count);
        Run(1);
        Assert.Equal(3, spawner.MonstersOnScene);
        Assert.All(enemies, e =>
        {
            Assert.InRange(e.Hp, 35, 60);
            Assert.Contains(e.attackPower, new[] { 20f, 40f });
            Assert.Same(scene.Player, e.Target);
            // Only x and z are compared, so an enemy may start above or below a waypoint.
            Assert.Contains(scene.Waypoints.Waypoints, w => w.Position.x == e.startPos.x && w.Position.z == e.startPos.z);
        });
        Assert.Single(MasterAudio.Heard, "Incoming");
        Run(6);
        // After the wave the cap grows from 3 to 4.
        Assert.Equal(4, spawner.monstersToSpawn);

        foreach (var (cap, eased) in new[] { (4, 3), (10, 7), (6, 4), (2, 1) })
        {
            spawner.monstersToSpawn = cap;
            spawner.ResumeSpawn(1);
            // ResumeSpawn(1) eases each cap as listed. The pairs fit two thirds of the cap,
            // rounded: 10 × 2/3 = 6.67 gives 7, and 2 × 2/3 = 1.33 gives 1.
            Assert.Equal(eased, spawner.monstersToSpawn);
        }
        spawner.monstersToSpawn = 5;

        Assert.False(scene.Tutorial.IsVisible);
        Run(6);
        // The tutorial shows once the next wave has run for 6 s, and its played flag is saved in
        // ObscuredPrefs. Once hidden, it does not show again during a later wave, which plays a
        // second "Incoming".
        Assert.True(scene.Tutorial.IsVisible && scene.Game.TutorialPlayed);
        Assert.True(ObscuredPrefs.GetBool("TutorialPlayed"));
        scene.Tutorial.IsVisible = false;
        spawner.ResumeSpawn(1);
        Run(7);
        Assert.False(scene.Tutorial.IsVisible);
        Assert.Equal(2, MasterAudio.Heard.Count(s => s == "Incoming"));
    }
}
