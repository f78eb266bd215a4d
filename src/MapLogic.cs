/*
 * Handles clicks on map tiles, sends the colony's workers and soldiers out to them, and settles
 * what happens on those tiles when ChangeTile and ChangeAITiles run. A click handler acts only
 * while lockDownMap is false. It stores the tile in selectedTile, marks its border red, locks the
 * map and opens a popup. WaitForInput then applies the chosen decision number, takes ants out of
 * GameLogic's totals and adds the tile to tilesInQueue. ChangeTile first runs TurnOnTiles to
 * settle harvests, fights and captures, then brings ants home, scouts from the nest and drops
 * finished tiles from the queue. AI-held tiles in aitilesInQueue go through AITurnOnTiles, and
 * WinterReset clears every tile at the end of a year.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In this class only Worker and Soldier are used, to choose which discovery ants MapSpawner
/// spawns.
/// </summary>
public enum AntRole {
	Worker,
	Soldier,
	None,
	Drone,
	standard,
	AIFireAnt,
	AIHoney,
	AIDriver,
	AICarpenter,
	Caregiver
};
/// <summary>
/// Scene singleton that other scripts reach through instance. The colony totals live in GameLogic,
/// and this class holds only short-lived copies of them.
/// </summary>
public class MapLogic : MonoBehaviour {


	/// <summary>
	/// Set in Awake, so other components can use it from their own Start methods.
	/// </summary>
	public static MapLogic instance;
	

	public GameObject Buttons;
	public GameObject goBackButton;

	/// <summary>
	/// While true, every click handler ignores input. A handler sets it when it opens a popup, and
	/// WaitForInput or UnlockMap clears it, so only one tile can be edited at a time.
	/// </summary>
	public bool lockDownMap;


	public GameObject gameLogic;
	/// <summary>
	/// Resolved from gameLogic in Start. The Soldiers and Workers properties and every handler read
	/// it, so none of them may run before Start.
	/// </summary>
	public GameLogic gameLink;

	public GameObject guiGroup;
	public GameObject guiHarvestGroup;
	public GameObject guiFightGroup;
	public GameObject guiLiveFightGroup;
	public GameObject guiScoutGroup;
	public GameObject guiAINestGroup;
	public GameObject aiNestCamera;
	public GameObject forageCamera;

	public GameObject guiAIFightGroup;
	public GameObject guiSendHomeGroup;
	public GameObject guiLiceGroup;

	public Text chanceOfWin;
	
	/// <summary>
	/// Cached copies of the colony's soldier and worker totals, refreshed by ReadAntCounts or by
	/// the properties below. The click handlers test these to enable or disable their send buttons.
	/// </summary>
	int soldiers;
	int workers;

	Color tempcolor;

	public MBContainer tempCon;
	public List<MBContainer> MBs = new List<MBContainer> ();

	public Sprite workerAntsOnField;
	public Sprite soldierAntsOnField;
	public Text tileOutComeDescribtion;

	public EventPanelHandler eventTextHandler;

	public HarvestPopup linkToHarvestPopUp;
	public FightPopUp linkToFightPopUp;
	public ScoutPopUp linkToScoutPopUp;
	public AIFightPopup linkToAIFightPopup;
	public AINestPopUp linkToAINestPopup;

	public Sprite nest;

	public Button buttonBackToNest;

	public GameObject seasonWarning;

	/// <summary>
	/// Fixed size of a soldier party. DiscoveredFightClick needs at least this many idle soldiers
	/// to enable Fight, and decision 1 of WaitForInput sends exactly this many.
	/// </summary>
	private int soldiersRequired = 5;
	/// <summary>
	/// Reads and writes go straight through to GameLogic.SoldierAnts and also update the cache, so
	/// Soldiers += n changes the colony total.
	/// </summary>
	public int Soldiers
	{
		get
		{
			soldiers = gameLink.SoldierAnts;
			return soldiers;
		}
		set 
		{
			soldiers = gameLink.SoldierAnts = value;
		}
	}
	public int Workers
	{
		get
		{
			workers = gameLink.WorkerAnts;
			return workers;
		}
		set 
		{
			workers = gameLink.WorkerAnts = value;
		}
	}

	/// <summary>
	/// Border colour for a tile that ants have left or that was freed. Red marks the selected tile
	/// and yellow marks a tile with player ants on it.
	/// </summary>
	public Color antColor = new Color(110.0f/255.0f, 107.0f/255.0f, 124.0f/255.0f);
	
	/// <summary>
	/// Tiles with a pending player action. WaitForInput adds to it, and TurnOnTiles and ChangeTile
	/// work through it on each call, removing finished tiles through removalList.
	/// </summary>
	public List<GameObject> tilesInQueue = new List<GameObject>();
	/// <summary>
	/// Tiles held by AI ants. AITurnOnTiles handles them, and ChangeAITiles prunes each one once no
	/// AI workers or soldiers remain on it.
	/// </summary>
	public List<GameObject> aitilesInQueue = new List<GameObject>();

	private GameObject selectedTile;

	/// <summary>
	/// Tiles to drop from tilesInQueue. They are found while the queue is being enumerated by
	/// foreach, and changing a List during foreach throws, so removal waits for CleanUpQueue.
	/// </summary>
	public List<GameObject> removalList = new List<GameObject>();

	/// <summary>
	/// Public read access to the tile whose popup is open. The handlers write the backing field
	/// directly, and WaitForInput clears it.
	/// </summary>
	public GameObject SelectedTile
	{
		get
		{
			return selectedTile;
		}
		private set
		{
			selectedTile = value;
		}
	}
	
	void Awake () {
		instance = this;
	}

	void Start () {
		gameLink = gameLogic.GetComponent<GameLogic> ();
	}

	/// <summary>
	/// Clears the lock without closing any popup or touching selectedTile.
	/// </summary>
	public void UnlockMap()
	{
		lockDownMap = false;
	}
	/// <summary>
	/// Opens the explore menu for an undiscovered tile, with ant counts read first so the menu
	/// shows the current colony. WaitForInput decisions 0 and 1 send ants from this menu, and
	/// decision 2 cancels it.
	/// </summary>
	public void UndiscoveredClick(GameObject clickedTile)
	{
		if (lockDownMap == false) {

			ReadAntCounts (gameLink.GetAntCounts());
			guiGroup.SetActive (true);
			lockDownMap = true;
			buttonBackToNest.interactable = false;
			clickedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.red;


			guiGroup.GetComponent<ExploreHandler> ().SetupMenu (clickedTile.GetComponent<Tile> ().GetExpectedScoutingResults ());

			// A revealed AI nest gets a six-entry array of zeros instead of the tile's expected
			// scouting results.
			if(clickedTile.GetComponent<Tile>().tileState == TileState.AINestrevealed)
			{
				guiGroup.GetComponent<ExploreHandler> ().SetupMenu(new int[6]);

			}
			else
			{
				guiGroup.GetComponent<ExploreHandler> ().SetupMenu (clickedTile.GetComponent<Tile> ().GetExpectedScoutingResults ());

			}

			// Stored after the menu is set up so that WaitForInput knows which tile the choice
			// applies to.
			selectedTile = clickedTile;

		}
	}
	/// <summary>
	/// Opens the harvest popup for a discovered tile. WaitForInput decision 3 then sends the number
	/// of workers chosen in linkToHarvestPopUp.
	/// </summary>
	public void DiscoveredHarvestClick(GameObject clickedTile)
	{
		if (lockDownMap == false) {
			selectedTile = clickedTile;
			buttonBackToNest.interactable = false;
			guiHarvestGroup.SetActive (true);
			lockDownMap = true;
			clickedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.red;
			ReadAntCounts (gameLink.GetAntCounts());

			// The button and its label are found by child name, so renaming MapSendWorkerButton or
			// its Text child in the scene breaks this lookup.
			var findButton = guiHarvestGroup.transform.FindChild ("MapSendWorkerButton");
			var button = findButton.transform.gameObject;

			var textChild = button.transform.FindChild ("Text");
			var text = textChild.transform.gameObject;

			// workers was just refreshed by ReadAntCounts above. With no idle workers the button
			// is disabled, and its label font shrinks to fit the longer text.
			if (workers < 1) {
					button.GetComponent<Button> ().interactable = false;
					text.GetComponent<Text> ().fontSize = 24;
					text.GetComponent<Text> ().text = "Not\n enough Workers";
				} else {
					button.GetComponent<Button> ().interactable = true;
					text.GetComponent<Text> ().fontSize = 30;
					text.GetComponent<Text> ().text = "Harvest";
				}
		}
	}

	/// <summary>
	/// Opens the fight setup, or hands a tile whose fight is already marked done to LiveFightPopUp.
	/// The label reads "Chance of winning" against an enemy and "Chance of capture" otherwise.
	/// </summary>
	public void DiscoveredFightClick(GameObject clickedTile)
	{

		if (lockDownMap == false) {
			selectedTile = clickedTile;
			buttonBackToNest.interactable = false;
			// -1 marks a random factor that has not been rolled yet. It is rolled once, 0 to 19
			// because Unity's integer Random.Range excludes the upper bound, and later clicks
			// reuse the same value.
			if(clickedTile.GetComponent<Tile>().RandomFactor == -1)
					clickedTile.GetComponent<Tile>().RandomFactor = Random.Range(0, 20);

			// IsDone is set by TurnOnTiles after a fight turn. Such a tile goes to
			// LiveFightPopUp.PrepareMenu instead of opening the fight setup.
			if(clickedTile.GetComponent<Tile>().IsDone)
			{
				guiLiveFightGroup.GetComponent<LiveFightPopUp>().PrepareMenu(clickedTile.GetComponent<Tile>(), null);
			}
			else
			{
				guiFightGroup.SetActive (true);

			}
			lockDownMap = true;
			clickedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.red;

			if (clickedTile.GetComponent<Tile>().TileHasEnemy) {
					chanceOfWin.text = "Chance of winning:";
				} else {
					chanceOfWin.text = "Chance of capture";
				}

			ReadAntCounts (gameLink.GetAntCounts());

			var findButton = guiFightGroup.transform.FindChild ("MapSendSoldiersButton");
			var button = findButton.transform.gameObject;

			var textChild = button.transform.FindChild ("Text");
			var text = textChild.transform.gameObject;

			// For example, with 4 idle soldiers and soldiersRequired 5 the Fight button is
			// disabled; 5 or more soldiers enables it.
			if (soldiers < soldiersRequired) {
					button.GetComponent<Button> ().interactable = false;
					text.GetComponent<Text> ().fontSize = 24;
					text.GetComponent<Text> ().text = "Not enough Soldiers";
				} else {
					button.GetComponent<Button> ().interactable = true;		
					text.GetComponent<Text> ().fontSize = 30;
					text.GetComponent<Text> ().text = "Fight";
				}
		}
	}
	/// <summary>
	/// Same flow as DiscoveredFightClick for tiles held by AI ants, but the setup goes to
	/// AIFightPopup. Its choices return as decisions 9, 10 or 11, which close guiAIFightGroup.
	/// </summary>
	public void DiscoveredFightAIClick(GameObject clickedTile)
	{
		
		if (lockDownMap == false) {
			selectedTile = clickedTile;
			buttonBackToNest.interactable = false;
			if(clickedTile.GetComponent<Tile>().RandomFactor == -1)
				clickedTile.GetComponent<Tile>().RandomFactor = Random.Range(0, 20);	

			if(clickedTile.GetComponent<Tile>().IsDone)
			{
				guiLiveFightGroup.GetComponent<LiveFightPopUp>().PrepareMenu(clickedTile.GetComponent<Tile>(), null);
			}
			else
			{
				guiAIFightGroup.GetComponent<AIFightPopup>().SetupMenu(clickedTile.GetComponent<Tile>());
				guiAIFightGroup.SetActive (true);
				
			}
			lockDownMap = true;
			clickedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.red;				
		}
	}

	/// <summary>
	/// Switches from the forage camera to the AI nest camera. WaitForInput switches them back on
	/// decision 12, or when it is called with no selected tile.
	/// </summary>
	public void DiscoveredAINestClick(GameObject clickedTile)
	{
		if (lockDownMap == false) {
			selectedTile = clickedTile;
			// The back button is hidden rather than only disabled, because the AI nest view swaps
			// cameras; WaitForInput shows it again.
			buttonBackToNest.gameObject.SetActive(false);
			guiAINestGroup.GetComponent<AINestPopUp>().SetupMenu(clickedTile.GetComponent<Tile>());
			guiAINestGroup.SetActive (true);
			forageCamera.SetActive(false);
			aiNestCamera.SetActive(true);
			lockDownMap = true;
			clickedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.red;

			ReadAntCounts (gameLink.GetAntCounts());
		}
	}

	/// <summary>
	/// Opens the send-home popup for a tile with player ants. Decision 6 marks the tile Returning,
	/// and decision 7 leaves the ants where they are.
	/// </summary>
	public void HarvestSendHomeClick(GameObject clickedTile)
	{
		if (lockDownMap == false) {
            selectedTile = clickedTile;
            buttonBackToNest.interactable = false;
            guiSendHomeGroup.SetActive(true);
			lockDownMap = true;
			clickedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.red;

			ReadAntCounts (gameLink.GetAntCounts());
		}
	}
	/// <summary>
	/// Opens the scouting popup. Decision 8 puts the chosen number of workers on the clicked tile
	/// in Scouting state.
	/// </summary>
	public void NestScoutClick(GameObject clickedTile)
	{
		if (lockDownMap == false) {
			selectedTile = clickedTile;
			buttonBackToNest.interactable = false;
			guiScoutGroup.SetActive (true);
			lockDownMap = true;

			ReadAntCounts (gameLink.GetAntCounts());

			var findButton = guiScoutGroup.transform.FindChild ("MapSendWorkerButton");
			var button = findButton.transform.gameObject;

			var textChild = button.transform.FindChild ("Text");
			var text = textChild.transform.gameObject;

			if (workers < 1) {
					button.GetComponent<Button> ().interactable = false;
					text.GetComponent<Text> ().text = "Not\n enough Workers";
				} else {
					button.GetComponent<Button> ().interactable = true;
					text.GetComponent<Text> ().text = "Send";
				}
		}
	}
	/// <summary>
	/// Removes every collected tile from tilesInQueue and then empties removalList, so no entry is
	/// carried into the next call.
	/// </summary>
	void CleanUpQueue()
	{
		foreach (var tileToRemove in removalList) {
			tilesInQueue.Remove(tileToRemove);
		}
		removalList.Clear ();
	}

	/// <summary>
	/// Advances every queued player tile by one step. TurnOnTiles settles harvests, fights and
	/// captures first. The loop then brings home ants from tiles being discovered, scared free or
	/// sent home, and the nest's scouting party marks the next unscouted tile.
	/// </summary>
	public void ChangeTile()
	{
		TurnOnTiles ();		
		GameObject nestTile = null;

		foreach (GameObject tile in tilesInQueue) 
		{
			if (tile.GetComponent<Tile>().tileState == TileState.Discovering) 
			{
				// Example: turn 7 falls in the 6 to 8 band and divides yield by 2, while turn 9 or
				// later divides it by 3. These match the -50% and -66% that SetSeasonWarning
				// shows.
				int seasonDivisor = 1;

                //weniger Nahrung im Herbst und Winter
                if (gameLink.turn > 5 && gameLink.turn < 9) {
					seasonDivisor = 2;
				}  		
                else if (gameLink.turn >= 9) {
					seasonDivisor = 3;
				}

                // Carbon bonus grows by one step for every 5 of YearCounter, capped at 7 steps.
                // YearCounter 12 gives 12/5 = 2 and +20 carbon, and from 35 on the bonus stays at
                // +70. It applies only to tiles that already hold carbon and is added before
                // DiscoverTile receives the season divisor.
                int propCount = gameLink.YearCounter / 5;
                if (propCount > 7) { propCount = 7; }
                if (tile.GetComponent<Tile>().TileContentCarbon > 0)
                {
                    tile.GetComponent<Tile>().TileContentCarbon += 10 * propCount;
                    TutorialControl.instance.waitingforHarvest = true;
				}

				// && binds tighter than ||, so this reads as (protein and no enemy) or material.
				// Protein guarded by an enemy does not raise the harvest flag, but material always
				// does.
				if(tile.GetComponent<Tile>().TileContentProt > 0 && !tile.GetComponent<Tile>().TileHasEnemy || tile.GetComponent<Tile>().TileContentMaterial > 0) 
				{
				        TutorialControl.instance.waitingforHarvest = true; 
				}
				if(tile.GetComponent<Tile>().TileHasEnemy)
				{
						TutorialControl.instance.waitingforFight = true;
				}

				tile.GetComponent<Tile>().DiscoverTile(seasonDivisor);

				//Überleben die Arbeiterinnen auf der Map?
				//wenn nicht, sterben sie und werden der Dead Ants - Anzahl hinzugefügt.
				if (!gameLink.isItWinter)
					Workers += tile.GetComponent<Tile>().WorkersOnTile;
				else
					gameLink.DeadWorkerAnts += tile.GetComponent<Tile>().WorkersOnTile;
				
				//Überleben die Soldatinnen?
				if (!gameLink.isItWinter)
					Soldiers += tile.GetComponent<Tile>().SoldiersOnTile;
				else
					gameLink.DeadSoldierAnts += tile.GetComponent<Tile>().SoldiersOnTile;

				// Emptied after the ants are credited, so the same ants cannot be counted again if
				// the tile stays queued.
				tile.GetComponent<Tile>().SoldiersOnTile = 0;
				tile.GetComponent<Tile>().WorkersOnTile = 0;
			}


			// Soldiers sent to scare AI ants away come back, or die in winter. The AI workers on
			// the tile return to their colony through AIController.Receiver, and the tile is
			// marked Liberated and cleared of AI.
			if(tile.GetComponent<Tile>().tileState == TileState.ScaringAway)
			{
				
				//Überleben die Soldatinnen?
				if (!gameLink.isItWinter)
					Soldiers += tile.GetComponent<Tile>().SoldiersOnTile;
				else
					gameLink.DeadSoldierAnts += tile.GetComponent<Tile>().SoldiersOnTile;
					
				tile.GetComponent<Tile>().SoldiersOnTile = 0;
                tile.GetComponent<Tile>().WorkersOnTile = 0;

                AIController.instance.Receiver(tile.GetComponent<Tile>().AiID, "worker", tile.GetComponent<Tile>().AIWorkersOnTile);

                // Only carbon or protein turns the tile into HasFood here. Material alone does
                // not, unlike the Returning case below.
                if (tile.GetComponent<Tile>().TileContentProt > 0 || tile.GetComponent<Tile>().TileContentCarbon > 0)
                    tile.GetComponent<Tile>().tileState = TileState.HasFood;
                   
				tile.GetComponent<Tile>().Liberated = true;
				tile.GetComponent<Tile>().RemoveAI();
				tile.GetComponent<Tile>().EnableAntSprite("Undo");			
				tile.GetComponent<Tile>().ShowTileText("Contains: ");	
				tile.transform.FindChild("Border").GetComponent<SpriteRenderer>().color = antColor;

			}

			// Workers sent home with decision 6. The tile becomes HasFood again if any resource is
			// left, and the sweep at the end of this method then removes it from the queue.
			if(tile.GetComponent<Tile>().tileState == TileState.Returning)
			{
				if (!gameLink.isItWinter)
					Workers += tile.GetComponent<Tile>().WorkersOnTile;
				else
					gameLink.DeadWorkerAnts += tile.GetComponent<Tile>().WorkersOnTile;


				//Überleben die Soldatinnen?
				if (!gameLink.isItWinter)
					Soldiers += tile.GetComponent<Tile>().SoldiersOnTile;
				else
					gameLink.DeadSoldierAnts += tile.GetComponent<Tile>().SoldiersOnTile;
				
				tile.GetComponent<Tile>().SoldiersOnTile = 0;
                tile.GetComponent<Tile>().WorkersOnTile = 0;

                if (tile.GetComponent<Tile>().TileContentProt > 0 || tile.GetComponent<Tile>().TileContentCarbon > 0 || tile.GetComponent<Tile>().TileContentMaterial > 0)
                    tile.GetComponent<Tile>().tileState = TileState.HasFood;

				tile.GetComponent<Tile>().EnableAntSprite("Undo");			
				tile.GetComponent<Tile>().ShowTileText(string.Empty);	
				tile.transform.FindChild("Border").GetComponent<SpriteRenderer>().color = antColor;
			}
			// The tile named "15 8" is the player's nest; it is dealt with after the loop so the
			// scouting search below runs once.
			if(tile.name == "15 8")
			{
				nestTile = tile;
			}


		}
		// The nest tile is set to Depleted, so the final sweep takes it out of the queue.
		if(nestTile != null)
		{
			nestTile.GetComponent<Tile>().EnableAntSprite("Undo");
			nestTile.GetComponent<Tile>().tileState = TileState.Depleted;


			if (!gameLink.isItWinter)
				Workers += nestTile.GetComponent<Tile>().WorkersOnTile;
			else
				gameLink.DeadWorkerAnts += nestTile.GetComponent<Tile>().WorkersOnTile;

			GameObject orgBubble = null;
			var distance = float.PositiveInfinity;
			var currentPosition = nestTile.transform.position;

			bool causedDeath = false;
			// The nest's worker count serves as a chance in tenths. Random.Range(1,11) gives 1 to
			// 10, so 3 workers make the roll succeed 30% of the time, and 10 or more always
			// succeed.
			int chanceOfDying = nestTile.GetComponent<Tile>().WorkersOnTile;
			nestTile.GetComponent<Tile>().WorkersOnTile = 0;
			if(Random.Range(1,11) <= chanceOfDying)
			{
				causedDeath = true;
			}

			//scout nearest unscouted bubble; after deaths only bubbles with carbon and without mushrooms
			foreach (var bubbleTile in GridBuilder.instance.cellList) 
			{
				// Squared distance is enough to compare which tile is nearest, and it avoids a
				// square root.
				var diff = bubbleTile.transform.position - currentPosition;
				var curDistance = diff.sqrMagnitude;
				if(causedDeath && (bubbleTile.GetComponent<Tile>().TileContentCarbon <= 0 || bubbleTile.GetComponent<Tile>().TileHasMushroom))
				{
					continue;
				}
				// Candidates must still be Forbidden and not yet scouted. On equal distance the
				// first tile in cellList wins, because the test is strictly less-than.
				if (curDistance < distance && bubbleTile.GetComponent<Tile>().tileState == TileState.Forbidden && bubbleTile.GetComponent<Tile>().Content.scouted == 0)
				{

					distance = curDistance;
					orgBubble = bubbleTile;
				}
			}

			// With no candidate left, nothing is scouted this turn. Otherwise the first scout icon
			// goes under the tile's Shade child, slightly in front at z -0.1, and scouted = 1
			// keeps the tile out of later searches.
			if (orgBubble != null) {

				var orgIcon = Instantiate (GridBuilder.instance.scoutIcons [0]);


				orgIcon.transform.parent = orgBubble.transform.FindChild ("Shade");
				orgIcon.transform.localPosition = new Vector3 (0, 0, -0.1f);
				orgBubble.GetComponent<Tile> ().Content.scouted = 1;
			}
			nestTile = null;
		}
		SetSeasonWarning();

		// Walks backwards and only collects tiles; CleanUpQueue does the removal. Tiles in other
		// states stay queued, such as Harvesting, Fighting, Capturing, Scouting or an explored AI
		// nest whose IsDone is true.
		for(int i = tilesInQueue.Count - 1; i >= 0; i--)
		{
			var currentState = tilesInQueue[i].GetComponent<Tile>().tileState;

			if(currentState == TileState.HasEnemy || currentState == TileState.HasFood || currentState == TileState.Depleted
				|| currentState == default(TileState) || currentState == TileState.Undiscovered || currentState == TileState.AINestDestroyed
				|| (currentState == TileState.AINestexplored && !tilesInQueue[i].GetComponent<Tile>().IsDone))
				removalList.Add(tilesInQueue[i]);
		}
		CleanUpQueue();
	}

	/// <summary>
	/// Updates AI-held tiles through AITurnOnTiles, then drops every tile left with no AI workers
	/// and no AI soldiers.
	/// </summary>
	public void ChangeAITiles()
	{
		AITurnOnTiles();
		List<GameObject> listToRemove = new List<GameObject>();
		for(int i = aitilesInQueue.Count -1; i >= 0; i--)
		{
			if(aitilesInQueue[i].GetComponent<Tile>().AIWorkersOnTile == 0 && aitilesInQueue[i].GetComponent<Tile>().AISoldiersOnTile == 0)
				listToRemove.Add(aitilesInQueue[i]);
		}
		foreach(GameObject tileToRemove in listToRemove)
		{
		aitilesInQueue.Remove(tileToRemove);
		}
		listToRemove.Clear();

	}

    /// <summary>
    /// Shows the autumn or winter yield warning based on the turn number. On turn 0 the warning is
    /// hidden, and on turns 1 to 5 it is left as it was.
    /// </summary>
    public void SetSeasonWarning() {
        int turn = gameLink.turn;
        if (turn > 5 && turn < 9) {
            seasonWarning.SetActive(true);
            seasonWarning.GetComponentInChildren<Text>().text = "Autumn: New tiles yield <color=red>-50%</color>";
        } else if (turn >= 9) {
            seasonWarning.SetActive(true);
            seasonWarning.GetComponentInChildren<Text>().text = "Winter: New tiles yield <color=red>-66%</color>";
        } else if (turn == 0) {
            seasonWarning.SetActive(false);
        }
	}

	/// <summary>
	/// Each AI tile takes the first matching case: AI workers harvesting; AI soldiers holding the
	/// tile; or AI soldiers on a fight tile where the player sent only workers.
	/// </summary>
	void AITurnOnTiles()
	{
        foreach (var tile in aitilesInQueue)
		{
			var curTile = tile.GetComponent<Tile>();
			string ttext = string.Empty;
			if(curTile.AIHarvest)
			{
				// AI workers harvest only while the player has no soldiers on the tile and it is
				// neither being fought over nor captured.
				if(curTile.tileState != TileState.Fighting && curTile.tileState != TileState.Capturing && curTile.SoldiersOnTile == 0)
				{
					if(GameLogic.instance.turn<11)
					{
						//Workeranzahl on tile reduziert menge im Bubble
						if(curTile.TileContentCarbon>0)
						{	
							// Each AI worker takes one unit per turn, carbon before protein.
							// Example: 12 workers on 8 carbon send 8 to the AI and leave 0, which
							// triggers the check below that sends the workers home and frees the
							// tile.
							if(curTile.TileContentCarbon>=curTile.AIWorkersOnTile)
							{
								AIController.instance.Receiver(curTile.AiID, "chd", curTile.AIWorkersOnTile);
								curTile.TileContentCarbon-=curTile.AIWorkersOnTile;
							}
							else
							{
								AIController.instance.Receiver(curTile.AiID, "chd", curTile.TileContentCarbon);
								curTile.TileContentCarbon=0;
							}
						
						
							//CheckForLose
							if(curTile.TileContentCarbon<=0)
							{
								curTile.TileContentCarbon=0;
								AIController.instance.Receiver(curTile.AiID, "worker", curTile.AIWorkersOnTile);
								curTile.RemoveAI();
								ttext = "Empty";
								curTile.ShowTileText(ttext);
								if(curTile.tileState == TileState.HasEnemy)
									curTile.tileState = TileState.Depleted;
							}
						}
						else if(curTile.TileContentProt>0)
						{

							if(curTile.TileContentProt >= curTile.AIWorkersOnTile)
							{
								AIController.instance.Receiver(curTile.AiID, "prot", curTile.AIWorkersOnTile);
								curTile.TileContentProt-=curTile.AIWorkersOnTile;
							}
							else
							{
								AIController.instance.Receiver(curTile.AiID, "prot", curTile.TileContentProt);
								curTile.TileContentProt=0;
							}
						
							//CheckForLose
							if(curTile.TileContentProt<=0)
							{
								curTile.TileContentProt=0;
								AIController.instance.Receiver(curTile.AiID, "worker", curTile.AIWorkersOnTile);
								curTile.RemoveAI();
								ttext = "Empty";
								if(curTile.tileState == TileState.HasEnemy)
									curTile.tileState = TileState.Depleted;
								curTile.ShowTileText(ttext);
							}
						}
					}
					else if(GameLogic.instance.turn>=10)
					{
						// Reached only from turn 11 on, because lower turns take the branch above.
						// The AI harvesters then go home and the tile is freed without harvesting.
						AIController.instance.Receiver(curTile.AiID, "worker", curTile.AIWorkersOnTile);
						curTile.RemoveAI();
						curTile.ShowTileText(string.Empty);
						if(curTile.tileState == TileState.HasEnemy)
							curTile.tileState = TileState.HasFood;
					}
				}
			}
			else if(curTile.AISoldiersOnTile > 0 && curTile.tileState != TileState.Fighting && curTile.AIHarvest == false)
			{
				// AI soldiers occupying a tile count AIFightTimer down, losing some soldiers each
				// turn, and leave once it reaches zero.
				if(curTile.AIFightTimer > 0)
				{
					curTile.AIFightTimer--;
					// Unity's integer Random.Range excludes the maximum, so 9 soldiers lose 0 to 2
					// per turn, and fewer than 6 soldiers lose none.
					var deaths = Random.Range(0, curTile.AISoldiersOnTile/3);
					curTile.AISoldiersOnTile -= deaths;
					AIController.instance.Receiver(curTile.AiID, "deadsoldier", deaths);
				}
				else
				{
					// When the timer runs out, the soldiers and any protein go back to the AI
					// colony. The tile is refilled with 10 to 50 carbon, since Random.Range(1,6)
					// gives 1 to 5, and becomes HasFood if the player has discovered it.
					AIController.instance.Receiver(curTile.AiID, "soldier", curTile.AISoldiersOnTile);
					AIController.instance.Receiver(curTile.AiID, "prot", curTile.TileContentProt);
					curTile.TileContentProt = 0;
					curTile.RemoveAI();
					curTile.IsDone = false;
					curTile.IsEmpty = false;
					curTile.TileHasEnemy = false;
					Debug.Log(curTile.name + " liberated");
					curTile.TileContentCarbon = 10*Random.Range(1,6);
					if(curTile.tileState != TileState.Undiscovered && curTile.tileState != default(TileState))
						curTile.tileState = TileState.HasFood;			
					ttext = "Contains:";
					curTile.ChangeTileText(ttext, 1);	
					curTile.TileHasAIAnts = false;
				}
			}
			else if(curTile.AISoldiersOnTile > 0 && curTile.tileState == TileState.Fighting && curTile.WorkersOnTile > 0 && curTile.SoldiersOnTile == 0)
			{
					// Player workers caught with no soldiers lose Random.Range(0, workers/10). For
					// example, 25 workers give Random.Range(0,2), so 0 or 1 dies. The rest rejoin
					// the colony and the AI soldiers go home.
					var deaths = Random.Range(0, curTile.WorkersOnTile/10);
					GameLogic.instance.DeadWorkerAnts+=deaths;
					curTile.WorkersOnTile-= deaths;
					GameLogic.instance.WorkerAnts+=curTile.WorkersOnTile;
					curTile.WorkersOnTile = 0;
					if(curTile.TileContentCarbon > 0 || curTile.TileContentProt > 0)
						curTile.tileState = TileState.HasFood;	
					AIController.instance.Receiver(curTile.AiID, "soldier", curTile.AISoldiersOnTile);		
					curTile.AISoldiersOnTile = 0;
					curTile.AiID = 0;			
					ttext = "Contains:";
					curTile.ChangeTileText(ttext, 1);	
					curTile.TileHasAIAnts = false;
					curTile.EnableAntSprite("Undo");
			}
		}
	}



	/// <summary>
	/// Settles the queued tiles that ChangeTile's own loop skips: finished outcomes (IsDone),
	/// harvesting workers, and fights, captures and AI nest fights that are starting. A capture
	/// takes two calls: the first rolls the outcome and sets IsDone while the state stays
	/// Capturing, and the next returns the ants.
	/// </summary>
	void TurnOnTiles()
	{
		foreach (GameObject tile in tilesInQueue) 
		{
			var curTile = tile.GetComponent<Tile>();
			if(curTile.tileState == TileState.Discovering 
				|| curTile.tileState == TileState.HasFood
				|| curTile.tileState == TileState.Returning
				|| curTile.tileState == TileState.Scouting
				|| curTile.tileState == TileState.ScaringAway)
					continue;

			string text = string.Empty;


			// Tiles whose outcome is already decided. After the branch below picks the label, the
			// soldiers on the tile return (or die in winter) and the tile leaves the queue.
			if (curTile.IsDone == true) {
				if(curTile.tileState == TileState.HasLost)
				{
					text = curTile.TileContentNameOriginal;
					curTile.SoldiersOnTile = 0;
					curTile.tileState = TileState.HasEnemy;
				}
				else if(curTile.TileHasLice)
				{
					text = "Lice";
					curTile.SoldiersOnTile = 0;
				}
				else if(curTile.tileState == TileState.Capturing && curTile.IsDone)
				{
					if(curTile.TileHasAIAnts)
					{
						text = "Ants!";
						curTile.tileState = TileState.HasEnemy;

					}
					else
					{
						text = "Found:";
						curTile.tileState = TileState.HasFood;
					}
						if (!gameLink.isItWinter)
						{
							Workers += curTile.WorkersOnTile;
							curTile.EnableAntSprite("Undo");
						}
						else
						{
							gameLink.DeadWorkerAnts += curTile.WorkersOnTile;
							curTile.EnableAntSprite("Undo");
						}

						curTile.IsDone = false;
						curTile.WorkersOnTile = 0;
				}
				else if(curTile.tileState == TileState.Fighting && curTile.TileContentProt == 0)
				{
				}
				else if(curTile.tileState == TileState.AINestFight || curTile.tileState == TileState.AINestexplored)
				{
					curTile.tileState = TileState.AINestexplored;
					text = "\n" + curTile.GetNameOfAI() + "\nAnt Colony";

				}
				//Fight tiles and caputred tiles are set free
				else if(curTile.TileHasEnemy == false && curTile.TileContentCarbon <= 0 && curTile.TileContentProt <= 0 && curTile.TileContentMaterial <= 0 && curTile.tileState != TileState.AINestexplored)
				{
					text = "\n Area cleaned";
					curTile.EnableAntSprite("Undo");
					curTile.TileContentProt = 0;
					curTile.tileState = TileState.Depleted;
				}
				curTile.ShowTileText (text);

				if (!gameLink.isItWinter)
				{
					Soldiers += curTile.SoldiersOnTile;
					curTile.EnableAntSprite("Undo");
				}
				else
				{
					gameLink.DeadSoldierAnts += curTile.SoldiersOnTile;
					curTile.EnableAntSprite("Undo");

				}
				
				curTile.SoldiersOnTile = 0;
				curTile.IsDone = false;
				removalList.Add(tile);
			} else if (curTile.WorkersOnTile > 0 && curTile.tileState != TileState.Fighting && curTile.tileState != TileState.Capturing  && curTile.tileState != TileState.AINestFight) {
				
				int tempProt = 0;
				int tempCarbon = 0;
				int tempConstruction = 0;
				// Recorded before harvesting, so carbon from a mushroom tile is never credited,
				// even on the turn the mushroom is cleared.
				bool hadMushroom = curTile.TileHasMushroom;
				text = "Harvesting";
				if (curTile.TileContentCarbon > 0) {
					tempCarbon = curTile.TileContentCarbon;
					// Each worker takes one unit of every resource per turn, at most what is left.
					curTile.TileContentCarbon -= Mathf.Min(curTile.WorkersOnTile, curTile.TileContentCarbon);
				}
				if (curTile.TileContentProt > 0) {
					tempProt = curTile.TileContentProt;
					curTile.TileContentProt -= Mathf.Min(curTile.WorkersOnTile, curTile.TileContentProt);
				}
				if (curTile.TileContentMaterial > 0) {
				
				tempConstruction = curTile.TileContentMaterial;
				curTile.TileContentMaterial -= Mathf.Min(curTile.WorkersOnTile, curTile.TileContentMaterial);
				}


				// Example: 10 workers on 25 carbon and 4 protein leave 15 carbon and 0 protein,
				// crediting 10 carbon and 4 protein. Only when all three resources reach 0 is the
				// tile Depleted. It then adds 25 score, plus 3 mushroom if it had one, and the
				// workers come home.
				if (curTile.TileContentCarbon <= 0 && curTile.TileContentProt <= 0 && curTile.TileContentMaterial <= 0) {
					curTile.TileContentCarbon = 0;
					curTile.TileContentProt = 0;
					curTile.TileContentMaterial = 0;
					curTile.IsDone = true;
					curTile.IsEmpty = true;

					if(curTile.TileHasMushroom)
					{
						gameLink.Mushroom+= 3;
						curTile.TileHasMushroom = false;
					}
					gameLink.Score+=25;

					text = "\n Area cleaned";
					curTile.EnableAntSprite("Undo");				
					curTile.tileState = TileState.Depleted;



					if (!gameLink.isItWinter)
						Workers += curTile.WorkersOnTile;
					else
						gameLink.DeadWorkerAnts += curTile.WorkersOnTile;


					curTile.WorkersOnTile = 0;
				}
				// Credited amounts are before-minus-after differences, which are 0 for any
				// resource the tile did not hold.
				if(gameLink.gameStats != null)
					gameLink.gameStats.collectedProt += (tempProt - curTile.TileContentProt);
				gameLink.FoodProtein += (tempProt - curTile.TileContentProt);
				if (!hadMushroom) {
					gameLink.FoodCarbon += (tempCarbon - curTile.TileContentCarbon);
					if(gameLink.gameStats != null)
						gameLink.gameStats.collectedCHD += (tempCarbon - curTile.TileContentCarbon);
				}
				gameLink.ConstructionMaterial += (tempConstruction - curTile.TileContentMaterial);

				curTile.ShowTileText (text);
			} else if (curTile.tileState == TileState.Fighting && curTile.AIHarvest == false) {
				curTile.tileState = TileState.HasEnemy;
				curTile.IsDone = true;
				curTile.SpawnFightSign();
			}
			else if(curTile.tileState == TileState.Fighting && curTile.AIHarvest == true)
			{
				curTile.tileState = TileState.HasEnemy;
				curTile.IsDone = true;
				curTile.SpawnFightSign();
			}
			else if(curTile.tileState == TileState.Capturing)
			{
				// Random.Range(0,101) gives 0 to 100. Values 50 to 100 (51 values) are a success,
				// 0 to 19 (20 values) a failure with losses, and 20 to 49 a failure without
				// losses.
				int random = Random.Range(0,101);

				if(random > 49)
				{
					curTile.IsDone = true;

					// At least one worker is captured. 35 AI workers give Random.Range(1,3), so 1
					// or 2, and small counts are clamped up to 1.
					int captures = Random.Range(1, curTile.AIWorkersOnTile/10);
					captures = captures < 1 ? 1 : captures;
					string temptext = "workers \nwere";
					if(captures == 1)
						temptext = "worker \nwas";
					curTile.WorkersOnTile+=captures;
					
					text = captures + " " + temptext + " captured" + "\n...returning";
                    // The AI gets back its workers minus the captured ones, and the captures are
                    // reported to it as dead workers.
                    AIController.instance.Receiver(curTile.AiID, "worker", curTile.AIWorkersOnTile - captures);
                    AIController.instance.Receiver(curTile.AiID, "deadworker", captures, 5);

					curTile.Liberated = true;
					curTile.RemoveAI();
					curTile.ChangeTileText(text, 0);
				}
				else if(random < 20)
				{
					// At least one soldier dies. With 5 soldiers, Random.Range(0,5) gives 0 to 4,
					// and a roll of 0 becomes 1.
					int losses = Random.Range(0, curTile.SoldiersOnTile);
					losses = losses <= 0 ? 1 : losses;
					
					string temptext = " Soldiers died\n";
					if(losses == 1)
						temptext = " Soldier died\n";

					curTile.IsDone = true;
					text = "Failed\n" + losses + temptext + "...returning"; 
					curTile.Liberated = false;
					curTile.SoldiersOnTile -= losses;
					GameLogic.instance.DeadSoldierAnts += losses;
					
					curTile.ChangeTileText(text, 0);
				}
				else{
					curTile.IsDone = true;
					text = "Failed\n ...returning"; 
					curTile.Liberated = false;
					
					curTile.ChangeTileText(text, 0);
				}
			}
			else if(curTile.tileState == TileState.AINestFight)
			{
				// An AI nest fight moves to AINestexplored and shows a fight sign.
				curTile.tileState = TileState.AINestexplored;
				curTile.SpawnFightSign();
			}

		}
		CleanUpQueue();
	}

	/// <summary>
	/// Expects values[0] to be workers and values[1] to be soldiers, as GameLogic.GetAntCounts returns
	/// them.
	/// </summary>
	void ReadAntCounts(int[] values)
	{
		workers = values [0];
		soldiers = values [1];
	}

	/// <summary>
	/// Applies the choice from the open popup to selectedTile. Decisions 0 and 1 send 10 workers or
	/// soldiersRequired soldiers to discover, 2 cancels, 3 harvests, 4 fights, 5 closes, 6 sends
	/// workers home and 7 cancels that, 8 scouts, 9, 10 and 11 scare away, capture or fight AI
	/// ants, and 12 leaves the AI nest view.
	/// </summary>
	public void WaitForInput(int decision)
	{
		ReadAntCounts (gameLink.GetAntCounts());
		// With no selected tile, every popup is closed, the map is unlocked and the forage camera
		// is restored, so this call also works as a general close.
		if (selectedTile == null) {
			guiGroup.SetActive (false);
			lockDownMap = false;
			guiHarvestGroup.SetActive (false);
			guiAINestGroup.SetActive (false);
			guiAIFightGroup.SetActive (false);
			guiFightGroup.SetActive (false);
			buttonBackToNest.gameObject.SetActive(true);
			guiHarvestGroup.SetActive (false);
			guiFightGroup.SetActive (false);
			guiLiceGroup.SetActive (false);
			guiScoutGroup.SetActive (false);
			guiSendHomeGroup.SetActive(false);
			guiScoutGroup.SetActive(false);
			aiNestCamera.SetActive(false);
			forageCamera.SetActive(true);
			return;
		}
		if (decision == 0) {
			selectedTile.GetComponent<Tile>().EnableAntSprite("Workers");
			guiGroup.SetActive (false);
			lockDownMap = false;
			Workers -= 10;
			selectedTile.GetComponent<Tile>().WorkersOnTile = 10;
			selectedTile.GetComponent<Tile> ().tileState = TileState.Discovering;
			selectedTile.GetComponent<MapSpawner> ().SpawnDiscoveryAnts (AntRole.Worker);
			tilesInQueue.Add (selectedTile);
			selectedTile = null;
		}

		// This starts a new if chain rather than an else-if; decision 0 matches none of its
		// branches, so the selectedTile it cleared is not used below.
		if (decision == 1) {
			selectedTile.GetComponent<Tile>().EnableAntSprite("Soldiers");
			guiGroup.SetActive (false);
			lockDownMap = false;
			Soldiers -= soldiersRequired;
			selectedTile.GetComponent<Tile>().SoldiersOnTile = soldiersRequired;
			selectedTile.GetComponent<Tile> ().tileState = TileState.Discovering;
			selectedTile.GetComponent<MapSpawner> ().SpawnDiscoveryAnts (AntRole.Soldier);
			tilesInQueue.Add (selectedTile);

		} else if (decision == 2) {
			selectedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = selectedTile.GetComponent<Tile> ().borderColor;
			guiGroup.SetActive (false);
			guiHarvestGroup.SetActive (false);
			guiAINestGroup.SetActive (false);
			guiAIFightGroup.SetActive (false);
			lockDownMap = false;
			buttonBackToNest.gameObject.SetActive(true);
			selectedTile = null;
		}

		else if (decision == 3) {
			// WorkersOnTile is set before the subtraction, so the colony loses exactly the amount
			// chosen in the harvest popup.
			selectedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.yellow;
			selectedTile.GetComponent<Tile>().WorkersOnTile = linkToHarvestPopUp.selectedAmountOfWorkers;
			guiHarvestGroup.SetActive (false);
			lockDownMap = false;
			Workers -= selectedTile.GetComponent<Tile>().WorkersOnTile;
			selectedTile.GetComponent<Tile>().tileState = TileState.Harvesting;
			selectedTile.GetComponent<Tile> ().EnableAntSprite ("Workers");
			tilesInQueue.Add (selectedTile);
		} else if (decision == 4) {
			selectedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.yellow;
			guiFightGroup.SetActive (false);
			lockDownMap = false;
			// The popup's soldier count and win chance are copied onto the tile so they stay with
			// it after the popup closes.
			selectedTile.GetComponent<Tile>().SoldiersOnTile = linkToFightPopUp.selectedAmountOfSoldiers;
			Debug.Log ("selected amount: "+linkToFightPopUp.selectedAmountOfSoldiers);
			Soldiers -= selectedTile.GetComponent<Tile>().SoldiersOnTile;
			selectedTile.GetComponent<Tile>().ChanceOfWinning = linkToFightPopUp.chanceOfWinning;
			selectedTile.GetComponent<Tile> ().EnableAntSprite ("Soldiers");
			selectedTile.GetComponent<Tile> ().tileState = TileState.Fighting;
			tilesInQueue.Add (selectedTile);
		} else if (decision == 5) {
			selectedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = antColor;
			guiHarvestGroup.SetActive (false);
			guiFightGroup.SetActive (false);
			guiLiceGroup.SetActive (false);
			guiScoutGroup.SetActive (false);
			lockDownMap = false;
		} else if (decision == 6) {
			selectedTile.GetComponent<Tile>().EnableAntSprite("Workers");
			guiSendHomeGroup.SetActive (false);
			lockDownMap = false;
			// ChangeTile then brings these workers home and updates the tile.
			selectedTile.GetComponent<Tile>().tileState = TileState.Returning;
			selectedTile.GetComponent<Tile>().ShowTileText("Returning");
			tilesInQueue.Add(selectedTile);
		
		} else if (decision == 7) {
			selectedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.yellow;
			guiSendHomeGroup.SetActive (false);
			lockDownMap = false;
		}
		 else if (decision == 8) {
			selectedTile.GetComponent<Tile>().EnableAntSprite("Workers");
			guiScoutGroup.SetActive (false);
			selectedTile.GetComponent<Tile>().WorkersOnTile = linkToScoutPopUp.selectedAmountOfWorkers;
			Workers -= selectedTile.GetComponent<Tile>().WorkersOnTile;
			// No border colour is set here. Scouting tiles are skipped by TurnOnTiles and stay in
			// the queue through ChangeTile's final sweep.
			selectedTile.GetComponent<Tile>().tileState = TileState.Scouting;
			lockDownMap = false;
			tilesInQueue.Add (selectedTile);
		}
		 else if (decision == 9) 
		{
			selectedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.yellow;
			selectedTile.GetComponent<Tile>().EnableAntSprite("Soldiers");
			// Unlike decision 4, no soldier count is moved here. ChangeTile later adds whatever
			// SoldiersOnTile holds back to the colony.
			selectedTile.GetComponent<Tile>().tileState = TileState.ScaringAway;
			guiAIFightGroup.SetActive (false);
			lockDownMap = false;
			tilesInQueue.Add (selectedTile);
		}
		 else if (decision == 10) 
		{
			selectedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.yellow;
			selectedTile.GetComponent<Tile>().EnableAntSprite("Soldiers");
			selectedTile.GetComponent<Tile>().tileState = TileState.Capturing;
			guiAIFightGroup.SetActive (false);
			selectedTile.GetComponent<Tile>().ChangeTileText("Capturing", 0);
			lockDownMap = false;

			tilesInQueue.Add (selectedTile);
		}
		else if (decision == 11) 
		{
			selectedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.yellow;
			selectedTile.GetComponent<Tile>().EnableAntSprite("Soldiers");
			// Takes the same Fighting path in TurnOnTiles as decision 4.
			selectedTile.GetComponent<Tile>().tileState = TileState.Fighting;
			guiAIFightGroup.SetActive (false);
			lockDownMap = false;
			tilesInQueue.Add (selectedTile);
		}
		else if (decision == 12) 
		{
			selectedTile.transform.FindChild ("Border").GetComponent<SpriteRenderer> ().color = Color.yellow;
			// Leaving the AI nest view restores the forage camera and the back button, and queues
			// the nest tile.
			aiNestCamera.SetActive(false);
			forageCamera.SetActive(true);
			buttonBackToNest.gameObject.SetActive(true);
			lockDownMap = false;
			tilesInQueue.Add (selectedTile);

		}

		// Reached after every decision, including those that already cleared selectedTile, so the
		// back button works again and no tile stays selected.
		buttonBackToNest.interactable = true;
		selectedTile = null;
	}


	/// <summary>
	/// Ends the year on every map cell. Player ants still on tiles count as dead, AI ants go back
	/// to their colonies, each tile is reset, and the map returns to its starting view.
	/// </summary>
	public void WinterReset()
	{
		foreach (GameObject tile in GridBuilder.instance.cellList) {

			gameLink.DeadWorkerAnts += tile.GetComponent<Tile>().WorkersOnTile;
			tile.GetComponent<Tile>().WorkersOnTile = 0;

			gameLink.DeadSoldierAnts += tile.GetComponent<Tile>().SoldiersOnTile;
			tile.GetComponent<Tile>().SoldiersOnTile = 0;

			if (tile.GetComponent<Tile>().TileHasAIAnts)
			{
				AIController.instance.Receiver(tile.GetComponent<Tile>().AiID, "worker", tile.GetComponent<Tile>().AIWorkersOnTile);
				tile.GetComponent<Tile>().AIWorkersOnTile = 0;

				AIController.instance.Receiver(tile.GetComponent<Tile>().AiID, "soldier", tile.GetComponent<Tile>().AISoldiersOnTile);
				tile.GetComponent<Tile>().AISoldiersOnTile = 0;

				tile.GetComponent<Tile>().TileHasAIAnts = false;
				tile.GetComponent<Tile>().AiID = 0;
			}

			tile.GetComponent<Tile>().ResetAfterWinter();
		}
		GridBuilder.instance.ShowSnow(0);
		GridBuilder.instance.MakeStartTilesVisible();
		// MBs is emptied along with the rest of the yearly state.
		MBs.Clear();
		seasonWarning.SetActive(false);

		// Nests of AI colonies with an EnslavedTimer of 1 or more, and of drone colonies, are
		// discovered again at once with season divisor 1.
		foreach(AI ai in AIController.instance.ActiveAIs)
		{
			if(ai.EnslavedTimer >= 1 || ai.isDroneColony)
			{
				ai.aiNest.GetComponent<Tile>().DiscoverTile(1);
			}
		}

	}

}
