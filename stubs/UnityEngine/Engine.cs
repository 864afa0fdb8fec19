// Stand-in for the Unity engine's objects and player loop: the members that the game's scripts
// call, and Engine, which does the engine's part (scenes in build order, Awake, Start, Update,
// coroutines, scene loads). No hierarchy, physics or rendering.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void DontDestroyOnLoad(Object target)
        {
            (target as GameObject ?? ((Component)target).gameObject).kept = true;
        }
    }

    public class GameObject : Object
    {
        public bool activeSelf = true;
        public string tag = "Untagged";
        public Transform transform;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this, name = name };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && !Engine.laying) Engine.Wake(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 eulerAngles;
        public void Rotate(Vector3 eulers) => eulerAngles += eulers;
    }

    public class MonoBehaviour : Component
    {
        class Routine
        {
            public IEnumerator steps;
            public double wait;
            public bool Step()
            {
                if (!steps.MoveNext()) return false;
                wait = steps.Current is WaitForSeconds w ? w.seconds : 0;
                return true;
            }
        }

        public bool enabled = true;
        internal bool awoken, started;
        readonly List<Routine> routines = new List<Routine>();

        /// <summary>Runs the named IEnumerator method up to its first yield; Engine resumes it.</summary>
        public void StartCoroutine(string methodName)
        {
            Routine routine = new Routine { steps = (IEnumerator)Call(methodName) };
            if (routine.Step()) routines.Add(routine);
        }

        internal void Tick(float seconds)
        {
            foreach (Routine routine in routines.ToList())
            {
                if ((routine.wait -= seconds) <= 0 && !routine.Step()) routines.Remove(routine);
            }
        }

        internal object Call(string method) => GetType()
            .GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)
            ?.Invoke(this, null);
    }

    /// <summary>The engine's part: the scenes in build order, the objects of the active scene and the frame loop.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static (string name, Action layout)[] scenes;
        internal static int active = -1, next = -1;
        internal static bool laying;

        /// <summary>The objects of the active scene, and those kept from earlier scenes.</summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>Starts the program: registers the scenes in build order and loads scene 0.</summary>
        public static void Boot(params (string name, Action layout)[] buildOrder)
        {
            objects.Clear();
            scenes = buildOrder;
            Time.timeScale = 1;
            next = 0;
            Frame(0);
        }

        /// <summary>One frame of the given seconds: coroutines, Start, Update, then a pending scene load.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            foreach (MonoBehaviour script in Scripts()) script.Tick(Time.deltaTime);
            StartAll();
            foreach (MonoBehaviour script in Scripts()) script.Call("Update");
            if (next >= 0) Load();
        }

        internal static void Wake(GameObject gameObject)
        {
            foreach (MonoBehaviour script in gameObject.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                script.awoken = true;
                script.Call("Awake");
            }
        }

        static List<MonoBehaviour> Scripts() => objects.Where(o => o.activeSelf)
            .SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => s.enabled).ToList();

        static void StartAll()
        {
            foreach (MonoBehaviour script in Scripts().Where(s => !s.started))
            {
                script.started = true;
                script.Call("Start");
            }
        }

        static void Load()
        {
            active = next;
            next = -1;
            objects.RemoveAll(o => !o.kept);
            laying = true;
            scenes[active].layout();
            laying = false;
            foreach (GameObject gameObject in objects.Where(o => o.activeSelf).ToList()) Wake(gameObject);
            StartAll();
        }
    }
}
