/*
 * A pooled artifact pickup that PropsSpawner configures before calling Init. Once inited it shows
 * HUD and map markers and despawns when TTL runs out. A player touching it reports artifact
 * mission progress, grants the points and credits, and despawns it with a sound.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class ArtifactProp : MonoBehaviour {
	public PropsSpawner PropsSpawner{ get; set; }
	public WaypointNode WpNode{ get; set; }
	public int GainPoints{ get; set; }
	public int GainCredits{ get; set; }
	public float TTL{ get; set; }
	
	private Transform cTransform;
	public PropsHudFollow targetHud;
	
	private bool _isInited;
	private MapMarker mapMarker;

	void Awake(){
		cTransform = transform;
		mapMarker = GetComponent<MapMarker>();
	}

	/// <summary>
	/// Only counts down after Init; Despawn clears the flag, so the pooled object stops ticking.
	/// </summary>
	void LateUpdate(){
		if(_isInited) {
			TTL -= Time.deltaTime;
			if(TTL <= 0) {
				Despawn();
			}
		}
	}

	public void Init(){
		targetHud = PathologicalGames.PoolManager.Pools["HUD"].Spawn("ArtifactHud", GameController.Instance.hudParentGo.transform).
			GetComponent<PropsHudFollow>();
		targetHud.Target = WpNode;
		targetHud.Init();

		mapMarker.isActive = true;
		
		_isInited = true;
	}

	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")) {
			MissionsManager.Instance.ReportMissionProgress(MissionObjectiveType.Artifact, 1);
			GameController.Instance.AddIgReward(GainPoints, GainCredits);
			Despawn(true);
		}
	}

	/// <summary>
	/// Frees the waypoint node, lowers the spawner's artifact count, hides the markers and leaves a
	/// pickup effect; only a player pickup plays the sound.
	/// </summary>
	void Despawn(bool withSound = false){
		_isInited = false;
		WpNode.PropsSpawned = false;
		
		PropsSpawner.ArtifactsOnScene--;

		mapMarker.isActive = false;
		mapMarker.hide();

		PathologicalGames.PoolManager.Pools["HUD"].Despawn(targetHud.cTransform);
		PathologicalGames.PoolManager.Pools["PropsPool"].Despawn(cTransform);
		
		PathologicalGames.PoolManager.Pools["PropsPool"].Spawn("ArtifactPickup", cTransform.position, Quaternion.Euler(-90,0,0));

		if(withSound) {
			MasterAudio.PlaySound3DAtVector3AndForget("PropsPickup", cTransform.position);
		}
	}
}
