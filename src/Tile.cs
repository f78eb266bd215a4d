using UnityEngine;

/// -description
///
/// Tile represents a tile in the game world.

[System.Serializable]
public class Tile : MonoBehaviour 
{
	//references to sub-parts Tile consists of
	public GameObject biome; //the biome of the tile, tells what is /or gets spawned on loading
	public SpriteRenderer shade; //object with sprite that fades tile out
	public SpriteRenderer antsprite; //object with sprite to represent ants(which type)
	public int biomeNumber = -1;
	public Color borderColor; // The original colour of the border of a tile, used to reset the border after winter.
	public TileContent content = new TileContent(); // the saved contents of the tile
	
	// don't get confused, tileState is a getter/setter for TileContent.TileState
	public TileState tileState // the state of the tile (is the tile there?, can the user see it?, is it being scouted?, is it empty?, does it have an enemy?, is it being harvested?
	{
		// This property only forwards to content, so saving and loading content carries the state
		// with it.
		get{ return content.tileState; }
		// The old state is compared before it is overwritten. Moving the assignment above these
		// checks would stop ants from being removed when harvesting ends.
		set
		{
			//clean up before assigning just produced or destroyed
			if(value == TileState.Harvesting)
				this.gameObject.GetComponent<MapSpawner>().SpawnHarvestAnts(AntRole.Worker); //when making the ants harvest, make the ants right away
			else if ((content.tileState == TileState.Harvesting) && (value != TileState.Harvesting))
				this.gameObject.GetComponent<MapSpawner>().KillAnts(); //kill the spawned ants that came with harvesting
			
			// Assigning Harvesting while already Harvesting spawns worker ants again.
			// ReinitializeState depends on this after a restart.
			content.tileState = value; //set the value
		}
	}
	
	public string TileContentName //the name of the event (Fruits, Ant, Bird, e.t.c.)
	{ 
		get{ return content.tileContentName;} 
		set {content.tileContentName = value;}
	}
	
	public string TileText // the text shown on the tile
	{ 
		get{ return content.tileText;} 
		set {content.tileText = value;}
	}
	
	public string TileContentNameOriginal 
	{ 
		get{ return content.contentFallback;} 
		set {content.contentFallback = value;}
	}
	
	public int TileContentMaterial //the amount of construction material on the tile
	{ 
		get{ return content.tileContentMaterial;} 
		set {content.tileContentMaterial = value;}
	}
	
	public int TileContentCarbon  
	{ 
		get{ return content.tileContentCarbon;} 
		set {content.tileContentCarbon = value;}
	}
	
	public int TileContentProt //the amount of protein on the tile
	{ 
		get{ return content.tileContentProt;} 
		set {content.tileContentProt = value;}
	}
	
	public int AiID //the id of the AI that currently owns the tile (0 if none)
	{ 
		get{ return content.aiID;} 
		set {content.aiID = value;}
	}
	
	public bool TileHasEnemy // If a tile has an enemy on it (yes/no)
	{ 
		get{ return content.tileHasEnemy;} 
		set {content.tileHasEnemy = value;}
	}
	
	public bool TileHasLice //if the tile spawned lice
	{ 
		get{ return content.tileHasLice;} 
		set {content.tileHasLice = value;}
	}
	
	public bool TileHasAIAnts // if the tile has ai ants
	{ 
		get{ return content.tileHasAIAnts;} 
		set {content.tileHasAIAnts = value;}
	}
	
	public int AIColor // the color index of the AI (for the border and any tiletext shown)
	{ 
		get{ return content.aiColor;} 
		set {content.aiColor = value;}
	}
	
	public bool TileHasMushroom // if the mushroom was spawned by the tile (yes/no)
	{ 
		get{ return content.tileHasMushroom;} 
		set {content.tileHasMushroom = value;}
	}
	
	public int EnemyDifficulty // the difficulty of the enemy
	{ 
		get{ return content.tileEnemyDifficulty;} 
		set {content.tileEnemyDifficulty = value;}
	}
	
	public int EnemyCount // the amount of enemies the tile has
	{ 
		get{ return content.tileEnemyCount;} 
		set {content.tileEnemyCount = value;}
	}
	
	public bool IsDone // if the tile has been fully harvested (yes/no)
	{ 
		get{ return content.isDone;} 
		set {content.isDone = value;}
	}
	
	public bool IsEmpty // if the tile is empty (yes/no)
	{ 
		get{ return content.isEmpty;} 
		set {content.isEmpty = value;}
	}
	
	public bool AIHarvest // tells if the enemy on the tile belongs to an ai (so the clicking logic changes)
	{ 
		get{ return content.aiHarvest;} 
		set {content.aiHarvest = value;}
	}
	
	public int ChanceOfWinning // The chance of winning a fight on the tile
	{ 
		get{ return content.chanceOfWinning;} 
		set {content.chanceOfWinning = value;}
	}        
	
	public int RandomFactor // The random factor assigned to the tile
	{ 
		get{ return content.randomFactor;} 
		set {content.randomFactor = value;}
	}
	
	public int WorkersOnTile // the amount of workers you have on the tile
	{ 
		get{ return content.workersOnTile;} 
		set {content.workersOnTile = value;}
	}
	
	public int SoldiersOnTile // amount of soldiers you have on the tile
	{ 
		get{ return content.soldiersOnTile;} 
		set {content.soldiersOnTile = value;}
	}
	
	public int AIWorkersOnTile // amount of ai workers on the tile
	{ 
		get{ return content.aiWorkersOnTile;} 
		// Side effects run on every assignment, even when the value is unchanged. Reassigning the
		// current value is how ants are spawned again after loading.
		set {
			content.aiWorkersOnTile = value;
			if(value > 0)
			{
				// When the colony has nothing to spawn yet, the tile is queued on AIController so
				// its ants can be spawned once something is available.
				if(AIController.instance.GetAINest(AiID) == null) // if the colony has nothing in its army to spawn... add it to the queue after its spawned in
				{
					AIController.instance.tilestospawnants.Add(this.gameObject);
				}
				else // if there is something... grab it
					this.gameObject.GetComponent<MapSpawner>().SpawnHarvestAnts(AIController.instance.GetAntType(AiID), AIController.instance.GetAINest(AiID));
			}
			else if (value <= 0) // if there aren't enough ants (or it negative, which it shouldnt be) remove what you spawned and remove whats spawned
			{
				// Zero or a negative value removes the spawned ants and stores 0. Callers can
				// therefore subtract past zero without leaving a negative count.
				this.gameObject.GetComponent<MapSpawner>().KillAnts();
				content.aiWorkersOnTile = 0;
			}
		}
	}
	
	public int AISoldiersOnTile // amount of ai soldiers on tile
	{ 
		get{ return content.aiSoldiersOnTile;} 
		set {
			// Negative values are clamped to 0. Unlike workers, no ants are spawned or removed
			// here.
			content.aiSoldiersOnTile = value;
			if(value < 0)
			{
				content.aiSoldiersOnTile = 0;
			}
		}
	}
	
	/// <summary>
	/// A tile counts as protected only when it has both AI workers and AI soldiers. Either one
	/// alone is not enough.
	/// </summary>
	public bool IsProtected // true if ai workers and soldiers are both on the tile
	{
		get
		{
			if(AIWorkersOnTile > 0 && AISoldiersOnTile > 0)
				return true;
			else 
				return false;
		}
	}

	public int AIFightTimer // the timer state of an ai fight on the tile
	{ 
		get{ return content.aiFightTimer;} 
		set {content.aiFightTimer = value;}
	}
	
	public bool Liberated //was the tile liberated by the player
	{ 
		get{ return content.liberated;} 
		set {content.liberated = value;}
	}
	
	public TileContent Content //contents of the tile, is saved upon saving (and, is loaded when the game loads)
	{
		get{return content;}
		set{content = value;}
	}
	
	void Start () 
	{
		// The border colour is read once at start so ResetAfterWinter can restore it after it has
		// been recoloured for ownership or fights.
		borderColor = this.transform.FindChild("Border").gameObject.GetComponent<SpriteRenderer>().color;
	}
	
	public void CreateContentFile()
	{
		// Replaces the whole content object, so every earlier count, flag and text on the tile is
		// dropped and rolled again from the biome.
		this.content = new TileContent(biome.name, biomeNumber, tileState);
	}

	/// <summary>
	/// Player ants go back to GameLogic and AI ants go back to their owner before AiID is
	/// overwritten at the end. Reassigning the id first would return the AI ants to the new colony.
	/// </summary>
	public void TurnIntoAINest(int id, string aiName, int colorindex) // turn the tile into an AI nest tile (remove all ants and give some)
	{
		TileContentCarbon = TileContentMaterial = TileContentProt = 0; //remove all harvestable stuff
		TileHasEnemy = TileHasLice = TileHasMushroom = TileHasAIAnts = AIHarvest = Liberated = IsDone = IsEmpty = false; //remove all special tile overrides that may have been added
		
		// Player ants on the tile are added back to the player's totals before the counts are
		// cleared. Without this they would be lost.
		GameLogic.instance.WorkerAnts += WorkersOnTile;
		GameLogic.instance.SoldierAnts += SoldiersOnTile;
		WorkersOnTile = 0;
		SoldiersOnTile = 0; // return all useful ants currently on the tile to the player and reset
		
		if(AIWorkersOnTile > 0)
		{
			AIController.instance.Receiver(AiID, "worker", AIWorkersOnTile); //if theres ai ants on tile, return them to their ai and reset
			// Setting this to 0 also removes the spawned ant objects, through the setter.
			AIWorkersOnTile = 0;
		}
		if(AISoldiersOnTile > 0)
	    {
	    	AIController.instance.Receiver(AiID, "soldier", AISoldiersOnTile); // same as for workers but for soldiers
		    AISoldiersOnTile = 0;
		}
			
		// A tile that is still unrevealed (None) becomes a hidden nest. Any other state makes it a
		// nest that is already revealed.
		if(tileState != TileState.None) // assign the proper tile state according to the shaders and reset
			tileState = TileState.AINestrevealed;
		else
			tileState = TileState.AINest;

		AIColor = colorindex; // set border color and color code
		// The leading newline pushes the colony name down one line in the centred label.
		TileText = TileContentName = "\n" + aiName + "\nAnt Colony"; // set the text of the shader according to specs
		AiID = id; // assign the id to the tile so we know who owns it, important for ai logic
	}
	
    public void RegisterClick ()// method called when tile is clicked, the logic goes from here (see maplogic.cs)
	{
		// The branches are checked in order. A Depleted tile reaches the nest check before the
		// AI-owned check, so the tile named "15 8" always opens scouting, whoever holds it.
		if (tileState == TileState.HasFood)// if it has food...
		{
			MapLogic.instance.DiscoveredHarvestClick(this.gameObject); // send it to discovered harvest
			
		} else if (tileState == TileState.HasEnemy)// if it has enemy...
		{ 
			if(AIHarvest) // if the tile tells the logic it's ai harvesting because it came with an ai
				MapLogic.instance.DiscoveredFightAIClick(this.gameObject); // send it to discovered fight ai
			else // else if it's just an enemy tile
				MapLogic.instance.DiscoveredFightClick(this.gameObject); // send it to the player tile fight
			
		} else if ((tileState == TileState.Undiscovered) || (tileState == TileState.AINestrevealed)) // if the tile is not discovered yet...
		{
			MapLogic.instance.UndiscoveredClick(this.gameObject); // undiscovered click
			
		}	else if (tileState == TileState.Harvesting) // if it is harvesting for player...
		{
			MapLogic.instance.HarvestSendHomeClick(this.gameObject); //send it to send harvest back screen
		} else if ((tileState == TileState.Depleted) && (name == "15 8")) // if its depleted and it is the nest tile
		{
			MapLogic.instance.NestScoutClick(this.gameObject); // send it to the scouting logic
		} else if ((tileState == TileState.AINestexplored) || (tileState == TileState.AINestReturning)) // if its an ai nest you discovered	
		{
			MapLogic.instance.DiscoveredAINestClick(this.gameObject); // send it to diplomacy
		} else if ((tileState == TileState.Fighting)||(tileState == TileState.Discovering)) // if its being discovered or fought for by the player.			
		{
			GUILink.guiLink.errorMessageHandler.ShowErrorMessage(11); // show an error message stating it's being fought for
		} else if ((tileState == TileState.Depleted) && (AISoldiersOnTile>0)) // if its depleted and owned by ai
		{
			GUILink.guiLink.errorMessageHandler.ShowErrorMessage(12); // show an error stating that you might need to overthrow
		} else if ((tileState == TileState.AINestFight)) // if its being fought for by ai
		{
			GUILink.guiLink.errorMessageHandler.ShowErrorMessage(13); // show and error stating that an enemy is coming
		} else if ((tileState == TileState.Capturing)) // if the tile the player scouted the ai tile for
		{
			GUILink.guiLink.errorMessageHandler.ShowErrorMessage(14); // show an error stating liberating is in progress
		}
	}

	public void RemoveShade() // makes the tile visible
	{
		this.shade.enabled = false; // disables the shade sprite
		// Turning the flat hex on raises the tile to the level of its neighbours.
		this.transform.FindChild("flathex").gameObject.SetActive(true); // enables the flat, when disabled the tile lies lower than the rest
		this.biome.SetActive(true); // enables the biome
		//resets the tile state and hides the tile text if the tile has no state yet
		if(tileState == TileState.None)
		{
			tileState = TileState.Undiscovered;	
			Transform tileText = this.transform.FindChild("TileText"); // disable the text that goes with it
			tileText.gameObject.SetActive(false);
		}
		if(tileState == TileState.AINest)
			tileState = TileState.AINestrevealed;
		
		// if the tile was scouted remove the scouted sprite
		if(content.scouted > 0)
			Destroy(shade.transform.GetChild(0).gameObject);
		// The flag is cleared so that ReinitializeState does not spawn the icon again after a
		// restart.
		content.scouted = 0;
	}
	
	public void RemoveAI()
	{
		//remove all ai stuff
		AiID = 0;
		AIHarvest = false;
		// Resets the fight timer to 1, the same default that TileContent uses.
		AIFightTimer = 1;
		AISoldiersOnTile = 0;
		AIWorkersOnTile = 0;
		// A colour index of -1 means no AI colour, the same as the TileContent default.
		AIColor = -1;
		TileHasAIAnts = false;
	}
	
	public void ResetAfterWinter() // resets the tile after winter
	{
		// Shades the tile again. The text is reset further down.
		shade.enabled = true; // shades it again
		
		if(content.scouted > 0) // destroy all derived scouted objects
			Destroy(shade.transform.GetChild(0).gameObject);
		content.scouted = 0;
		
		biome.SetActive(false); // disable biome
		antsprite.enabled = false; // remove ants
		this.transform.FindChild("Border").gameObject.GetComponent<SpriteRenderer>().color = borderColor; // reset border to original color
		// Passing "Reset" clears the saved tileText as well as the text that is shown.
		ShowTileText("Reset"); // reset what text is being shown
		
		// if the tile was a destroyed AINest make it a AINest tile again
		// else if the tile isn't the nest or an ai nest, make it forbidden with new contents
		// else if the tile was being scouted, make it depleted again
		// if the tile was an explored or revealed ai nest, make it an ai nest
		if(tileState == TileState.AINestDestroyed) // if the nest was destroyed
			GridBuilder.instance.TurnDestroyedNestIntoRegular(this.gameObject); // make it a regular nest again
		
		// Every tile except the player's nest and live AI nests is rerolled. The state is set to
		// Forbidden before the new content is built, so the new content is created with Forbidden.
		if((biome.name != "Nest") && (tileState != TileState.AINest) && (tileState != TileState.AINestexplored) && (tileState != TileState.AINestrevealed))
        {
    		tileState = TileState.Forbidden; // set the tile forbidden again
			content = new TileContent(biome.name, biomeNumber, tileState);
		}
		
		// This only applies to the nest tile, because every other tile has already become
		// Forbidden above.
		if(tileState == TileState.Scouting) // if the tile was being scouted, it becomes depleted again
			tileState = TileState.Depleted;
		
		if(tileState == TileState.AINestexplored || tileState == TileState.AINestrevealed) // if the tile was an AI nest
			{
				tileState = TileState.AINest; // set it on ai nest
			}
	}
	
	public void EnableAntSprite(string type) // enable the ant sprite (workers/soldiers)
	{
		antsprite.enabled = true;
		// Any other string still shows the sprite it had before. Only "Undo" hides it.
		if(type == "Workers")
		{
			antsprite.sprite = MapLogic.instance.workerAntsOnField;
		} else if(type == "Soldiers")
		{
			antsprite.sprite = MapLogic.instance.soldierAntsOnField;
		}else if(type == "Undo")
		{
			antsprite.enabled = false;
		}
	}
	
	public void SpawnFightSign() // spawn the fight "!"-sign
	{
		// Z = -90 puts the sign in front of the tile's own sprites.
		Vector3 spawnpos = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, -90f);
		GameObject sign = Instantiate(GridBuilder.instance.fightSign, spawnpos, Quaternion.identity); // spawn in the fight icon
		sign.name = "FightSign";
		// The sign is parented and named "FightSign" so that RemoveFightSign can find it by that
		// name.
		sign.transform.parent = this.transform; // put it in the parent hierarchy
		// The local position is set again after parenting, so the sign sits at the tile centre
		// whatever the world position was.
		sign.transform.localPosition = new Vector3(0, 0, -90f); // place the icon in front of the tile
	}
	
	public void RemoveFightSign() // remove the fighting icon
	{
		// Does nothing if no sign exists, so it is safe to call more than once.
		Transform fightSign = this.transform.FindChild("FightSign");
		if(fightSign != null)
		{
			Destroy(fightSign.gameObject); // destroy the game object
		}
	}
	
	public void UnlockNeighbors() // contains the logic to unlock the tiles
	{
		GridBuilder.instance.EnableNeighbors(this.gameObject); // enable its neighbors
	}

	public void DiscoverTile(int modifier) // when revealing a tile its contents are finalised and its state is determined
	{
		EnableAntSprite("Undo"); // removes ant sprite
		// changes the border color and finalises its contents
		this.transform.FindChild("Border").GetComponent<SpriteRenderer>().color = MapLogic.instance.antColor;
		// The stored amounts are reduced by integer division, which rounds down. With a modifier
		// of 4, carbon 30 becomes 7 and protein 150 becomes 37.
		TileContentCarbon = TileContentCarbon / modifier;
		TileContentMaterial = TileContentMaterial / modifier;
		TileContentProt = TileContentProt / modifier;
		string additionaltext = string.Empty;
		if(AIWorkersOnTile > 0)
		{
			additionaltext = "Ants!";
		}
		// Soldiers replace the workers message rather than adding to it.
		if(AISoldiersOnTile > 0) // determins if there are fighting ants or decent ants
		{
			additionaltext = "\nAnts attack!";
		}
		// Neighbours are unlocked and the text is shown before the state is set, so the text is
		// built while the tile is still in its earlier state.
		UnlockNeighbors();
		ShowTileText(additionaltext);
		// Any enemy, lice or AI ants take precedence over food. A tile with AI soldiers is set to
		// Depleted, so clicks show the AI-owned message instead of starting a fight.
		if(TileHasEnemy || TileHasLice || TileHasAIAnts) // determins if anything had enemies -makes the tile state accordingly if so
		{
			if(AISoldiersOnTile > 0)
				tileState = TileState.Depleted;
			else
				tileState = TileState.HasEnemy;
		}
		else // determins if it's an empty space -makes it depleted if so
		{
			if(biome.name == "AINest")
			{
				tileState = TileState.AINestexplored;
				// Returns early so an explored AI nest is never turned into Depleted by the
				// empty-contents checks below.
				return;
			}
			else
				tileState = TileState.HasFood;
		}
		
		if((biome.name == "Empty") && (TileContentCarbon == 0) && (TileContentMaterial == 0) && (TileContentProt == 0))
			tileState = TileState.Depleted;
		
		if((biome.name == "Water") && (TileContentCarbon == 0) && (TileContentMaterial == 0) && (TileContentProt == 0))
			tileState = TileState.Depleted;
		
		// A tile with no resources and no enemy or lice always ends up Depleted. The biome checks
		// above never leave a different result.
		if((TileContentCarbon == 0) && (TileContentMaterial == 0) && (TileContentProt == 0) && !TileHasEnemy && !TileHasLice)
	        tileState = TileState.Depleted;
	}
	
	public void ShowTileText(string evName = "") // shows tiletext with special cases
	{
		string showname = string.Empty;
		// An empty argument shows the content name. Any other string is used as a special mode
		// ("save", "Reset") or as the label itself.
		if (evName == string.Empty)
			showname = TileContentName;
		else
		{
			// A saved tile with no text keeps whatever is already on the label, including whether
			// it is visible.
			if((evName == "save") && (content.tileText == string.Empty))
				return;
			showname = evName;
		}
		
		Transform tileText = this.transform.Find ("TileText");
		// Every state except Undiscovered makes the text visible.
		if(tileState != TileState.Undiscovered)
			tileText.gameObject.SetActive(true);
		else if( (tileState == TileState.Undiscovered) || (tileState == TileState.None) )
			tileText.gameObject.SetActive(false);
		
		tileText.transform.localPosition = new Vector3(0, 0, 0);
		tileText.GetComponent<Renderer>().sortingOrder = 5;
		tileText.GetComponent<TextMesh>().color = Color.white;
		tileText.GetComponent<TextMesh>().characterSize = 12;
		tileText.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
		tileText.GetComponent<TextMesh>().alignment = TextAlignment.Center;
		
		string labelContent = string.Empty;
		// Tiles owned by an AI use that AI's colour. The "save" and AI-ants branches below may set
		// the colour again.
		if (AiID > 0)
		{
			tileText.GetComponent<TextMesh>().color = AIController.instance.GetAntColor(AIColor);
		}
		if(evName == "Reset")
		{
			tileText.GetComponent<TextMesh>().text = string.Empty;
			content.tileText = string.Empty;
			return;
        } else if (evName == "save")
        {
			tileText.GetComponent<TextMesh>().text = content.tileText;
			if(TileHasAIAnts)
			{
				tileText.GetComponent<TextMesh>().color = AIController.instance.GetAntColor(AIColor);
			}
			return;
		}
		
		// An enemy name hides resource amounts, even though enemy tiles also carry protein.
		if (TileHasEnemy)
		{
			labelContent = showname + "\n";

		}else if(TileHasAIAnts) // if it spawned with ai ants
		{
			// The checks are in order. Only AI soldiers with no player workers show the attack
			// message. Player workers joining the fight, outside Discovering, show the
			// under-attack message.
			if((AISoldiersOnTile > 0) && (WorkersOnTile == 0)) // show tileText the fighting ants messages
				labelContent = GetNameOfAI() + "\nAnts attack!";
			else if((AISoldiersOnTile > 0) && (WorkersOnTile > 0) && (tileState != TileState.Discovering)) // if they fight, but you join the fight
				labelContent = "Your ants\n are under\nattack!";
			else if(AIWorkersOnTile == 0)
			{
				labelContent = "Contains:\n"; // if the tile has contents but iis also colonised, its being prepared to be scouted, and should show values
				// Mushroom carbon is left out of the label even though it is stored.
				if(TileContentCarbon > 0 && !(TileHasMushroom))
					labelContent += "CHD: " + TileContentCarbon + "\n";
				if(TileContentProt > 0)
					labelContent += "Prot: " + TileContentProt;
			}
			else // else show that the colony protects it
			{
				labelContent = showname + "\n";
				if(TileContentCarbon > 0 && !(TileHasMushroom))
					labelContent += "CHD\n";
				if(TileContentProt > 0)
					labelContent += "Prot";
			}
		}
		else
		{
			// Content that was saved as "Empty\n" is shown without its trailing newline.
			labelContent = (content.tileText == "Empty\n") ? "Empty" : showname + "\n";
			if(TileContentCarbon > 0 && !(TileHasMushroom))
				labelContent += "CHD: " + TileContentCarbon + "\n";
			if(TileContentProt > 0)
				labelContent += "Prot: " + TileContentProt;
			// Material replaces the whole label rather than being appended to it, so any carbon or
			// protein lines are dropped.
			if(TileContentMaterial > 0)
				labelContent = "Construction\nMaterial: " + TileContentMaterial;
		}
		
		// The label is stored in content as well, so ShowTileText("save") can show it again after
		// a restart.
		tileText.GetComponent<TextMesh>().text = content.tileText = labelContent;
	}
			
	public void UpdateTileText() // updates the tile text, used when an ant harvests
	{
		Transform tileText = this.transform.FindChild("TileText");
		// Hidden tiles keep their text switched off and are not updated.
		if(tileState == TileState.Undiscovered || (tileState == TileState.None))
		{
			tileText.gameObject.SetActive(false);
			return;
		}else
		{
			tileText.gameObject.SetActive(true);
		}
		
		tileText.transform.localPosition = new Vector3(0, 0, 0);
		tileText.GetComponent<Renderer>().sortingOrder = 5;
		tileText.GetComponent<TextMesh>().characterSize = 12;
		tileText.GetComponent<TextMesh>().anchor = TextAnchor.MiddleCenter;
		tileText.GetComponent<TextMesh>().alignment = TextAlignment.Center;
		if(TileHasAIAnts)
		{
			tileText.GetComponent<TextMesh>().color = AIController.instance.GetAntColor(AIColor);
		}else
		{
			tileText.GetComponent<TextMesh>().color = Color.white;
		}
		// This shows the raw content name, not the composed label, and does not write to
		// content.tileText.
		tileText.GetComponent<TextMesh>().text = TileContentName;
	}
	
	public void ChangeTileText(string evName, int selector = 0) // sometimes used in restart to update text
	{
		string labelcontent = string.Empty;
		TextMesh tileText = this.transform.FindChild("TileText").GetComponent<TextMesh>();
		if(selector == 0) // determines if it shows the full or just the tmpName
		{
			 labelcontent = evName;
			
		}else if(selector == 1)
		{
			labelcontent = evName + "\n";
			// Only one amount is shown. Protein appears only when there is no carbon.
			if(TileContentCarbon > 0)
				labelcontent += "CHD: " + TileContentCarbon + "\n";
			else if(TileContentProt > 0)
				labelcontent += "Prot: " + TileContentProt;
			
			tileText.color = Color.white;
		}
		
		// The text is saved in content so it survives a restart.
		content.tileText = labelcontent;
		tileText.text = labelcontent;
	}
	
	public void ReinitializeState() // global method to setup proper tiles with proper text, states, ants and sprites uppon restart, Add methods when adding tilestates that should reinititialized as well
	{
		// Only states listed here are rebuilt. Any other state keeps its shade and spawns no ants.
		if ((tileState == TileState.Undiscovered) || (tileState == TileState.AINestrevealed))
		{
			RemoveShade(); // removes shade
			
		}else if((tileState == TileState.Depleted) || (tileState == TileState.AINestDestroyed))
		{
			RemoveShade();	
			ShowTileText("save"); // show the state it left on, but keep it depleted, show the saved tile text
			if(biome.name == "Nest") // turn bases back blue
				this.transform.FindChild("Border").gameObject.GetComponent<SpriteRenderer>().color = MapLogic.instance.antColor;
			
			else if(AISoldiersOnTile > 0) // add to queue so it gets reiniated
				MapLogic.instance.aitilesInQueue.Add(this.gameObject); 
			
			else if(biomeNumber == 11) // makes biome 11 blue
				this.transform.FindChild("Border").gameObject.GetComponent<SpriteRenderer>().color = MapLogic.instance.antColor; 
			else // gives the rest yellow borders
				this.transform.FindChild("Border").gameObject.GetComponent<SpriteRenderer>().color = Color.yellow;
			
		}
	
		else if ((tileState == TileState.HasFood) || (tileState == TileState.HasEnemy) || (tileState == TileState.HasLost) || (tileState == TileState.AINestexplored))
		{
			RemoveShade(); // removes shade
			ShowTileText("save"); // show the state it left on, show the saved tile text
			this.transform.FindChild("Border").gameObject.GetComponent<SpriteRenderer>().color = MapLogic.instance.antColor; // turn border blue because done
			// Self-assignment runs the setter, so AI worker ants are spawned again or queued.
			AIWorkersOnTile = AIWorkersOnTile; // re-assigns the ai workers so their ants are handled again
			
			if((AIWorkersOnTile > 0) || (AISoldiersOnTile > 0))
			{
				MapLogic.instance.aitilesInQueue.Add(this.gameObject); // if it has aiants... add it to the queue
			}
			
			if(SoldiersOnTile > 0)
			{
				SpawnFightSign(); // spawn the fight sign if you have soldiers on the tile
				EnableAntSprite("Soldiers"); // enables soldier ant sprite
				this.transform.FindChild("Border").gameObject.GetComponent<SpriteRenderer>().color = Color.yellow; // gives yellow border
			}			
			
		}else if (tileState == TileState.Harvesting) // if the tile was harvesting...
		{
			RemoveShade(); // gets rid of the shaders
			ShowTileText("save"); //shows the text
			EnableAntSprite("Workers"); // enables worker sprites
			this.transform.FindChild("Border").gameObject.GetComponent<SpriteRenderer>().color = Color.yellow; //makes the border yellow
			// Queued so MapLogic restores the harvest after loading.
			MapLogic.instance.tilesInQueue.Add(this.gameObject); // adds it to queue so it spawns back in uppon reinitialize
			// Self-assignment runs the setter for Harvesting, which spawns the worker ants again.
			tileState = tileState; // re-assigning the harvesting state spawns the harvesting ants again
		}
		else if(tileState == TileState.Fighting) // if the tile was fighting... same workings.
		{
			RemoveShade();
			ShowTileText("save");
			EnableAntSprite("Soldiers");
			this.transform.FindChild("Border").gameObject.GetComponent<SpriteRenderer>().color = Color.yellow;
			MapLogic.instance.tilesInQueue.Add(this.gameObject);
		}
		else if((tileState == TileState.Discovering) || (tileState == TileState.Returning)) // ants still out come home on the next turn
		{
			RemoveShade();
			ShowTileText("save");
			EnableAntSprite(SoldiersOnTile > 0 ? "Soldiers" : "Workers");
			MapLogic.instance.tilesInQueue.Add(this.gameObject);
		}
		
		// The food and enemy branch has assigned it already.
		if(AIWorkersOnTile > 0 && tileState != TileState.HasFood && tileState != TileState.HasEnemy && tileState != TileState.HasLost && tileState != TileState.AINestexplored) // if there were aiants on the tile...
		{
			AIWorkersOnTile = AIWorkersOnTile; // re-assigns the ai workers so their ants are spawned again
		}
		
		if(content.scouted != 0) // if it was scouted... spawns in the scouted symbol
		{
			// Recreates the icon under Shade, where RemoveShade and ResetAfterWinter expect it to
			// be.
			var scoutSprite = Instantiate (GridBuilder.instance.scoutIcons[0]);
			scoutSprite.transform.parent = this.transform.FindChild ("Shade");
			scoutSprite.transform.localPosition = new Vector3(0, 0, -0.1f);
		}
	}
	
	public string GetNameOfAI() // returns the name colony that owns it to print on the tileState
	{
		return AIController.instance.GetAIName(AiID);
	}
	
	public int[] GetExpectedScoutingResults()
    {
		// Returns the array itself, not a copy, so changes made by callers change the saved
		// content.
		return content.expectedContent;
    }
}
