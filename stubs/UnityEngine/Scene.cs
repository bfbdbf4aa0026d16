// Stand-in for the Unity engine: time, screen, camera, input, 2D physics, sprites, textures, audio and animation.
using System;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1f;
        /// <summary>
        /// Frames here always last a fixed 1/60 s scaled by timeScale, so 60 frames make one
        /// second; in Unity deltaTime is the measured time of the last frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60f * timeScale; } }
        public static float time { get { return (float)now; } }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is always 720 by 1280 here, while Unity reports the real display size.
        /// </summary>
        public static int width { get { return 720; } }
        public static int height { get { return 1280; } }
    }

    public class Camera : Behaviour
    {
        public bool orthographic;
        public float orthographicSize = 5f;

        internal static Camera cached;
        public static Camera main
        {
            get
            {
                // Any enabled camera is taken here; Unity's Camera.main takes the first enabled
                // camera tagged MainCamera.
                if (!cached || !cached.enabled || !cached.gameObject.activeInHierarchy) cached = Engine.All<Camera>().FirstOrDefault(c => c.enabled);
                return cached;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        /// <summary>z is the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            // Every camera is projected orthographically here, whatever orthographic says; Unity
            // uses a perspective projection when it is false.
            return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth, c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(((p.x - c.x) / HalfWidth + 1) / 2 * Screen.width, ((p.y - c.y) / orthographicSize + 1) / 2 * Screen.height, p.z - c.z);
        }

        internal bool Sees(float left, float right, float bottom, float top)
        {
            var c = transform.position;
            return left < c.x + HalfWidth && right > c.x - HalfWidth && bottom < c.y + orthographicSize && top > c.y - orthographicSize;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Escape }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        internal static bool back;
        public static Touch[] touches { get; internal set; } = new Touch[0];
        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && back; }
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal bool Holds(Vector2 p)
        {
            var c = transform.position;
            return Math.Abs(p.x - c.x) <= size.x / 2 && Math.Abs(p.y - c.y) <= size.y / 2;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>Only a zero direction is used: a point test; of the colliders that hold the point the lowest z wins.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored and only box colliders are tested; Unity casts along the
            // direction and tests every 2D collider type.
            return new RaycastHit2D
            {
                collider = Engine.All<BoxCollider2D>().Where(b => b.enabled && b.Holds(origin)).OrderBy(b => b.transform.position.z).FirstOrDefault()
            };
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        internal void Move(float dt)
        {
            velocity = new Vector2(velocity.x, velocity.y - 9.81f * gravityScale * dt);
            transform.position += (Vector3)(velocity * dt);
        }
    }

    public class Texture2D : Object
    {
        readonly byte[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height) : this(width, height, new byte[width * height * 4]) { }
        Texture2D(int width, int height, byte[] rgba) { this.width = width; this.height = height; pixels = rgba; }

        /// <summary>A texture from PNG bytes, or null when they are not an image.</summary>
        internal static Texture2D FromPng(byte[] data, string name)
        {
            try
            {
                var image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                return new Texture2D(image.Width, image.Height, image.Data) { name = name };
            }
            catch (Exception) { return null; }
        }

        public byte[] EncodeToPNG()
        {
            using (var stream = new MemoryStream())
            {
                new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
                return stream.ToArray();
            }
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        internal Vector2 normalizedPivot;

        /// <summary>pivot: 0..1 across the rect.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, normalizedPivot = pivot };
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>The sprite's rect at 100 pixels a unit, around its pivot, overlaps the main camera's view.</summary>
        public bool isVisible
        {
            get
            {
                var cam = Camera.main;
                if (!cam || !sprite || !enabled || !gameObject.activeInHierarchy) return false;
                var s = transform.localScale;
                float w = sprite.rect.width / 100 * Math.Abs(s.x), h = sprite.rect.height / 100 * Math.Abs(s.y);
                if (w <= 0 || h <= 0) return false;
                var p = transform.position;
                float left = p.x - sprite.normalizedPivot.x * w, bottom = p.y - sprite.normalizedPivot.y * h;
                return cam.Sees(left, left + w, bottom, bottom + h);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>Plays nothing aloud: each Play prints "sound NAME", or "music NAME" when looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        public void Play() { Console.WriteLine((loop ? "music " : "sound ") + clip.name); }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true forever once Play is called; in Unity it turns false when the
        /// animation ends.
        /// </summary>
        public bool Play() { isPlaying = true; return true; }
    }

    public class RectTransform : Component
    {
        public enum Axis { Horizontal, Vertical }
        public Vector2 sizeDelta;

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            // sizeDelta is set straight to the size here; in Unity that holds only when the
            // anchors meet at one point.
            if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
        }
    }
}
