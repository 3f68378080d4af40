/*
 * Fills a loading slider from 0 to GameManager.LOAD_TIME seconds of scaled time, matching the
 * manager's first boot wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScreenController : MonoBehaviour
{
    [SerializeField]
    Slider loadingSlider;
    void Start()
    {
        StartLoading(GameManager.LOAD_TIME);
    }

    /// <summary>
    /// Sets the slider range to timeToLoad; without a slider, the method logs an error and nothing
    /// runs.
    /// </summary>
    public void StartLoading(float timeToLoad)
    {
        if (loadingSlider == null)
        {
            Debug.LogError("No Loading Slider found");
            return;
        }
        loadingSlider.maxValue = timeToLoad;
        loadingSlider.value = 0;
        StartCoroutine(LoadAsync());
    }

    private IEnumerator LoadAsync()
    {
        float currentTime = 0;
        // The bound is read from the slider each frame, so changing maxValue mid-load changes the
        // end point.
        while(currentTime < loadingSlider.maxValue)
        {
            loadingSlider.value = currentTime;
            currentTime += Time.deltaTime;
            yield return null;
        }
        // The last frame can stop short, for example at 2.98 of 3, so the bar is set full
        // explicitly.
        loadingSlider.value = loadingSlider.maxValue;
    }
}
