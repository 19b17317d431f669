using System.Collections;
using UnityEngine;

/// <summary>
/// Makes each level's layout and has the spawners place it. The Level scene starts at level 1.
/// </summary>
public class GeneratorManager : MonoBehaviour
{
    [SerializeField] private ObjectSpawner objectSpawner;
    [SerializeField] private PortalSpawner portalSpawner;
    [SerializeField] private float mapWidth;
    [SerializeField] private float mapHeight;
    [SerializeField] private float cellSize;
    [SerializeField] private int objectCount;

    private static GeneratorManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        LevelManager.levelNumber = 0;
        StartCoroutine(GenerateNextLevel());
    }

    /// <summary>
    /// Waits a frame first, so the trigger that asked for the level is done with the old one.
    /// </summary>
    public static IEnumerator GenerateNextLevel()
    {
        yield return null;

        LevelManager.levelNumber++;
        Debug.Log("Generating level " + LevelManager.levelNumber + " ...");

        MapData mapData = new(instance.mapWidth, instance.mapHeight, instance.cellSize, instance.objectCount);
        instance.objectSpawner.SpawnObjects(mapData);
        instance.portalSpawner.SpawnPortals(mapData);
    }
}
