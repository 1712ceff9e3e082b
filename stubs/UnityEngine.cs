// A plain stand-in for the parts of Unity that src/ and example/ call; not the engine: no rendering, only boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0f, 1f, 0f);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 ClampMagnitude(Vector3 vector, float maxLength)
        {
            return vector.magnitude > maxLength ? vector * (maxLength / vector.magnitude) : vector;
        }
    }

    // Kept as its Euler angles in degrees.
    public struct Quaternion
    {
        /// <summary>
        /// Angles are kept as given, so pitch can read -15 or -90, whereas Unity's eulerAngles
        /// reports 0 to 360.
        /// </summary>
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Sqrt(float f) => MathF.Sqrt(f);
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    // The host sets the axes and the buttons held this frame and the frame before.
    public static class Input
    {
        public static Dictionary<string, float> axes = new Dictionary<string, float>();
        public static HashSet<string> held = new HashSet<string>();
        public static HashSet<string> heldBefore = new HashSet<string>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !heldBefore.Contains(buttonName);
    }

    public class Transform
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Vector3 position
        {
            // Adds only the parent's position, whereas Unity also applies the parent's rotation
            // and scale.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        private float yaw => localRotation.eulerAngles.y * MathF.PI / 180f;
        public Vector3 right => new Vector3(MathF.Cos(yaw), 0f, -MathF.Sin(yaw));
        public Vector3 forward => new Vector3(MathF.Sin(yaw), 0f, MathF.Cos(yaw));

        public void Rotate(Vector3 eulers)
        {
            localRotation.eulerAngles += eulers;
        }
    }

    public class Component
    {
        public Transform transform;
    }

    public class MonoBehaviour : Component
    {
    }

    // A box centred on its transform's position, as large as its localScale.
    public class BoxCollider : Component
    {
        public int layer;

        public Vector3 half => transform.localScale * 0.5f;
        public float top => transform.position.y + half.y;
    }

    public static class Physics
    {
        public static List<BoxCollider> colliders = new List<BoxCollider>();

        public static bool CheckSphere(Vector3 position, float radius, int layerMask)
        {
            foreach (BoxCollider box in colliders)
            {
                Vector3 centre = box.transform.position;
                Vector3 outside = new Vector3(
                    Math.Max(Math.Abs(position.x - centre.x) - box.half.x, 0f),
                    Math.Max(Math.Abs(position.y - centre.y) - box.half.y, 0f),
                    Math.Max(Math.Abs(position.z - centre.z) - box.half.z, 0f));
                if ((layerMask & 1 << box.layer) != 0 && outside.magnitude <= radius)
                {
                    return true;
                }
            }
            return false;
        }
    }

    // Moves from where it last left its transform (read again on enabling), standing it on boxes it falls into.
    public class CharacterController : Component
    {
        private Vector3? at;
        /// <summary>
        /// Setting it to either value only makes the next Move read the transform again. In Unity,
        /// enabled can be read, and false turns the controller off.
        /// </summary>
        public bool enabled { set => at = null; }
        public float height = 2f;
        public float stepOffset;
        public Vector3 velocity;

        /// <summary>
        /// Only lifts the centre onto box tops it passes down through. Unity's Move also stops at
        /// walls and ceilings and climbs steps.
        /// </summary>
        public void Move(Vector3 motion)
        {
            Vector3 start = at ?? transform.position;
            Vector3 end = start + motion;
            float halfHeight = height / 2f * transform.localScale.y;
            foreach (BoxCollider box in Physics.colliders)
            {
                Vector3 centre = box.transform.position;
                if (start.y > box.top && end.y - halfHeight < box.top
                    && Math.Abs(end.x - centre.x) <= box.half.x && Math.Abs(end.z - centre.z) <= box.half.z)
                {
                    end.y = box.top + halfHeight;
                }
            }
            transform.position = end;
            at = end;
            velocity = (end - start) * (1f / Time.deltaTime);
        }
    }
}
