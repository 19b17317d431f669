using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CombatTests
{
    /// <summary>
    /// Looked up on every access, so it follows the player of whichever scene is loaded now.
    /// </summary>
    private static PlayerHit Hit => Play.Player.GetComponent<PlayerHit>();

    /// <summary>
    /// Queried fresh on every access, so each count is the projectiles alive at that moment.
    /// </summary>
    private static Projectile[] Shots => UnityEngine.Object.FindObjectsOfType<Projectile>();

    [Fact]
    public void WalkingOntoAStaffPicksItUpScaledAndDropClearsIt()
    {
        Play.Load("Level");
        Play.Run("press Stats");
        // Level 3 is set before the barrels break; the scaled-stat checks below run at this level.
        LevelManager.levelNumber = 3;
        // Two staffs are needed: the second shows that walking onto one while holding a staff
        // leaves it in place.
        foreach (GameObject barrel in Play.All("Barrel(Clone)").Take(2)) barrel.GetComponent<Barrel>().Interact();
        // One step lets the broken barrels spawn their staffs before they are searched for.
        Play.Run("step 1");
        Item[] staffs = UnityEngine.Object.FindObjectsOfType<Item>();
        // Read before the pickup, because the pickup destroys staffs[0].
        PrimaryStats found = staffs[0].itemStats;

        Play.Teleport(staffs[0].transform.position);
        // Unity's == reports a destroyed object as null; Assert.Null would not see it.
        Assert.True(staffs[0] == null);
        Assert.Equal(found.itemName, Scenes.HeldStaff.itemName);
        // Damage lands between 1.2 and 1.8 times the base, e.g. base 10 gives 12 to 18. Projectile
        // speed is exactly 1.1 times, checked to 3 decimals.
        Assert.InRange(Scenes.HeldStaff.damage, found.damage * 1.2f, found.damage * 1.8f);
        Assert.Equal(found.projectileSpeed * 1.1f, Scenes.HeldStaff.projectileSpeed, 3);
        // The model name uses the last character of the item name, e.g. "Staff_2" gives
        // "Staff2Model".
        Assert.NotNull(GameObject.Find("Staff" + found.itemName[^1] + "Model"));
        Assert.Equal(found.itemName, GameObject.Find("weaponPanel").transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text);

        Play.Teleport(staffs[1].transform.position);
        Play.Run("step 1");
        Assert.True(staffs[1] != null);
        Assert.Equal(found.itemName, Scenes.HeldStaff.itemName);

        Play.Teleport(new Vector3(-30, -5, 0));
        Play.Run("press Drop");
        Assert.False(Scenes.HeldStaff.hasWeapon);
        Assert.Null(GameObject.Find("Staff" + found.itemName[^1] + "Model"));
        // Stats is still toggled on from the start, yet the weapon panel goes once no staff is
        // held.
        Assert.Null(GameObject.Find("weaponPanel"));
    }

    [Fact]
    public void AttackFiresTowardTheMouseAfterTheCooldownAndProjectilesEnd()
    {
        Play.LoadLevelFromTavern();
        Play.Teleport(new Vector3(-30, -5, 0));
        // Without a staff, Attack fires nothing.
        Play.Run("press Attack", "step 1");
        Assert.Empty(Shots);

        Scenes.HeldStaff.hasWeapon = true;
        Scenes.HeldStaff.damage = 12;
        Scenes.HeldStaff.attackSpeed = 2;
        Scenes.HeldStaff.projectileSpeed = 50;
        // Three presses in one frame give a single shot; the cooldown swallows the rest.
        Assert.Empty(Play.Errors("value MousePosition 400 600", "press Attack", "press Attack", "press Attack", "step 1"));
        Projectile shot = Assert.Single(Shots);
        Assert.Equal(12, shot.damage);
        // A mouse at (400, 600) aims along +z. The shot spawns at y -4, one unit above the
        // player's -5.
        Assert.Equal(new Vector3(0, 0, 9), shot.GetComponent<Rigidbody>().velocity);
        Assert.Equal(-4, shot.transform.position.y);

        // Counts taken 25, 27, 67 and 151 steps after the first shot pin the cooldown and the
        // projectile lifetime together; changing either moves these numbers.
        Play.Run("step 24");
        Assert.Single(Shots);
        Play.Run("step 2");
        Assert.Equal(2, Shots.Length);
        Play.Run("step 40");
        Assert.Equal(2, Shots.Length);
        Play.Run("step 84");
        Assert.Single(Shots);

        // The stone sits 4 units along -z, where a mouse at y 0 aims, so every shot fired that way
        // must be gone within 30 steps.
        Play.All("Stone(Clone)")[0].transform.position = new Vector3(-30, -5, -4);
        Play.Run("value MousePosition 400 0", "press Attack", "step 30");
        Assert.DoesNotContain(Shots, s => s.GetComponent<Rigidbody>().velocity.z < 0);
    }

    [Fact]
    public void EachHazardHurtsScaledByLevelAndTheHpBarFollows()
    {
        Play.Load("Level");
        LevelManager.levelNumber = 3;
        foreach (string hazard in new[] { "EnemyWeapon", "EnemyProjectile" })
        {
            float before = Hit.health;
            Play.Teleport(GameObject.Find(hazard).transform.position);
            // 14 is the unscaled hit; 42 is 14 × 3 for level 3.
            Assert.Contains(before - Hit.health, new[] { 14f, 42f });
            // Stepping away ends contact, so the next hazard counts as a fresh hit.
            Play.Teleport(new Vector3(30, -5, 0));
        }

        GameObject arrow = GameObject.Find("DamageProjectile");
        // At speed 1 the arrow deals no damage; at speed 3 it hurts and is destroyed.
        arrow.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 1);
        float health = Hit.health;
        Play.Teleport(arrow.transform.position);
        Assert.Equal(health, Hit.health);
        arrow.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 3);
        // Leaving and re-entering gives a new contact at the new speed.
        Play.Teleport(new Vector3(30, -5, 0));
        Play.Teleport(arrow.transform.position);
        Assert.Contains(health - Hit.health, new[] { 14f, 42f });
        Assert.True(arrow == null);

        Play.Teleport(GameObject.Find("DropSplash").transform.position);
        HashSet<float> hits = new();
        for (int i = 0; i < 30; i++)
        {
            health = Hit.health;
            Play.Run("step 1");
            // Rounding to 2 decimals keeps float drift from adding near-duplicate entries.
            hits.Add(MathF.Round(health - Hit.health, 2));
        }
        // No 0 appears, so each of the 30 steps in the splash hurts: 0.7, or 2.1 = 0.7 × 3.
        Assert.Equal(new HashSet<float> { 0.7f, 2.1f }, hits);
        // The bar shows health over a maximum of 100.
        Assert.Equal(Hit.health / 100, GameObject.Find("HP").GetComponent<Slider>().value);
    }

    [Fact]
    public void NoHealthEndsInGameOverWhichReturnsTopDown()
    {
        Play.Load("Level");
        Play.Teleport(new Vector3(22, -5, 4));
        // Flipping first shows that game over resets the side view.
        Play.Run("press Flip");
        // At 1 health a single splash tick is fatal.
        Hit.health = 1;
        Play.Teleport(GameObject.Find("DropSplash").transform.position);
        Play.Run("step 1");
        Assert.NotNull(GameObject.Find("GameOverScreen"));
        // Game over freezes time; leaving it restores timeScale 1.
        Assert.Equal(0, Time.timeScale);

        Play.Run("click GameOverManager.ToCamp", "step 1");
        Assert.False(FlipManager.flipped);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal("Tavern", SceneManager.GetActiveScene().name);

        Play.Run("step 1", "click PauseMenu.KillSelf", "click GameOverManager.ToMainMenu", "step 1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTimeUntilResumedAndLeadsOut()
    {
        Play.LoadLevelFromTavern();
        Play.Teleport(new Vector3(-30, -5, 0));
        // Movement is held, but while paused x stays at -30 for 10 steps.
        Assert.Empty(Play.Errors("value Movement 1 0", "press Pause", "step 10"));
        Assert.NotNull(GameObject.Find("PauseScreen"));
        Assert.Equal(-30, Play.Player.transform.position.x);

        Play.Run("press Pause", "step 10");
        Assert.Null(GameObject.Find("PauseScreen"));
        Assert.True(Play.Player.transform.position.x > -29.9f);

        Play.Run("press Pause", "click PauseMenu.KillSelf");
        Assert.Null(GameObject.Find("PauseScreen"));
        // KillSelf swaps the pause screen for the game-over screen, and time stays frozen.
        Assert.NotNull(GameObject.Find("GameOverScreen"));
        Assert.Equal(0, Time.timeScale);

        Play.Run("click PauseMenu.ToMainMenu", "step 1");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }
}
