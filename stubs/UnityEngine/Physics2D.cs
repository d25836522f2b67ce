// Stand-in for the Unity engine's 2D physics: bodies moved each fixed step, circle–circle and
// circle–box overlaps, OnTriggerEnter2D and OnCollisionEnter2D when a contact begins, and a dynamic
// body bounced off what it hits (a moving kinematic body passes on its velocity). No box–box, no joints.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1f;
        public float drag;

        internal Vector2? moveTarget;
        internal Vector2 force;
        internal Vector2 stepVelocity;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        /// <summary>
        /// Moves the body there in the next fixed step; the last call before it wins.
        /// </summary>
        public void MovePosition(Vector2 position)
        {
            moveTarget = position;
        }

        public void AddForce(Vector2 force)
        {
            this.force += force;
        }

        internal bool Dynamic { get { return !isKinematic; } }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>
        /// Only the collider's own object is searched, where Unity also takes a Rigidbody2D on a
        /// parent.
        /// </summary>
        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }

        internal Vector2 center { get { return (Vector2)transform.position + offset; } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public Bounds bounds { get { return new Bounds(center, size); } }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
        public Vector2 normal;
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public ContactPoint2D[] contacts;
    }

    public static class Physics2D
    {
        private static HashSet<KeyValuePair<Collider2D, Collider2D>> touching = new HashSet<KeyValuePair<Collider2D, Collider2D>>();

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                // Only a kinematic body follows MovePosition here; a dynamic body's target is
                // dropped at the end of the step, while Unity moves dynamic bodies too.
                if (body.isKinematic && body.moveTarget.HasValue)
                {
                    body.stepVelocity = (body.moveTarget.Value - body.position) / dt;
                    body.position = body.moveTarget.Value;
                }
                else
                {
                    if (body.Dynamic)
                    {
                        // No gravity is added, unlike Unity, which pulls dynamic bodies by
                        // Physics2D.gravity times gravityScale.
                        body.velocity = (body.velocity + body.force / body.mass * dt) * (1f / (1f + dt * body.drag));
                    }

                    body.stepVelocity = body.velocity;
                    body.position += body.velocity * dt;
                }

                body.moveTarget = null;
                body.force = Vector2.zero;
            }

            List<Collider2D> colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
            HashSet<KeyValuePair<Collider2D, Collider2D>> now = new HashSet<KeyValuePair<Collider2D, Collider2D>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Contact(colliders[i], colliders[j], now);
                }
            }

            touching = now;
        }

        private static void Contact(Collider2D a, Collider2D b, HashSet<KeyValuePair<Collider2D, Collider2D>> now)
        {
            Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
            bool trigger = a.isTrigger || b.isTrigger;
            bool dynamicA = bodyA && bodyA.Dynamic, dynamicB = bodyB && bodyB.Dynamic;
            Vector2 normal, point;
            float depth;
            if (a.gameObject == b.gameObject || (!bodyA && !bodyB) || (!trigger && !dynamicA && !dynamicB)
                || !Overlap(a, b, out normal, out point, out depth))
            {
                return;
            }

            KeyValuePair<Collider2D, Collider2D> pair = new KeyValuePair<Collider2D, Collider2D>(a, b);
            now.Add(pair);
            bool began = !touching.Contains(pair);
            if (trigger)
            {
                if (began)
                {
                    Host.SendMessage(a.gameObject, "OnTriggerEnter2D", b);
                    Host.SendMessage(b.gameObject, "OnTriggerEnter2D", a);
                }

                return;
            }

            if (dynamicA && !dynamicB)
            {
                Bounce(bodyA, -normal, bodyB ? bodyB.stepVelocity : Vector2.zero, depth);
            }
            else if (dynamicB && !dynamicA)
            {
                Bounce(bodyB, normal, bodyA ? bodyA.stepVelocity : Vector2.zero, depth);
            }

            if (began)
            {
                ContactPoint2D[] contacts = { new ContactPoint2D { point = point, normal = normal } };
                Host.SendMessage(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, rigidbody = bodyB, contacts = contacts });
                Host.SendMessage(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, rigidbody = bodyA, contacts = contacts });
            }
        }

        /// <summary>
        /// Pushes the body out along the normal and reflects its velocity relative to the other's.
        /// </summary>
        private static void Bounce(Rigidbody2D body, Vector2 normal, Vector2 otherVelocity, float depth)
        {
            body.position += normal * depth;
            float approach = Vector2.Dot(body.velocity - otherVelocity, normal);
            if (approach < 0f)
            {
                // A full reflection, as with bounciness 1, where Unity's default material does not
                // bounce.
                body.velocity -= normal * (2f * approach);
            }
        }

        /// <summary>
        /// The normal points from a to b; the point is on the contact.
        /// </summary>
        private static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal, out Vector2 point, out float depth)
        {
            CircleCollider2D circleA = a as CircleCollider2D, circleB = b as CircleCollider2D;
            normal = point = Vector2.zero;
            depth = 0f;
            if (circleA != null && circleB != null)
            {
                Vector2 d = circleB.center - circleA.center;
                float distance = d.magnitude;
                depth = circleA.radius + circleB.radius - distance;
                normal = distance > 0f ? d / distance : new Vector2(0, 1);
                point = circleA.center + normal * circleA.radius;
                return depth > 0f;
            }

            if (circleA == null && circleB == null)
            {
                return false;
            }

            bool boxFirst = circleA == null;
            CircleCollider2D circle = boxFirst ? circleB : circleA;
            BoxCollider2D box = (BoxCollider2D)(boxFirst ? a : b);
            if (box == null)
            {
                return false;
            }

            Bounds bounds = box.bounds;
            Vector2 c = circle.center;
            point = new Vector2(Mathf.Clamp(c.x, bounds.min.x, bounds.max.x), Mathf.Clamp(c.y, bounds.min.y, bounds.max.y));
            Vector2 away = c - point;
            float length = away.magnitude;
            if (length > 0f)
            {
                normal = away / length;
                depth = circle.radius - length;
            }
            else
            {
                // The centre is inside the box: out through the nearer side.
                float dx = bounds.extents.x - Mathf.Abs(c.x - bounds.center.x);
                float dy = bounds.extents.y - Mathf.Abs(c.y - bounds.center.y);
                normal = dx < dy ? new Vector2(c.x < bounds.center.x ? -1 : 1, 0) : new Vector2(0, c.y < bounds.center.y ? -1 : 1);
                depth = circle.radius + (dx < dy ? dx : dy);
            }

            // normal points from the box to the circle.
            if (!boxFirst)
            {
                normal = -normal;
            }

            return depth > 0f;
        }
    }
}
