/*
 * Builds a 2D array of nodes over a rectangle centred on the world origin, and marks each node
 * walkable for the normal view and for the flipped view, using a separate layer mask for each. On
 * the first ObjectSpawner.ObjectsSpawned event it builds the array; on later events it only
 * re-checks walkability. In both cases the work happens one physics step after the event.
 * NodeFromPosition and GetNeighbours serve lookups for the path search.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Grid : MonoBehaviour
{
    public bool drawGizmos;
    public bool flippedGizmos;

    [SerializeField] private LayerMask notWalkableMask;
    [SerializeField] private LayerMask notWalkableFlippedMask;
    [SerializeField] private float gridWidth;
    [SerializeField] private float gridHeight;
    [SerializeField] private float nodeSize;
    /// <summary>
    /// Null until the coroutine started by the first spawn event has run.
    /// </summary>
    private Node[,] grid;

    private void OnEnable()
    {
        ObjectSpawner.ObjectsSpawned += GenerateGrid;
    }

    private void OnDisable()
    {
        ObjectSpawner.ObjectsSpawned -= GenerateGrid;
    }

    private void GenerateGrid(MapData _)
    {
        if (grid == null)
        {
            StartCoroutine(CreateGrid());
        }
        else
        {
            StartCoroutine(RecalculateWalkableNodes());
        }
    }

    private IEnumerator CreateGrid()
    {
        // Waits until after the next physics step, so colliders of freshly spawned objects are in
        // place when the probes run.
        yield return new WaitForFixedUpdate();

        Vector2Int gridArraySize = new(Mathf.RoundToInt(gridWidth / nodeSize), Mathf.RoundToInt(gridHeight / nodeSize));
        grid = new Node[gridArraySize.x, gridArraySize.y];

        for (int x = 0; x < gridArraySize.x; x++)
        {
            for (int y = 0; y < gridArraySize.y; y++)
            {
                // Centres each cell and shifts the grid by half its size: with width 20 and
                // nodeSize 1 there are 20 columns, column 0 sits at -9.5 and column 19 at 9.5.
                float xPos = nodeSize * x + nodeSize/2f - gridWidth / 2;
                float yPos = nodeSize * y + nodeSize/2f - gridHeight / 2;

                Vector3 nodePosition = new(xPos, -5f, yPos);

                // Probes a vertical segment from 10 above to 10 below the node, so anything in the
                // mask between heights 5 and -15 blocks it.
                bool walkable = !Utils.CheckForCollision(nodePosition + 10 * Vector3.up, nodePosition + 10 * Vector3.down, notWalkableMask);
                bool walkableFlipped = !Utils.CheckForCollision(nodePosition + 10 * Vector3.up, nodePosition + 10 * Vector3.down, notWalkableFlippedMask);

                grid[x, y] = new Node(nodePosition, walkable, walkableFlipped, new Vector2Int(x, y));
            }
        }
    }

    private IEnumerator RecalculateWalkableNodes()
    {
        yield return new WaitForFixedUpdate();

        for (int x = 0; x < grid.GetLength(0); x++)
        {
            for (int y = 0; y < grid.GetLength(1); y++)
            {
                // Node positions and indices stay fixed; only the two flags are refreshed.
                grid[x, y].walkable = !Utils.CheckForCollision(grid[x, y].position + Vector3.up * 10, grid[x, y].position + Vector3.down * 10, notWalkableMask);
                grid[x, y].walkableFlipped = !Utils.CheckForCollision(grid[x, y].position + Vector3.up * 10, grid[x, y].position + Vector3.down * 10, notWalkableFlippedMask);
            }
        }
    }

    public Node NodeFromPosition(Vector3 position)
    {
        if (FlipManager.flipped)
        {
            position = Utils.NormalizePosition(position, -5);
        }

        // Maps the point to 0..1 across the rectangle; clamping sends points outside the rectangle
        // to the nearest edge node.
        float xRelativePosition = (position.x + gridWidth / 2) / gridWidth;
        float yRelativePosition = (position.z + gridHeight / 2) / gridHeight;

        xRelativePosition = Mathf.Clamp01(xRelativePosition);
        yRelativePosition = Mathf.Clamp01(yRelativePosition);

        // Example: width 20, nodeSize 1 and x 0 give 0.5 × 19 = 9.5, which rounds to index 10.
        int x = Mathf.RoundToInt((Mathf.RoundToInt(gridWidth / nodeSize) - 1) * xRelativePosition);
        int y = Mathf.RoundToInt((Mathf.RoundToInt(gridHeight / nodeSize) - 1) * yRelativePosition);

        return grid[x, y];
    }

    public List<Node> GetNeighbours(Node centerNode)
    {
        List<Node> neighbours = new();

        // Walks the 3×3 block around the node, diagonals included, so interior nodes get eight
        // neighbours and edge or corner nodes fewer after the bounds check.
        for (int x = -1; x <= 1; x++)
        {
            for (int y = -1; y <= 1; y++)
            {
                if (x == 0 && y == 0)
                    continue;

                int xCoord = centerNode.gridPosition.x + x;
                int yCoord = centerNode.gridPosition.y + y;

                if (Utils.IsValidIndex2D(grid, new Vector2Int(xCoord, yCoord)))
                {
                    neighbours.Add(grid[centerNode.gridPosition.x + x, centerNode.gridPosition.y + y]);
                }
            }
        }

        return neighbours;
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, new Vector3(gridWidth, 1, gridHeight));

        if (grid != null && drawGizmos)
        {
            foreach (Node n in grid)
            {
                Gizmos.color = n.walkable ? Color.green : Color.red;

                // When flippedGizmos is set, the colour comes from the flipped flag instead of the
                // normal one.
                if (flippedGizmos)
                {
                    Gizmos.color = n.walkableFlipped ? Color.green : Color.red;
                }

                Gizmos.DrawCube(n.position, nodeSize / 2 * Vector3.one);
            }
        }
    }
}
