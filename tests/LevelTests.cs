using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    private static Grid Grid => GameObject.Find("Grid").GetComponent<Grid>();

    /// <summary>
    /// Anything off the fall-door layer counts as blocking top-down movement.
    /// </summary>
    private static bool Blocks(GameObject levelObject) => levelObject.layer != Scenes.FallDoorLayer;

    [Fact]
    public void LevelStartsAtOneAndTheLeavePortalBuildsTheNext()
    {
        Play.Load("Level");
        Assert.Equal(1, LevelManager.levelNumber);
        Transform spawner = GameObject.Find("ObjectSpawner").transform;
        Assert.Equal(40, spawner.childCount);
        Vector3 entry = Play.All("EntryPortal(Clone)").Single().transform.position;
        Assert.Equal(entry, Play.Player.transform.position);
        Vector3[] firstLayout = Enumerable.Range(0, 40).Select(i => spawner.GetChild(i).position).ToArray();

        Play.Teleport(Play.All("LeavePortal(Clone)").Single().transform.position);
        // Three steps give the rebuild time to finish.
        Play.Run("step 3");

        Assert.Equal(2, LevelManager.levelNumber);
        Assert.Equal(40, spawner.childCount);
        Assert.NotEqual(firstLayout, Enumerable.Range(0, 40).Select(i => spawner.GetChild(i).position));
        Assert.Equal(Play.All("EntryPortal(Clone)").Single().transform.position, Play.Player.transform.position);
        Assert.NotEqual(entry, Play.Player.transform.position);
        // Walkability is recomputed for the new layout, not carried over from the old one.
        for (int i = 0; i < 40; i++)
            Assert.Equal(!Blocks(spawner.GetChild(i).gameObject), Grid.NodeFromPosition(spawner.GetChild(i).position).walkable);
    }

    [Fact]
    public void LeavePortalDoesNothingInTheSideView()
    {
        Play.Load("Level");
        // Set directly so the side view holds without using the flip spot.
        FlipManager.flipped = true;
        Play.Teleport(Play.All("LeavePortal(Clone)").Single().transform.position);
        Play.Run("step 3");
        Assert.Equal(1, LevelManager.levelNumber);
    }

    [Fact]
    public void GridMarksTheNodesUnderBlockingObjects()
    {
        Play.Load("Level");
        int blocked = 0;
        // Odd coordinates from -19 to 19 hit the node centres: 20 × 20 = 400 nodes.
        for (float x = -19; x < 20; x += 2)
            for (float z = -19; z < 20; z += 2)
            {
                Node node = Grid.NodeFromPosition(new Vector3(x, -5, z));
                GameObject there = Play.All("Stone(Clone)").Concat(Play.All("Crate(Clone)")).Concat(Play.All("Barrel(Clone)"))
                    .FirstOrDefault(o => o.transform.position.Equals(node.position));
                Assert.Equal(there == null, node.walkable);
                GameObject door = Play.All("FallDoor(Clone)").Concat(Play.All("Stone(Clone)")).FirstOrDefault(o => o.transform.position.Equals(node.position));
                // Side-view walkability is blocked by fall doors and stones, but not by crates or
                // barrels.
                Assert.Equal(door == null, node.walkableFlipped);
                blocked += node.walkable ? 0 : 1;
            }
        Assert.True(blocked > 20);
    }

    [Fact]
    public void BarrelShowsThePromptAndBreaksIntoAStaff()
    {
        Play.Load("Level");
        GameObject barrel = Play.All("Barrel(Clone)")[0];
        barrel.transform.position = new Vector3(-30, -5, 0);
        // 1.6 units from the barrel, inside the prompt range.
        Play.Teleport(new Vector3(-28.4f, -5, 0));
        Play.Run("step 1");
        Assert.NotNull(GameObject.Find("InteractionPrompt"));

        Play.Run("press Interact", "step 1");
        Assert.True(barrel == null);
        GameObject staff = Object.FindObjectsOfType<Item>().Single().gameObject;
        Assert.Equal(new Vector3(-30, -5, 0), staff.transform.position);

        // From x -28.4, 20 steps toward -x reach the staff at -30.
        Play.Run("value Movement -1 0", "step 20");
        Assert.True(staff == null);
        Assert.True(Scenes.HeldStaff.hasWeapon);

        Play.Teleport(new Vector3(-20, -5, 30));
        Play.Run("step 1");
        Assert.Null(GameObject.Find("InteractionPrompt"));
    }
}
