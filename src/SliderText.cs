/*
 * Shows a slider's value rounded to a whole number in this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderText : MonoBehaviour 
{

	private Text textComponent;
	
	void Start () 
    {
        textComponent = GetComponent<Text>();
	}

    public void SetSliderValue(float sliderValue)
    {
        // Start may not have run yet when the slider first reports, so the Text is fetched on
        // demand.
        if (textComponent == null)
        {
            Start();
        }

        if (textComponent != null)
        {
            textComponent.text = Mathf.Round(sliderValue).ToString();
        }
    }
}
