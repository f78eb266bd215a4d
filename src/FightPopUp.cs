/*
 * Lets the player choose how many soldiers to send in steps of five and shows the expected outcome
 * against the selected map tile. OnEnable resets the choice to five, and the plus and minus
 * handlers change it by five and recompute the outcome. The outcome compares selected soldiers
 * times GameLogic.instance.soldierStrength with the tile's EnemyDifficulty times EnemyCount. The
 * player's share of the combined strength goes to the slider and picks one of five verdict bands.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class FightPopUp : MonoBehaviour
{
    public Button minusButton;
    public Button plusButton;
    public Text amountofSoldiers;
    public int selectedAmountOfSoldiers = 5;

    public int chanceOfWinning;

    public Text kill_textchanceOfWinning;
    public Slider attack_outcome;
    public Text kill_estimateddeaths;
	// Use this for initialization
	void OnEnable() {
        // Every opening starts from the minimum of five, so minus begins disabled.
        selectedAmountOfSoldiers = 5;
        minusButton.interactable = false;
        amountofSoldiers.text = selectedAmountOfSoldiers.ToString();

        attack_outcome.value = 0.5f;

        // Plus needs room for one more step of five above the starting five.
        if (GameLogic.instance.SoldierAnts >= 10)
        {
            plusButton.interactable = true;
        }
        else
        {
            plusButton.interactable = false;
        }

        // With fewer than five soldiers the label shows the actual count and the verdict is fixed,
        // with no strength calculation.
        if (GameLogic.instance.SoldierAnts < 5)
        {
            amountofSoldiers.text = GameLogic.instance.SoldierAnts.ToString();
            kill_textchanceOfWinning.text = "<color=red>Sure Defeat</color>";
        }
        else {

            ChanceOfWinning();

        }
        

    }

    public void PlusWasPressed()
    {
        selectedAmountOfSoldiers += 5;
        amountofSoldiers.text = selectedAmountOfSoldiers.ToString();
        minusButton.interactable = true;
        // Plus stays enabled only while another five still fit. Example: 20 soldiers and 15
        // selected gives 20 >= 20, so it stays enabled; at 20 selected, 25 > 20 disables it.
        if (GameLogic.instance.SoldierAnts >= selectedAmountOfSoldiers + 5)
        {
            plusButton.interactable = true;
        }
        else
        {
            plusButton.interactable = false;
        }

        ChanceOfWinning();
    }

    public void MinusWasPressed()
    {
        // The new value is taken from the label, which the other handlers keep equal to
        // selectedAmountOfSoldiers.
        int tempSoldiers = int.Parse(amountofSoldiers.text);

        selectedAmountOfSoldiers = tempSoldiers - 5;

        amountofSoldiers.text = selectedAmountOfSoldiers.ToString();
        plusButton.interactable = true;

        // Minus stays enabled only above five, so the choice cannot go below five.
        if (selectedAmountOfSoldiers > 5)
        {
            minusButton.interactable = true;
        }
        else
        {
            minusButton.interactable = false;
        }
        ChanceOfWinning();
    }

    private void ChanceOfWinning(int old)
    {
        Tile tile = MapLogic.instance.SelectedTile.GetComponent<Tile>();
        chanceOfWinning = 2 * (2 * selectedAmountOfSoldiers / tile.EnemyDifficulty + tile.RandomFactor);
        if (chanceOfWinning > 100)
        {
            chanceOfWinning = 100;
            tile.ChanceOfWinning = chanceOfWinning;
        }
        
              
    }

    private void ChanceOfWinning()
    {
        // Without a selected tile an analytics event is recorded and the slider and verdict keep
        // their previous values.
        if (MapLogic.instance.SelectedTile == null) {
			string text = "ST null in FightPopUp";
            var parameters = new Dictionary<string, object>();
            parameters.Add("Count", 1);

            Analytics.CustomEvent(text, parameters);
            return;
        }

        Tile tile = MapLogic.instance.SelectedTile.GetComponent<Tile>();
        Debug.Log("Player: " + selectedAmountOfSoldiers * GameLogic.instance.soldierStrength + " Enemy: " + tile.EnemyDifficulty);

        int playerStrength = selectedAmountOfSoldiers * GameLogic.instance.soldierStrength;//strength of ants
        int enemyStrength = tile.EnemyDifficulty * tile.EnemyCount;//strength eff total
        int totalStrength = playerStrength + enemyStrength;//strength of ants + enemies

        // InverseLerp gives playerStrength / totalStrength clamped to 0..1, and 0 when
        // totalStrength is 0. Example: player 30 and enemy 40 give about 0.43, which is "Likely
        // Defeat".
        float playerShare = Mathf.InverseLerp(0, totalStrength, playerStrength);
        attack_outcome.value = playerShare;

        string outcomeText = "Expected loses: ";
        // Bands: up to 0.38 sure defeat, up to 0.45 likely defeat, up to 0.52 indecisive, up to
        // 0.59 likely victory, above that sure victory.
        if (playerShare <= .38f)
        {
            outcomeText = "<color=red>Sure Defeat</color>";
        }
        else if (playerShare > .38f && playerShare <= .45f)
        {
            outcomeText = "<color=red> Likely Defeat</color>";
        }
        else if (playerShare > .45f && playerShare <= .52f)
        {
            outcomeText = "<color=orange> Indecisive</color>";
        }
        else if (playerShare > .52f && playerShare <= .59f)
        {
            outcomeText = "<color=green>Likely Victory</color>";
        }
        else {
            outcomeText = "<color=green>Sure Victory</color>";
        }
        kill_textchanceOfWinning.text = outcomeText;
    }
}
