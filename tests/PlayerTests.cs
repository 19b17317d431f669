/*
 * Tests that load a scene through Play, drive input with typed commands, step frames and then
 * check the player's physics, animator, scene change, HUD and stats panels. Each test starts with
 * Play.Load, which resets the time scale, the flip flag, the held staff's attack speed and the
 * random seed. Because objects such as DataManager.Instance and Scenes.HeldStaff are static, a
 * test undoes what it changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PlayerTests
{
    [Fact]
    public void MovementPushesThePlayerWhoFacesTheMouse()
    {
        Play.Load("Tavern");
        // The mouse sits to the player's right, so after 20 steps the player faces +x while moving
        // along +x.
        Play.Run("value Movement 1 0", "value MousePosition 800 300", "step 20");

        Rigidbody body = Play.Player.GetComponent<Rigidbody>();
        Assert.InRange(body.velocity.x, 3f, 6f);
        Assert.True(Play.Player.transform.position.x > 1);
        Assert.Equal(-5, Play.Player.transform.position.y);
        Assert.InRange(Play.Player.transform.forward.x, 0.99f, 1f);
        Animator animator = Play.Player.GetComponent<Animator>();
        // Moving the way it faces gives SpeedY near 1 and SpeedX near 0.
        Assert.InRange(animator.GetFloat("SpeedY"), 0.99f, 1f);
        Assert.InRange(animator.GetFloat("SpeedX"), -0.01f, 0.01f);
    }

    [Fact]
    public void WalkingIntoTheTavernPortalLoadsLevel()
    {
        Play.Load("Tavern");
        Play.Run("value Movement 0 1", "step 100");
        Assert.Equal("Level", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void HudShowsHealthFractionLevelAndPoints()
    {
        Play.Load("Level");
        Play.Player.GetComponent<PlayerHit>().health = 25;
        DataManager.Instance.PlayerData.points = 7;
        Play.Run("step 1");
        // The HUD has already read 7 during the step, so points go back to 0 for later tests.
        DataManager.Instance.PlayerData.points = 0;

        // Health 25 is expected to fill a quarter of the slider.
        Assert.Equal(0.25f, GameObject.Find("HP").GetComponent<Slider>().value);
        Assert.Equal("1", GameObject.Find("Level").GetComponent<TextMeshProUGUI>().text);
        Assert.Equal("7", GameObject.Find("Points").GetComponent<TextMeshProUGUI>().text);
    }

    [Fact]
    public void StatsTogglesThePanelsAndTheWeaponPanelOnlyWithAStaff()
    {
        Play.LoadLevelFromTavern();
        Assert.Empty(Play.Errors("press Stats", "step 1"));
        Assert.Equal("50", GameObject.Find("movementSpeed").GetComponent<TextMeshProUGUI>().text);
        Assert.NotNull(GameObject.Find("playerStatsPanel"));
        Assert.Null(GameObject.Find("weaponPanel"));
        Assert.Null(GameObject.Find("weaponStatsPanel"));

        Scenes.HeldStaff.hasWeapon = true;
        Scenes.HeldStaff.itemName = "Staff_2";
        // Pressing twice closes and reopens the panels, so the weapon panels are rebuilt with the
        // staff.
        Play.Run("press Stats", "press Stats", "step 1");
        Assert.Equal("Staff_2", GameObject.Find("weaponPanel").transform.GetChild(0).GetComponent<TextMeshProUGUI>().text);
        Assert.NotNull(GameObject.Find("weaponStatsPanel"));

        Play.Run("press Stats", "step 1");
        Assert.Null(GameObject.Find("characterPanel"));
        Assert.Null(GameObject.Find("playerStatsPanel"));
    }

    [Fact]
    public void PlayerUiPanelsStayHiddenOutsideTheLevel()
    {
        Play.Load("Tavern");
        // In the Tavern, Stats opens the character panel but not the player stats.
        Play.Run("press Stats", "step 1");
        Assert.NotNull(GameObject.Find("characterPanel"));
        Assert.Null(GameObject.Find("playerStatsPanel"));
    }
}
