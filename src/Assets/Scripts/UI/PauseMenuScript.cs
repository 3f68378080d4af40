/*
 * Pause menu toggled by players. A pause freezes time, switches all inputs to menu controls and
 * shows the menu. Resuming reverses each step. After any toggle, further Pause calls are ignored
 * for one second of unscaled time. The restart and quit buttons delegate to GameManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenuScript : MonoBehaviour
{
    [SerializeField] private GameObject pauseMenuObject;
    /// <summary>
    /// Debounce window in seconds; unscaled time is used, so it still elapses while paused.
    /// </summary>
    float timeGap = 1f;
    private bool isPaused = false;

    /// <summary>
    /// The player who paused; only this player or player 0 can resume.
    /// </summary>
    int playerPaused = 0;
    float currentTime;

    bool pausePressed = false;

    int selectedIndex;
    void Start()
    {
        if (pauseMenuObject == null)
        {
            Debug.LogError("Incorrectly configured pause menu. Gameobject must be referenced");
        }
    }

    void Update()
    {
        // While the debounce is active, time accumulates until it exceeds one second. Then Pause
        // calls are accepted again.
        if (pausePressed)
        {
            currentTime += Time.unscaledDeltaTime;
            if (currentTime > timeGap)
            {
                pausePressed = false;
                currentTime = 0;
            }
        }
    }

    public void RestartLevel()
    {
        GameManager.instance.ReloadCurrentLevel();
    }

    public void QuitToMainMenu()
    {
        GameManager.instance.LoadMainMenu();
    }

    void EnableMenu()
    {
        pauseMenuObject.SetActive(true);
    }

    void DisableMenu()
    {
        pauseMenuObject.SetActive(false);
    }

    void TogglePlayerInputsOff()
    {
        PlayerInputManagerController.instance.SwitchToPauseMenuControls();
    }

    void TogglePlayerInputsOn()
    {
        PlayerInputManagerController.instance.SwitchToPlayerControls();
    }

    /// <summary>
    /// Example: player 2 pauses. A later call from player 1 matches neither branch and does
    /// nothing, while player 2 or player 0 resumes.
    /// </summary>
    public void Pause(int playerNumber)
    {
        //need to add a delay since hitting start also presses and a,b or x, y, etc..
        if (pausePressed) return;

        //if game is paused, check if that is the same player number that paused it
        if (isPaused && (playerNumber == playerPaused || playerNumber == 0))
        {
            TogglePlayerInputsOn();
            pausePressed = true;
            isPaused = false;
            Time.timeScale = 1.0f;
            DisableMenu();
        }
        else if (!isPaused)
        {
            TogglePlayerInputsOff();
            pausePressed = true;
            isPaused = true;
            playerPaused = playerNumber;
            Time.timeScale = 0.0f;
            EnableMenu();
        }
    }
}
