/*
 * Persistent singleton that drives the game's scene flow. After boot it waits, then shows the main
 * menu. From there it can open the co-op lobby, where joining is enabled once the lobby object
 * exists. Starting co-op loads levels in the order of levelNames. Each load freezes time and runs
 * a countdown state machine, advanced in Update with unscaled time, that restores normal time when
 * done. Enemy and player counters decide progress: no enemies left loads the next level, and no
 * players left shows the defeat screen. Running past the last level returns to the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(PlayerInputManagerController))]
public class GameManager : MonoBehaviour
{
    public const float LOAD_TIME = 3f;
    /// <summary>
    /// Position in this array is the play order; index 0 is the first co-op level.
    /// </summary>
    private string[] levelNames = { "Level1", "Level2", "Level3", "Level4" };
    private string currentLevelName = string.Empty;
    /// <summary>
    /// Stays -1 until a level is loaded; LoadLevelIndex treats -1 as out of range.
    /// </summary>
    private int currentLevelIndex = -1;

    /// <summary>
    /// Any value other than Done means the level-start countdown is running.
    /// </summary>
    StartGameState startingState = StartGameState.Done;
    private PlayerInputManagerController playerInputManagerController;

    public static GameManager instance;
    private int enemiesInScene;
    private GameManagerStates currentState;

    private float currentTime;
    private LevelStartController levelStartController;
    private int playersInScene;

    private void Start()
    {
        if(instance == null)
        {
            instance = this;
        } else
        {
            // A duplicate manager disables its whole GameObject rather than destroying it.
            gameObject.SetActive(false);
            return;
        }
        DontDestroyOnLoad(gameObject);
        playerInputManagerController = GetComponent<PlayerInputManagerController>();
        StartCoroutine(LoadGame());
    }

    private IEnumerator LoadGame()
    {
        // Together the two waits give 3 + 1.6 = 4.6 seconds before the main menu loads; the first
        // matches the loading bar's length.
        yield return new WaitForSeconds(LOAD_TIME);
        yield return new WaitForSeconds(1.6f);
        LoadMainMenu();
    }

    private void Update()
    {
        if(startingState != StartGameState.Done)
        {
            LevelStartRoutine();
        }
    }

    /// <summary>
    /// Finds the LevelStart object lazily, because it exists only after the new scene has loaded.
    /// If the object is not found, the method returns before accumulating time and retries on the
    /// next frame. Unscaled time is used because timeScale is 0 during the countdown. The stages
    /// run as follows: objective 3 s, "Ready?" 1 s, "3" 1 s, "2" 1 s, "1" 0.5 s, and "Go!" 0.5 s,
    /// about 7 seconds in all.
    /// </summary>
    private void LevelStartRoutine()
    {
        if(levelStartController == null)
        {
            GameObject obj = GameObject.FindGameObjectWithTag("LevelStart");
            if(obj == null)
            {
                Debug.LogError("Unable to find GameObject tagged with LevelStart");
                return;
            }
            levelStartController = obj.GetComponent<LevelStartController>();
            if (levelStartController == null)
            {
                Debug.LogError("Unable to find LevelStartController");
                return;
            }

        }
        currentTime += Time.unscaledDeltaTime;
        if (startingState == StartGameState.DisplayObjective)
        {
            if (currentTime > 3f)
            {
                currentTime = 0;
                startingState = StartGameState.StartCountDown;
                levelStartController.SetText("Ready?");
                // Players are set up for the level at the "Ready?" stage, while time is still
                // frozen.
                playerInputManagerController.SetupPlayersForLevel();
            } else
            {
                levelStartController.SetText("Destroy All Enemies!");
            }
        } 
        else if (startingState == StartGameState.StartCountDown)
        {
            if (currentTime > 1f)
            {
                currentTime = 0;
                startingState = StartGameState.Three;
                levelStartController.SetText("3");
            }
        } 
        else if (startingState == StartGameState.Three)
        {
            if (currentTime > 1f)
            {
                currentTime = 0;
                startingState = StartGameState.Two;
                levelStartController.SetText("2");
            }
        } 
        else if (startingState == StartGameState.Two)
        {
            if (currentTime > 1f)
            {
                currentTime = 0;
                startingState = StartGameState.One;
                levelStartController.SetText("1");
            }
        } 
        else if (startingState == StartGameState.One)
        {
            if (currentTime > 0.5f)
            {
                currentTime = 0;
                startingState = StartGameState.Go;
                levelStartController.SetText("Go!");
            }
        } else if (startingState == StartGameState.Go)
        {
            if (currentTime > 0.5f)
            {
                currentTime = 0;
                startingState = StartGameState.Done;
                Time.timeScale = 1f;
                levelStartController.SetText("");
                // Clearing the reference makes the next level look up its own LevelStart object.
                levelStartController = null;
            }
        }
    }

    public void StartCoop()
    {

        LoadLevelIndex(0);
        currentState = GameManagerStates.Game;
    }

    /// <summary>
    /// Each call marks one player lost; when the count reaches 0 or below, the defeat screen opens.
    /// </summary>
    public void RemovePlayer()
    {
        playersInScene--;
        if(playersInScene <= 0)
        {
            OnAllPlayersDestroyed();
        }
    }

    private IEnumerator WaitForLevel()
    {
        // Waits one frame before loading. The player count is read from the input manager, so
        // players who join after this call are not counted.
        yield return null;
        SceneManager.LoadScene(currentLevelName);
        playersInScene = playerInputManagerController.numberOfPlayers;

        startingState = StartGameState.DisplayObjective;
        playerInputManagerController.TogglePlayersCanJoin(false);
        // Time stays frozen until the countdown reaches its Go stage.
        Time.timeScale = 0f;
        DisplayObjectiveFadeOut();
    }

    private void DisplayObjectiveFadeOut()
    {

    }

    private void DisplayStatsFadeOut()
    {
    }

    private void LoadLevelIndex(int index)
    {
        // Example: after the last level, LoadNextLevel passes index 4, which is out of range for
        // four names, so OnVictory returns to the main menu.
        if (index >= 0 &&  index < levelNames.Length)
        {
            currentLevelName = levelNames[index];
            currentLevelIndex = index;
            StartCoroutine(WaitForLevel());
        }
        else 
        {
            OnVictory();
        }
    }

    public GameManagerStates GetState()
    {
        return currentState;
    }

    public void ReloadCurrentLevel()
    {
        // The defeat screen and pause menu leave timeScale at 0, so time is restored before
        // reloading.
        Time.timeScale = 1f;
        // The enemy count restarts at zero so that counts from the previous run do not carry into
        // the new load.
        enemiesInScene = 0;
        LoadLevelIndex(currentLevelIndex);
    }

    private void LoadNextLevel()
    {
        currentLevelIndex++;
        enemiesInScene = 0;
        LoadLevelIndex(currentLevelIndex);
    }

    public void LoadMainMenu()
    {
        StartCoroutine(LoadMainMenuAsync());
        enemiesInScene = 0;
    }

    /// <summary>
    /// Waits a frame, then disables joining and destroys player objects before switching to the
    /// main menu scene.
    /// </summary>
    public IEnumerator LoadMainMenuAsync()
    {
        yield return null;
        playerInputManagerController.TogglePlayersCanJoin(false);
        DestroyAllPlayers();
        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1f;
        currentState = GameManagerStates.MainMenu;
    }

    public void LoadCoopLobby()
    {
        
        SceneManager.LoadScene("MultiplayerLobby");
        //wait for lobby to finish loading, then enable joining and begin lobby..
        StartCoroutine(LoadCoopLobbyDelayed());
    }

    private IEnumerator LoadCoopLobbyDelayed()
    {
        // Polls once per frame until an object tagged Lobby exists, so joining is never enabled
        // before the lobby scene is ready.
        while(GameObject.FindGameObjectWithTag("Lobby") == null)
        {
            yield return null;
        }
        yield return new WaitForEndOfFrame();
        currentState = GameManagerStates.Lobby;
        playerInputManagerController.TogglePlayersCanJoin(true);
    }

    /// <summary>
    /// Opens the defeat screen found by the DefeatScreen tag and freezes time. If the tag or its
    /// controller is missing, the method logs an error and returns with time still running.
    /// </summary>
    private void OnAllPlayersDestroyed()
    {
        DefeatScreenController defeatScreen = null;
        GameObject defeatScreenObject = GameObject.FindGameObjectWithTag("DefeatScreen");
        if (defeatScreenObject == null)
        {
            Debug.LogError("Unable to find DefeatScreenObject");
            return;
        }
        defeatScreen = defeatScreenObject.GetComponent<DefeatScreenController>();
        if (defeatScreen == null)
        {
            Debug.LogError("Unable to find DefeatScreen");
            return;
        }
        defeatScreen.defeatScreen.SetActive(true);
        Time.timeScale = 0f;
    }

    private void OnVictory()
    {
        Debug.Log("Nice");
        LoadMainMenu();
    }

    /// <summary>
    /// Plays the win sound, then immediately loads the next level, or the main menu after the last
    /// one.
    /// </summary>
    private void OnAllEnemiesDefeated()
    {
        Debug.Log("This should show statistics on a loading screen..\nPress A to continue.. etc.");
        GameAudioController.instance.PlayWinSound();
        LoadNextLevel();
    }

    private void UnloadCurrentSceneWind()
    {
        GameObject objectWithWindTag = GameObject.FindGameObjectWithTag("LevelWind");
        Destroy(objectWithWindTag);
    }

    public void EnableJoining()
    {
        playerInputManagerController.TogglePlayersCanJoin(true);
    }

    public void DisableJoining()
    {
        playerInputManagerController.TogglePlayersCanJoin(false);
    }

    public void UnJoinPlayer(int playerNumber)
    {
        // Negative player numbers are rejected; the upper bound is not checked here.
        if(playerNumber < 0)
        {
            Debug.LogError($"{playerInputManagerController.numberOfPlayers}, Max is {playerInputManagerController.numberOfPlayers}");
            return;
        }
        // Remove player from the game
        playerInputManagerController.RemovePlayer(playerNumber);
    }

    // Destroys playerInput Controllers in playerInputManagerController
    public void DestroyAllPlayers()
    {
        playerInputManagerController.DestroyPlayers();
    }

    /// <summary>
    /// AddEnemy and RemoveEnemy form a counter. RemoveEnemy advances the level once the count
    /// reaches 0 or below, so each enemy should be added once before any removal.
    /// </summary>
    public void AddEnemy()
    {
        enemiesInScene++;
    }

    public void RemoveEnemy()
    {
        enemiesInScene--;
        if (enemiesInScene <= 0)
        {
            OnAllEnemiesDefeated();
        }
    }

    public void SetPlayerPosition(int index, Transform transform)
    {
        // Indexes outside 0 to numberOfPlayers - 1 are ignored silently.
        if (index < 0 || index >= playerInputManagerController.numberOfPlayers) 
            return;
        playerInputManagerController.SetPlayerPosition(index, transform);
    }
}
