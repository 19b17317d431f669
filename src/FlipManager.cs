using System;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Holds the view, top-down or flipped to the side, and turns it on the player's "Flip" action.
/// </summary>
public class FlipManager : MonoBehaviour
{
    public static bool flipped;
    public static event Action<bool> OnPerspectiveChanged;

    private PlayerInput playerInput;
    private InputAction flip;
    private Action<InputAction.CallbackContext> flipView;
    private PlayerController playerController;

    private void Awake()
    {
        playerInput = GetComponent<PlayerInput>();
        playerController = GetComponent<PlayerController>();

        flip = playerInput.actions["Flip"];
    }

    private void OnEnable()
    {
        flip.Enable();
    }

    private void OnDisable()
    {
        flip.Disable();
    }

    private void Start()
    {
        flipView = _ =>
        {
            if (playerController.CanFlip())
                Flip();
        };
        flip.performed += flipView;
    }

    // The action asset outlives the scene, so the handler goes with this player.
    private void OnDestroy()
    {
        flip.performed -= flipView;
    }

    public static void Flip()
    {
        flipped = !flipped;
        Debug.Log("Flipping perspective ...");
        OnPerspectiveChanged?.Invoke(flipped);
    }
}
