/*
 * Replaces the last level's portals with new clones of the two prefabs at the positions in
 * MapData, as children of this object. It then raises OnEntryPortalCreated with the entry
 * position.
 */
using System;
using UnityEngine;

/// <summary>
/// Places a level's entry and leave portals in place of the last level's.
/// </summary>
public class PortalSpawner : MonoBehaviour
{
    public static event Action<Portal> OnEntryPortalCreated;

    [SerializeField] private GameObject entryPortalPrefab;
    [SerializeField] private GameObject leavePortalPrefab;
    /// <summary>
    /// The clones are kept so the next call can destroy them.
    /// </summary>
    private GameObject entryPortal;
    private GameObject leavePortal;

    public struct Portal
    {
        public Vector3 position;
    }

    public void SpawnPortals(MapData mapData)
    {
        Destroy(entryPortal);
        Destroy(leavePortal);

        entryPortal = Instantiate(entryPortalPrefab, mapData.entryPortalPosition, Quaternion.identity, transform);
        leavePortal = Instantiate(leavePortalPrefab, mapData.leavePortalPosition, Quaternion.identity, transform);

        OnEntryPortalCreated?.Invoke(new Portal { position = mapData.entryPortalPosition });
    }
}
