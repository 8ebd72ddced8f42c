// Stand-in for the Unity player's frame loop. The host (the example program or a test) builds a
// scene, then calls Engine.Step for each frame; Engine.Reset clears the scene.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal const float Epsilon = 1e-4f;
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
        static double clock;

        /// <summary>
        /// One frame of `deltaTime` seconds: Start for new scripts, trigger contacts, Update,
        /// coroutines, tweens and timers, then LateUpdate.
        /// </summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            clock += deltaTime;
            Time.deltaTime = deltaTime;
            Time.time = (float)clock;

            foreach (var script in Scripts().Where(s => !s.started))
                if (script.isActiveAndEnabled) { script.started = true; script.Call("Start"); }
            Triggers();
            Send("Update");
            foreach (var script in Scripts()) script.RunCoroutines();
            LeanTween.Tick();
            NQTime.time.Tick();
            Send("LateUpdate");
        }

        /// <summary>Removes every object from the scene and sets game time back to zero.</summary>
        public static void Reset()
        {
            foreach (var go in Objects) go.destroyed = true;
            Objects.Clear();
            overlaps.Clear();
            clock = 0;
            Time.time = Time.deltaTime = 0;
            LeanTween.Clear();
            NQTime.time.Clear();
            PathologicalGames.PoolManager.Pools.Clear();
            DarkTonic.MasterAudio.MasterAudio.Clear();
        }

        static List<MonoBehaviour> Scripts() =>
            Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        static void Send(string message)
        {
            foreach (var script in Scripts())
                if (script.started && script.isActiveAndEnabled) script.Call(message);
        }

        static void Triggers()
        {
            var colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                        now.Add((a, b));
                }
            foreach (var (a, b) in now.Where(pair => !overlaps.Contains(pair)).ToList())
            {
                if (a.gameObject.activeInHierarchy) a.gameObject.SendMessage("OnTriggerEnter", b);
                if (b.gameObject.activeInHierarchy) b.gameObject.SendMessage("OnTriggerEnter", a);
            }
            overlaps.Clear();
            overlaps.UnionWith(now);
        }
    }
}
