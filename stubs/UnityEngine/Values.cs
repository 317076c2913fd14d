// Stand-in for the Unity engine: plain values, engine components and assets, and the attributes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public void Normalize() => this = magnitude > 1e-5f ? this * (1 / magnitude) : default;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color Lerp(Color a, Color b, float t) => new Color(Mathf.Lerp(a.r, b.r, t), Mathf.Lerp(a.g, b.g, t), Mathf.Lerp(a.b, b.b, t), Mathf.Lerp(a.a, b.a, t));
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);

        public static float PingPong(float t, float length) => length - Math.Abs(t % (2 * length) - length);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>
        /// Never returns maxInclusive, because NextDouble stays below 1; Unity's float Range can
        /// return either end.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public class ScriptableObject : Object
    {
    }

    public class Texture2D : Object
    {
    }

    /// <summary>
    /// A blank clip: only its name and length.
    /// </summary>
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>
    /// Plays nothing; the screen shows what it plays.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1, spatialBlend, maxDistance = 500;
        public bool loop, playOnAwake = true;

        /// <summary>
        /// Writes a line to the console instead of playing sound as Unity does; with a null clip it
        /// throws here.
        /// </summary>
        public void Play() => Console.WriteLine(gameObject.name + " plays " + clip.name);
    }

    /// <summary>
    /// Shows each trigger or state on the screen and runs what the start attached to its clip.
    /// </summary>
    public class Animator : Component
    {
        public Dictionary<string, Action> clips = new Dictionary<string, Action>();

        /// <summary>
        /// A trigger here runs the state of that name at once, and Play prints it. In Unity,
        /// SetTrigger sets a parameter that the controller's transitions consume.
        /// </summary>
        public void SetTrigger(string name) => Play(name);

        public void Play(string stateName)
        {
            Console.WriteLine(gameObject.name + ": " + stateName);
            if (clips.TryGetValue(stateName, out Action clip))
            {
                clip();
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public Collision(GameObject other) => gameObject = other;

        public GameObject gameObject { get; }
    }

    public class Renderer : Component
    {
        public bool receiveShadows;
        public Rendering.ShadowCastingMode shadowCastingMode;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

        public Color GetColor(string name) => colors.GetValueOrDefault(name);

        public void SetColor(string name, Color value) => colors[name] = value;
    }

    /// <summary>
    /// An orthographic camera over a screen of pixelWidth by pixelHeight.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1920, pixelHeight = 1080;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(camera => camera.CompareTag("MainCamera"));

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float unit = 2 * orthographicSize / pixelHeight;
            return transform.position + new Vector3((position.x - pixelWidth / 2f) * unit, (position.y - pixelHeight / 2f) * unit, position.z);
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class ColorUsageAttribute : Attribute
    {
        public ColorUsageAttribute(bool showAlpha, bool hdr)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
}
