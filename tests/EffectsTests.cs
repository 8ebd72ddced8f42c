/*
 * Checks two timed effects in the stepped scene: a pooled flash whose light fades out and which is
 * despawned after a delay, and a player shield whose force field shows on a hit and then fades.
 * Objects are wired while inactive, then switched on, and Run advances time at 60 frames a second.
 */
using DarkTonic.MasterAudio;
using PathologicalGames;
using UnityEngine;
using Xunit;

public class EffectsTests : SceneTest
{
    [Fact]
    public void PooledFlashFadesAndDespawnsAfterEachSpawn()
    {
        var prefab = Make("Flash");
        var despawn = prefab.AddComponent<PoolDespawn>();
        despawn.DespawnDelay = 2f;
        prefab.AddComponent<LightFade>().light = prefab.AddComponent<Light>();
        SpawnPool.Create("GamePool").AddPrefab(prefab);

        // The second pass checks that a reused pool instance starts again at full intensity, fades
        // again and is despawned again.
        for (int spawn = 0; spawn < 2; spawn++)
        {
            var flash = PoolManager.Pools["GamePool"].Spawn("Flash", Vector3.zero, Quaternion.identity);
            var light = flash.GetComponent<Light>();
            Assert.Equal(5f, light.intensity);
            Run(0.5f);
            // Half a second into a fade that reaches 0 at one second, intensity is near 2.5; the
            // range allows for per-frame steps.
            Assert.InRange(light.intensity, 2.3f, 2.7f);
            Run(0.5f);
            Assert.Equal(0f, light.intensity);
            Assert.True(PoolManager.Pools["GamePool"].IsSpawned(flash));
            // At 2 s the DespawnDelay of 2 s has run out, so the flash is switched off and no
            // longer counted as spawned.
            Run(1f);
            Assert.False(flash.gameObject.activeSelf);
            Assert.False(PoolManager.Pools["GamePool"].IsSpawned(flash));
        }
    }

    [Fact]
    public void ShieldFlashesOnAHitAndFadesOut()
    {
        var player = Make("Player");
        var field = Make("ForceField", player.transform);
        var shield = player.AddComponent<PlayerShield>();
        shield.ForceFieldRoot = field;
        shield.ForceFieldMat = new Material();
        field.SetActive(true);
        player.SetActive(true);
        // One frame lets the shield start, and starting hides the force field switched on above.
        Engine.Step();
        Assert.False(field.activeSelf);

        shield.ActivateShield();
        Assert.True(field.activeSelf);
        Assert.Equal(new[] { "ShieldHit" }, MasterAudio.Heard);
        Run(0.5f);
        Assert.True(field.activeSelf);
        Assert.InRange(shield.ForceFieldMat.GetFloat("_Static"), 0.01f, 0.99f);
        Run(1.5f);
        Assert.False(field.activeSelf);
        Assert.Equal(0f, shield.ForceFieldMat.GetFloat("_Static"));
    }
}
