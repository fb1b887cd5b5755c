// Stand-in for the Unity engine (not Unity's code): rigidbodies, box colliders with trigger and
// collision messages from overlaps, and raycasts against meshes. No gravity, no collision response.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1, drag = 0, angularDrag = 0.05f;
        public Vector3 velocity, angularVelocity, centerOfMass;
        Vector3 force, torque;

        public void AddForce(Vector3 f) => force += f;
        public void AddTorque(Vector3 t) => torque += t;

        internal void Step(float dt)
        {
            velocity = (velocity + force / mass * dt) * Mathf.Max(0, 1 - drag * dt);
            // Torque is divided by mass here, whereas Unity turns torque into spin through the
            // body's inertia tensor.
            angularVelocity = (angularVelocity + torque / mass * dt) * Mathf.Max(0, 1 - angularDrag * dt);
            force = torque = Vector3.zero;
            transform.position += velocity * dt;
            if (angularVelocity.magnitude > 0)
                transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 center, size = Vector3.one;
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        public CharacterController() => size = new Vector3(1, 2, 1);

        /// <summary>
        /// Always returns true and moves only horizontally, with no gravity and no stop at other
        /// colliders. Unity's SimpleMove also applies gravity, is blocked by colliders and returns
        /// whether the controller is grounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed)
        {
            transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
            return true;
        }
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct RaycastHit
    {
        public int triangleIndex;
        public float distance;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.Components<Rigidbody>()) body.Step(dt);
            var colliders = Engine.Components<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            bool[] moves = colliders.Select(c => c is CharacterController || c.GetComponentInParent<Rigidbody>() != null).ToArray();
            Vector3[] centres = colliders.Select(c => c.transform.TransformPoint(c.center)).ToArray();
            Vector3[] halves = colliders.Select(c => Vector3.Scale(c.size, c.transform.lossyScale) * 0.5f).ToArray();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = 0; moves[i] && j < colliders.Count; j++)
                    if ((j > i || j < i && !moves[j]) && Overlap(centres[i] - centres[j], halves[i], halves[j]))
                        now.Add(i < j ? (colliders[i], colliders[j]) : (colliders[j], colliders[i]));
            foreach (var pair in touching.Where(p => !now.Contains(p)).ToList()) Tell(pair, "Exit");
            foreach (var pair in now) Tell(pair, touching.Contains(pair) ? "Stay" : "Enter");
            touching = now;
        }

        // Axis-aligned boxes: d is the distance between the centres, ha and hb the half sizes.
        static bool Overlap(Vector3 d, Vector3 ha, Vector3 hb)
        {
            Vector3 h = ha + hb;
            return Mathf.Abs(d.x) < Mathf.Abs(h.x) && Mathf.Abs(d.y) < Mathf.Abs(h.y) && Mathf.Abs(d.z) < Mathf.Abs(h.z);
        }

        static void Tell((Collider a, Collider b) p, string phase)
        {
            bool trigger = p.a.isTrigger || p.b.isTrigger;
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            Engine.Send(p.a.gameObject.GetComponents<MonoBehaviour>(), message, trigger ? p.b : new Collision { collider = p.b });
            Engine.Send(p.b.gameObject.GetComponents<MonoBehaviour>(), message, trigger ? p.a : new Collision { collider = p.a });
        }

        /// <summary>
        /// Hits every MeshFilter's mesh, from either side of a triangle. Unity's Raycast hits only
        /// colliders.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
        {
            hit = new RaycastHit { triangleIndex = -1, distance = float.MaxValue };
            Vector3 d = direction.normalized;
            foreach (MeshFilter filter in Engine.Components<MeshFilter>())
            {
                Mesh mesh = filter.sharedMesh;
                if (mesh == null) continue;
                Vector3[] v = mesh.vertices.Select(filter.transform.TransformPoint).ToArray();
                int[] t = mesh.triangles;
                for (int i = 0; i + 2 < t.Length; i += 3)
                {
                    Vector3 a = v[t[i]], e1 = v[t[i + 1]] - a, e2 = v[t[i + 2]] - a, p = Vector3.Cross(d, e2);
                    float det = Vector3.Dot(e1, p);
                    if (Mathf.Abs(det) < 1e-9f) continue;
                    Vector3 s = origin - a, q = Vector3.Cross(s, e1);
                    float u = Vector3.Dot(s, p) / det, w = Vector3.Dot(d, q) / det, dist = Vector3.Dot(e2, q) / det;
                    if (u >= 0 && w >= 0 && u + w <= 1 && dist > 0 && dist < hit.distance)
                        hit = new RaycastHit { triangleIndex = i / 3, distance = dist };
                }
            }
            return hit.triangleIndex >= 0;
        }
    }
}
