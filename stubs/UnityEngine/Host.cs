// The engine stand-in's host side, which Unity itself would do: it builds scenes from the registered
// builders, runs the frame loop (Awake, OnEnable, Start, Update, coroutines, invokes, LateUpdate, OnGUI,
// Destroy, level loads), feeds input, keeps simulated time and records what each frame draws.
// None of this is Unity API; the start program (player/) and the tests drive the game through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    /// <summary>
    /// Simulates Unity's player loop on a fixed time step. Start empties the engine's lists and
    /// sets, then builds the first scene. Each Frame advances the clocks and sends Start to new
    /// behaviours. It checks trigger overlaps, sends Update, resumes coroutines and due invokes,
    /// advances audio and animation, sends LateUpdate, records GUI draws and OnGUI. It ends by
    /// destroying queued objects, loading queued levels and handling a quit. Messages go through
    /// Send, which finds a method by name with reflection and turns a returned IEnumerator into a
    /// coroutine. Clone maps each copied object to its copy, so references inside the copied tree
    /// point at the copies.
    /// </summary>
    public static class Host
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal float due;
            internal float repeat;
        }

        /// <summary>Scene builders by scene name; a builder creates the scene's objects and sets their inspector fields.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        /// <summary>Prefab builders by Resources path; Resources.Load builds each once, as a template that Instantiate copies.</summary>
        public static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        /// <summary>Where each line the engine prints goes (Debug.Log, scene loads, URLs, movies, quit).</summary>
        public static Action<string> output = Console.WriteLine;
        /// <summary>Seconds of game time each frame advances.</summary>
        public static float frameTime = 1f / 30f;
        public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string resourcesFile = Path.Combine(AppContext.BaseDirectory, "Resources.txt");
        public static string prefsFile;
        public static bool running;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly HashSet<Component> awoken = new HashSet<Component>();
        internal static readonly HashSet<Component> started = new HashSet<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static bool building, templating;
        static readonly HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();
        internal static string loadedLevel = "";
        internal static readonly List<KeyValuePair<string, bool>> pendingLevels = new List<KeyValuePair<string, bool>>();
        internal static bool quitRequested;
        internal static double time, realTime;
        internal static float deltaTime;
        internal static int frameCount;

        /// <summary>Resets the engine, loads PlayerPrefs from prefsFile and builds the first scene.</summary>
        public static void Start(string firstScene, int width, int height)
        {
            foreach (GameObject go in objects.ToArray())
                DestroyNow(go);
            destroyQueue.Clear();
            awoken.Clear();
            started.Clear();
            coroutines.Clear();
            invokes.Clear();
            touching.Clear();
            GUI.records.Clear();
            pendingLevels.Clear();
            Input.Reset();
            Resources.assets = null;
            Screen.width = width;
            Screen.height = height;
            time = realTime = 0;
            deltaTime = 0;
            frameCount = 0;
            Time.timeScale = 1;
            quitRequested = false;
            running = true;
            PlayerPrefs.Load(prefsFile);
            com.unity3d.player.UnityPlayer.currentActivity.getSLManager().Open(Path.Combine(Path.GetDirectoryName(prefsFile) ?? "", "Leaderboard.txt"));
            LoadScene(firstScene, false);
        }

        internal static void Register(GameObject go)
        {
            if (templating)
                return;
            objects.Add(go);
            go.live = true;
        }

        /// <summary>Makes a blank placeholder asset of the given type, named after it.</summary>
        public static Object Placeholder(Type type, string name, int width, int height)
        {
            Object asset;
            if (type == typeof(AudioClip))
                asset = new AudioClip();
            else if (type == typeof(Font))
                asset = new Font();
            else if (type == typeof(GameObject))
                asset = Template(name);
            else
                asset = new Texture2D(width, height);
            asset.name = name.Substring(name.LastIndexOf('/') + 1);
            return asset;
        }

        static GameObject Template(string path)
        {
            Func<GameObject> builder;
            if (!prefabs.TryGetValue(path, out builder))
                return new GameObject(path, true);
            templating = true;
            try
            {
                return builder();
            }
            finally
            {
                templating = false;
            }
        }

        /// <summary>Gives an Animation a clip; one with a motion moves the bone (see Animation) over its length.</summary>
        public static AnimationState AddClip(Animation animation, string name, float length, Transform bone, Vector3 motion)
        {
            AnimationState state = new AnimationState { clipLength = length, motion = motion, speed = 1 };
            animation.states[name] = state;
            if (bone)
            {
                animation.bone = bone;
                animation.bindPose = bone.localPosition;
            }
            return state;
        }

        /// <summary>Adds a trigger sphere to the object.</summary>
        public static Collider AddTrigger(GameObject go, float radius)
        {
            Collider trigger = (Collider)go.AddComponent(typeof(Collider));
            trigger.radius = radius;
            return trigger;
        }

        /// <summary>Sends OnTriggerEnter, then OnTriggerStay each frame, to both sides of every pair of triggers that overlap.</summary>
        static void Triggers()
        {
            List<Collider> live = new List<Collider>();
            foreach (GameObject go in objects)
                foreach (Component component in go.components)
                    if (component is Collider && Runs(component))
                        live.Add((Collider)component);
            HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (Vector3.Distance(live[i].transform.position, live[j].transform.position) >= live[i].radius + live[j].radius)
                        continue;
                    KeyValuePair<Collider, Collider> pair = new KeyValuePair<Collider, Collider>(live[i], live[j]);
                    now.Add(pair);
                    string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                    foreach (Collider[] sides in new[] { new[] { live[i], live[j] }, new[] { live[j], live[i] } })
                        foreach (Component component in sides[0].owner.components.ToArray())
                            if (component is MonoBehaviour && Runs(component) && Runs(sides[1]))
                                Send(component, message, sides[1]);
                }
            // Pairs that have stopped overlapping are simply dropped. No OnTriggerExit is sent,
            // unlike Unity, which sends it when two triggers part. Neither side needs a Rigidbody
            // here, whereas Unity sends trigger messages only when one of the pair has one.
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>A placeholder list, read from a file with one asset a line: "Type name" or "Type WIDTHxHEIGHT name";
        /// a * in a name stands for any text within one folder.</summary>
        internal sealed class AssetList
        {
            readonly List<KeyValuePair<Regex, string>> entries = new List<KeyValuePair<Regex, string>>();
            readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

            internal AssetList(string file)
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    string[] parts = line.Trim().Split(new char[] { ' ' }, 2);
                    if (parts.Length < 2 || parts[0].StartsWith("#"))
                        continue;
                    string name = parts[1];
                    string size = "128x48";
                    string[] sized = name.Split(new char[] { ' ' }, 2);
                    if (sized.Length == 2 && Regex.IsMatch(sized[0], "^[0-9]+x[0-9]+$"))
                    {
                        size = sized[0];
                        name = sized[1];
                    }
                    Regex pattern = new Regex("^" + Regex.Escape(name).Replace("\\*", "[^/]*") + "$");
                    entries.Add(new KeyValuePair<Regex, string>(pattern, parts[0] + " " + size));
                }
            }

            internal string First()
            {
                return entries.Count > 0 ? entries[0].Key.ToString().Trim('^', '$').Replace("\\", "") : null;
            }

            /// <summary>The placeholder for the name, made on its first load, or null when the list lacks it.</summary>
            internal Object Load(string name)
            {
                Object asset;
                if (loaded.TryGetValue(name, out asset))
                    return asset;
                foreach (KeyValuePair<Regex, string> entry in entries)
                {
                    if (!entry.Key.IsMatch(name))
                        continue;
                    string[] kind = entry.Value.Split(' ');
                    string[] size = kind[1].Split('x');
                    asset = Placeholder(typeof(Object).Assembly.GetType("UnityEngine." + kind[0]), name, int.Parse(size[0]), int.Parse(size[1]));
                    loaded[name] = asset;
                    return asset;
                }
                return null;
            }

            internal void Unload(bool unloadAllLoadedObjects)
            {
                if (unloadAllLoadedObjects)
                    foreach (Object asset in loaded.Values)
                        asset.destroyed = true;
                loaded.Clear();
            }
        }

        internal static GameObject Clone(GameObject original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(original, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (!(pair.Value is MonoBehaviour))
                    continue;
                for (Type type = pair.Value.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Value);
                        if (value is Object && map.ContainsKey((Object)value))
                            field.SetValue(pair.Value, map[(Object)value]);
                        else if (value is System.Array && !field.FieldType.IsValueType)
                        {
                            System.Array array = (System.Array)((System.Array)value).Clone();
                            for (int i = 0; i < array.Length; i++)
                            {
                                object item = array.GetValue(i);
                                if (item is Object && map.ContainsKey((Object)item))
                                    array.SetValue(map[(Object)item], i);
                            }
                            field.SetValue(pair.Value, array);
                        }
                    }
                }
            }
            foreach (Object clone in map.Values)
                if (clone is GameObject && ((GameObject)clone).activeSelf)
                    Activate((GameObject)clone);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name + (parent ? "" : "(Clone)"));
            copy.activeSelf = original.activeSelf;
            copy.layer = original.layer;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component component in original.components)
            {
                if (component is Transform)
                    continue;
                // Each component is a shallow copy, private fields included. Lists and other
                // reference fields stay shared with the original unless the remapping in Clone
                // replaces them, which it does only for engine objects and arrays. Unity's
                // Instantiate gives the copy its own serialized lists.
                Component clone = (Component)component.MemberwiseCloneInternal();
                clone.owner = copy;
                clone.destroyed = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.rotation = original.transform.rotation;
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();

        static MethodInfo Find(Type type, string method, object value)
        {
            string key = type.FullName + ":" + method + ":" + (value == null ? 0 : 1);
            MethodInfo found;
            if (methodCache.TryGetValue(key, out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == method && m.GetParameters().Length <= 1 && (found == null || (m.GetParameters().Length == 1) == (value != null)))
                        found = m;
            methodCache[key] = found;
            return found;
        }

        /// <summary>Calls a message by name on a component, as Unity does; an exception is printed, as Unity's console shows it, and the frame goes on.</summary>
        internal static bool Send(Component target, string method, object value)
        {
            MethodInfo m = Find(target.GetType(), method, value);
            if (m == null)
                return false;
            try
            {
                object result = m.Invoke(target, m.GetParameters().Length == 1 ? new object[] { value } : null);
                if (result is IEnumerator && target is MonoBehaviour)
                    StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException ? e.InnerException : e);
            }
            return true;
        }

        static void Report(Exception e)
        {
            string[] stack = (e.StackTrace ?? "").Split('\n');
            // Only the exception's type, message and top stack frame are printed, on one line,
            // where Unity's console keeps the whole trace.
            output(e.GetType().Name + ": " + e.Message + " " + stack[0].Trim());
        }

        internal static void Awaken(Component component)
        {
            if (awoken.Contains(component) || component.destroyed)
                return;
            awoken.Add(component);
            Send(component, "Awake", null);
            if (component is Behaviour && ((Behaviour)component).enabled && !component.destroyed)
                Send(component, "OnEnable", null);
        }

        internal static void Activate(GameObject go)
        {
            foreach (Component component in go.components.ToArray())
            {
                if (!awoken.Contains(component))
                    Awaken(component);
                else if (component is Behaviour && ((Behaviour)component).enabled)
                    Send(component, "OnEnable", null);
            }
        }

        static bool Runs(Component component)
        {
            return !component.destroyed && component.owner.activeSelf && !component.owner.destroyed
                && (!(component is Behaviour) || ((Behaviour)component).enabled);
        }

        static List<Component> Behaviours()
        {
            List<Component> list = new List<Component>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component component in go.components)
                    if (component is MonoBehaviour)
                        list.Add(component);
            return list;
        }

        /// <summary>Sends a message to each behaviour running when the pass begins; one enabled during the pass waits
        /// for the next, as in Unity.</summary>
        static void Each(string message)
        {
            foreach (Component component in Behaviours().FindAll(Runs))
                if (started.Contains(component) && Runs(component))
                {
                    if (message == "OnGUI")
                        GUI.ResetState();
                    Send(component, message, null);
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner };
            coroutine.routines.Push(routine);
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        static bool Waiting(Coroutine coroutine)
        {
            if (coroutine.waitingFor is WWW)
                return !((WWW)coroutine.waitingFor).isDone;
            if (coroutine.waitingFor is Coroutine)
                return !((Coroutine)coroutine.waitingFor).done;
            return coroutine.waitingFor is WaitForSeconds && Time.time < coroutine.resumeAt;
        }

        static void Step(Coroutine coroutine)
        {
            coroutine.waitingFor = null;
            while (coroutine.routines.Count > 0)
            {
                IEnumerator routine = coroutine.routines.Peek();
                bool more;
                try
                {
                    more = routine.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    more = false;
                }
                if (!more)
                {
                    coroutine.routines.Pop();
                    continue;
                }
                object current = routine.Current;
                if (current is IEnumerator)
                {
                    coroutine.routines.Push((IEnumerator)current);
                    continue;
                }
                coroutine.waitingFor = current;
                if (current is WaitForSeconds)
                    coroutine.resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                return;
            }
            coroutine.done = true;
            coroutines.Remove(coroutine);
        }

        /// <summary>Sends Start to each running behaviour not yet started: at the top of a frame, and again after the
        /// Update pass for those enabled during it, which get no Update of their own until the next frame.</summary>
        static void StartEach()
        {
            foreach (Component component in Behaviours())
                if (!started.Contains(component) && awoken.Contains(component) && Runs(component))
                {
                    started.Add(component);
                    Send(component, "Start", null);
                }
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            if (!running)
                return;
            deltaTime = frameTime * Time.timeScale;
            time += deltaTime;
            realTime += frameTime;
            frameCount++;
            StartEach();
            Triggers();
            // No FixedUpdate pass runs in this loop, unlike Unity, which sends FixedUpdate on its
            // own physics time step.
            Each("Update");
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (coroutine.owner.destroyed || !coroutine.owner.owner.activeSelf)
                    coroutines.Remove(coroutine);
                else if (!coroutine.done && !Waiting(coroutine))
                    Step(coroutine);
            }
            foreach (Invocation invocation in invokes.ToArray())
            {
                if (invocation.target.destroyed)
                    invokes.Remove(invocation);
                else if (Time.time >= invocation.due)
                {
                    if (invocation.repeat < 0)
                        invokes.Remove(invocation);
                    else
                        invocation.due += invocation.repeat;
                    Send(invocation.target, invocation.method, null);
                }
            }
            StartEach();
            AudioSource.Advance(frameTime);
            foreach (GameObject go in objects.ToArray())
                foreach (Component component in go.components)
                    if (component is Animation && Runs(component))
                        ((Animation)component).Advance(deltaTime);
            Each("LateUpdate");
            GUI.BeginFrame();
            foreach (GameObject go in objects.ToArray())
                foreach (Component component in go.components)
                    if (component is GUITexture && Runs(component))
                        GUI.Record((GUITexture)component);
                    else if (component is GUIText && Runs(component))
                        GUI.Record((GUIText)component);
            // OnGUI is sent once a frame here, whereas Unity calls it once for each GUI event, so
            // at least for a layout and a repaint each frame.
            Each("OnGUI");
            EndFrame();
            Input.EndFrame();
        }

        static void EndFrame()
        {
            foreach (Object obj in destroyQueue.ToArray())
                DestroyNow(obj);
            destroyQueue.Clear();
            while (pendingLevels.Count > 0)
            {
                KeyValuePair<string, bool> level = pendingLevels[0];
                pendingLevels.RemoveAt(0);
                LoadScene(level.Key, level.Value);
            }
            if (quitRequested)
            {
                foreach (Component component in Behaviours())
                    Send(component, "OnApplicationQuit", null);
                PlayerPrefs.Save(prefsFile);
                output("quit");
                running = false;
            }
        }

        static void DestroyNow(Object obj)
        {
            // Destruction here only sets flags and unlinks the object. No OnDisable or OnDestroy
            // is sent, unlike Unity, which calls OnDestroy on the scripts of a destroyed object.
            obj.destroyed = true;
            if (obj is GameObject)
            {
                GameObject go = (GameObject)obj;
                foreach (Transform child in go.transform.children.ToArray())
                    DestroyNow(child.gameObject);
                foreach (Component component in go.components)
                    component.destroyed = true;
                if (go.transform.parent)
                    go.transform.parent.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component)
                ((Component)obj).owner.components.Remove((Component)obj);
        }

        internal static void LoadScene(string name, bool additive)
        {
            Action builder;
            if (!scenes.TryGetValue(name, out builder))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it is not in stubs/Scenes.");
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in objects.ToArray())
                    if (!go.transform.Root().gameObject.persistent)
                        DestroyNow(go);
                coroutines.RemoveAll(c => c.owner.destroyed);
                invokes.RemoveAll(i => i.target.destroyed);
                loadedLevel = name;
            }
            output("scene " + name);
            int first = objects.Count;
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in objects.GetRange(first, objects.Count - first))
                if (go.activeSelf)
                    foreach (Component component in go.components.ToArray())
                        Awaken(component);
        }

        /// <summary>Ends the run as closing the application does: OnApplicationQuit, then PlayerPrefs are written.</summary>
        public static void Quit()
        {
            if (!running)
                return;
            quitRequested = true;
            EndFrame();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Wait(float seconds)
        {
            for (double end = realTime + seconds - frameTime / 2; running && realTime < end; )
                Frame();
        }

        public static string scene { get { return loadedLevel; } }

        /// <summary>What the last frame showed, one line a GUITexture, GUIText or GUI call.</summary>
        public static List<string> Shown()
        {
            return GUI.records.ConvertAll(drawn => drawn.ToString());
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }
        public static void ReleaseKey(KeyCode key) { Input.Release(key); }
        public static void Touch(float x, float y) { Input.Touch(x, y); }
        public static void Drag(float x, float y) { Input.Drag(x, y); }
        public static void Lift() { Input.Lift(); }
        public static void Type(string text) { GUI.typed = text; }

        /// <summary>The centre of the last frame's button, label or texture drawn with this asset name (buttons first), or null.</summary>
        public static Vector2? Locate(string asset)
        {
            return GUI.Locate(asset);
        }
    }
}
