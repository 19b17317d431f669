/*
 * Freezes time and shows a game-over screen through a static entry point, and offers buttons that
 * return to the camp or the main menu with time restored, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameOverManager : MonoBehaviour
{
    [SerializeField]
    private GameObject _gameOverScreen;
    /// <summary>
    /// A static copy of the serialized screen, set in Start, so the static GameOver can reach it;
    /// GameOver depends on Start having run first.
    /// </summary>
    private static GameObject gameOverScreen;

    private void Start() {
        gameOverScreen = _gameOverScreen;
    }

    public static void GameOver() {
        Debug.Log("Game over.");
        Time.timeScale = 0.0f;

        gameOverScreen.SetActive(true);
    } 

    public void ToCamp() {
        // Flip runs only while flipped is set, before the scene changes.
        if (FlipManager.flipped) {
            FlipManager.Flip();
        }

        SceneManager.LoadScene("Tavern");
        // GameOver set timeScale to 0, and the value carries across scene loads, so it is restored
        // here.
        Time.timeScale = 1.0f;
    }

    public void ToMainMenu() {
        if (FlipManager.flipped) {
            FlipManager.Flip();
        }

        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1.0f;
    }

    public void QuitGame() {
        Debug.Log("Quitting game ...");
        Application.Quit();
    }
}
