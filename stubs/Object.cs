// Stand-in for Unity's object model (Object, GameObject, Component, Transform, MonoBehaviour):
// not Unity. It holds the members the game's scripts call and does their work the way Unity
// does; Host.cs runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        /// <summary>As in Unity, a destroyed object compares equal to null.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.destroyed;
            bool bGone = (object)b == null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Only GameObjects are instantiated by the scripts: a copy with copies of its components.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            Transform from = ((GameObject)(Object)original).transform;
            return Instantiate(original, from.position, from.rotation);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)(Object)((GameObject)(Object)original).Clone(position, rotation);
        }

        public static void Destroy(Object obj)
        {
            // Only a GameObject is destroyed, and at once: Unity also destroys a Component passed
            // here and delays the destruction until after the current Update loop, so a destroyed
            // object here compares equal to null in the same frame.
            GameObject gameObject = obj as GameObject;
            if (gameObject != null)
            {
                gameObject.Remove();
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;

        /// <summary>A new object joins the loaded scene, as in Unity.</summary>
        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Host.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Adding a RectTransform replaces the Transform, as in Unity.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            if (c is Transform && components.Count > 0)
            {
                components[0] = c;
            }
            else
            {
                components.Add(c);
            }
            // Unity's serializer never leaves a serialized field of a [Serializable] class null.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null
                    && (f.FieldType.Attributes & TypeAttributes.Serializable) != 0
                    && !typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                {
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
            Host.Wake(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Host.Wake(this);
        }

        /// <summary>Calls the method, whatever its access, on every script of this object.</summary>
        public void SendMessage(string methodName)
        {
            bool received = false;
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                if (Host.Call(script, methodName))
                {
                    received = true;
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public static GameObject Find(string name)
        {
            return Host.objects.Find(g => g.activeSelf && g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null here, unlike Unity, which throws.
            return Host.objects.Find(g => g.activeSelf && g.tag == tag);
        }

        internal GameObject Clone(Vector3 position, Quaternion rotation)
        {
            GameObject copy = new GameObject(name + "(Clone)");
            copy.tag = tag;
            copy.activeSelf = false;
            foreach (Component c in components)
            {
                copy.Attach(c.Copy());
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(activeSelf);
            return copy;
        }

        internal void Remove()
        {
            destroyed = true;
            foreach (Component c in components)
            {
                c.destroyed = true;
            }
            Host.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public void SendMessage(string methodName)
        {
            gameObject.SendMessage(methodName);
        }

        internal Component Copy()
        {
            // A shallow copy of every field, serialized or not: Unity's Instantiate copies only
            // serialized fields and points references within the original object at the copy,
            // whereas here a list or a link to another component stays shared with the original.
            Component copy = (Component)MemberwiseClone();
            if (copy is MonoBehaviour script)
            {
                script.awoken = false;
                script.started = false;
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Host.StartCoroutine(this, routine);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
