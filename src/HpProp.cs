/*
 * A pooled health pickup that PropsSpawner sets up before calling Init. After Init it shows HUD
 * and map markers and counts TTL down. A player touching it gains the points, credits and GainHp
 * health, and it then despawns with a sound.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class HpProp : MonoBehaviour {
	public PropsSpawner PropsSpawner{ get; set; }
	public WaypointNode WpNode{ get; set; }
	
	public int GainPoints{ get; set; }
	public int GainCredits{ get; set; }
	public float GainHp{ get; set; }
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
	/// TTL ticks only between Init and Despawn, since Despawn clears _isInited.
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
		targetHud = PathologicalGames.PoolManager.Pools["HUD"].Spawn("HpHud", GameController.Instance.hudParentGo.transform).
			GetComponent<PropsHudFollow>();
		targetHud.Target = WpNode;
		targetHud.Init();
		
		mapMarker.isActive = true;
		
		_isInited = true;
	}

	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")) {
			GameController.Instance.AddIgReward(GainPoints, GainCredits);
			GameController.Instance.AddHpBonus(GainHp);
			Despawn(true);
		}
	}

	void Despawn(bool withSound = false){
		_isInited = false;
		// Clears the node flag PropsSpawner set when it chose this node, and lowers HpOnScene so
		// another health prop may spawn.
		WpNode.PropsSpawned = false;
		
		PropsSpawner.HpOnScene--;

		mapMarker.isActive = false;
		mapMarker.hide();

		PathologicalGames.PoolManager.Pools["HUD"].Despawn(targetHud.cTransform);
		PathologicalGames.PoolManager.Pools["PropsPool"].Despawn(cTransform);

		PathologicalGames.PoolManager.Pools["PropsPool"].Spawn("HpPickup", cTransform.position, Quaternion.Euler(-90,0,0));
		
		if(withSound) {
			MasterAudio.PlaySound3DAtVector3AndForget("PropsPickup", cTransform.position);
		}
	}
}
