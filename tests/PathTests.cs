using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PathTests
{
    private static Grid Grid => GameObject.Find("Grid").GetComponent<Grid>();

    /// <summary>
    /// Static, so it outlives a single test; each test clears it first.
    /// </summary>
    private static List<(Vector3[] waypoints, bool success)> answers = new();

    private static void Request(Vector3 start, Vector3 end) =>
        RequestManager.RequestPath(start, end, (waypoints, success) => answers.Add((waypoints, success)));

    [Fact]
    public void PathsStepAroundBlockedNodesToTheEdgeOrFail()
    {
        Play.Load("Level");
        answers.Clear();
        Vector3 start = Play.Player.transform.position;
        Node end = Enumerable.Range(0, 20).Select(i => Grid.NodeFromPosition(new Vector3(-19 + 2 * i, -5, 19))).First(n => n.walkable);
        Node walledIn = Grid.NodeFromPosition(new Vector3(9, -5, -21));
        // With every neighbour blocked, this node cannot be reached.
        foreach (Node neighbour in Grid.GetNeighbours(walledIn)) neighbour.walkable = false;

        Request(start, end.position);
        Request(start, walledIn.position);
        Play.Run("step 1");
        // Requests are answered one per step, in order.
        Assert.Single(answers);
        Play.Run("step 1");

        (Vector3[] path, bool success) = answers[0];
        Assert.True(success);
        Vector3 previous = start;
        // The end is appended so the last hop is checked too. Hops are 2 straight or about 2.83
        // (2√2) diagonal.
        foreach (Vector3 waypoint in path.Append(end.position))
        {
            Assert.True(Grid.NodeFromPosition(waypoint).walkable);
            Assert.InRange(Utils.Distance2D(previous, waypoint), 1.9f, 2.9f);
            previous = waypoint;
        }
        Assert.False(answers[1].success);
        // A failed request returns no waypoints.
        Assert.Empty(answers[1].waypoints);
    }

    [Fact]
    public void TheSideViewUsesFlippedWalkabilityAndSidePositions()
    {
        Play.Load("Level");
        answers.Clear();
        Node end = Grid.NodeFromPosition(new Vector3(-9, -5, 19));
        foreach (Node neighbour in Grid.GetNeighbours(end)) neighbour.walkableFlipped = false;
        // The start is converted to side-view coordinates before the request.
        Vector3 start = Utils.FlipPosition(new Vector3(-19, -5, -19));

        FlipManager.flipped = true;
        Request(start, Utils.FlipPosition(end.position));
        Request(start, new Vector3(19, 19, 1));
        Play.Run("step 2");

        Assert.False(answers[0].success);
        Assert.True(answers[1].success);
        // Side-view waypoints all lie on the z 1 plane.
        Assert.All(answers[1].waypoints, waypoint => Assert.Equal(1, waypoint.z));
        Assert.All(answers[1].waypoints, waypoint => Assert.True(Grid.NodeFromPosition(waypoint).walkableFlipped));
    }
}
