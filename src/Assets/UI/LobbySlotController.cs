/*
 * Lobby slot view that tints the slot background with the player's colour and shows either the
 * gamepad icon or the keyboard icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class LobbySlotController : MonoBehaviour
{
    [SerializeField] private Image controller;
    [SerializeField] private Image keyboard;
    Image backgroundImage;
    ControllerType controllerType;
    private void Awake()
    {
        // The background is the Image on this same GameObject, if there is one.
        backgroundImage = GetComponent<Image>();
    }
    public void SetControllerImage(ControllerType type, Color color)
    {
        if (backgroundImage != null)
        {
            Debug.Log("setting color");
            backgroundImage.color = color;
        }

        controllerType = type;
        // Only Gamepad shows the controller icon; every other type shows the keyboard icon.
        if (controllerType == ControllerType.Gamepad)
        {
            controller.enabled = true;
            keyboard.enabled = false;
            return;
        }

        controller.enabled = false;
        keyboard.enabled = true;
    }
}
