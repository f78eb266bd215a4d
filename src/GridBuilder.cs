/*
 * Lays out a 31-row by 17-column staggered grid of cell objects under this object, then gives each
 * cell a biome object and a hex material. Start runs BuildGrid, which fills cellList and makes the
 * middle cell startTile. PrepareGrid depends on both: it picks biomes at random or from each
 * Tile's saved content, reveals the start area, then reinitialises every Tile. The remaining
 * methods swap one cell's biome object between AI nest, destroyed nest and regular biome, and
 * ShowSnow swaps cell materials for each snow level.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GridBuilder : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; refers to the most recently awakened builder.
	/// </summary>
	public static GridBuilder instance;

	public GameObject nest;

    public GameObject nestDestroyed;

    public Material nestMaterial;
    public Material[] nestMaterialSnow;
    public GameObject baseCell;

	/// <summary>
	/// biomeMeshes and biomeMaterials are parallel arrays indexed by biome number, and the three
	/// snow material arrays must follow the same indexing.
	/// </summary>
	public GameObject[] biomeMeshes;
    public Material[] biomeMaterials;

	public GameObject startTile;

    public bool loadfromSave = false;

    public Material[] HsnowMaterials;
    public Material[] MsnowMaterials;
    public Material[] LsnowMaterials;

    public GameObject[] scoutIcons;

    public Material plantMaterial;

    public GameObject fightSign;

	/// <summary>
	/// 31 by 17 gives 527 cells; row 15 and column 8 are the middle of each range, which is where
	/// BuildGrid places the start tile.
	/// </summary>
	int rows = 31;
	int cols = 17;

	/// <summary>
	/// Filled row by row, so consecutive entries are mostly side-by-side cells; PopulateGrid's
	/// no-repeat rule works on this order.
	/// </summary>
	public List<GameObject> cellList = new List<GameObject>();

	private void Awake()
	{
		instance = this;
	}

	// Use this for initialization
	void Start ()
	{		
		BuildGrid();

        // The cutoff is set on a shared material, so every renderer using it changes; 0.7 matches
        // ShowSnow's no-snow default.
        plantMaterial.SetFloat("_Cutoff", 0.7f);
    }

    /// <summary>
    /// Biome objects and tile states are set first, then the start area is revealed, and each Tile
    /// is reinitialised last, once its biome, biome number and content exist.
    /// </summary>
    public void PrepareGrid(bool fromSave)
	{
		PopulateGrid(fromSave);
		MakeStartTilesVisible();

		foreach(GameObject cell in cellList)
		{
            cell.GetComponent<Tile>().ReinitializeState();
        }
	}

    public void MakeStartTilesVisible()
    {
	    startTile.GetComponent<Tile>().RemoveShade();
		EnableNeighbors(startTile);
    }

	//this function creates the map
	public void BuildGrid ()
	{
		// Half of the 323-unit column spacing: even rows shift right by half a column while rows
		// step 93.5 units up, so row 0, col 0 sits at x+161.5 and row 1, col 0 at x+0, y+93.5.
		float offset = 161.5f;
		for(int row = 0; row < rows; row++)
		{
			for(int col = 0; col < cols; col++)
			{
				float newOffset = 0;

				if(row % 2 == 0)
				{
					newOffset = offset;
				}
			
				Vector3 initialPos = new Vector3(transform.position.x+(col*323)+newOffset, transform.position.y+(row*93.5f), transform.position.z);
				GameObject newCell = GameObject.Instantiate(baseCell, initialPos, Quaternion.identity);

				// Names have the form "row col", for example "15 8", which ShowSnow matches to
				// recognise the start tile.
				newCell.name = row + " " + col;
				newCell.transform.parent = this.transform;

				if(row == 15 && col == 8)
				{
					startTile = newCell;
				}

                cellList.Add(newCell);
			}
		}
	}

	//used to populate the map
	private void PopulateGrid(bool fromSave)
	{
		// Both start at 0, so in a new game the loop below redraws even on the first cell until it
		// gets a nonzero index, and each later cell gets an index different from the cell before
		// it in the list.
		int lastBiomeIndex = 0;
		int biomeIndex = 0;

	    foreach (GameObject cell in cellList)
	    {
	        if (fromSave)
	        {
	            biomeIndex = cell.GetComponent<Tile>().Content.biomeNr;
	        }
	        else
	        {
	            while (lastBiomeIndex == biomeIndex)
	            {
	                biomeIndex = UnityEngine.Random.Range(0, biomeMeshes.Length);
	            }
	        }

	        GameObject biome;

	        // The player's nest: its tile is marked Depleted, its border is tinted with the ant
	        // colour, and unlike AI nests it keeps its Rotating Sprite child.
	        if (cell == startTile)
	        {
	            cell.GetComponent<Tile>().tileState = TileState.Depleted;

	            cell.transform.FindChild("Border").GetComponent<SpriteRenderer>().color =
	                MapLogic.instance.antColor;

	            biome = GameObject.Instantiate(nest, Vector3.zero,
	                Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360)));
	            biome.name = "Nest";
                cell.transform.FindChild("flathex").GetComponent<MeshRenderer>().material = nestMaterial;
	        }
	        else if (cell.GetComponent<Tile>().tileState == TileState.AINestexplored ||
	                 cell.GetComponent<Tile>().tileState == TileState.AINest ||
	                 cell.GetComponent<Tile>().tileState == TileState.AINestrevealed)
	        {
	            // All three AI nest states get the nest prefab minus its Rotating Sprite child;
	            // the name "AINest" is what TurnNestIntoDestroyedNest later looks up.
	            biome = GameObject.Instantiate(nest, Vector3.zero,
	                Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360)));
	            biome.name = "AINest";
	            GameObject.Destroy(biome.transform.FindChild("Rotating Sprite").gameObject);
	            cell.transform.FindChild("flathex").GetComponent<MeshRenderer>().material = nestMaterial;
	        }
	        else if (cell.GetComponent<Tile>().tileState == TileState.AINestDestroyed)
	        {
	            biome = GameObject.Instantiate(nestDestroyed, Vector3.zero,
	                Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360)));
	            // TurnDestroyedNestIntoRegular finds this object by this name.
	            biome.name = "AINestDestroyed";
	            cell.transform.FindChild("flathex").GetComponent<MeshRenderer>().material = nestMaterial;
	        }
	        else
	        {
	            biome = null;

	            try
	            {
	                biome = GameObject.Instantiate(biomeMeshes[biomeIndex], Vector3.zero,
	                    Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360)));
	                biome.name = biomeMeshes[biomeIndex].name;
	                cell.transform.FindChild("flathex").GetComponent<MeshRenderer>().material =
	                    biomeMaterials[biomeIndex];
	            }
	            catch (IndexOutOfRangeException e)
	            {
	                Debug.Log(e);
	            }
	        }


	        // Parenting and then zeroing the local position centres the object on its cell,
	        // whatever position Instantiate used.
	        biome.transform.parent = cell.transform;
	        biome.transform.localPosition = Vector3.zero;

	        // Nest cells still store the drawn or saved index; ShowSnow reads it only for non-nest
	        // cells.
	        cell.GetComponent<Tile>().biomeNumber = biomeIndex;
	        cell.GetComponent<Tile>().biome = biome;

	        // Saved games already carry their content, which supplied the biome number above.
	        if (!fromSave)
	        {
	            cell.GetComponent<Tile>().CreateContentFile();
	        }

	        // Every biome object, the nests included, starts inactive.
	        biome.SetActive(false);

	        lastBiomeIndex = biomeIndex;
	    }
	}

    /// <summary>
    /// Relies on the child named "AINest" from PopulateGrid or PlaceAI; unlike in
    /// TurnDestroyedNestIntoRegular, the replacement is not deactivated here.
    /// </summary>
    public void TurnNestIntoDestroyedNest(GameObject tile)
    {
        Destroy(tile.transform.FindChild("AINest").gameObject);

	    GameObject biome;
	    biome = GameObject.Instantiate(nestDestroyed, Vector3.zero,
	        Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360)));
	    biome.name = "AINestDestroyed";
	    tile.transform.FindChild("flathex").GetComponent<MeshRenderer>().material = nestMaterial;


	    biome.transform.parent = tile.transform;
	    biome.transform.localPosition = Vector3.zero;

	    tile.GetComponent<Tile>().biome = biome;
    }

    /// <summary>
    /// Rebuilds the regular biome from the tile's saved biome number after removing the child named
    /// "AINestDestroyed", and hides it as PopulateGrid does.
    /// </summary>
    public void TurnDestroyedNestIntoRegular(GameObject tile)
    {
        Destroy(tile.transform.FindChild("AINestDestroyed").gameObject);

	    GameObject biome;

	    biome = GameObject.Instantiate(biomeMeshes[tile.GetComponent<Tile>().Content.biomeNr], Vector3.zero,
	        Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360)));
	    biome.name = biomeMeshes[tile.GetComponent<Tile>().Content.biomeNr].name;
	    tile.transform.FindChild("flathex").GetComponent<MeshRenderer>().material =
            biomeMaterials[tile.GetComponent<Tile>().Content.biomeNr];


	    biome.transform.parent = tile.transform;
	    biome.transform.localPosition = Vector3.zero;

	    tile.GetComponent<Tile>().biome = biome;

        biome.SetActive(false);
    }

    /// <summary>
    /// Whatever biome object the tile holds is destroyed and replaced by an AI nest without its
    /// Rotating Sprite child.
    /// </summary>
    public void PlaceAI(GameObject aiTile, bool isDrone = false)
    {
        Destroy(aiTile.GetComponent<Tile>().biome);

	    GameObject biome;

	    biome = GameObject.Instantiate(nest, Vector3.zero,
	        Quaternion.Euler(0, 0, UnityEngine.Random.Range(0f, 360)));
	    aiTile.transform.FindChild("flathex").GetComponent<MeshRenderer>().material = nestMaterial;
	    biome.name = "AINest";


	    biome.transform.parent = aiTile.transform;
	    biome.transform.localPosition = Vector3.zero;

	    aiTile.GetComponent<Tile>().biome = biome;
	    Destroy(biome.transform.FindChild("Rotating Sprite").gameObject);


        // The nest stays hidden only for an AINest-state tile placed without isDrone; any other
        // state, or a drone placement, shows it at once.
        if (aiTile.GetComponent<Tile>().tileState == TileState.AINest && !isDrone)
        {
            biome.SetActive(false);
        }
        else
        {
            biome.SetActive(true);
        }
    }

    public void EnableNeighbors(GameObject tile)
	{
	    // A 100 unit radius reaches the six neighbours only through their colliders, as their
	    // centres lie about 187 units away.
	    Collider[] hitColliders = Physics.OverlapSphere(tile.transform.position, 100f);
	    for(int i = 0; i < hitColliders.Length; i++)
	    {
			// Only overlapped colliders that carry ColliderTest are unshaded; all others are
			// ignored.
			if(hitColliders[i].GetComponent<ColliderTest>() != null)
			{
				hitColliders[i].GetComponent<ColliderTest>().RemoveShade();
			}
	    }

	}

	/// <summary>
	/// Steps 1 to 3 raise the plant cutoff to 0.8, 0.9 or 1.0 and pick light, medium or heavy snow;
	/// any other step, 0 included, restores 0.7 and the base biome materials.
	/// </summary>
	public void ShowSnow(int step)
	{
		Material[] materials;
		switch(step)
		{
			case 1:
                plantMaterial.SetFloat("_Cutoff", 0.8f);
				materials = LsnowMaterials;
				break;

			case 2:
                plantMaterial.SetFloat("_Cutoff", 0.9f);
                materials = MsnowMaterials;
				break;

			case 3:
                plantMaterial.SetFloat("_Cutoff",1f);
                materials = HsnowMaterials;
				break;

			default:
                plantMaterial.SetFloat("_Cutoff", 0.7f);
                materials = biomeMaterials;
				break;
		}

		foreach(GameObject cell in cellList)
		{
		    // The start tile is recognised by its name "15 8"; it and all AI nest states, the
		    // destroyed one included, take nest materials instead of biome ones.
		    if (cell.name != "15 8" && cell.GetComponent<Tile>().tileState != TileState.AINest &&
		        cell.GetComponent<Tile>().tileState != TileState.AINestrevealed &&
		        cell.GetComponent<Tile>().tileState != TileState.AINestexplored &&
		        cell.GetComponent<Tile>().tileState != TileState.AINestDestroyed)
		    {
		        // Indexed by the cell's biome number, so each snow array needs an entry for every
		        // biome index.
		        cell.transform.FindChild("flathex").GetComponent<MeshRenderer>().material =
		            materials[cell.GetComponent<Tile>().biomeNumber];
		    } 
			else if (step > 0 && step < 4)
			{
                // Snow steps map to zero-based entries, so step 2 picks nestMaterialSnow[1].
                cell.transform.FindChild("flathex").GetComponent<MeshRenderer>().material = nestMaterialSnow[step - 1];
            }
            else
            {
                cell.transform.FindChild("flathex").GetComponent<MeshRenderer>().material = nestMaterial;
            }
		}				
	}
}
