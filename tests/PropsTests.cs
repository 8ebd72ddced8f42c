/*
 * Covers map pickups: the props spawner placing artifact, health and loot props at free waypoint
 * nodes and expiring them, the on-screen marker that leads the player to an artifact, and the
 * rewards each pickup pays and saves. The constructor builds one scene per test and steps a frame
 * before any test code runs. PickUp places a prop directly, without the spawner's timing, and
 * walks the player onto it.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class PropsTests : SceneTest
{
    readonly GameScene scene;

    public PropsTests()
    {
        scene = GameScene.Build();
        Engine.Step();
    }

    /// <summary>A prop placed at a free node as PropsSpawner places it, then reached by the player.</summary>
    void PickUp(string name, float gainHp = 0)
    {
        // The first node is used every time, so each call must leave it free again.
        var node = scene.Waypoints.Waypoints[0];
        var prop = PoolManager.Pools["PropsPool"].Spawn(name, node.Position, Quaternion.identity).gameObject;
        var hp = prop.GetComponent<HpProp>();
        var loot = prop.GetComponent<LootProp>();
        // Fields are filled in before Init is called, and these base rewards are the values the
        // tests below expect to see scaled.
        if (hp != null) { hp.GainPoints = 100; hp.GainCredits = 20; hp.GainHp = gainHp; hp.TTL = 30; hp.PropsSpawner = scene.PropsSpawner; hp.WpNode = node; hp.Init(); }
        if (loot != null) { loot.GainPoints = 300; loot.GainCredits = 20; loot.TTL = 30; loot.PropsSpawner = scene.PropsSpawner; loot.WpNode = node; loot.Init(); }
        // The node is flagged as taken, so the pickup itself must be what clears the flag.
        node.PropsSpawned = true;
        var home = scene.Player.transform.position;
        scene.Player.transform.position = node.Position;
        Engine.Step();
        Assert.False(prop.activeSelf);
        Assert.False(node.PropsSpawned);
        // The player goes back to where it stood, so each call starts from the same place.
        scene.Player.transform.position = home;
        Engine.Step();
    }

    [Fact]
    public void PropsSpawnAtFreeNodesUpToTheirLimitsAndExpireOnce()
    {
        var spawner = scene.PropsSpawner;
        spawner.ArtifactsPropsTTL = 1000;
        spawner.StartSpawn();
        // With every node flagged as taken there is nowhere to place an artifact, so 21 s pass
        // with none; once the nodes are freed, one appears within 1.1 s.
        scene.Waypoints.Waypoints.ForEach(w => w.PropsSpawned = true);
        Run(21);
        Assert.Equal(0, spawner.ArtifactsOnScene);
        scene.Waypoints.Waypoints.ForEach(w => w.PropsSpawned = false);
        Run(1.1f);
        var artifact = Object.FindObjectOfType<ArtifactProp>();
        Assert.Equal(1, spawner.ArtifactsOnScene);
        Assert.True(artifact.WpNode.PropsSpawned);
        // The chosen node is not the one the player stands on.
        Assert.NotSame(scene.Waypoints.GetWaypoint(scene.Player.transform.position), artifact.WpNode);
        Assert.Equal(artifact.WpNode.Position, artifact.transform.position);
        Assert.Equal((100, 20), (artifact.GainPoints, artifact.GainCredits));
        Assert.True(artifact.GetComponent<MapMarker>().isActive);
        Assert.Same(artifact.WpNode, artifact.targetHud.Target);

        Run(9);
        // By 31 s one health prop and one loot prop are out too, and by 71 s a second artifact
        // sits at a different node.
        Assert.Equal((1, 1), (spawner.HpOnScene, spawner.LootOnScene));
        Run(40);
        Assert.Equal(2, spawner.ArtifactsOnScene);
        Assert.Equal(2, Object.FindObjectsOfType<ArtifactProp>().Select(a => a.WpNode).Distinct().Count());

        spawner.StopSpawn();
        // With spawning stopped, a 0.5 s TTL makes this one artifact expire; the count drops by
        // exactly one, and its node, map marker and screen marker are all released.
        artifact.TTL = 0.5f;
        Run(2);
        Assert.Equal(1, spawner.ArtifactsOnScene);
        Assert.False(artifact.gameObject.activeSelf);
        Assert.False(artifact.WpNode.PropsSpawned);
        Assert.False(artifact.GetComponent<MapMarker>().isActive);
        Assert.False(artifact.targetHud.gameObject.activeSelf);
    }

    [Fact]
    public void TappedArtifactMarkerLeadsThePlayerToItsPickup()
    {
        // A spawn time of 1000 keeps the enemy spawner from acting within this test.
        scene.AISpawner.spawnTime = 1000;
        scene.PropsSpawner.StartSpawn();
        Run(21.5f);
        var artifact = Object.FindObjectOfType<ArtifactProp>();
        var hud = artifact.targetHud;
        var camera = scene.GameCamera.transform;
        // Expected marker position: the node is projected into the game camera's viewport, its
        // depth is zeroed, and it is mapped back out through the UI layer's camera.
        Vector3 OnScreen()
        {
            var pos = scene.GameCamera.WorldToViewportPoint(artifact.WpNode.Position);
            pos.z = 0;
            return NGUITools.FindCameraForLayer(GameScene.UILayer).ViewportToWorldPoint(pos);
        }
        Assert.Equal(OnScreen(), hud.transform.position);
        Assert.True(hud.image.enabled);
        camera.position = camera.position + new Vector3(5, 0, 0);
        Run(1);
        Assert.True(Vector3.Distance(OnScreen(), hud.transform.position) < 0.01f);
        // Pitching the camera 90° up hides the marker, and pitching it 90° down shows it again.
        camera.rotation = Quaternion.Euler(-90, 0, 0);
        Engine.Step();
        Assert.False(hud.image.enabled);
        camera.rotation = Quaternion.Euler(90, 0, 0);
        Engine.Step();
        Assert.True(hud.image.enabled);

        int credits = scene.Global.PlayerConf.Credits;
        scene.Game.StartGame();
        hud.TargetSelected();
        // A second tap still leaves a single walk recorded to the node, and the marker's alpha
        // drops to 0.001.
        hud.TargetSelected();
        Assert.Equal(0.001f, hud.image.color.a);
        Assert.Same(artifact.WpNode, scene.Player.currentWaypoint);
        Assert.Equal(1, artifact.WpNode.WalkedTimes);
        // Up to 600 frames, 10 s, are allowed for the walk and the pickup.
        for (int frame = 0; frame < 600 && scene.PropsSpawner.ArtifactsOnScene > 0; frame++) Engine.Step();
        Assert.Equal(0, scene.PropsSpawner.ArtifactsOnScene);
        Assert.Contains("PropsPickup", MasterAudio.Heard);
        // The artifact's 20 credits are paid once, and its 100 points reach the score.
        Assert.Equal(credits + 20, (int)scene.Global.PlayerConf.Credits);
        Assert.True(scene.Game.Score >= 100);

        // Mission 0 asks for one artifact, so mission 1 is now current, and saved.
        Engine.Reset();
        Assert.Equal(1, (int)GameScene.Build().Global.PlayerConf.CurrentMissionId);
    }

    [Fact]
    public void HealthPickupHealsUpToTheMaximumAndPaysBoostedRewards()
    {
        var conf = scene.Global.PlayerConf;
        // The boosts set here turn the prop's 100 points into 1200, that is 100 × 12, and double
        // its 20 credits to 40.
        conf.DoubleScore = true;
        conf.DoubleCredits = true;
        conf.CurrentRank = conf.GetPlayerRank(3);
        scene.Game.GamePlayEffects.Add(EffectType.Rage);
        int credits = conf.Credits;
        scene.Game.PlayerHp = 50;
        PickUp("HpProp", 20);
        // Health rises by GainHp: 50 + 20 = 70, then 70 + 40 stops at the maximum of 100.
        Assert.Equal(70, scene.Game.PlayerHp);
        Assert.Equal(1200, (int)scene.Game.Score);
        Assert.Equal(credits + 40, (int)conf.Credits);
        PickUp("HpProp", 40);
        Assert.Equal(100, scene.Game.PlayerHp);
    }

    [Fact]
    public void LootGivesASupplyOrCreditsAndIsSavedAtOnce()
    {
        var conf = scene.Global.PlayerConf;
        bool sawSupply = false, sawCredits = false;
        // Loot picks its outcome at random, so it is picked up until both outcomes have been seen,
        // at most 20 times.
        for (int tries = 0; tries < 20 && !(sawSupply && sawCredits); tries++)
        {
            int credits = conf.Credits, owned = conf.GetOwnedSupplies().Sum(s => s.Quantity);
            PickUp("LootProp");
            int gained = conf.Credits - credits, added = conf.GetOwnedSupplies().Sum(s => s.Quantity) - owned;
            // A credit gain of 120 goes with a supply; any other gain must be exactly 320, with no
            // supply added.
            if (gained == 120)
            {
                sawSupply = true;
                Assert.InRange(added, 1, 3);
                // The supply awarded is the one whose localized name ends the announcement, which
                // starts with "+N ". Slots count from 0 and ids from 1, hence SupplyId - 1.
                var supply = conf.GetOwnedSupplies().First(s => scene.Game.AnnouncerManager.AnnouncementLabel.text.EndsWith(
                    SmartLocalization.LanguageManager.Instance.GetTextValue("IGStore.SupplyName" + s.SupplyId)));
                Assert.Equal("+" + added + " ", scene.Game.AnnouncerManager.AnnouncementLabel.text.Substring(0, 3));
                Assert.Equal(supply.Quantity.ToString(), IngameSupplyManager.Instance.SupplySlots[supply.SupplyId - 1].text);
            }
            else
            {
                sawCredits = true;
                Assert.Equal(320, gained);
                Assert.Equal(0, added);
            }
        }
        Assert.True(sawSupply && sawCredits);
        // No SaveState is called, so the reset shows that loot rewards are saved as soon as they
        // are taken.
        int saved = conf.Credits;
        Engine.Reset();
        Assert.Equal(saved, (int)GameScene.Build().Global.PlayerConf.Credits);
    }
}
