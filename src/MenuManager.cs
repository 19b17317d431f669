/*
 * Button handlers for the main menu, which load the Tavern scene, swap between the main and
 * settings panels, or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    [SerializeField]
    private GameObject mainPanel;
    [SerializeField]
    private GameObject settingsPanel;

    public void ChangeToLobby() {
        SceneManager.LoadScene("Tavern");
    }

    public void GoToSettings() {
        // One panel is hidden before the other is shown, so the pair stays mutually exclusive when
        // only these methods are used.
        mainPanel.SetActive(false);
        settingsPanel.SetActive(true);
    }

    public void GoToMenu() {
        settingsPanel.SetActive(false);
        mainPanel.SetActive(true);
    }

    public void QuitGame() {
        Debug.Log("Quitting game ...");
        Application.Quit();
    }
}
