/*
 * Loads saved volume and quality settings into the options UI and saves any changes back to
 * PlayerPrefs. The button for the active quality level is disabled so it reads as selected.
 */
using UnityEngine;
using UnityEngine.UI;


public class Options : MonoBehaviour {
    public Slider backgroundSlider;
    public Slider interfaceSlider;
    public Button q_simpel;
    public Button q_medium;
    public Button q_good;

    void Start() {
        // Without a saved key the slider keeps its scene value.
        if (PlayerPrefs.HasKey("volumeBg")) {
            backgroundSlider.value = PlayerPrefs.GetFloat("volumeBg");
        }

        if (PlayerPrefs.HasKey("volumeInterF")) {
            interfaceSlider.value = PlayerPrefs.GetFloat("volumeInterF");
        }

        // Only button state is restored here; the saved quality level is not applied. Nothing
        // happens if q_simpel is unassigned, and values other than 0–2 leave the buttons
        // unchanged.
        if (PlayerPrefs.HasKey("quality") && q_simpel!=null) {
            switch (PlayerPrefs.GetInt("quality")) {
                case 0:
                    q_simpel.interactable = false;
                    q_medium.interactable = true;
                    q_good.interactable = true;
                    break;
                case 1:
                    q_simpel.interactable = true;
                    q_medium.interactable = false;
                    q_good.interactable = true;
                    break;
                case 2:
                    q_simpel.interactable = true;
                    q_medium.interactable = true;
                    q_good.interactable = false;
                    break;
            }
        }
    }
    public void SetVolumeBG() {
        PlayerPrefs.SetFloat("volumeBg", backgroundSlider.value);
    }

    public void SetVolumeInterF() {
        PlayerPrefs.SetFloat("volumeInterF", interfaceSlider.value);
    }

    /// <summary>
    /// Updates the buttons, applies the level with expensive changes enabled, and saves it. A value
    /// outside 0–2 skips the button update but is still applied and saved.
    /// </summary>
    public void SetQuality(int lvl) {
        switch (lvl) {
            case 0:
                q_simpel.interactable = false;
                q_medium.interactable = true;
                q_good.interactable = true;
                break;
            case 1:
                q_simpel.interactable = true;
                q_medium.interactable = false;
                q_good.interactable = true;
                break;
            case 2:
                q_simpel.interactable = true;
                q_medium.interactable = true;
                q_good.interactable = false;
                break;
        }
        QualitySettings.SetQualityLevel(lvl, true);
        PlayerPrefs.SetInt("quality",lvl);
    }
}
