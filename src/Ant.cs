/*
 * Creates and removes ant GameObjects so the number on screen matches the colony counts kept by
 * the game logic. Spawn points are registered first, in separate player and AI lists. SpawnAnt
 * picks a random point from the right list and creates the prefab for the given role. It also
 * hands the point's navigation component to the ant's Movement. SyncAnts then compares each role's
 * object list with its target count and calls SpawnAnt or destroys objects until they match.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Ant : MonoBehaviour {
	public AntRole antrole;
	public bool changedRole;
	public GUILink guiLink;
	public bool isAvailable = true;
	/// <summary>
	/// Player spawn points; SpawnAnt needs at least one entry here before a player role is spawned,
	/// since a random index into an empty list throws.
	/// </summary>
	private List<Spawn> spawn = new List<Spawn>();
	private List<GameObject> antObjects = new List<GameObject>();
	private List<GameObject> workerObjects = new List<GameObject>();
	private List<GameObject> soldierObjects = new List<GameObject>();
	private List<GameObject> droneObjects = new List<GameObject>();
	/// <summary>
	/// Nothing in this class adds to this list; KillDiscoveryAnts destroys and empties whatever
	/// other code put into it.
	/// </summary>
	public List<GameObject> discoveryants = new List<GameObject>();

	/// <summary>
	/// AI spawn points are kept apart from player points so ClearAISpawns can reset them without
	/// touching the player list.
	/// </summary>
	private List<Spawn> aiSpawn = new List<Spawn>();
	private List<GameObject> aiAntObjects = new List<GameObject>();

	/// <summary>
	/// Every list is replaced with an empty one here, so points or ants registered before Start
	/// runs are dropped.
	/// </summary>
	void Start () {
		spawn = new List<Spawn>();
		antObjects = new List<GameObject>();
		workerObjects = new List<GameObject>();
		soldierObjects = new List<GameObject>();
		droneObjects = new List<GameObject>();
		discoveryants = new List<GameObject>();
		aiSpawn = new List<Spawn>();
		aiAntObjects = new List<GameObject>();
	}

	public void AddNewPoint(NavPointManager navPoint, GameObject spawnPoint) {
		spawn.Add(new Spawn() {navComponent = navPoint, spawnObject = spawnPoint});
	}

	public void AddNewAIPoint(NavPointManager navPoint, GameObject spawnPoint) {
		aiSpawn.Add (new Spawn() {navComponent = navPoint, spawnObject = spawnPoint });
	}

	public void ClearAISpawns() {
		aiSpawn.Clear ();
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so the index runs from 0 to
	/// Count-1. With three points it is 0, 1 or 2.
	/// </summary>
	public void SpawnAnt(AntRole role) {
		int randomSpawn = Random.Range (0, spawn.Count);

		// Player roles go into antObjects and also into their role list, which SyncAnts uses to
		// count and trim that role.
		if (role == AntRole.Soldier) {
			antObjects.Add(Instantiate(guiLink.soldierPrefab, spawn[randomSpawn].spawnObject.transform.position, Quaternion.Euler(270,0,0)));
			antObjects.Last().GetComponent<Movement>().navPoint = spawn[randomSpawn].navComponent;
			antObjects.Last().GetComponent<Movement>().navAvailable = true;
			soldierObjects.Add(antObjects.Last());
		} else if (role == AntRole.Drone) {
			antObjects.Add(Instantiate(guiLink.dronePrefab, spawn[randomSpawn].spawnObject.transform.position, Quaternion.Euler(270,0,0)));
			antObjects.Last().GetComponent<Movement>().navPoint = spawn[randomSpawn].navComponent;
			antObjects.Last().GetComponent<Movement>().navAvailable = true;
			droneObjects.Add(antObjects.Last());
		} else if (role == AntRole.Worker) {
			antObjects.Add(Instantiate(guiLink.antPrefab, spawn[randomSpawn].spawnObject.transform.position, Quaternion.Euler(270,0,0)));
			antObjects.Last().GetComponent<Movement>().navPoint = spawn[randomSpawn].navComponent;
			antObjects.Last().GetComponent<Movement>().navAvailable = true;
			workerObjects.Add(antObjects.Last());
		} else if (role == AntRole.AIFireAnt) {
			// AI roles draw from the AI spawn list, are tracked only in aiAntObjects and have isAI
			// set on their Movement.
			int randomAISpawn = Random.Range(0, aiSpawn.Count);
			aiAntObjects.Add (Instantiate (guiLink.ai_FA_Prefab, aiSpawn[randomAISpawn].spawnObject.transform.position, Quaternion.Euler (270, 0, 0)));
			aiAntObjects.Last ().GetComponent<Movement> ().navPoint = aiSpawn[randomAISpawn].navComponent;
			aiAntObjects.Last ().GetComponent<Movement> ().navAvailable = true;
			aiAntObjects.Last().GetComponent<Movement>().isAI = true;
		} else if (role == AntRole.AIHoney) {
			int randomAISpawn = Random.Range(0, aiSpawn.Count);
			aiAntObjects.Add (Instantiate (guiLink.ai_HC_Prefab, aiSpawn[randomAISpawn].spawnObject.transform.position, Quaternion.Euler (270, 0, 0)));
			aiAntObjects.Last ().GetComponent<Movement> ().navPoint = aiSpawn[randomAISpawn].navComponent;
			aiAntObjects.Last ().GetComponent<Movement> ().navAvailable = true;
			aiAntObjects.Last().GetComponent<Movement>().isAI = true;
		} else if (role == AntRole.AIDriver) {
			int randomAISpawn = Random.Range(0, aiSpawn.Count);
			aiAntObjects.Add (Instantiate (guiLink.ai_Dr_Prefab, aiSpawn[randomAISpawn].spawnObject.transform.position, Quaternion.Euler (270, 0, 0)));
			aiAntObjects.Last ().GetComponent<Movement> ().navPoint = aiSpawn[randomAISpawn].navComponent;
			aiAntObjects.Last ().GetComponent<Movement> ().navAvailable = true;
			aiAntObjects.Last().GetComponent<Movement>().isAI = true;
		} else if (role == AntRole.AICarpenter) {
			int randomAISpawn = Random.Range(0, aiSpawn.Count);
			aiAntObjects.Add (Instantiate (guiLink.ai_Ca_Prefab, aiSpawn[randomAISpawn].spawnObject.transform.position, Quaternion.Euler (270, 0, 0)));
			aiAntObjects.Last ().GetComponent<Movement> ().navPoint = aiSpawn[randomAISpawn].navComponent;
			aiAntObjects.Last ().GetComponent<Movement> ().navAvailable = true;
			aiAntObjects.Last().GetComponent<Movement>().isAI = true;
		} else if (role == AntRole.standard) {
			int randomAISpawn = Random.Range (0, aiSpawn.Count);
			aiAntObjects.Add (Instantiate (guiLink.antPrefab, aiSpawn[randomAISpawn].spawnObject.transform.position, Quaternion.Euler (270, 0, 0)));
			aiAntObjects.Last ().GetComponent<Movement> ().navPoint = aiSpawn[randomAISpawn].navComponent;
			aiAntObjects.Last ().GetComponent<Movement> ().navAvailable = true;
			aiAntObjects.Last ().GetComponent<Movement> ().isAI = true;
		}
	}

	/// <summary>
	/// Destroys AI ants from the newest to the oldest and removes each one from the list in the
	/// same step, so the loop ends when the list is empty.
	/// </summary>
	public void RemoveAIAnts () {
		while (aiAntObjects.Count > 0) {
			Destroy (aiAntObjects.Last ());
			aiAntObjects.Remove (aiAntObjects.Last ());
		}
	}

	/// <summary>
	/// The worker target is WorkerAnts plus 5 for each of the two flags. With WorkerAnts 20 and
	/// both flags set, 30 worker objects are kept.
	/// </summary>
	public void SyncAnts() {
		int extraWorkers = 0;
		if (GameLogic.instance.NM_remove) {
			extraWorkers += 5;
		}
		if (GameLogic.instance.NM_repair) {
			extraWorkers += 5;
		}

		// Surplus ants are destroyed from the end of the list, so the most recently spawned go
		// first.
		while (workerObjects.Count > guiLink.gameLogic.WorkerAnts+extraWorkers) {
			Destroy(workerObjects.Last());
			workerObjects.Remove(workerObjects.Last());
		}

		while (workerObjects.Count < guiLink.gameLogic.WorkerAnts+extraWorkers) {
			SpawnAnt(AntRole.Worker);
		}

		while (soldierObjects.Count > guiLink.gameLogic.SoldierAnts) {
			Destroy(soldierObjects.Last());
			soldierObjects.Remove(soldierObjects.Last());
		}
		
		while (soldierObjects.Count < guiLink.gameLogic.SoldierAnts) {
			SpawnAnt(AntRole.Soldier);
		}

		// While drones are leaving, all drone objects are cleared instead of being matched to the
		// Drones count.
		if (GameLogic.instance.dronesLeaving) {
			DronesLeaving();
		}else{
			while (droneObjects.Count > guiLink.gameLogic.Drones) {
				Destroy(droneObjects.Last());
				droneObjects.Remove(droneObjects.Last());
			}
			
			while (droneObjects.Count < guiLink.gameLogic.Drones) {
				SpawnAnt(AntRole.Drone);
			}
			
			// Outside the leaving state, every drone held by DronesTop is destroyed.
			while (DronesTop.instance.activeDrones.Count > 0) {
				Destroy(DronesTop.instance.activeDrones.Last());
				DronesTop.instance.activeDrones.Remove(DronesTop.instance.activeDrones.Last());
			}
		}
	}

	/// <summary>
	/// DronesTop is asked to spawn its drones before the drone objects here are destroyed.
	/// </summary>
	public void DronesLeaving() {
		DronesTop.instance.SpawnDrones ();
		while (droneObjects.Count > 0) {
			Destroy(droneObjects.Last());
			droneObjects.Remove(droneObjects.Last());
		}
	}

	public void KillDiscoveryAnts() {
		while (discoveryants.Count > 0) {
			Destroy(discoveryants.Last());
			discoveryants.Remove(discoveryants.Last());
		}
	}
}
/// <summary>
/// Pairs a spawn position object with the navigation component that ants created there start from.
/// </summary>
public class Spawn {
	public NavPointManager navComponent;
	public GameObject spawnObject;
}
