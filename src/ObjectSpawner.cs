using System;
using UnityEngine;

/// <summary>
/// Places a level's objects as children of this object, in place of the last level's.
/// </summary>
public class ObjectSpawner : MonoBehaviour
{
    public static event Action<MapData> ObjectsSpawned;

    /// <summary>
    /// One prefab a type, in ObjectType's order.
    /// </summary>
    [SerializeField] private GameObject[] prefabs;

    public void SpawnObjects(MapData mapData)
    {
        Debug.Log("Spawning level objects ...");
        for (int i = 0; i < transform.childCount; i++)
        {
            Destroy(transform.GetChild(i).gameObject);
        }

        foreach (MapData.LevelObject levelObject in mapData.objects)
        {
            Instantiate(prefabs[(int)levelObject.type], levelObject.position, Quaternion.identity, transform);
        }

        ObjectsSpawned?.Invoke(mapData);
    }
}
