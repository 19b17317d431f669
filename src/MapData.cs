using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One level's layout on the cells of the Grid's area, in the top-down plane: the two portals and
/// the level objects, each on a cell of its own.
/// </summary>
public class MapData
{
    public readonly List<LevelObject> objects = new();
    public readonly Vector3 entryPortalPosition;
    public readonly Vector3 leavePortalPosition;

    public struct LevelObject
    {
        public ObjectType type;
        public Vector3 position;
    }

    public MapData(float width, float height, float cellSize, int objectCount)
    {
        List<Vector3> freeCells = new();
        for (int x = 0; x < Mathf.RoundToInt(width / cellSize); x++)
        {
            for (int y = 0; y < Mathf.RoundToInt(height / cellSize); y++)
            {
                freeCells.Add(new Vector3(cellSize * x + cellSize / 2f - width / 2, -5f, cellSize * y + cellSize / 2f - height / 2));
            }
        }

        entryPortalPosition = TakeRandomCell(freeCells);
        leavePortalPosition = TakeRandomCell(freeCells);

        int typeCount = System.Enum.GetValues(typeof(ObjectType)).Length;
        for (int i = 0; i < objectCount; i++)
        {
            objects.Add(new LevelObject { type = (ObjectType)Random.Range(0, typeCount), position = TakeRandomCell(freeCells) });
        }
    }

    private static Vector3 TakeRandomCell(List<Vector3> freeCells)
    {
        int index = Random.Range(0, freeCells.Count);
        Vector3 cell = freeCells[index];
        freeCells.RemoveAt(index);
        return cell;
    }
}
