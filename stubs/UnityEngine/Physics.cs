// Stand-in for Unity's physics: Rigidbody, box colliders, trigger messages, Physics.Raycast and
// LayerMask. Unity is the host and is not rebuilt here; boxes are axis-aligned and unrotated.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotation = 112
    }

    public enum ForceMode { Force }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        public RigidbodyConstraints constraints;
        private Vector3 force;

        public Quaternion rotation
        {
            get => transform.rotation;
            set => transform.rotation = value;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => this.force += force;

        internal bool IsFrozen(int axis) => (constraints & (RigidbodyConstraints)(2 << axis)) != 0;

        /// <summary>
        /// This stub applies no gravity, unlike Unity, where a rigidbody falls by default. Only
        /// added force and drag change velocity.
        /// </summary>
        internal void Move(float deltaTime)
        {
            velocity = (velocity + force * deltaTime) / (1 + drag * deltaTime);
            force = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
                if (IsFrozen(axis)) velocity[axis] = 0;
            transform.position += velocity * deltaTime;
        }
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal Vector3 Min => transform.position + center - size / 2;
        internal Vector3 Max => transform.position + center + size / 2;

        internal bool Overlaps(BoxCollider other)
        {
            for (int axis = 0; axis < 3; axis++)
                if (Min[axis] >= other.Max[axis] || other.Min[axis] >= Max[axis]) return false;
            return true;
        }

        internal bool Contains(Vector3 point)
        {
            for (int axis = 0; axis < 3; axis++)
                if (point[axis] < Min[axis] || point[axis] > Max[axis]) return false;
            return true;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> touching = new();

        /// <summary>
        /// Moves each rigidbody, pushes it out of solid boxes along the shallowest free axis, then
        /// sends trigger enter, stay and exit to both objects of each pair.
        /// </summary>
        internal static void Simulate(float deltaTime)
        {
            List<BoxCollider> boxes = Engine.FindObjectsOfType<BoxCollider>();
            foreach (Rigidbody body in Engine.FindObjectsOfType<Rigidbody>())
            {
                body.Move(deltaTime);
                foreach (BoxCollider own in boxes)
                    if (own.gameObject == body.gameObject && !own.isTrigger)
                        foreach (BoxCollider other in boxes)
                            if (other.gameObject != body.gameObject && !other.isTrigger && own.Overlaps(other)) PushOut(body, own, other);
            }

            // Solid boxes are only pushed apart in this stub. No OnCollisionEnter, OnCollisionStay
            // or OnCollisionExit is sent, as Unity would send.
            HashSet<(BoxCollider, BoxCollider)> now = new();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (a.gameObject != b.gameObject && (a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && a.Overlaps(b))
                        now.Add((a, b));
                }
            foreach ((BoxCollider a, BoxCollider b) in now) SendPair(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach ((BoxCollider a, BoxCollider b) in touching)
                if (!now.Contains((a, b))) SendPair(a, b, "OnTriggerExit");
            touching = now;
        }

        private static void SendPair(BoxCollider a, BoxCollider b, string message)
        {
            Engine.SendTo(a.gameObject, message, b);
            Engine.SendTo(b.gameObject, message, a);
        }

        private static void PushOut(Rigidbody body, BoxCollider own, BoxCollider other)
        {
            int pushAxis = -1;
            float push = 0;
            for (int axis = 0; axis < 3; axis++)
            {
                if (body.IsFrozen(axis)) continue;
                float up = other.Max[axis] - own.Min[axis];
                float down = own.Max[axis] - other.Min[axis];
                if (pushAxis < 0 || Math.Min(up, down) < Math.Abs(push))
                {
                    pushAxis = axis;
                    push = up < down ? up : -down;
                }
            }
            if (pushAxis < 0) return;
            Vector3 offset = Vector3.zero;
            offset[pushAxis] = push;
            body.transform.position += offset;
            Vector3 velocity = body.velocity;
            if (velocity[pushAxis] * push < 0) velocity[pushAxis] = 0;
            body.velocity = velocity;
        }

        /// <summary>
        /// The nearest box hit within the distance and layer mask; a box that the ray starts inside
        /// is skipped.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask = -1)
        {
            hitInfo = default;
            foreach (BoxCollider box in Engine.FindObjectsOfType<BoxCollider>())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0 || box.Contains(ray.origin)) continue;
                float enter = 0, exit = float.MaxValue;
                Vector3 normal = Vector3.zero;
                bool missed = false;
                for (int axis = 0; axis < 3 && !missed; axis++)
                {
                    float origin = ray.origin[axis], direction = ray.direction[axis];
                    if (Math.Abs(direction) < 1e-6f)
                    {
                        missed = origin < box.Min[axis] || origin > box.Max[axis];
                        continue;
                    }
                    float t1 = (box.Min[axis] - origin) / direction, t2 = (box.Max[axis] - origin) / direction;
                    if (Math.Min(t1, t2) > enter)
                    {
                        enter = Math.Min(t1, t2);
                        normal = Vector3.zero;
                        normal[axis] = -Math.Sign(direction);
                    }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                    missed = enter > exit;
                }
                if (missed || enter > maxDistance || (hitInfo.collider != null && enter >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { point = ray.origin + enter * ray.direction, normal = normal, distance = enter, collider = box };
            }
            return hitInfo.collider != null;
        }
    }
}
