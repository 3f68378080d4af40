/*
 * Base HUD that drives a health slider and its fill colour. Setters do nothing when their UI
 * reference is unassigned. Start only logs when the slider is missing.
 */
using UnityEngine;
using UnityEngine.UI;

public class HudController : MonoBehaviour
{
    [SerializeField] protected Slider healthSlider;
    [SerializeField] protected Image healthFillImage;


    void Start()
    {
        bool noSliderConnected = false;
        if(healthSlider == null)
        {
            Debug.LogError("No HealthSlider attached to PlayerHud");
            noSliderConnected = true;
        }

        if(noSliderConnected)
        {
            Debug.Log("No HealthSlider found in HudController");
        }
    }

    public void SetColor(Color color)
    {
        if (healthFillImage == null) return;
        healthFillImage.color = color;
    }

    void Update()
    {
        
    }

    /// <summary>
    /// The value is clamped by the Slider to its current min and max range.
    /// </summary>
    public void SetHealthSlider(float value)
    {
        if (healthSlider == null) return;
        healthSlider.value = value;
    }

    public void SetHealthSlider(float currentValue, float maxValue)
    {
        if(healthSlider == null) return;
        // Max is set before value because the Slider clamps value. Raising the max from 100 to 150
        // with a value of 120 would otherwise leave 100.
        healthSlider.maxValue = maxValue;
        healthSlider.value = currentValue;
    }

    public void ToggleHealthSlider(bool isOn)
    {
        // Unlike the setters, this requires healthSlider to be assigned.
        healthSlider.gameObject.SetActive(isOn);
    }
}
