/*
 * Runs an A* search over the sibling Grid's nodes and passes the waypoints to the sibling
 * RequestManager. StartPath starts a coroutine that does the whole search in one frame and yields
 * once. It then retraces parent links from the end node, flips the positions when in the flipped
 * view, and reverses them into start-to-end order. A failed search reports an empty array with
 * success false.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PathFinding : MonoBehaviour
{
    private Grid grid;
    private RequestManager requestManager;

    void Start()
    {
        grid = GetComponent<Grid>();
        requestManager = GetComponent<RequestManager>();
    }

    public void StartPath(Vector3 pathStart, Vector3 pathEnd)
    {
        StartCoroutine(FindPath(pathStart, pathEnd));
    }

    private IEnumerator FindPath(Vector3 pathStart, Vector3 pathEnd)
    {
        Vector3[] waypoints = new Vector3[0];
        bool success = false;

        Node startNode = grid.NodeFromPosition(pathStart);
        Node endNode = grid.NodeFromPosition(pathEnd);

        List<Node> openSet = new();
        HashSet<Node> closedSet = new();
        openSet.Add(startNode);

        while (openSet.Count > 0)
        {
            // The open set is a plain list, so each pass scans all of it for the lowest FCost,
            // breaking ties by the lower hCost.
            Node currentNode = openSet[0];
            for (int i = 1; i < openSet.Count; i++)
            {
                if (openSet[i].FCost < currentNode.FCost || (openSet[i].FCost == currentNode.FCost && openSet[i].hCost < currentNode.hCost))
                {
                    currentNode = openSet[i];
                }
            }

            openSet.Remove(currentNode);
            closedSet.Add(currentNode);

            if (currentNode == endNode)
            {
                success = true;
                break;
            }

            foreach (Node neighbour in grid.GetNeighbours(currentNode))
            {
                // Which flag counts as walkable follows FlipManager.flipped at the moment each
                // neighbour is checked.
                if (FlipManager.flipped)
                {
                    if (!neighbour.walkableFlipped || closedSet.Contains(neighbour))
                        continue;
                }
                else 
                {
                    if (!neighbour.walkable || closedSet.Contains(neighbour))
                        continue;
                }

                int newMovementCostToNeighbour = currentNode.gCost + Distance(currentNode, neighbour);
                // A node not yet in the open set takes these costs whatever gCost it still holds,
                // so values left over from an earlier search are overwritten.
                if (newMovementCostToNeighbour < neighbour.gCost || !openSet.Contains(neighbour))
                {
                    neighbour.gCost = newMovementCostToNeighbour;
                    neighbour.hCost = Distance(neighbour, endNode);
                    neighbour.parent = currentNode;

                    if (!openSet.Contains(neighbour))
                        openSet.Add(neighbour);
                }
            }
        }
        // The result is reported on a later frame, not inside the StartPath call.
        yield return null;

        if (success)
        {
            waypoints = Retrace(startNode, endNode);
        }
        requestManager.FinishedProcessing(waypoints, success);
    }

    private Vector3[] Retrace(Node startNode, Node endNode)
    {
        List<Node> path = new();
        Node currentNode = endNode;

        // Follows parent links back from the end node; the start node itself is never added.
        while (currentNode != startNode)
        {
            path.Add(currentNode);
            currentNode = currentNode.parent;
        }
        Vector3[] wayPoints = Simplify(path);
        System.Array.Reverse(wayPoints);
        return wayPoints;
    }

    private Vector3[] Simplify(List<Node> path)
    {
        List<Vector3> wayPoints = new();
        for (int i = 1; i < path.Count; i++)
        {
            Vector3 wayPoint = path[i].position;

            if (FlipManager.flipped)
            {
                wayPoint = Utils.FlipPosition(wayPoint);
            }

            wayPoints.Add(wayPoint);
        }
        return wayPoints.ToArray();
    }

    private int Distance(Node nodeA, Node nodeB)
    {
        int distX = Mathf.Abs(nodeA.gridPosition.x - nodeB.gridPosition.x);
        int distY = Mathf.Abs(nodeA.gridPosition.y - nodeB.gridPosition.y);
        
        // Octile distance scaled by 10, where straight steps cost 10 and diagonal steps 14; for
        // example dx 3 and dy 1 give 14 + 20 = 34.
        return 14 * Mathf.Min(distX, distY) + 10 * Mathf.Abs(distX - distY);
    }

}
