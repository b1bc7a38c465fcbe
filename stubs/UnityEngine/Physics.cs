// Stand-in for the Unity engine's physics and camera (UnityEngine): box colliders, raycasts, the
// trigger messages for overlapping boxes, layers, Camera.main and the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Interactable", "Card" };

        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(names, layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
            {
                if (NameToLayer(n) >= 0) mask |= 1 << NameToLayer(n);
            }
            return mask;
        }
    }

    internal interface IBox
    {
        void Bounds(out Vector3 min, out Vector3 max);
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    /// <summary>An axis-aligned box: the rotation of its object is not applied.</summary>
    public class BoxCollider : Collider, IBox
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        void IBox.Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(center);
            Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2;
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
            min = c - half;
            max = c + half;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D, IBox
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        void IBox.Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.TransformPoint(offset);
            Vector3 s = Vector3.Scale(transform.lossyScale, size) / 2;
            Vector3 half = new Vector3(Math.Abs(s.x), Math.Abs(s.y), float.PositiveInfinity);
            min = c - half;
            max = c + half;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest enabled box that the ray enters, on a layer of the mask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = maxDistance;
            // Only BoxCollider components are tested here; Unity's raycast also hits every other
            // 3D collider type.
            foreach (BoxCollider box in Colliders<BoxCollider>())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector3 min, max;
                ((IBox)box).Bounds(out min, out max);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
                    float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
                    float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-9f)
                    {
                        if (o < lo || o > hi) far = float.NegativeInfinity;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near >= 0 && near <= best)
                {
                    best = near;
                    hitInfo = new RaycastHit { collider = box, distance = near, point = ray.origin + ray.direction * near };
                }
            }
            return hitInfo.collider != null;
        }

        private static List<T> Colliders<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Engine.Live)
            {
                if (!go.activeInHierarchy) continue;
                foreach (T c in go.GetComponents<T>())
                {
                    if (c is Collider c3 ? c3.enabled : ((Behaviour)(Component)c).enabled) list.Add(c);
                }
            }
            return list;
        }

        private static bool Overlap(Vector3 minA, Vector3 maxA, Vector3 minB, Vector3 maxB)
        {
            return minA.x <= maxB.x && maxA.x >= minB.x && minA.y <= maxB.y && maxA.y >= minB.y && minA.z <= maxB.z && maxA.z >= minB.z;
        }

        /// <summary>Each fixed step: OnTriggerEnter/Stay/Exit for overlapping boxes, and the 2D
        /// messages for overlapping 2D boxes.</summary>
        internal static void Triggers(ref HashSet<(Component, Component)> touching)
        {
            HashSet<(Component, Component)> now = new HashSet<(Component, Component)>();
            // Any two overlapping enabled boxes get trigger messages here; Unity sends them only
            // when at least one of the two colliders is marked as a trigger and a Rigidbody is
            // involved.
            AddPairs(Colliders<BoxCollider>(), now);
            AddPairs(Colliders<BoxCollider2D>(), now);
            foreach ((Component a, Component b) in now)
            {
                string suffix = a is Collider2D ? "2D" : "";
                if (!touching.Contains((a, b))) Message(a, b, "OnTriggerEnter" + suffix);
                Message(a, b, "OnTriggerStay" + suffix);
            }
            foreach ((Component a, Component b) in touching)
            {
                if (!now.Contains((a, b)) && !a.destroyed && !b.destroyed) Message(a, b, "OnTriggerExit" + (a is Collider2D ? "2D" : ""));
            }
            touching = now;
        }

        private static void AddPairs<T>(List<T> boxes, HashSet<(Component, Component)> now) where T : Component, IBox
        {
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    if (boxes[i].gameObject == boxes[j].gameObject) continue;
                    Vector3 minA, maxA, minB, maxB;
                    boxes[i].Bounds(out minA, out maxA);
                    boxes[j].Bounds(out minB, out maxB);
                    if (Overlap(minA, maxA, minB, maxB)) now.Add((boxes[i], boxes[j]));
                }
            }
        }

        private static void Message(Component a, Component b, string message)
        {
            foreach (MonoBehaviour mb in a.GetComponents<MonoBehaviour>()) Engine.Send(mb, message, b);
            foreach (MonoBehaviour mb in b.GetComponents<MonoBehaviour>()) Engine.Send(mb, message, a);
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>Half the height of the view in world units.</summary>
        public float orthographicSize = 1;

        /// <summary>
        /// Unity's Camera.main returns the first enabled camera tagged MainCamera; this stub does
        /// not check whether the Camera it finds is enabled.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>An orthographic view along the camera's forward.</summary>
        public Ray ScreenPointToRay(Vector3 pos)
        {
            // Unity projects through the camera's perspective unless the camera is orthographic;
            // this stub always casts parallel rays. With orthographicSize 1 and a height of 1080,
            // one pixel is 2/1080, about 0.00185 world units.
            float perPixel = 2 * orthographicSize / Screen.height;
            Vector3 origin = transform.position + transform.right * ((pos.x - Screen.width / 2f) * perPixel) + transform.up * ((pos.y - Screen.height / 2f) * perPixel);
            return new Ray(origin, transform.forward);
        }
    }

    public struct Resolution
    {
        public int width, height;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed, writable fields; in Unity, width and height are read-only and follow the actual
        /// window.
        /// </summary>
        public static int width = 1920, height = 1080;

        public static Resolution currentResolution
        {
            // Unity reports the display's resolution here, which can differ from the window; this
            // stub just repeats width and height.
            get { return new Resolution { width = width, height = height }; }
        }
    }
}
