// The host's part of a play session: builds the scene, plays the user's part (Play, taps on the
// markers, the settings toggles, the store) and runs the frame loop, printing what happens.
// Usage: dotnet run --project example -- [seconds of game time, default 120] [seed]
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

var seconds = args.Length > 0 ? float.Parse(args[0]) : 120f;
if (args.Length > 1) UnityEngine.Random.InitState(int.Parse(args[1]));

var scene = GameScene.Build();
Engine.Step();
var conf = scene.Global.PlayerConf;
void Profile(string when) => Debug.Log($"{when}: credits {conf.Credits}, best score {conf.BestScore}, mission {conf.CurrentMissionId}, rank {conf.CurrentRank.RankId}, supplies [{string.Join(", ", conf.GetOwnedSupplies().Select(s => s.SupplyId + " x" + s.Quantity))}]");
Profile("Saved profile");
Debug.Log($"Saved settings: audio muted {ObscuredPrefs.GetBool("AudioMute", false)}, quality {scene.Settings.EQuality}");
Debug.Log("Store: " + string.Join(", ", Enumerable.Range(0, scene.Store.StoreGrid.transform.childCount)
    .Select(i => scene.Store.StoreGrid.transform.GetChild(i).GetComponent<UILabel>().text)));

// The user switches the quality to the next level and mutes the sound in the main menu...
var quality = new[] { scene.Settings.LowQ, scene.Settings.MediumQ, scene.Settings.HighQ };
quality[(scene.Settings.EQuality + 1) % 3].value = true;
scene.Settings.MAudio.value = !scene.Settings.MAudio.value;
Debug.Log($"Settings: quality {scene.Settings.EQuality}, audio muted {scene.Settings.MAudio.value}");
// ...and sets the sound back on from the in-game menu once the run is under way.
LeanTween.delayedCall(1, () => { scene.Settings.IgMAudio.value = false; Debug.Log("Settings: audio on"); });

Debug.Log("Play");
scene.Game.StartGame();
var state = scene.Player.PlayerState;
var seen = new Dictionary<MonoBehaviour, string>();
bool revived = false, tappedProp = false;
while (Time.time < seconds)
{
    Engine.Step();
    if (scene.Player.PlayerState != state) Debug.Log($"Player: {state = scene.Player.PlayerState}");

    var enemies = Object.FindObjectsOfType<AIController>().Where(e => e.isAlive).ToList();
    var props = Object.FindObjectsOfType<MonoBehaviour>().Where(p => p is ArtifactProp || p is HpProp || p is LootProp).ToList();
    foreach (var thing in enemies.Cast<MonoBehaviour>().Concat(props).Where(t => !seen.ContainsKey(t)))
    {
        seen[thing] = thing.name;
        Debug.Log($"{thing.name} spawned at {thing.transform.position}");
    }
    foreach (var gone in seen.Keys.Where(t => !enemies.Contains(t) && !props.Contains(t)).ToList())
    {
        float ttl = gone is ArtifactProp a ? a.TTL : gone is HpProp h ? h.TTL : gone is LootProp l ? l.TTL : 1;
        Debug.Log(gone is AIController ? $"{seen[gone]} killed" : ttl <= 0 ? $"{seen[gone]} expired" : $"{seen[gone]} picked up");
        seen.Remove(gone);
    }

    // The user taps the first prop's marker, and an enemy's marker whenever the player is free to shoot.
    var artifact = props.OfType<ArtifactProp>().FirstOrDefault();
    if (!tappedProp && artifact != null)
    {
        Debug.Log("Tap on " + artifact.name + "'s marker");
        artifact.targetHud.TargetSelected();
        tappedProp = true;
    }
    if (enemies.Count > 0 && scene.Player.PlayerState == PlayerState.Moving)
    {
        Debug.Log("Tap on " + enemies[0].name + "'s marker");
        enemies[0].targetHud.TargetSelected();
    }

    if (scene.Game.GameState == GameState.GameOver)
    {
        if (revived) break;
        Debug.Log("Revive");
        scene.Game.Revive();
        revived = true;
    }
}

Debug.Log($"Run over: score {scene.Game.Score}, health {scene.Game.PlayerHp}");
scene.Global.SaveState();
Profile("Profile");
Debug.Log("Saved in " + Application.persistentDataPath);
