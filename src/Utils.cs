/*
 * Shared static helpers for geometry, grid bounds and raycasts. The distance and constraint
 * helpers switch axes on FlipManager.flipped: the flipped layout uses x and y, and the normal
 * layout uses x and z. CheckForCollision builds on Direction, and the position and constraint
 * helpers come in pairs, one for each layout.
 */
using UnityEngine;

public static class Utils
{
    public static float Distance2D(Vector3 start, Vector3 end) {
        // Only the two axes of the current plane are measured; from (0,0,0) to (3,4,9) the flipped
        // result is 5 and the normal result is sqrt(90).
        if (FlipManager.flipped)
            return Mathf.Sqrt(Mathf.Pow(start.x - end.x, 2) + Mathf.Pow(start.y - end.y, 2));
        else
            return Mathf.Sqrt(Mathf.Pow(start.x - end.x, 2) + Mathf.Pow(start.z - end.z, 2));
    }

    public static Vector3 Direction(Vector3 start, Vector3 end) {
        // Same as (end - start).normalized, which is a zero vector when start equals end.
        return -(start - end).normalized;
    }

    public static Vector3 NormalizePosition(Vector3 position, float height = -5) {
        // The input's y moves to z and the given height goes on y, so (2,3,7) becomes (2,-5,3) and
        // the input z is dropped.
        return new Vector3(position.x, height, position.y);
    }

    public static Vector3 FlipPosition(Vector3 position, bool inBackground = false) {
        if (inBackground) {
            // The reverse mapping moves z to y and puts a fixed depth on z, 4.5 in the background
            // and 1.0 otherwise.
            return new Vector3(position.x, position.z, 4.5f);
        } else {
            return new Vector3(position.x, position.z, 1.0f);
        }
    }

    /// <summary>
    /// True within the array's bounds, so on a 10×10 array indices 0 through 9 count as valid.
    /// </summary>
    public static bool IsValidIndex2D<T>(T[,] array, Vector2Int index) {
        return index.x >= 0 && index.x < array.GetLength(0) && index.y >= 0 && index.y < array.GetLength(1);
    }

    public class CollisionInfo {
        public readonly bool hit;
        public readonly Vector3 position;
        public readonly Vector3 surfaceNormal;

        public CollisionInfo(bool hit, Vector3 position, Vector3 surfaceNormal) {
            this.hit = hit;
            this.position = position;
            this.surfaceNormal = surfaceNormal;
        }
    }

    public static bool CheckForCollision(Vector3 start, Vector3 end, LayerMask mask, out CollisionInfo collisionInfo, bool draw = false) {
        Vector3 direction = Direction(start, end);
        float distance = Vector3.Distance(start, end);

        // The ray is cut at the start-to-end distance, so only hits between the two points count.
        bool hit = Physics.Raycast(new Ray(start, direction), out RaycastHit hitInfo, distance, mask);

        if (hit) {
            collisionInfo = new CollisionInfo(hit, hitInfo.point, hitInfo.normal);
        } else {
            // On a miss collisionInfo is null, so callers should test the return value before
            // reading it.
            collisionInfo = null;
        }
        
        if (draw) {
            Color color = hit ? Color.green : Color.red;
            // The ray is drawn for 10 seconds, green on a hit and red on a miss, and spans the
            // full distance even when the hit is closer.
            Debug.DrawRay(start, distance * direction, color, 10);
        }
        
        return hit;
    }

    public static bool CheckForCollision(Vector3 start, Vector3 end, LayerMask mask, bool draw = false) {
        // Same test with the collision details discarded.
        return CheckForCollision(start, end, mask, out _, draw);
    }

    /// <summary>
    /// The flipped layout freezes z position and the normal layout freezes y, each also freezing
    /// all rotation, which matches the axis that Distance2D leaves out.
    /// </summary>
    public static RigidbodyConstraints GetFlippedConstraints() {
        return RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
    }

    public static RigidbodyConstraints GetNormalizedConstraints() {
        return RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
    }
}
