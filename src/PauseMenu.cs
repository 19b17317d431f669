/*
 * Toggles pause when the input action named Pause is performed, stopping time and showing a pause
 * screen, and offers buttons that end the run or return to the main menu. Awake resolves the
 * action, OnEnable and OnDisable switch it on and off, Start subscribes a handler that reads the
 * paused flag, and OnDestroy removes that handler.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    private PlayerInput playerInput;
    private InputAction pause;
    private System.Action<InputAction.CallbackContext> togglePause;

    [SerializeField]
    private GameObject pauseScreen;

    /// <summary>
    /// The toggle handler inverts this state, and Pause and Unpause keep it in step when they are
    /// called from buttons.
    /// </summary>
    private bool paused;

    private void Awake() {
        playerInput = GetComponent<PlayerInput>();
        pause = playerInput.actions["Pause"];
    }

    private void OnEnable() {
        pause.Enable();
    }

    private void OnDisable() {
        pause.Disable();
    }

    private void Start() {
        togglePause = _ => { 
            if (paused) {
                Unpause();
            } else {
                Pause();
            }
        };
        pause.performed += togglePause;
    }

    // The action asset outlives the scene, so the handler goes with this menu.
    private void OnDestroy() {
        pause.performed -= togglePause;
    }

    public void Pause() {
        Time.timeScale = 0.0f;
        pauseScreen.SetActive(true);
        paused = true;
    }

    public void Unpause() {
        Time.timeScale = 1.0f;
        pauseScreen.SetActive(false);
        paused = false;
    }

    public void KillSelf() {
        // Unpausing first hides the pause screen and clears the flag; GameOver then sets timeScale
        // back to 0 and shows its own screen.
        Unpause();
        
        GameOverManager.GameOver();
    }

    public void ToMainMenu() {
        if (FlipManager.flipped) {
            FlipManager.Flip();
        }

        SceneManager.LoadScene("MainMenu");
        // A pause leaves timeScale at 0, and the value carries into the next scene, so it is
        // restored after the load is requested.
        Time.timeScale = 1.0f;
    }
}
