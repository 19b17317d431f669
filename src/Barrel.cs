using UnityEngine;

/// <summary>
/// The Destroyable level object: Interact breaks it and leaves one of its staffs in its place.
/// </summary>
public class Barrel : MonoBehaviour
{
    [SerializeField] private GameObject[] items;

    public void Interact()
    {
        Debug.Log("Breaking barrel ...");
        Instantiate(items[Random.Range(0, items.Length)], transform.position, Quaternion.identity, transform.parent);
        Destroy(gameObject);
    }
}
