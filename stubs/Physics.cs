// A plain stand-in for the Unity engine: physics with axis-aligned boxes (no rotation, no scale),
// only as far as src/ uses it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box of size around its object's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);

        public Rigidbody attachedRigidbody => GetComponent<Rigidbody>();

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(a[axis] - b[axis]) >= (size[axis] + other.size[axis]) / 2 - 1e-4f) return false;
            }
            return true;
        }
    }

    public class CharacterController : Collider
    {
        public float height => size.y;

        /// <summary>Moves axis by axis; a step that would overlap a solid collider is undone and reported.</summary>
        public void Move(Vector3 motion)
        {
            // Unity's CharacterController slides along whatever it hits and returns collision
            // flags; this stub returns nothing, drops only the blocked axis of the motion, and
            // sends one OnControllerColliderHit message for each blocked axis.
            for (int axis = 0; axis < 3; axis++)
            {
                if (motion[axis] == 0) continue;
                Vector3 start = transform.position, step = start;
                step[axis] += motion[axis];
                transform.position = step;
                Collider blocking = Physics.Colliders().FirstOrDefault(c => c != this && !c.isTrigger && Overlaps(c));
                if (blocking != null)
                {
                    transform.position = start;
                    gameObject.SendMessage("OnControllerColliderHit",
                        new ControllerColliderHit { collider = blocking, moveDirection = motion.normalized });
                }
            }
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public Vector3 moveDirection;
    }

    public enum RigidbodyConstraints { None, FreezeAll }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;
        public RigidbodyConstraints constraints;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 normal;
        public Transform transform => collider.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
    }

    public struct JointMotor
    {
        public float targetVelocity;
    }

    public class HingeJoint : Component
    {
        public JointMotor motor;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static List<Collider> Colliders() => Engine.Live().SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        static bool OnLayers(Collider c, int layerMask) => (layerMask & (1 << c.gameObject.layer)) != 0;

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) =>
            Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);

        /// <summary>The nearest box the ray enters within range; a ray that starts inside a box passes it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = ~0)
        {
            hit = default;
            float nearest = maxDistance;
            direction = direction.normalized;
            foreach (Collider c in Colliders().Where(c => OnLayers(c, layerMask)))
            {
                Vector3 center = c.transform.position;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                int enterAxis = 0;
                for (int axis = 0; axis < 3; axis++)
                {
                    float low = center[axis] - c.size[axis] / 2, high = center[axis] + c.size[axis] / 2;
                    if (direction[axis] == 0)
                    {
                        if (origin[axis] < low || origin[axis] > high) exit = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (low - origin[axis]) / direction[axis], t2 = (high - origin[axis]) / direction[axis];
                    if (Math.Min(t1, t2) > enter) { enter = Math.Min(t1, t2); enterAxis = axis; }
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    Vector3 normal = Vector3.zero;
                    normal[enterAxis] = -Math.Sign(direction[enterAxis]);
                    hit = new RaycastHit { collider = c, normal = normal };
                }
            }
            return hit.collider != null;
        }

        /// <summary>Whether any box on the mask's layers lies within radius of position.</summary>
        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders().Any(c => OnLayers(c, layerMask) && DistanceToBox(position, c) <= radius);
        }

        static float DistanceToBox(Vector3 point, Collider c)
        {
            Vector3 center = c.transform.position, outside = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                outside[axis] = Math.Max(0, Math.Abs(point[axis] - center[axis]) - c.size[axis] / 2);
            }
            return outside.magnitude;
        }

        /// <summary>Moves bodies by their velocity, then sends trigger and collision messages.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.Live().SelectMany(o => o.components.OfType<Rigidbody>()))
            {
                if (!body.isKinematic && body.constraints != RigidbodyConstraints.FreezeAll)
                {
                    body.transform.position += body.velocity * Time.deltaTime;
                }
                // Unity keeps a body's velocity from one step to the next and can add gravity;
                // this stub does neither, so a body only keeps moving if its velocity is set again
                // before every step.
                body.velocity = Vector3.zero;
            }
            List<Collider> colliders = Colliders();
            var nowTouching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                Collider a = colliders[i];
                for (int j = 0; j < colliders.Count; j++)
                {
                    Collider b = colliders[j];
                    if (i == j || !a.Overlaps(b)) continue;
                    if (a.isTrigger)
                    {
                        // Unity sends OnTriggerEnter, OnTriggerStay and OnTriggerExit to both
                        // objects; this stub sends only OnTriggerStay, and only to the trigger's
                        // own object, on every step they overlap.
                        a.gameObject.SendMessage("OnTriggerStay", b);
                    }
                    else if (j > i && !b.isTrigger && (Moving(a) || Moving(b)))
                    {
                        nowTouching.Add((a, b));
                        // Unity pushes solid bodies apart and also sends OnCollisionStay and
                        // OnCollisionExit; this stub leaves them overlapping and sends only
                        // OnCollisionEnter, on the first step of contact.
                        if (!touching.Contains((a, b)) && !touching.Contains((b, a)))
                        {
                            a.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = b });
                            b.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = a });
                        }
                    }
                }
            }
            touching = nowTouching;
        }

        static bool Moving(Collider c) => c.attachedRigidbody != null && !c.attachedRigidbody.isKinematic;
    }
}
