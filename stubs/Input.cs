// Stand-in for Unity's input, camera, 2D physics and PlayerPrefs: not Unity. The host sets the
// input (Host.Pointer); the camera maps 100 pixels to a world unit around its own position.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        /// <summary>Set by the host for the one frame in which the left button goes down.</summary>
        public static bool mouseButtonDown;
        /// <summary>Set by the host for the one frame in which the left button goes up.</summary>
        public static bool mouseButtonUp;
        public static readonly List<Touch> touches = new List<Touch>();

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseButtonDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseButtonUp;
        }

        public static int touchCount { get { return touches.Count; } }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    public class Camera : Component
    {
        const float pixelsPerUnit = 100;
        const float centreX = 500;
        const float centreY = 400;

        /// <summary>The camera on the active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                GameObject g = GameObject.FindGameObjectWithTag("MainCamera");
                return g == null ? null : g.GetComponent<Camera>();
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(transform.position.x + (position.x - centreX) / pixelsPerUnit, transform.position.y + (position.y - centreY) / pixelsPerUnit, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3((position.x - transform.position.x) * pixelsPerUnit + centreX, (position.y - transform.position.y) * pixelsPerUnit + centreY, position.z);
        }
    }

    public class CircleCollider2D : Component
    {
        public float radius = 0.5f;
    }

    public struct RaycastHit2D
    {
        public Transform transform;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.transform != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>The scripts cast only zero-length rays, a point test: the first active object whose collider holds the point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            foreach (GameObject g in Host.objects)
            {
                CircleCollider2D collider = g.GetComponent<CircleCollider2D>();
                Vector3 centre = g.transform.position;
                float dx = centre.x - origin.x;
                float dy = centre.y - origin.y;
                if (g.activeSelf && collider != null && dx * dx + dy * dy <= collider.radius * collider.radius)
                {
                    return new RaycastHit2D { transform = g.transform };
                }
            }
            return new RaycastHit2D();
        }
    }

    /// <summary>
    /// Kept in a file between runs, as Unity keeps them between launches: the file that the
    /// PLAYERPREFS_FILE setting names, else one in the user's local data folder.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file
        {
            get
            {
                return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "dots-and-boxes", "playerprefs.txt");
            }
        }

        static Dictionary<string, string> Read()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int tab = line.IndexOf('\t');
                    prefs[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
            return prefs;
        }

        static void Write(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
        }

        public static string GetString(string key)
        {
            string value;
            return Read().TryGetValue("string " + key, out value) ? value : "";
        }

        public static void SetString(string key, string value)
        {
            Write("string " + key, value);
        }

        public static int GetInt(string key)
        {
            string value;
            return Read().TryGetValue("int " + key, out value) ? int.Parse(value) : 0;
        }

        public static void SetInt(string key, int value)
        {
            Write("int " + key, value.ToString());
        }
    }
}
