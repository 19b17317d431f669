using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MainMenuSwapsPanelsPlaysAndQuits()
    {
        Play.Load("MainMenu");
        Play.Run("click MenuManager.GoToSettings");
        Assert.Null(GameObject.Find("MainPanel"));
        Assert.NotNull(GameObject.Find("SettingsPanel"));
        Play.Run("click MenuManager.GoToMenu");
        Assert.NotNull(GameObject.Find("MainPanel"));
        Assert.Null(GameObject.Find("SettingsPanel"));

        bool quit = false;
        // Subscribed before the click so the quit raised by QuitGame is seen.
        Application.quitting += () => quit = true;
        Play.Run("click MenuManager.QuitGame");
        Assert.True(quit);

        Play.Run("click MenuManager.ChangeToLobby", "step 1");
        Assert.Equal("Tavern", SceneManager.GetActiveScene().name);
    }
}
