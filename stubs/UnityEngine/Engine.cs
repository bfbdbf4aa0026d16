// Stand-in for the Unity engine: the player loop. One fixed frame of 1/60 s at a time: physics, Start, Update,
// due Invokes, due coroutines, then the Destroys of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Timed
        {
            internal readonly Object target;
            internal double due;
            internal string method;
            internal float rate;
            internal Timed(Object target, double due) { this.target = target; this.due = due; }
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Timed> invokes = new List<Timed>();
        internal static readonly List<Timed> destroys = new List<Timed>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Touch> pending = new List<Touch>();
        static bool backPending;

        /// <summary>Exceptions that scripts threw; they are printed, as Unity's console would, and play goes on.</summary>
        public static int Errors { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

        /// <summary>A touch at screen pixel x, y that begins in the next frame.</summary>
        public static void Tap(float x, float y) { pending.Add(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began }); }
        /// <summary>The Android back key (Escape), down in the next frame.</summary>
        public static void Back() { backPending = true; }

        /// <summary>An empty scene at time 0, for a new run in the same process.</summary>
        public static void Reset()
        {
            roots.Clear(); invokes.Clear(); destroys.Clear(); coroutines.Clear(); pending.Clear();
            backPending = false;
            Errors = 0;
            QuitRequested = false;
            Time.frameCount = 0; Time.now = 0; Time.timeScale = 1;
            PlayerPrefs.Reload();
            Camera.cached = null;
        }

        internal static IEnumerable<T> All<T>() { return roots.ToList().SelectMany(r => r.GetComponentsInChildren<T>()); }

        public static void Step()
        {
            Time.frameCount++;
            Time.now += Time.deltaTime;
            Input.touches = pending.ToArray();
            Input.back = backPending;
            pending.Clear();
            backPending = false;

            foreach (var body in All<Rigidbody2D>().ToList()) body.Move(Time.deltaTime);

            var scripts = All<MonoBehaviour>().Where(b => b.enabled).ToList();
            foreach (var b in scripts)
                if (!b.started && !b.destroyed && b.gameObject.activeInHierarchy) { b.started = true; Run(b, "Start"); }
            foreach (var b in scripts)
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Run(b, "Update");

            invokes.RemoveAll(i => i.target.destroyed);
            foreach (var i in invokes.Where(i => i.due <= Time.now + 1e-6).OrderBy(i => i.due).ToList())
            {
                if (i.rate < 0) invokes.Remove(i); else i.due += i.rate;
                Run((MonoBehaviour)i.target, i.method);
            }

            foreach (var c in coroutines.ToList())
            {
                if (c.owner.destroyed) { coroutines.Remove(c); continue; }
                if (c.frame > Time.frameCount) continue;
                var www = c.routine.Current as WWW;
                // A yielded WWW is finished here and blocks the frame, whereas Unity resumes the
                // coroutine in a later frame once the download is done.
                if (www != null) www.Wait();
                Advance(c);
            }

            List<Timed> due;
            while ((due = destroys.Where(d => d.due <= Time.now + 1e-6).ToList()).Count > 0)
                foreach (var d in due) { destroys.Remove(d); Kill(d.target); }

            Input.touches = new Touch[0];
            Input.back = false;
        }

        internal static void Run(MonoBehaviour b, string method) { Safe(() => b.Call(method)); }

        internal static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Errors++;
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>Runs a coroutine to its next yield; it resumes in a later frame, never in this one.</summary>
        internal static void Advance(Coroutine c)
        {
            bool more = false;
            Safe(() => more = c.routine.MoveNext());
            if (more) c.frame = Time.frameCount + 1; else coroutines.Remove(c);
        }

        static void Kill(Object o)
        {
            if (o.destroyed) return;
            var go = o as GameObject;
            if (go == null)
            {
                var c = o as Component;
                if (c == null) { o.destroyed = true; return; }
                c.gameObject.components.Remove(c);
                Bury(c);
                return;
            }
            go.transform.Detach();
            foreach (var g in Everything(go))
            {
                g.destroyed = g.transform.destroyed = true;
                foreach (var c in g.components.ToList()) Bury(c);
            }
        }

        static IEnumerable<GameObject> Everything(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToList().SelectMany(t => Everything(t.gameObject)));
        }

        static void Bury(Component c)
        {
            c.destroyed = true;
            var b = c as MonoBehaviour;
            if (b is object && b.awoken) Run(b, "OnDestroy");
        }
    }
}
