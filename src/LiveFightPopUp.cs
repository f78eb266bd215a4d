using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settles the fight of the player's soldiers waiting on a tile once the turn has marked it done,
/// then hands the tile back to MapLogic's queue so the survivors come home on the next turn.
/// </summary>
public class LiveFightPopUp : MonoBehaviour
{
    public Text resultText;

    //The nest view the popup was opened from, null on the map
    private AINestPopUp currentNestPopUp;

    public void PrepareMenu(Tile tile, AINestPopUp nestPopUp)
    {
        currentNestPopUp = nestPopUp;
        gameObject.SetActive(true);

        AI ai = AIController.instance.GetAIColony(tile.AiID);
        if (ai == null && nestPopUp != null)
        {
            ai = AIController.instance.FindAIByTile(tile.name);
        }

        // The enemy's strength is worked out as in the popups that set up the fight.
        int enemyStrength;
        bool enemyPresent;
        if (nestPopUp != null)
        {
            enemyPresent = ai != null && !tile.IsDone;
            enemyStrength = enemyPresent ? ai.TotalSoldiers * ai.AIDifficulty + (ai.TotalWorkers * ai.AIDifficulty) / 4 : 0;
        }
        else if (tile.AIHarvest)
        {
            int difficulty = ai != null ? ai.AIDifficulty : tile.EnemyDifficulty;
            enemyPresent = true;
            enemyStrength = tile.AISoldiersOnTile * difficulty + (tile.AIWorkersOnTile * difficulty) / 4;
        }
        else
        {
            // Lice are no enemy but are captured the same way.
            enemyPresent = tile.TileHasEnemy || tile.TileHasLice;
            enemyStrength = tile.EnemyDifficulty * tile.EnemyCount;
        }

        if (tile.SoldiersOnTile <= 0 || !enemyPresent)
        {
            resultText.text = "The fight is over.\nYour soldiers come home next turn.";
            return;
        }

        int playerStrength = tile.SoldiersOnTile * GameLogic.instance.soldierStrength;
        float playerShare = Mathf.InverseLerp(0f, playerStrength + enemyStrength, playerStrength);
        bool won = Random.value < playerShare;

        // A win costs a part of the soldiers in proportion to the enemy's share, a defeat all of them.
        int lost = won ? (int)(tile.SoldiersOnTile * (1f - playerShare)) : tile.SoldiersOnTile;
        tile.SoldiersOnTile -= lost;
        GameLogic.instance.DeadSoldierAnts += lost;
        tile.RemoveFightSign();

        string gained = string.Empty;
        if (won)
        {
            GameLogic.instance.gameStats.wonBattles++;
            if (nestPopUp != null)
            {
                AIController.instance.Receiver(ai.id, "deadsoldier", ai.TotalSoldiers);
                ai.SoldierAnts = 0;
                ai.AttackTimer = 3;
                gained = "The colony is open to you for " + ai.AttackTimer + " turns";
                QueueTile(tile, true);
            }
            else if (tile.AIHarvest)
            {
                AIController.instance.Receiver(tile.AiID, "deadworker", tile.AIWorkersOnTile);
                AIController.instance.Receiver(tile.AiID, "deadsoldier", tile.AISoldiersOnTile);
                tile.RemoveAI();
                tile.tileState = TileState.Returning;
                gained = "The rival ants are gone";
                QueueTile(tile, false);
            }
            else if (tile.TileHasLice)
            {
                gained = "Captured " + tile.EnemyCount + " Lice";
                GameLogic.instance.Lice += tile.EnemyCount;
                tile.TileHasLice = false;
                QueueTile(tile, true);
            }
            else
            {
                gained = "Gained " + tile.TileContentProt + " Proteins";
                GameLogic.instance.FoodProtein += tile.TileContentProt;
                tile.TileContentProt = 0;
                tile.TileHasEnemy = false;
                QueueTile(tile, true);
            }
        }
        else if (nestPopUp == null)
        {
            tile.tileState = TileState.HasLost;
            QueueTile(tile, true);
        }
        else
        {
            tile.EnableAntSprite("Undo");
        }

        if (nestPopUp != null)
        {
            nestPopUp.SetupMenu(null);
        }
        resultText.text = (won ? "Victory!" : "Defeat!") + "\n" + lost + " Soldiers died" + (won ? "\n" + gained : string.Empty);
    }

    //The turn brings the soldiers home from a queued tile
    void QueueTile(Tile tile, bool isDone)
    {
        tile.IsDone = isDone;
        if (!MapLogic.instance.tilesInQueue.Contains(tile.gameObject))
        {
            MapLogic.instance.tilesInQueue.Add(tile.gameObject);
        }
    }

    public void Close()
    {
        gameObject.SetActive(false);
        if (currentNestPopUp == null)
        {
            MapLogic.instance.WaitForInput(5);
        }
    }
}
