// Stand-in for the Unity player's part that no script calls: the scene, the frame loop and quitting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Application
    {
        internal static bool quitting;
        public static void Quit() { quitting = true; }
    }

    public static class Player
    {
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class Coroutine { public MonoBehaviour owner; public IEnumerator routine; public int frame; public double at; }
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static int frameCount;

        // Calls a message such as Update, if the behaviour has it; as Unity, an exception is logged and the frame goes on.
        internal static void send(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, flags, null, Type.EmptyTypes, null);
            if (method == null) return;
            try { method.Invoke(behaviour, null); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void startCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            step(coroutine);
        }

        static void step(Coroutine coroutine)
        {
            bool more;
            try { more = coroutine.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more) { coroutines.Remove(coroutine); return; }
            var wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.frame = frameCount;
            coroutine.at = clock.Elapsed.TotalSeconds + (wait == null ? 0 : wait.seconds);
        }

        static List<MonoBehaviour> activeBehaviours()
        {
            var behaviours = new List<MonoBehaviour>();
            foreach (var gameObject in scene.ToArray())
                if (gameObject.activeSelf)
                    foreach (var component in gameObject.components.ToArray())
                        if (component is MonoBehaviour) behaviours.Add((MonoBehaviour)component);
            return behaviours;
        }

        // One frame: Awake, Start, Update, the coroutines, then OnPostRender on the camera's behaviours.
        public static void frame()
        {
            frameCount++;
            var behaviours = activeBehaviours();
            foreach (var b in behaviours) if (!b.awoken) { b.awoken = true; send(b, "Awake"); }
            foreach (var b in behaviours) if (!b.started) { b.started = true; send(b, "Start"); }
            foreach (var b in activeBehaviours()) if (b.started) send(b, "Update");
            foreach (var coroutine in coroutines.ToArray())
                if (coroutine.owner.gameObject.activeSelf && coroutine.frame < frameCount && coroutine.at <= clock.Elapsed.TotalSeconds)
                    step(coroutine);
            foreach (var b in activeBehaviours()) if (b.started && b.GetComponent<Camera>() != null) send(b, "OnPostRender");
        }

        // Runs frames, about 60 a second, until Application.Quit; then every behaviour gets OnApplicationQuit.
        // betweenFrames runs after each frame, so the scene has started before it.
        public static void run(Action betweenFrames)
        {
            Application.quitting = false;
            while (!Application.quitting)
            {
                double start = clock.Elapsed.TotalMilliseconds;
                frame();
                betweenFrames();
                int rest = (int)(1000.0 / 60 - (clock.Elapsed.TotalMilliseconds - start));
                if (rest > 0) Thread.Sleep(rest);
            }
            foreach (var gameObject in scene)
                foreach (var component in gameObject.components)
                    if (component is MonoBehaviour) send((MonoBehaviour)component, "OnApplicationQuit");
        }

        // Ends the scene: its objects are destroyed, so the next scene is found anew.
        public static void unload()
        {
            foreach (var gameObject in scene)
            {
                gameObject.destroyed = true;
                foreach (var component in gameObject.components) component.destroyed = true;
            }
            scene.Clear();
            coroutines.Clear();
        }
    }
}
