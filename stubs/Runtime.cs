// Stand-in of Unity's UnityEngine runtime API, not Unity itself: time, input, screen, camera,
// colliders, sprites and sound, with only the members that the game's scripts call. Nothing is
// drawn and no sound device is used.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum KeyCode
    {
        Return = 13,
        Escape = 27,
        Space = 32
    }

    /// <summary>
    /// The host sets mousePosition; Engine sets the rest for one frame at a time.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static bool mouseUp;
        internal static float wheel;

        public static Vector3 mousePosition;
        public static bool anyKeyDown => down.Count > 0;

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return up.Contains(key);
        }

        /// <summary>
        /// Only button 0 is reported here; Unity also reports the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        /// <summary>
        /// Every axis but Mouse ScrollWheel gives 0 here; Unity reads its configured axes and
        /// throws for an axis that is not set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse ScrollWheel" ? wheel : 0;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// This is a fixed 960 by 540 screen that code can assign; in Unity, width and height are
        /// read-only and follow the window.
        /// </summary>
        public static int width = 960;
        public static int height = 540;
        public static bool fullScreen = true;
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Canvas : Behaviour
    {
    }

    /// <summary>
    /// An orthographic camera: orthographicSize world units from the screen's centre to its top edge.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// This returns any Camera found and ignores tags; Unity returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        float pixelsPerUnit => Screen.height / (2 * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3((position.x - Screen.width / 2f) / pixelsPerUnit + eye.x,
                (position.y - Screen.height / 2f) / pixelsPerUnit + eye.y, position.z + eye.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3((position.x - eye.x) * pixelsPerUnit + Screen.width / 2f,
                (position.y - eye.y) * pixelsPerUnit + Screen.height / 2f, position.z - eye.z);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool OverlapPoint(Vector2 point)
        {
            var centre = transform.position;
            return Contains(new Vector2(point.x - centre.x, point.y - centre.y));
        }

        internal virtual bool Contains(Vector2 point)
        {
            return false;
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal override bool Contains(Vector2 point)
        {
            return Math.Abs(point.x) <= size.x / 2 && Math.Abs(point.y) <= size.y / 2;
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public int sortingOrder;
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// Plays its clip once, for the clip's length, from when it is enabled.
    /// </summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        float startTime;

        public bool isPlaying => clip != null && enabled && gameObject.activeInHierarchy && Time.time - startTime < clip.length;

        void OnEnable()
        {
            startTime = Time.time;
        }
    }
}
