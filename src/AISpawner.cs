/*
 * Spawns pooled alien enemies near the player and raises how many may be on scene over time. A
 * coroutine started in Start loops endlessly and, every spawnTime seconds, adds one enemy at a
 * random waypoint around the player while State is Spawning, the player is alive and
 * MonstersOnScene is below monstersToSpawn. LateUpdate grows monstersToSpawn on a timer that
 * lengthens as the count rises, and a delayed ResumeSpawn lowers it again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using PathologicalGames;

public class AISpawner : MonoBehaviour {
	[Header("General")]
	public SpawnerState State;
	public PlayerController Player;
    public WaypointManager waypointManager;
	/// <summary>
	/// Seconds left until monstersToSpawn next grows; each time it is reset to timeStepIncrease
	/// times the new count.
	/// </summary>
	private float cTimeStepIncrease;
	
	[Header("Curr Values")]
	[Space(3)]
	public int monstersToSpawn;
	public int totalSpawned;
	public int MonstersOnScene;

	[Space(3)]
	[Header("Spawn Parameters")]
	public float spawnTime = 1.0f;
	public int maxMonsters = 20;
	public float timeStepIncrease = 10.0f;

	[Space(3)]
	[Header("AI settings")]
	public float minHp = 70;
	public float maxHp = 120;
	public float attackPower = 20;

	/// <summary>
	/// Whether the Incoming sound has played since the last delayed resume; it starts false, so the
	/// first spawn plays it.
	/// </summary>
	private bool _incomingPlayed;

	void Awake() {
		State = SpawnerState.Idle;
		monstersToSpawn = 1;
		MonstersOnScene = 0;
		totalSpawned = 0;
		cTimeStepIncrease = timeStepIncrease;
	}

	void Start () {
		StartCoroutine(MonstersSpawner());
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

	/// <summary>
	/// With a delay, steps the cap back before resuming: 3 or 4 lose one, 9 or 10 lose three, and
	/// any other count loses two. The result is clamped to 1..maxMonsters, so 1 or 2 become 1. For
	/// 4 the cap becomes 3, and with the defaults the next growth waits 10 × 3 = 30 seconds.
	/// </summary>
	public void ResumeSpawn(float delay = 0) {
		if(delay > 0) {
			_incomingPlayed = false;

			if(monstersToSpawn > 2 && monstersToSpawn <= 4) {
				monstersToSpawn--;
			} else if(monstersToSpawn > 8 && monstersToSpawn <= 10) {
				monstersToSpawn -= 3;
			} else {
				monstersToSpawn -= 2;
			}

			monstersToSpawn = Mathf.Clamp(monstersToSpawn, 1, maxMonsters);
			cTimeStepIncrease = (timeStepIncrease) * monstersToSpawn;

			LeanTween.delayedCall(delay, () => {
				// Checked when the delay ends, so a resume scheduled before the game left Play
				// does not restart spawning.
				if(GameController.Instance.GameState == GameState.Play) {
					State = SpawnerState.Spawning;
				}
			});
		} else {
			State = SpawnerState.Spawning;
		}

		// The tutorial prompt is shown once, 6 seconds after the first resume, and the flag is
		// then saved; it is set at once, so a second resume meanwhile does not show it again.
		if(!GameController.Instance.TutorialPlayed) {
			GameController.Instance.TutorialPlayed = true;
			LeanTween.delayedCall(6, () => {
				UIWindow.GetWindow(DialogController.TUTORIAL_CLICK).Show();
				ObscuredPrefs.SetBool("TutorialPlayed", true);
			});
		}
	}

	/// <summary>
	/// Resets the cap and the growth timer only; State and MonstersOnScene keep their values.
	/// </summary>
	public void ResetSpawn() {		
		monstersToSpawn = 1;
		totalSpawned = 0;
		cTimeStepIncrease = timeStepIncrease;
	}

	void LateUpdate(){
		if(State == SpawnerState.Spawning) {
			cTimeStepIncrease -= Time.deltaTime;
			// With timeStepIncrease 10 the cap goes from 1 to 2 after 10 seconds, from 2 to 3
			// after 20 more and from 3 to 4 after 30 more. At maxMonsters the clamp holds the cap
			// there while the timer keeps restarting.
			if(cTimeStepIncrease <= 0) {
				monstersToSpawn++;
				monstersToSpawn = Mathf.Clamp(monstersToSpawn, 1, maxMonsters);
				cTimeStepIncrease = (timeStepIncrease) * monstersToSpawn;
			}
		}
	}

	IEnumerator MonstersSpawner() {
		while(true) {
			yield return new WaitForSeconds(spawnTime);
			if(State == SpawnerState.Spawning && Player.PlayerState != PlayerState.Dead && MonstersOnScene < monstersToSpawn) {
				WaypointNode currPlayerWnode = waypointManager.GetWaypoint(Player.cTransform.position);
				List<WaypointNode> wpNodes = waypointManager.GetWaypointsAround(currPlayerWnode);
				// The integer Random.Range excludes its maximum, so any node in the list can be picked.
				var spawnNode = wpNodes[Random.Range(0, wpNodes.Count)];
				if(Random.value > 0.8) {
					var npc = PathologicalGames.PoolManager.Pools["CharacterPool"].Spawn("Alien2", spawnNode.Position, Quaternion.identity).
						GetComponent<AIController>();
					// Hp is a random value in minHp..maxHp times monstersToSpawn / 6, so at cap 3
					// the defaults give 35..60 and at cap 12 they give 140..240.
					npc.Hp = Random.Range(minHp, maxHp) * (monstersToSpawn/6f);
					npc.attackPower = attackPower*2;
					npc.Target = Player;
					npc.startPos = spawnNode.Position;
					npc.State = AIController.AIState.Init;

					MonstersOnScene++;
					
					PathologicalGames.PoolManager.Pools["CharacterPool"].Spawn("AlienSpawnFx", npc.transform.position + new Vector3(0f, 1f, 0f), Quaternion.Euler(-90f, 0f, 0f));
					DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("AlienSpawn", npc.cTransform);
				} else{
					var npc = PathologicalGames.PoolManager.Pools["CharacterPool"].Spawn("Alien1", spawnNode.Position, Quaternion.identity).
						GetComponent<AIController>();
					npc.Hp = Random.Range(minHp, maxHp) * (monstersToSpawn/6f);
					npc.attackPower = attackPower;
					npc.Target = Player;
					npc.startPos = spawnNode.Position;
					npc.State = AIController.AIState.Init;
					
					MonstersOnScene++;
					
					PathologicalGames.PoolManager.Pools["CharacterPool"].Spawn("AlienSpawnFx", npc.transform.position + new Vector3(0f, 1f, 0f), Quaternion.Euler(-90f, 0f, 0f));					
					DarkTonic.MasterAudio.MasterAudio.PlaySound3DAtTransformAndForget("AlienSpawn", npc.cTransform);
				}
				if(!_incomingPlayed) {
					DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Incoming");
					_incomingPlayed = true;
				}
			}
		}
	}
}
