/*
 * Switches between the in-game controls and settings panels and the panel they temporarily
 * replace. An Open method stores and hides the given panel, hides the other menu and shows its
 * own; the matching Close method hides its menu and shows the stored panel again. Only the first
 * instance becomes the shared instance, and later duplicates remove just this component, not their
 * game object.
 */
using UnityEngine;

public class InGameMenuController : MonoBehaviour
{
    public static InGameMenuController instance;

    [SerializeField]
    public GameObject controlsMenu;

    [SerializeField]
    public GameObject settingsMenu;

    /// <summary>
    /// Set by the Open methods and shown again by the Close methods.
    /// </summary>
    private GameObject toDisable;

    
    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OpenControlsMenu(GameObject toDisable)
    {
        if (toDisable != null)
        {
            this.toDisable = toDisable;
        }

        // Without a controls menu the call returns before hiding anything, though the panel passed
        // in is already stored.
        if (controlsMenu == null) return;

        toDisable.SetActive(false);

        if (settingsMenu != null)
        {
            settingsMenu.SetActive(false);
        }
        
        controlsMenu.SetActive(true);
    }

    public void OpenSettingsMenu(GameObject toDisable)
    {
        if (toDisable != null)
        {
            this.toDisable = toDisable;
        }

        // Without a settings menu the call returns before hiding anything, though the panel passed
        // in is already stored.
        if (settingsMenu == null) return;

        toDisable.SetActive(false);

        if (controlsMenu != null)
        {
            controlsMenu.SetActive(false);
        }
        
        settingsMenu.SetActive(true);
    }

    public void CloseControlsMenu()
    {
        if (controlsMenu == null) return;

        controlsMenu.SetActive(false);
        
        if (toDisable != null)
        {
            toDisable.SetActive(true);
        }
    }

    public void CloseSettingsMenu()
    {
        if (settingsMenu == null) return;

        settingsMenu.SetActive(false);
        
        if (toDisable != null)
        {
            toDisable.SetActive(true);
        }
    }
}
