/*
 * Keeps up to four joined players as a singleton that persists across scene loads. The Input
 * System's PlayerInputManager calls PlayerJoin, which picks a slot index (freed slots are reused
 * first). It then builds a Player record linking the boat, weapon and input components and tells
 * the lobby, if one is in the scene. The other public methods work over the stored players:
 * getting them ready for a level, switching their action maps between UI, Player and Pause, moving
 * them to spawn points, and removing one or all of them. PlayerJoin creates no player unless
 * TogglePlayersCanJoin(true) has been called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

/*
 * Class: PlayerInputManagerController
 * Purpose: Single Point of Entry for Player Inputs, used to track 
 *          player count and control scheme.
 */
public class PlayerInputManagerController : MonoBehaviour
{
    private const int MAX_NUMBER_OF_PLAYERS = 4;

    /// <summary>
    /// Freed slot indices, with the most recently freed reused first. Example: with players 0, 1
    /// and 2 joined, leaving 1 and then 2 and then rejoining gives slot 2 first, then 1.
    /// </summary>
    private Stack<int> emptyPlayerSlots = new Stack<int>();

    /// <summary>
    /// Set by the first instance to start; any later copy deactivates itself.
    /// </summary>
    public static PlayerInputManagerController instance;

    /// <summary>
    /// Number of occupied slots, which is also the next new index when no freed slot is waiting.
    /// </summary>
    public int numberOfPlayers;

    private PlayerInputManager inputManager;
    private Player[] players;

    private bool playersCanJoin = false;

    private Color[] DEFAULT_PLAYER_COLORS = new Color[MAX_NUMBER_OF_PLAYERS]
    {
        Color.green,
        Color.blue,
        Color.yellow,
        Color.red
    };

    void Start()
    {
        players = new Player[MAX_NUMBER_OF_PLAYERS];
        if (instance == null)
        {
            instance = this;
            // Survives scene loads, so the slot bookkeeping and the players array carry over
            // between scenes.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            gameObject.SetActive(false);
            return;
        }

        inputManager = GetComponent<PlayerInputManager>();

        // Joining starts switched off; nobody can join until TogglePlayersCanJoin(true) is called.
        TogglePlayersCanJoin(false);
    }

    //
    //  Purpose: Invoked from the PlayerInputManager, Called when a player Joins a controller scheme
    //
    public void PlayerJoin(PlayerInput playerInput)
    {            
        // This flag is checked as well as PlayerInputManager's own joining switch, so a join
        // callback that arrives while joining is off creates no player.
        if (playersCanJoin == false)
            return;

        int index = GetNextIndex();

        CreatePlayer(playerInput, index);

        GameObject lobbyObject = GameObject.FindGameObjectWithTag("Lobby");
        if(lobbyObject != null)
        {
            LobbyController lobby = lobbyObject.GetComponent<LobbyController>();
            if (lobby != null) 
            {
                // The lobby receives the slot, a controller type derived from the scheme name and
                // the slot's colour. The new player object is then moved to that slot's lobby
                // position.
                lobby.PlayerJoin(index, GetTypeFromDevice(playerInput.currentControlScheme), GetColor(index));
                playerInput.gameObject.transform.position = lobby.PlayerPositions[index].position;
            }
        }
    }

    private Color GetColor(int index)
    {
        if(index >= 0 && index < DEFAULT_PLAYER_COLORS.Length)
        {
            return DEFAULT_PLAYER_COLORS[index];
        }

        // Any out-of-range index falls back to the first colour, green.
        return DEFAULT_PLAYER_COLORS[0];
    }

    public ControllerType GetTypeFromDevice(string scheme)
    {

        // Only the exact scheme name Gamepad maps to Gamepad; any other name, or null, counts as
        // keyboard.
        if (scheme == "Gamepad")
            return ControllerType.Gamepad;

        return ControllerType.Keyboard;

    }

    private int GetNextIndex()
    {

        if (emptyPlayerSlots.Count > 0)
        {
            return emptyPlayerSlots.Pop();
        }

        // Increment first, then return the count minus one. For example, with 2 players the new
        // player gets index 2 and the count becomes 3.
        numberOfPlayers++;
        return numberOfPlayers - 1;

    }

    private void AddIndexToStack(int index)
    {
        emptyPlayerSlots.Push(index);
        // Freeing a slot lowers the count, so the count keeps matching the occupied slots while
        // the stack holds the gaps.
        numberOfPlayers--;

    }

    public void PlayerLeave(int index)
    {

        // Frees the slot and updates the lobby, but leaves players[index] and the player object in
        // place. DestroyPlayer calls this method first and then clears both.
        AddIndexToStack(index);

        GameObject lobbyObject = GameObject.FindGameObjectWithTag("Lobby");
        if (lobbyObject != null)
        {
            LobbyController lobby = lobbyObject.GetComponent<LobbyController>();
            if (lobby != null)
            {
                lobby.PlayerLeave(index);
            }
        }
    }

    private void CreatePlayer(PlayerInput playerInput, int index)
    {

        Player player = ScriptableObject.CreateInstance<Player>();

        player.playerIndex = index;

        if (index < 0 || index >= DEFAULT_PLAYER_COLORS.Length)
        {
            // The error is only logged; the colour then falls back through GetColor.
            Debug.LogError($"Index is out of range, Index is {index}");
        }

        player.color = GetColor(index);

        player.playerInput = playerInput;
        BoatController boatController = player.playerInput.gameObject.GetComponent<BoatController>();
        if (boatController)
        {
            player.boatController = boatController;
            boatController.SetBoatColor(player.color);
            // Marks both the boat and its weapons as player-owned rather than enemy.
            boatController.IsEnemy = false;
        }
        BoatWeaponController weaponController = player.playerInput.gameObject.GetComponent<BoatWeaponController>();
        if(weaponController)
        {
            player.weaponController = weaponController;
            player.weaponController.isEnemy = false;
            
        }

        // God forgive me
        PlayerInputController playerInputController = player.playerInput.gameObject.GetComponent<PlayerInputController>();
        if(playerInputController)
        {
            // A new player starts on the UI action map for the lobby; SetupPlayersForLevel later
            // switches it to Player.
            playerInputController.playernumber = index;
            if(playerInputController.playernumber == 0)
            {
                player.playerInput.SwitchCurrentActionMap("UI");
            }
            else
            {
                player.playerInput.SwitchCurrentActionMap("UI");
            }
        }


        players[index] = player;
    }

    private void PrintPlayers()
    {
        for(int i = 0; i < players.Length; i++)
        {
            Debug.Log(players[i]);
        }
    }

    public void TogglePlayersCanJoin(bool canJoin)
    {
        playersCanJoin = canJoin;
        if (canJoin == true)
        {
            inputManager.EnableJoining();
        }
        else
        {
            inputManager.DisableJoining();
        }
    }

    public void ToggleSinglePlayer()
    {
        // ToggleSinglePlayer lets player 0's PlayerInput switch control schemes automatically,
        // while ToggleMultiplayer turns that off so its device stays with that player.
        players[0].playerInput.neverAutoSwitchControlSchemes = false;
    }

    public void ToggleMultiplayer()
    {
        players[0].playerInput.neverAutoSwitchControlSchemes = true;
    }

    public void SetupPlayersForLevel()
    {

        foreach (Player p in players)
        {

            // Slots with no player or no boat are skipped. Each remaining player has a dead boat
            // revived, gets Heal(100f), is switched to gameplay controls, and has its slot index
            // passed to GetLevelAssets and InitiateWeaponsHUD.
            if (p?.boatController == null) continue;

            if (p.boatController.isDead)
            {
                p.boatController.isDead = false;
                p.boatController.EnablePlayer();
            }

            p.boatController.Heal(100f);

            p.playerInput.SwitchCurrentActionMap("Player");
            p.boatController.GetLevelAssets(p.playerIndex);
            p.weaponController.InitiateWeaponsHUD(p.playerIndex);

        }

    }

    public void SwitchToPauseMenuControls()
    {
        foreach (Player p in players)
        {

            if (p?.boatController == null) continue;

            // Only players that have a boat are switched; empty slots are skipped.
            p.playerInput.SwitchCurrentActionMap("Pause");

        }
    }

    public void SwitchToPlayerControls()
    {
        foreach (Player p in players)
        {

            if (p?.boatController == null) continue;

            p.playerInput.SwitchCurrentActionMap("Player");

        }
    }
    
    public void RemovePlayer(int index)
    {
        // The removal runs as a coroutine, so it happens a frame later rather than inside this
        // call.
        StartCoroutine(DestroyPlayer(index));
    }
    
    public void DestroyPlayers()
    {

        for(int i = 0; i < players.Length; i++)
        {

            // A slot whose player, input or object is null is skipped and left as it is.
            if (players[i] == null) continue;
            if (players[i].playerInput == null) continue;
            if (players[i].playerInput.gameObject == null) continue;

            GameObject playerObject = players[i].playerInput.gameObject;

            players[i] = null;

            Destroy(playerObject);

        }

        // Resets the slot bookkeeping so the next player to join starts again at index 0.
        numberOfPlayers = 0;
        emptyPlayerSlots = new Stack<int>();

    }

    private IEnumerator DestroyPlayer(int index)
    {

        // Waits one frame before freeing the slot and destroying the object.
        yield return null;

        PlayerLeave(index);

        // The record is read before the slot is cleared so that its GameObject can still be
        // destroyed.
        Player player = players[index];
        players[index] = null;

        if(player != null)
        {
            Destroy(player.playerInput.gameObject);
        }

        yield return new WaitForEndOfFrame();     
    }

    public void SetPlayerPosition(int index, Transform transform)
    {
        if(players[index] != null)
        {

            if(players[index].playerInput == null) { return; }

            // Uses only the transform's position. Rotation is always set to Euler (315, 180, 0)
            // whatever the spawn point's rotation, and any Rigidbody2D rotation is reset to 0.
            players[index].playerInput.gameObject.transform.position = transform.position;
            players[index].playerInput.gameObject.transform.rotation = Quaternion.Euler(315, 180, 0);
            Rigidbody2D rb = players[index].playerInput.gameObject.GetComponent<Rigidbody2D>();
            if(rb != null)
            {
                rb.rotation = 0;
            }
        }
    }
}
