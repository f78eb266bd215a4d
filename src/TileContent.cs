using UnityEngine;

/// TileContent, the class that contains all the information neccecary for a tile to be destroyed and reloaded, thus is the actual save class.

[System.Serializable]
public class TileContent 
{
	/// -declarations
	
	public int tileContentCarbon = 0; // the Amount of CHD in the tileevent.
	public int tileContentMaterial = 0; // the Amount of Material in the tileevent.
	public int tileContentProt = 0; // The amount of protein in the tileevent.
	
	public bool tileHasEnemy = false; //(yes/no) - If the tile has an enemy
	public bool tileHasLice = false; //(yes/no) - If the tile has lice
	public bool tileHasMushroom = false; //(yes/no) - If the tile has a mushroom
	public bool tileHasAIAnts = false; //(yes/no) - If the tile has ai ants
	public bool aiHarvest = false; // (yes/no) - Is it a cell which has enemies owned by an ai
	public bool liberated = false; // (yes/no) - If the tile has been liberated by you
	public bool isDone = false; // (yes/no) - If the tile is done being harvested.
	public bool isEmpty = false; // (yes/no) - If the tile is an empty tile.
	public int chanceOfWinning = 0; // the chance of winning a fight on the tile
	
	public int workersOnTile = 0; // the amount of player workers on the tile
	public int soldiersOnTile = 0; // the amount of player soldiers on the tile
	
	public int aiID = 0; // the Neighbor AI ID (for AI ownership purposes)
	public int aiWorkersOnTile = 0; // the AI Workers on tile
	public int aiSoldiersOnTile = 0; // the AI Soldiers on tile
	
	public TileState tileState; //the state the tile is current in
	public int scouted = 0; // has the tile been scouted?
	
	public string tileContentName = string.Empty; // The name of the event in the universe (enemy/harvestable) that spawned on the tile 
	public string tileText = string.Empty; // The adapted text that is displayed on the tile
	public string contentFallback = string.Empty; // This is so copies of the tileContent Name can be pasted, for if the tile needs to be reset back to normal, but its name got changed.
	
	public int tileEnemyDifficulty = 1; // the difficulty the tileevent enemy has
	public int tileEnemyCount  = 1; // the amount of enemies it has
	
	public int randomFactor = -1; // the random factor assigned to the tile
	
	public int aiFightTimer = 1; // a timer for the ai fight logic
	
	public int aiColor = -1; // the color of the ai ants on the tile
	
	public int biomeNr = -1; // the biome of the tile
	
	public int[] expectedContent = new int[6]; // the expected chances of what scouting the tile reveals
    
	/// ---- CONSTRUCTORS ----
	///
	
	public TileContent()
	{}
		
	public TileContent(string biomeName, int biomeNumber, TileState state)
    {
    	tileState = state;
    	biomeNr = biomeNumber;
    	CreateEventFromTileType(biomeName);    	
    }

	/// Method CreateEventFromTileType
	///
	/// This method makes sure the tilecontent has a prepared content when discovering the tile.
	///
	void CreateEventFromTileType(string biomeName)
	{
		string tileBiome = biomeName;
		// Unity's integer Random.Range leaves out the upper bound, so this gives 1 to 10. Each
		// value is one tenth of the chance. In the forest branch, for example, 1 to 4 gives
		// material (40%), 5 to 7 gives fruits (30%) and 8 to 10 gives a spider (30%).
		int randNumb = Random.Range(1,11);

		if (tileBiome == "forest")
		{
        	if (randNumb > 0 && randNumb < 5)
			{ tileContentName = "Material";
				tileContentMaterial = 10; }
			else if (randNumb > 4 && randNumb < 8) 
			{ tileContentName = "Fruits";
				tileContentCarbon = 30; }
			else
			{ tileContentName = "Spider!";
				tileContentProt = 150;
				GenerateEnemyDifficulty(3);
				tileHasEnemy = true; }
			// The expected content is fixed per biome and does not depend on the roll above.
			expectedContent = new int[6] { 30, 0, 40, 0, 0, 30 };
        }
        else if (tileBiome == "forest3")
        {
        	if (randNumb > 0 && randNumb < 4)
			{ tileContentName = "Material";
				tileContentMaterial = 20; }
			else if (randNumb > 3 && randNumb < 7) 
			{ tileContentName = "Honey";
				tileContentCarbon = 100; }
			else
			{ tileContentName = "Bee!";
				tileContentProt = 100;
				GenerateEnemyDifficulty(2);
				tileHasEnemy = true; }
			expectedContent = new int[6] { 30, 0, 30, 0, 0, 40 };
        }
		else if (tileBiome == "forest2")
		{
        	if (randNumb > 0 && randNumb < 5)
			{ tileContentName = "Material";
				tileContentMaterial = 30; }
			else if (randNumb > 4 && randNumb < 7) 
			{ tileContentName = "Almonds";
				tileContentProt = 30; }
			else if (randNumb < 10 && randNumb > 6)
			{ tileContentName = "Walnuts";
				tileContentProt = 50; }
			else
			{ tileContentName = "Caterpillar!";
				tileContentProt = 75;
				GenerateEnemyDifficulty(1);
				tileHasEnemy = true; }
			expectedContent = new int[6] { 0, 50, 40, 0, 0, 10 };
		}
        else if (tileBiome == "grass")
        {
        	if (randNumb == 1)
			{ tileContentName = "Lice";
				tileHasLice = true;
				// Lice set the difficulty and count directly instead of rolling them, and the tile
				// does not have tileHasEnemy set.
				tileEnemyDifficulty = 100;
				tileEnemyCount = 3; } 
			else if (randNumb > 1 && randNumb < 5)
			{ tileContentName = "Honeydew";
				tileContentCarbon = 50; }
			else if (randNumb > 4 && randNumb < 8)
			{ tileContentName = "Dead Bird";
				tileContentProt = 100; }
			else
			{ tileContentName = "Butterfly!";
				tileContentProt = 100;
				GenerateEnemyDifficulty(2);
				tileHasEnemy = true; }
			expectedContent = new int[6] { 30, 30, 0, 10, 0, 30 };
        }
		else if (tileBiome == "grass2")
		{
        	if (randNumb > 0 && randNumb < 5)
			{ tileContentName = "Raspberries";
				tileContentCarbon = 50; }
			else if (randNumb > 4 && randNumb < 8)
			{ tileContentName = "Ladybug!";
				tileContentProt = 100;
				GenerateEnemyDifficulty(2);
				tileHasEnemy = true; }
			else
			{ tileContentName = "Grasshopper!";
				tileContentProt = 75;
				GenerateEnemyDifficulty(1);
				tileHasEnemy = true; }
			expectedContent = new int[6] { 40, 0, 0, 0, 0, 60 };
		}
        else if (tileBiome == "grass3")
        {
        	if (randNumb == 1)
			{ tileContentName = "Lice";
				tileEnemyDifficulty = 100;
				tileEnemyCount = 3;
				tileHasLice = true; }
			else if (randNumb > 1 && randNumb < 5)
			{ tileContentName = "Gooseberry";
				tileContentCarbon = 50; }
			else if (randNumb > 4 && randNumb < 8)
			{ tileContentName = "Cashews";
				tileContentProt = 100; }
			else
			{ tileContentName = "Mantis!";
				tileContentProt = 150;
				GenerateEnemyDifficulty(3);
				tileHasEnemy = true; }
			expectedContent = new int[6] { 30, 30, 0, 10, 0, 30 };
        }
		else if (tileBiome == "mountain")
		{
        	if (randNumb == 1)
			{ tileContentName = "Mushrooms";
				// Mushroom carbon is stored, but ShowTileText leaves it out of the label.
				tileContentCarbon = 50;
				tileHasMushroom = true; }
			else if (randNumb > 1 && randNumb < 5)
			{ tileContentName = "Bird Eggs";
				tileContentProt = 70; }
			else if (randNumb > 4 && randNumb < 8)
			{ tileContentName = "Horntail larva";
				tileContentProt = 30; }
			else
			{ tileContentName = "Stag beetle!";
				tileContentProt = 150;
				GenerateEnemyDifficulty(3);
				tileHasEnemy = true; }
			expectedContent = new int[6] { 0, 60, 0, 0, 10, 30 };
		}
        else if (tileBiome == "house2wgrain")
        {
        	if (randNumb > 0 && randNumb < 5)
			{ tileContentName = "\nBread crumbs";
				tileContentCarbon = 50; }
			else if (randNumb > 4 && randNumb < 8)
			{ tileContentName = "Cookies";
				tileContentCarbon = 100; }
			else
			{ tileContentName = "Bug!";
				tileContentProt = 75;
				GenerateEnemyDifficulty(1);
				tileHasEnemy = true; }
			expectedContent = new int[6] { 70, 0, 0, 0, 0, 30 };
        }
        else if (tileBiome == "housewgrain")
        {
        	if (randNumb == 1)
			{ tileContentName = "Mushrooms";
				tileContentCarbon = 50;
				tileHasMushroom = true; }
			else if (randNumb > 1 && randNumb < 5)
			{ tileContentName = "Bug!";
				tileContentProt = 75;
				GenerateEnemyDifficulty(1);
				tileHasEnemy = true; }
			else if (randNumb > 4 && randNumb < 8)
			{ tileContentName = "Sweets";
				tileContentCarbon = 100; }
			else
			{ tileContentName = "Caterpillar!";
				tileContentProt = 75;
				GenerateEnemyDifficulty(1);
				tileHasEnemy = true; }
			expectedContent = new int[6] { 30, 0, 0, 0, 10, 60 };
        }
        else if (tileBiome == "field")
		{
			if (randNumb > 0 && randNumb < 4)
			{ tileContentName = "Shieldbug!";
				tileContentProt = 100;
				GenerateEnemyDifficulty(2);
				tileHasEnemy = true; }
			else if (randNumb > 3 && randNumb < 8)
			{ tileContentName = "Grain";
				tileContentProt = 30; }
			else
			{ tileContentName = "Grasshopper!";
				tileContentProt = 75;
				GenerateEnemyDifficulty(1);
				tileHasEnemy = true; }
			expectedContent = new int[6] { 0, 40, 0, 0, 0, 60 };
		}
        else if (tileBiome == "Empty")
        {
        	if (randNumb > 0 && randNumb < 4)
			{ tileContentName = "Sugarcubes";
				tileContentCarbon = 10; }
			else if (randNumb > 3 && randNumb < 7)
			{ tileContentName = "Nuts";
				tileContentProt = 10; }
			else
			{ tileContentName = "Empty"; }
			expectedContent = new int[6] { 30, 30, 0, 0, 0, 0 };
        }
        else if (tileBiome == "Water")
        {
        	tileContentName = "Empty";
			expectedContent = new int[6] { 0, 0, 0, 0, 0, 0 };
        }
        else
        {
        	// Unknown biome names, including "Nest" and "AINest", get no contents. expectedContent
        	// stays as six zeros.
        	tileContentName = "Empty"; // fallback
        }
        
        // The rolled name is kept so the tile can go back to it after its displayed name has been
        // replaced.
        contentFallback = tileContentName;
	}
	
	void GenerateEnemyDifficulty(int diff)
	{
		// The count is 1 to 5 and the stats are 100 to 299, because the upper bounds are left out.
		int cnt = Random.Range (1, 6);
		int stats = Random.Range (100, 300);
		tileEnemyCount = cnt;
		// The difficulty scales with the biome's multiplier. For example, stats of 150 with a
		// multiplier of 2 give 300, so the range with a multiplier of 3 is 300 to 897.
		tileEnemyDifficulty = stats * diff;
	}
}
