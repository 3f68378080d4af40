/*
 * Defeat screen holder. GameManager activates defeatScreen when all players are lost; the restart
 * and quit buttons delegate to GameManager.
 */
using UnityEngine;

public class DefeatScreenController : MonoBehaviour
{
    public GameObject defeatScreen;
   
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void RestartLevel()
    {
        // ReloadCurrentLevel restores timeScale, which the defeat screen left at 0.
        GameManager.instance.ReloadCurrentLevel();
    }

    public void QuitToMainMenu()
    {
        GameManager.instance.LoadMainMenu();
    }

    void EnableMenu()
    {
        defeatScreen.SetActive(true);
    }

    void DisableMenu()
    {
        defeatScreen.SetActive(false);
    }
}
