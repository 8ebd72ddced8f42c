/*
 * A pooled loot pickup that PropsSpawner sets up before calling Init. It shows HUD and map markers
 * and despawns when TTL runs out. On player contact it grants points, credits and a random supply
 * or bonus credits, saves the player state, and despawns with a sound.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using DarkTonic.MasterAudio;

public class LootProp : MonoBehaviour {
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

	void LateUpdate(){
		if(_isInited) {
			TTL -= Time.deltaTime;
			if(TTL <= 0) {
				Despawn();
			}
		}
	}

	public void Init(){
		targetHud = PathologicalGames.PoolManager.Pools["HUD"].Spawn("LootHud", GameController.Instance.hudParentGo.transform).
			GetComponent<PropsHudFollow>();
		targetHud.Target = WpNode;
		targetHud.Init();
		
		mapMarker.isActive = true;
		
		_isInited = true;
	}

	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Player")) {
			GameController.Instance.AddIgReward(GainPoints, GainCredits);

			// rand is 1, 2 or 3, since the integer Random.Range excludes its maximum.
			var rand = Random.Range(1, 4);
			// Each test draws a fresh Random.value, so roughly 30% of pickups give 300 credits.
			// The rest give supply 1 (about 21% overall), supply 3 (about 34%) or supply 2 (about
			// 15%), each with rand units and 100 credits.
			if(Random.value > 0.3) {
				if(Random.value >= 0.7) {
					GlobalController.Instance.PlayerConf.AddSupply(1, rand);
					IngameSupplyManager.Instance.AddSupply(1);
					GameController.Instance.AnnouncerManager.ShowAnnouncement("+" + rand + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("IGStore.SupplyName1"), 2);
				} else if(Random.value >= 0.3) {
					GlobalController.Instance.PlayerConf.AddSupply(3, rand);
					IngameSupplyManager.Instance.AddSupply(3);
					GameController.Instance.AnnouncerManager.ShowAnnouncement("+" + rand + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("IGStore.SupplyName3"), 2);
				} else {
					GlobalController.Instance.PlayerConf.AddSupply(2, rand);
					IngameSupplyManager.Instance.AddSupply(2);
					GameController.Instance.AnnouncerManager.ShowAnnouncement("+" + rand + " " + SmartLocalization.LanguageManager.Instance.GetTextValue("IGStore.SupplyName2"), 2);
				}
				GameController.Instance.AddIgReward(0, 100);
			} else {
				GameController.Instance.AddIgReward(0, 300);
			}

			// Saves the global state only after every reward above has been added.
			GlobalController.Instance.SaveState();
			
			Despawn(true);
		}
	}

	void Despawn(bool withSound = false){
		_isInited = false;
		WpNode.PropsSpawned = false;

		// Lowers LootOnScene so PropsSpawner may place a new loot prop once its timer allows.
		PropsSpawner.LootOnScene--;

		mapMarker.isActive = false;
		mapMarker.hide();
		
		PathologicalGames.PoolManager.Pools["HUD"].Despawn(targetHud.cTransform);
		PathologicalGames.PoolManager.Pools["PropsPool"].Despawn(cTransform);

		PathologicalGames.PoolManager.Pools["PropsPool"].Spawn("LootPickup", cTransform.position, Quaternion.Euler(-90,0,0));
		
		if(withSound) {
			MasterAudio.PlaySound3DAtVector3AndForget("PropsPickup", cTransform.position);
		}
	}
}
