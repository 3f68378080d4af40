/*
 * Main menu button handlers: quit the application, open the co-op lobby through the GameManager,
 * or open the controls menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuController : MonoBehaviour
{

    [SerializeField] private GameObject mainMenuObj;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void StartMultiplayerLobby()
    {
        // The call goes ahead only if an object tagged GameController carries a GameManager; the
        // static instance is then the object used.
        GameObject managerObject = GameObject.FindGameObjectWithTag("GameController");
        GameManager gameManager = null;
        if (managerObject != null)
        {
            gameManager = managerObject.GetComponent<GameManager>();
        }
        if (gameManager == null)
        {
            return;
        }
        GameManager.instance.LoadCoopLobby();
    }

    public void OpenControls()
    {
        if (InGameMenuController.instance == null) return;
        // The menu object is passed along, presumably so the controls menu can return to it.
        InGameMenuController.instance.OpenControlsMenu(mainMenuObj);
    }
}
