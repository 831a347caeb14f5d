// Stand-in for Unity's player loop, coroutines, Time and Application, written for this
// project's callers; it is not Unity. The host (the start or a test) builds the scene, calls
// Load once, then Step for each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static TextWriter Output = Console.Out;

        internal static readonly List<GameObject> itsObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> itsBehaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> itsDestroyQueue = new List<Object>();
        static readonly List<Coroutine> itsCoroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> itsMethods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool itsLoaded;
        internal static int itsFrame;

        public static bool HasQuit { get; internal set; }

        /// <summary>
        /// Forgets the scene and everything the engine holds, so a new scene can be built.
        /// </summary>
        public static void Reset()
        {
            itsObjects.Clear();
            itsBehaviours.Clear();
            itsDestroyQueue.Clear();
            itsCoroutines.Clear();
            itsLoaded = false;
            itsFrame = 0;
            HasQuit = false;
            Input.Reset();
            AudioListener.volume = 1f;
            Cursor.current = null;
        }

        /// <summary>
        /// Loads the scene: every active behaviour gets Awake; Start comes before its first Update.
        /// </summary>
        public static void Load()
        {
            itsLoaded = true;
            foreach (MonoBehaviour behaviour in itsBehaviours.ToArray())
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    Awake(behaviour);
                }
            }
        }

        /// <summary>
        /// Runs frames for the given time, or until the game quits.
        /// </summary>
        public static void Run(float theSeconds)
        {
            for (int i = Mathf.RoundToInt(theSeconds / Time.deltaTime); 0 < i && !HasQuit; i--)
            {
                Step();
            }
        }

        public static void Step()
        {
            Input.NextFrame();
            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour behaviour in itsBehaviours.ToArray())
                {
                    if (behaviour.itsAwoken && !behaviour.itsStarted && IsLive(behaviour))
                    {
                        behaviour.itsStarted = true;
                        Call(behaviour, "Start");
                        started = true;
                    }
                }
            }
            foreach (MonoBehaviour behaviour in itsBehaviours.ToArray())
            {
                if (behaviour.itsStarted && IsLive(behaviour))
                {
                    Call(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in itsCoroutines.ToArray())
            {
                // A coroutine whose object is inactive is only skipped here and resumes once the
                // object is active again; Unity stops it for good when its GameObject is
                // deactivated.
                if (!coroutine.itsStopped && coroutine.itsOwner.gameObject.activeInHierarchy && coroutine.IsReady())
                {
                    coroutine.MoveNext();
                }
            }
            itsCoroutines.RemoveAll(c => c.itsStopped);
            foreach (Object theObject in itsDestroyQueue)
            {
                theObject.itsDestroyed = true;
                if (theObject is Component component)
                {
                    component.gameObject.itsComponents.Remove(component);
                    itsBehaviours.Remove(component as MonoBehaviour);
                    StopCoroutines(component as MonoBehaviour);
                }
            }
            itsDestroyQueue.Clear();
            itsFrame++;
        }

        static bool IsLive(MonoBehaviour theBehaviour)
        {
            return theBehaviour.enabled && theBehaviour.gameObject.activeInHierarchy;
        }

        internal static void AwakeTree(GameObject theObject)
        {
            if (theObject.activeInHierarchy)
            {
                foreach (Component component in theObject.itsComponents.ToArray())
                {
                    Awake(component as MonoBehaviour);
                }
                foreach (Transform child in theObject.transform.itsChildren.ToArray())
                {
                    AwakeTree(child.gameObject);
                }
            }
        }

        internal static void Awake(MonoBehaviour theBehaviour)
        {
            if (theBehaviour != null && !theBehaviour.itsAwoken)
            {
                theBehaviour.itsAwoken = true;
                Call(theBehaviour, "Awake");
            }
        }

        static void Call(MonoBehaviour theBehaviour, string theName)
        {
            (Type, string) key = (theBehaviour.GetType(), theName);
            if (!itsMethods.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = key.Item1; method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(theName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                }
                itsMethods[key] = method;
            }
            method?.Invoke(theBehaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static void StartCoroutine(MonoBehaviour theOwner, IEnumerator theRoutine)
        {
            Coroutine coroutine = new Coroutine { itsOwner = theOwner, itsRoutine = theRoutine };
            // Runs at once up to its first yield, as Unity does.
            coroutine.MoveNext();
            if (!coroutine.itsStopped)
            {
                itsCoroutines.Add(coroutine);
            }
        }

        internal static void StopCoroutines(MonoBehaviour theOwner)
        {
            foreach (Coroutine coroutine in itsCoroutines)
            {
                if (coroutine.itsOwner == theOwner)
                {
                    coroutine.itsStopped = true;
                }
            }
        }

        class Coroutine
        {
            internal MonoBehaviour itsOwner;
            internal IEnumerator itsRoutine;
            internal bool itsStopped;
            object itsWait;
            float itsUntil;

            internal bool IsReady()
            {
                if (itsWait is WaitForSeconds)
                {
                    return itsUntil <= Time.time;
                }
                if (itsWait is WaitWhile wait)
                {
                    return !wait.itsPredicate();
                }
                return true;
            }

            internal void MoveNext()
            {
                if (!itsRoutine.MoveNext())
                {
                    itsStopped = true;
                    return;
                }
                itsWait = itsRoutine.Current;
                if (itsWait is WaitForSeconds wait)
                {
                    itsUntil = Time.time + wait.itsSeconds;
                }
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float itsSeconds;

        public WaitForSeconds(float theSeconds)
        {
            itsSeconds = theSeconds;
        }
    }

    public class WaitWhile
    {
        internal readonly Func<bool> itsPredicate;

        public WaitWhile(Func<bool> thePredicate)
        {
            itsPredicate = thePredicate;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            // Always 1/60, unlike Unity, where each frame's time varies.
            get { return 1f / 60f; }
        }

        public static float time
        {
            // Frames run divided by 60. Unlike Unity's clock, it moves only when Step runs, in
            // exact steps of deltaTime.
            get { return Engine.itsFrame / 60f; }
        }
    }

    public static class Application
    {
        // A built player, not the editor.
        public static bool isEditor
        {
            get { return false; }
        }

        public static void Quit()
        {
            // Only sets HasQuit, which Run and the host's loop check; in Unity, Quit closes the
            // player.
            Engine.HasQuit = true;
        }
    }
}
