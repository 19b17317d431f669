using UnityEngine;
using Xunit;

public class FlipTests
{
    private static Vector3 Position => Play.Player.transform.position;

    [Fact]
    public void FlipTurnsTheViewOffTheEntryPortalAndBack()
    {
        Play.Load("Tavern");
        // Flip does nothing in the Tavern or away from this one spot in the Level.
        Play.Run("press Flip");
        Assert.False(FlipManager.flipped);

        Play.Load("Level");
        Play.Run("press Flip");
        Assert.False(FlipManager.flipped);

        Play.Teleport(new Vector3(22, -5, 4));
        Play.Run("press Flip");
        Assert.True(FlipManager.flipped);
        // Top-down z 4 becomes side y 4, and the side view pins z to 1.
        Assert.Equal(new Vector3(22, 4, 1), Position);
        Assert.Equal(Utils.GetFlippedConstraints(), Play.Player.GetComponent<Rigidbody>().constraints);

        Play.Run("step 10", "press Flip");
        Assert.False(FlipManager.flipped);
        Assert.Equal(-5, Position.y);
        // Flipping back restores y -5 and turns side y into z; after 10 steps of falling it lies
        // between 2 and 3.9.
        Assert.InRange(Position.z, 2f, 3.9f);
        Assert.Equal(Utils.GetNormalizedConstraints(), Play.Player.GetComponent<Rigidbody>().constraints);

        // Back in the Tavern, the level's player no longer answers the Flip action.
        Play.Run("press Pause", "click PauseMenu.ToMainMenu", "step 1", "click MenuManager.ChangeToLobby", "step 1", "press Flip");
        Assert.False(FlipManager.flipped);
    }

    [Fact]
    public void SideViewFallsJumpsOnTheFloorAndLevitates()
    {
        Play.Load("Level");
        Play.Teleport(new Vector3(22, -5, 4));
        Play.Run("press Flip", "value Movement 0 1", "step 150");
        // Vertical input moves nothing sideways: x stays 22 and the player rests on the floor at y
        // -20.
        Assert.Equal(new Vector3(22, -20, 1), Position);

        Play.Run("press Jump", "step 8");
        Assert.InRange(Position.y, -19f, -17f);
        // A second Jump in mid-air adds no lift; the player is falling 3 steps later.
        Play.Run("press Jump", "step 3");
        Assert.True(Play.Player.GetComponent<Rigidbody>().velocity.y < 0);

        Play.Run("step 50", "press Levitate", "step 50");
        Assert.InRange(Position.y, -16f, -12f);
        Play.Run("release Levitate", "step 100");
        Assert.Equal(-20, Position.y);
    }
}
