// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform), written for this project's callers; it is not Unity.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool itsDestroyed;

        public virtual string name { get; set; }

        // Unity's null test: a destroyed object counts as false.
        public static implicit operator bool(Object theObject)
        {
            return theObject != null && !theObject.itsDestroyed;
        }

        public static void Destroy(Object theObject)
        {
            Engine.itsDestroyQueue.Add(theObject);
        }

        public static T Instantiate<T>(T theOriginal, Vector3 thePosition, Quaternion theRotation,
                                       Transform theParent) where T : Object
        {
            GameObject original = theOriginal as GameObject;
            GameObject clone = Clone(original, theParent);
            clone.transform.position = thePosition;
            // This stub ignores theRotation and zeroes the clone's angles; Unity applies the given
            // rotation.
            clone.transform.eulerAngles = Vector3.zero;
            if (Engine.itsLoaded)
            {
                Engine.AwakeTree(clone);
            }
            return clone as T;
        }

        static GameObject Clone(GameObject theOriginal, Transform theParent)
        {
            // Here the root clone keeps the original's name, while Unity adds "(Clone)" to it.
            GameObject clone = new GameObject(theOriginal.name);
            clone.itsActive = theOriginal.itsActive;
            clone.transform.parent = theParent;
            clone.transform.localPosition = theOriginal.transform.localPosition;
            clone.transform.eulerAngles = theOriginal.transform.eulerAngles;
            foreach (Component component in theOriginal.itsComponents)
            {
                if (component is Transform)
                {
                    continue;
                }
                // Public fields are copied; private ones start as in a new instance.
                Component copy = clone.AddComponentOf(component.GetType());
                // Unity also copies private fields marked SerializeField, and it points references
                // to objects inside the copied hierarchy at their clones. This stub copies every
                // public field value as it stands, references included.
                for (Type type = component.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(copy, field.GetValue(component));
                    }
                }
            }
            foreach (Transform child in theOriginal.transform.itsChildren.ToArray())
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> itsComponents = new List<Component>();
        internal bool itsActive = true;

        public GameObject(string theName)
        {
            name = theName;
            AddComponentOf(typeof(Transform));
            Engine.itsObjects.Add(this);
        }

        public Transform transform
        {
            get { return (Transform)itsComponents[0]; }
        }

        public bool activeSelf
        {
            get { return itsActive; }
        }

        public bool activeInHierarchy
        {
            get { return itsActive && !itsDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public static GameObject Find(string theName)
        {
            return Engine.itsObjects.Find(o => o.name == theName && o.activeInHierarchy);
        }

        public void SetActive(bool theValue)
        {
            itsActive = theValue;
            if (theValue && Engine.itsLoaded)
            {
                Engine.AwakeTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T component = (T)AddComponentOf(typeof(T));
            if (Engine.itsLoaded && activeInHierarchy)
            {
                Engine.Awake(component as MonoBehaviour);
            }
            return component;
        }

        internal Component AddComponentOf(Type theType)
        {
            Component component = (Component)Activator.CreateInstance(theType);
            component.itsGameObject = this;
            itsComponents.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                Engine.itsBehaviours.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in itsComponents)
            {
                if (component is T found && !component.itsDestroyed)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject itsGameObject;

        public GameObject gameObject
        {
            get { return itsGameObject; }
        }

        public Transform transform
        {
            get { return itsGameObject.transform; }
        }

        public override string name
        {
            get { return itsGameObject.name; }
            set { itsGameObject.name = value; }
        }

        public T GetComponent<T>() where T : class
        {
            return itsGameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool itsAwoken;
        internal bool itsStarted;

        public static void print(object theMessage)
        {
            // This stub writes to the host's Engine.Output; Unity's print goes to the console log
            // through Debug.Log.
            Engine.Output.WriteLine(theMessage);
        }

        public void StartCoroutine(string theMethodName)
        {
            StartCoroutine(theMethodName, null);
        }

        public void StartCoroutine(string theMethodName, object theValue)
        {
            MethodInfo method = GetType().GetMethod(theMethodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            object[] arguments = method.GetParameters().Length == 0 ? null : new object[] { theValue };
            Engine.StartCoroutine(this, (System.Collections.IEnumerator)method.Invoke(this, arguments));
        }

        public void StopAllCoroutines()
        {
            Engine.StopCoroutines(this);
        }
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component
    {
        internal readonly List<Transform> itsChildren = new List<Transform>();
        Transform itsParent;

        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Transform parent
        {
            get { return itsParent; }
            set
            {
                Vector3 world = position;
                itsParent?.itsChildren.Remove(this);
                itsParent = value;
                itsParent?.itsChildren.Add(this);
                position = world;
            }
        }

        // Parents carry their children along; rotation and scale are not passed down.
        public Vector3 position
        {
            get { return itsParent == null ? localPosition : itsParent.position + localPosition; }
            set { localPosition = itsParent == null ? value : value - itsParent.position; }
        }

        public int childCount
        {
            get { return itsChildren.Count; }
        }

        public Transform GetChild(int theIndex)
        {
            return itsChildren[theIndex];
        }

        public Transform Find(string theName)
        {
            // This stub matches direct children by name only; Unity's Find also accepts a
            // slash-separated path into deeper descendants.
            return itsChildren.Find(t => t.name == theName);
        }

        public void Translate(Vector3 theOffset)
        {
            Translate(theOffset, Space.Self);
        }

        public void Translate(Vector3 theOffset, Space theSpace)
        {
            if (theSpace == Space.Self)
            {
                // Only rotations about z are used here.
                float angle = eulerAngles.z * Mathf.Deg2Rad;
                float cos = (float)Math.Cos(angle);
                float sin = (float)Math.Sin(angle);
                theOffset = new Vector3(theOffset.x * cos - theOffset.y * sin, theOffset.x * sin + theOffset.y * cos, theOffset.z);
            }
            position = position + theOffset;
        }
    }
}
