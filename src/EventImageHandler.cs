/*
 * Each time the panel is enabled it shows a random map image together with the description stored
 * at the same index.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventImageHandler : MonoBehaviour {
    public Image currentImage;
    public Text describtionHolder;
    public Sprite[] mapImages;

    /// <summary>
    /// Parallel to mapImages: entry i describes sprite i, so both arrays must stay in the same
    /// order.
    /// </summary>
    string[] tileDescribtions = { 
        "On this pasture you can find Grain, Grasshoppers and Shieldbugs", 
        "In this forest you can find Fruits, Materials and Spiders", 
        "In this forest you can find a lot of Materials but also Almonds,  Walnuts and sometimes even Caterpillars", 
        "In this forest you can mostly find Honey and Materials but also a lot of or Bees", 
        "Between these bushes you can find Honeydew and Butterflies but sometimes even Lice and Dead Birds", 
        "Between these flowers you can find Raspberries, Ladybugs and Grasshoppers", 
        "Here you can find Gooseberries, Cashews, Mantises and sometimes even Lice", 
        "In these houses you can find Sweets, Bugs, Caterpillars and sometimes even Mushrooms", 
        "On this mountain are Stag beetles and Horntail larvae but also Birds and sometimes even Mushrooms", 
        "On this camping site you can mostly find Bread crumbs and Cookies but also a lot of Bugs",
        "Sometimes you can find small amounts of Sugar or Nuts on this field",
        "Nothing of value can be found here"	
	};

    /// <summary>
    /// Awake runs before the first OnEnable, so the Image and the first child Text are cached
    /// before they are used.
    /// </summary>
    private void Awake() {
        currentImage = gameObject.GetComponent<Image>();
        describtionHolder = GetComponentInChildren<Text>();
    }

    // Use this for initialization
    void OnEnable() {
        // Random.Range with int arguments excludes the upper bound, so the index is always below
        // mapImages.Length.
        int index = UnityEngine.Random.Range(0, mapImages.Length);
        currentImage.sprite = mapImages[index];
        describtionHolder.text = tileDescribtions[index];
    }
}
