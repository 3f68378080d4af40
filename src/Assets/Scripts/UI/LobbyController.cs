/*
 * Lobby screen logic. Start creates one PlayerSlot per background image, indexed in array order.
 * Joining shows that slot's background and sets its controller icon and colour through the
 * matching LobbySlotController. Leaving hides the background again. Both arrays must line up by
 * index.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LobbyController : MonoBehaviour
{
    [SerializeField, Header("Player Lobby Objects")]
    private Image[] PlayerBackgroundObjects;

    [SerializeField, Header("Player Lobby Object Insides")]
    private LobbySlotController[] lobbySlotControllers;

    public Transform[] PlayerPositions;
    private PlayerSlot[] PlayerSlots;
    private int playersJoined;
    void Start()
    {
        if(PlayerBackgroundObjects == null || PlayerBackgroundObjects.Length == 0)
        {
            Debug.LogError("No Player Lobby Objects assigned to the LobbyController");
        }
        // Building slots requires a non-null array; the error above does not stop execution.
        PlayerSlots = new PlayerSlot[PlayerBackgroundObjects.Length];
        for(int i = 0; i < PlayerBackgroundObjects.Length; i++)
        {
            PlayerSlots[i] = ScriptableObject.CreateInstance<PlayerSlot>();
            PlayerSlots[i].index = i;
            PlayerSlots[i].playerBackgroundImage = PlayerBackgroundObjects[i];
        }
    }

    /// <summary>
    /// The index must be valid for both PlayerSlots and lobbySlotControllers; no bounds check is
    /// made.
    /// </summary>
    public void PlayerJoin(int index, ControllerType type, Color color)
    {
        PlayerSlots[index].playerBackgroundImage.gameObject.SetActive(true);
        SetControllerType(type, index, color);
        playersJoined++;

    }

    public void SetControllerType(ControllerType inputType, int index, Color color)
    {
        lobbySlotControllers[index].SetControllerImage(inputType, color);
    }

    public void PlayerLeave(int index)
    {
        PlayerSlots[index].playerBackgroundImage.gameObject.SetActive(false);
        // Calling PlayerLeave twice for one index decrements the count twice.
        playersJoined--;
    }

    void Update()
    {
    }
}
