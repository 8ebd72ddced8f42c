/*
 * Spawns three kinds of pooled pickups (artifacts, health and loot) at random props waypoints
 * around the player. Each kind has its own countdown, which LateUpdate lowers only while State is
 * Spawning. A coroutine started in Start checks every cycleTime seconds and spawns a kind once its
 * timer is at or below zero, the player is alive, its on-scene count is below its maximum and the
 * waypoint list is not empty. The props themselves lower the on-scene counts when they despawn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using PathologicalGames;

public class PropsSpawner : MonoBehaviour {
	[Header("General")]
	public SpawnerState State;
	public PlayerController Player;
	public WaypointManager waypointManager;
	public float cycleTime = 1.0f;
	
	/////Artifacts
	[Header("Artifacts")]
    [Space(3)]
    public int maxArtifactsProps = 2;
    public float timeToSpawnArtifacts = 20.0f;
    public float ArtifactsPropsTTL = 30.0f;
    public int ArtifactsGainPoints = 100;
	public int ArtifactsGainCredits = 20;
	/// <summary>
	/// Artifact countdown. Only a successful spawn resets it, so while the cap is reached or no
	/// node is found it stays expired and every cycle retries.
	/// </summary>
	private float cTimeToSpawnArtifacts;
	public int ArtifactsOnScene;

	/////Hp
	[Header("Hp")]
    [Space(3)]
    public int maxHpProps = 1;
    public float timeToSpawnHp = 30.0f;
    public float HpPropsTTL = 30.0f;
    public int HpGainPoints = 100;
	public int HpGainCredits = 20;
	public float HpGainHp = 20;
	private float cTimeToSpawnHp;
	public int HpOnScene;

	/////Loot
	[Header("Loot")]
    [Space(3)]
    public int maxLootProps = 1;
    public float timeToSpawnLoot = 30.0f;
    public float LootPropsTTL = 30.0f;
    public int LootGainPoints = 300;
	public int LootGainCredits = 20;
	private float cTimeToSpawnLoot;
	public int LootOnScene;

	/// <summary>
	/// Every kind waits its full interval before its first spawn, and the spawner stays Idle until
	/// StartSpawn or ResumeSpawn.
	/// </summary>
	void Awake(){
		cTimeToSpawnArtifacts = timeToSpawnArtifacts;
		cTimeToSpawnHp = timeToSpawnHp;
		cTimeToSpawnLoot = timeToSpawnLoot;
		State = SpawnerState.Idle;
	}

	void Start() {
		StartCoroutine(ObjectSpawner());
	}
	
	public void StartSpawn() {
		State = SpawnerState.Spawning;
	}

	public void StopSpawn() {
		State = SpawnerState.Idle;
	}

	public void PauseSpawn() {
		State = SpawnerState.Idle;
	}

	public void ResumeSpawn(float delay = 0) {
		if(delay > 0) {
			// The check at fire time keeps a delayed resume from restarting spawning once the game
			// is no longer in Play.
			LeanTween.delayedCall(delay, () => {
				if(GameController.Instance.GameState == GameState.Play) {
					State = SpawnerState.Spawning;
				}
			});
		} else {
			State = SpawnerState.Spawning;
		}
	}

	/// <summary>
	/// The timers keep running while props are on scene. With the defaults, a second artifact may
	/// appear 20 seconds after the first while the first, with its 30-second TTL, is still there.
	/// </summary>
	void LateUpdate(){
		if(State == SpawnerState.Spawning) {
			cTimeToSpawnArtifacts -= Time.deltaTime;
			cTimeToSpawnHp -= Time.deltaTime;
			cTimeToSpawnLoot -= Time.deltaTime;
		}
	}

	IEnumerator ObjectSpawner() {
		while(true) {
			yield return new WaitForSeconds(cycleTime);

			if(cTimeToSpawnArtifacts <= 0 && State == SpawnerState.Spawning && Player.PlayerState != PlayerState.Dead && ArtifactsOnScene < maxArtifactsProps) {
				WaypointNode currPlayerWnode = waypointManager.GetWaypoint(Player.cTransform.position);
				List<WaypointNode> wpNodes = waypointManager.GetPropsWaypointsAround(currPlayerWnode);
				// An empty list yields no node, which skips this cycle without touching the timer.
				var spawnNode = (wpNodes.Count > 0) ? wpNodes[Random.Range(0, wpNodes.Count)] : null;
				if(spawnNode != null) {
					// Marks the node before the prop is made; the prop clears the mark when it
					// despawns.
					spawnNode.PropsSpawned = true;

					// The integer Random.Range(1, 3) yields 1 or 2, choosing between two artifact
					// prefabs.
					var arti = PathologicalGames.PoolManager.Pools["PropsPool"].Spawn("Artifact" + Random.Range(1, 3), 
						spawnNode.Position, Quaternion.identity)
						.GetComponent<ArtifactProp>();

					arti.GainPoints = ArtifactsGainPoints;
					arti.GainCredits = ArtifactsGainCredits;
					arti.TTL = ArtifactsPropsTTL;
					arti.PropsSpawner = this;
					arti.WpNode = spawnNode;
					// Init comes after WpNode is set, since it points the HUD marker at that node.
					arti.Init();
					ArtifactsOnScene++;

					PathologicalGames.PoolManager.Pools["PropsPool"].Spawn("ArtifactPickup",
					    spawnNode.Position,
					    Quaternion.Euler(-90, 0, 0));
					
					cTimeToSpawnArtifacts = timeToSpawnArtifacts;
				}
			}

			if(cTimeToSpawnHp <= 0 && State == SpawnerState.Spawning && Player.PlayerState != PlayerState.Dead && HpOnScene < maxHpProps) {
				WaypointNode currPlayerWnode = waypointManager.GetWaypoint(Player.cTransform.position);
				List<WaypointNode> wpNodes = waypointManager.GetPropsWaypointsAround(currPlayerWnode);
				var spawnNode = (wpNodes.Count > 0) ? wpNodes[Random.Range(0, wpNodes.Count)] : null;
				if(spawnNode != null) {
					spawnNode.PropsSpawned = true;

					var hpProp = PathologicalGames.PoolManager.Pools["PropsPool"].Spawn("HpProp", spawnNode.Position, Quaternion.identity)
						.GetComponent<HpProp>();
					hpProp.GainPoints = HpGainPoints;
					hpProp.GainCredits = HpGainCredits;
					hpProp.GainHp = HpGainHp;
					hpProp.TTL = HpPropsTTL;
					hpProp.PropsSpawner = this;
					hpProp.WpNode = spawnNode;
					hpProp.Init();
					HpOnScene++;

					// Health and loot spawns reuse the artifact pickup effect at the node.
					PathologicalGames.PoolManager.Pools["PropsPool"].Spawn("ArtifactPickup",
					    spawnNode.Position,
					    Quaternion.Euler(-90, 0, 0));
					
					cTimeToSpawnHp = timeToSpawnHp;
				}
			}

			if(cTimeToSpawnLoot <= 0 && State == SpawnerState.Spawning && Player.PlayerState != PlayerState.Dead && LootOnScene < maxLootProps) {
				WaypointNode currPlayerWnode = waypointManager.GetWaypoint(Player.cTransform.position);
				List<WaypointNode> wpNodes = waypointManager.GetPropsWaypointsAround(currPlayerWnode);
				var spawnNode = (wpNodes.Count > 0) ? wpNodes[Random.Range(0, wpNodes.Count)] : null;
				if(spawnNode != null) {
					spawnNode.PropsSpawned = true;
					
					var lootProp = PathologicalGames.PoolManager.Pools["PropsPool"].Spawn("LootProp", spawnNode.Position, Quaternion.identity)
						.GetComponent<LootProp>();
					lootProp.GainPoints = LootGainPoints;
					lootProp.GainCredits = LootGainCredits;
					lootProp.TTL = LootPropsTTL;
					lootProp.PropsSpawner = this;
					lootProp.WpNode = spawnNode;
					lootProp.Init();
					LootOnScene++;
					
					PathologicalGames.PoolManager.Pools["PropsPool"].Spawn("ArtifactPickup",
						spawnNode.Position,
						Quaternion.Euler(-90, 0, 0));
					
					cTimeToSpawnLoot = timeToSpawnLoot;
				}
			}
		}
	}
}
