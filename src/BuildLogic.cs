/*
 * Runs room construction on the building grid. BuildARoom checks the costs of the chosen room type
 * and spends the resources. It then gives the cell a turn countdown and queues it. Each call to
 * RoomAndADDonProgress counts every queued room down by one turn and charges food for it. When a
 * room reaches its last turn, the cell is activated and the bonuses for its type are applied.
 * RoomEffects applies the per-room income of built rooms, and DegradeNest lowers nest health and
 * sets the production factor.
 */
using System.Collections.Generic;
using Gamelogic.Grids;
using UnityEngine;
using UnityEngine.UI;

public class BuildLogic : MonoBehaviour {
	/// <summary>
	/// Set in Awake, which runs before any Start, so other scripts can reach this instance during
	/// their own Start.
	/// </summary>
	public static BuildLogic buildLogic;
	private BuildingGridLogic buildingGridLogic;
	public List<BuildCell> roomsWithCounter = new List<BuildCell>();
	public int roomCounter;
	private GameObject holdsBuildButtons;

	private EventPanelHandler eventTextHandler;
	private ErrorPopUpControl errorMessageHandler;
	private GameLogic gameLink;
	private GUILink guiLink;

	void Start () {
		guiLink = GetComponent<GUILink> ();
		gameLink = guiLink.gameLogic;
		eventTextHandler = guiLink.eventTextHandler;
		errorMessageHandler = guiLink.errorMessageHandler;
		buildingGridLogic = guiLink.buildingGridLogic;
		holdsBuildButtons = guiLink.holdsBuildButtons;
	}

	void Awake() {
		buildLogic = this;
	}

	/// <summary>
	/// Runs once per built room on each call, so two mushroom farms add 20 protein. Each cemetery
	/// lowers both dead counts by 2.
	/// </summary>
	public void RoomEffects() {
		foreach (var item in guiLink.buildingGridLogic.MBs) {
			if (item.roomType == RoomType.cemetery) {
				GameLogic.instance.DeadSoldierAnts -= 2;
				GameLogic.instance.DeadWorkerAnts -= 2;
			}
			if (item.roomType == RoomType.maintenance) {
				GameLogic.instance.NestHealth++;
			}
			if (item.roomType == RoomType.licefarm) {
				GameLogic.instance.FoodCarbon += 10;
			}
			if (item.roomType == RoomType.mushroomfarm) {
				GameLogic.instance.FoodProtein += 10;
			}
		}
	}
										   
	/// <summary>
	/// The index is cast straight to RoomType, so it must match the enum's order.
	/// </summary>
	public void BuildARoom(int index) {

		RoomType selectedRoom = (RoomType)index;
		// The chosen type is written to the temporary cell before any check, so a failed attempt
		// still leaves that type on the cell.
		buildingGridLogic.temporaryCell.roomType = selectedRoom;
		bool roomCheckPassed = true;
		BuildCell cellCache = buildingGridLogic.temporaryCell;

		if (selectedRoom == RoomType.licefarm) {
			// The material threshold checked here (30) equals the amount charged below (20 plus the
			// base 10). Every room-specific charge follows this same pattern.
			if (guiLink.gameLogic.Lice < 5 || gameLink.ConstructionMaterial < 30) {
				roomCheckPassed = false;
				if (guiLink.gameLogic.Lice < 5) {
					errorMessageHandler.ShowErrorMessage(8);
				}else{
					errorMessageHandler.ShowErrorMessage(7);
				}
			}
		}
		if (selectedRoom == RoomType.mushroomfarm) {
			if (guiLink.gameLogic.Mushroom < 5 || gameLink.ConstructionMaterial < 30) {
				roomCheckPassed = false;
				if (guiLink.gameLogic.Mushroom < 5) {
					errorMessageHandler.ShowErrorMessage(9);
				}else{
					errorMessageHandler.ShowErrorMessage(7);
				}
			}
		}
		if (selectedRoom == RoomType.guardpost) {
			if (guiLink.gameLogic.SoldierAnts < 5 || gameLink.ConstructionMaterial < 20) {
				roomCheckPassed = false;
				if (guiLink.gameLogic.SoldierAnts < 5) {
					errorMessageHandler.ShowErrorMessage(4);
				}else{
					errorMessageHandler.ShowErrorMessage(7);
				}
			} 
		}
		if (selectedRoom == RoomType.dronebarracks) {
			if (gameLink.ConstructionMaterial < 40) {
				roomCheckPassed = false;
				errorMessageHandler.ShowErrorMessage(7);
			} 
		}
		if (selectedRoom == RoomType.nursery) {
			if (guiLink.gameLogic.FoodProtein < 20 || gameLink.ConstructionMaterial < 20 || guiLink.gameLogic.FoodCarbon < 20) {
				roomCheckPassed = false;
				if (guiLink.gameLogic.FoodProtein < 20) {
					errorMessageHandler.ShowErrorMessage(5);
				}else if (guiLink.gameLogic.FoodCarbon < 20) {
					errorMessageHandler.ShowErrorMessage(6);
				}else{
					errorMessageHandler.ShowErrorMessage(7);
				}
			} 
		}

		// Needs 10 workers and 10 material on top of the room's own check. Example: a lice farm
		// with 12 workers, 30 material and 5 lice leaves 2 workers, 0 material and 0 lice.
		if (gameLink.WorkerAnts >= 10 & gameLink.ConstructionMaterial >= 10 & roomCheckPassed) {
			if (selectedRoom == RoomType.licefarm) {
				guiLink.gameLogic.Lice -= 5;
				gameLink.ConstructionMaterial -= 20;
			} else if (selectedRoom == RoomType.mushroomfarm) {
				guiLink.gameLogic.Mushroom -= 5;
				gameLink.ConstructionMaterial -= 20;
			}else if (selectedRoom == RoomType.guardpost) {
				guiLink.gameLogic.SoldierAnts -= 5;
				gameLink.ConstructionMaterial -= 10;
			}else if (selectedRoom == RoomType.dronebarracks) {
				gameLink.ConstructionMaterial -= 30;
			}else if (selectedRoom == RoomType.nursery) {
				gameLink.ConstructionMaterial -= 10;
				gameLink.FoodCarbon -= 20;
				gameLink.FoodProtein -= 20;
			}
			gameLink.WorkerAnts -= 10;
			gameLink.ConstructionMaterial -= 10;

			// The countdown grows with each room ordered. The first room gets 2 turns, the second
			// 3, the third 4.
			cellCache.turnsUntilFinished = roomCounter + 2;
			roomsWithCounter.Add (cellCache);
			holdsBuildButtons.SetActive(false);
			buildingGridLogic.CellWasSelectedForConstruction(cellCache);
			roomCounter++;
			eventTextHandler.BuildEvent (5);

		}else if (gameLink.WorkerAnts < 10 & roomCheckPassed) {
			errorMessageHandler.ShowErrorMessage(3);
		}else if (gameLink.ConstructionMaterial < 10 & roomCheckPassed) {
			errorMessageHandler.ShowErrorMessage(7);
		}
	}

	/// <summary>
	/// Only takes 10 workers when enough are present; the index does not affect the result.
	/// </summary>
	public void ExpandARoom(int index) {
		if (gameLink.WorkerAnts >= 10) {
			gameLink.WorkerAnts -= 10;

		}else if (gameLink.WorkerAnts < 10){
			errorMessageHandler.ShowErrorMessage(3);
		} 
	}

	/// <summary>
	/// Finished rooms stay in the list with a counter of 0, so only counters of 1 or more count as
	/// in construction.
	/// </summary>
	public bool AreRoomsinConstruction () {
		foreach (var item in roomsWithCounter) {
			if (item.turnsUntilFinished >= 1) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns whether any room finished during this pass; RoomAndADDonProgress does not use the
	/// result.
	/// </summary>
	private bool CheckIfRoomIsBuild () {
		bool anyRoomFinished = false;
		foreach (var item in roomsWithCounter) {
			if (item.turnsUntilFinished > 0) {
				// A positive counter at or below 1 means this is the last turn. A counter of 2
				// shows the under-construction event and drops to 1; on the next call the room
				// finishes and the counter drops to 0.
				if (item.turnsUntilFinished <= 1) {
					buildingGridLogic.ActivateCell(item, false);
					gameLink.Score += 25;
					if (item.roomType == RoomType.dronebarracks) {
						guiLink.releaseDroneButton.SetActive (true);
						guiLink.hatchDroneButton.SetActive (true);
						// Together with the general 5 below, drone barracks and the other types
						// that add 5 here give back 10 of the 10 workers spent. Cemetery and lice
						// farm give back only the general 5.
						gameLink.WorkerAnts += 5;
					}
					if (item.roomType == RoomType.foodstorage) {
						gameLink.ProteinMax += 100;
						gameLink.CarbonMax += 100;
						gameLink.WorkerAnts += 5;
						gameLink.UpdateNumbers();
					}
					if (item.roomType == RoomType.soldierbarracks) {
						gameLink.SoldierMax += 30;
						gameLink.WorkerAnts += 5;
						guiLink.hatchSoldiersButton.SetActive(true);
						gameLink.UpdateNumbers();
					}
					if (item.roomType == RoomType.nest) {
						gameLink.WorkerMax += 50;
						gameLink.WorkerAnts += 5;
						gameLink.UpdateNumbers();
					}
					if (item.roomType == RoomType.materialstorage) {
						gameLink.ConstructionMaterialMax += 20;
						gameLink.WorkerAnts += 5;
						gameLink.UpdateNumbers();
					}
					if (item.roomType == RoomType.cemetery) {
						gameLink.UpdateNumbers();
					}
					if (item.roomType == RoomType.licefarm) {
						gameLink.UpdateNumbers();
					}
					if (item.roomType == RoomType.guardpost) {
						gameLink.WorkerAnts += 5;
						gameLink.UpdateNumbers();
					}
					if (item.roomType == RoomType.nursery) {
						gameLink.WorkerAnts += 5;
						gameLink.UpdateNumbers();
					}
					anyRoomFinished = true;
					gameLink.WorkerAnts += 5;
					eventTextHandler.BuildEvent (0);
				}else if (!anyRoomFinished) {
					eventTextHandler.BuildEvent (5);
				}
				item.turnsUntilFinished--;
				TileCell timerCell = buildingGridLogic.GetCell(item.mbPoint);
				// The turn label on the grid cell is read from its child named text_xTurns.
				timerCell.transform.FindChild("text_xTurns").GetComponent<TextMesh>().text = item.turnsUntilFinished.ToString();
				// Each room still under construction costs 5 carbon per turn, and carbon is set to
				// 0 instead of going negative.
				if (gameLink.FoodCarbon >= 5) {
					gameLink.FoodCarbon -= 5;
				}else{
					gameLink.FoodCarbon = 0;
				}
			}
		}
		return anyRoomFinished;
	}

	/// <summary>
	/// Bands after the decrement: above 66 gives factor 1.0; 34 to 66 gives 0.8; 11 to 33 gives
	/// 0.6; 10 or below gives 0.4.
	/// </summary>
	public void DegradeNest(){
		guiLink.gameLogic.NestHealth--;
		if (guiLink.gameLogic.NestHealth <= 66 & guiLink.gameLogic.NestHealth > 33) {
			guiLink.gameLogic.nestHealthFactor = 0.8;
			guiLink.nestHealth.color = new Color(1f, 0.64f, 0f);
		}else if (guiLink.gameLogic.NestHealth <= 33 & guiLink.gameLogic.NestHealth > 10) {
			guiLink.gameLogic.nestHealthFactor = 0.6;
			guiLink.nestHealth.color = new Color(1f, 0.27f, 0f);
		}else if (guiLink.gameLogic.NestHealth <= 10) {
			guiLink.gameLogic.nestHealthFactor = 0.4;
			guiLink.nestHealth.color = Color.red;
		}else{
			guiLink.gameLogic.nestHealthFactor = 1.0;
			guiLink.nestHealth.color = Color.white;
		}
		// Game over is only triggered on the call where health equals 0 exactly.
		if (guiLink.gameLogic.NestHealth == 0) {
			guiLink.gameLogic.GameOverScreen(1);
		}
	}

	public void RoomAndADDonProgress() {
		CheckIfRoomIsBuild();
	}
}
