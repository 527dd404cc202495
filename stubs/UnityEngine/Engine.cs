// Stand-in for the Unity engine (not the engine itself): the scene and the frame loop, which the host
// drives by registering its scenes by name and calling Frame once a frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        // Each named scene's builder returns the objects that the scene holds.
        public static readonly Dictionary<string, Func<GameObject[]>> scenes = new Dictionary<string, Func<GameObject[]>>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static string sceneToLoad;
        internal static float time;
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        public static void Frame(float deltaTime)
        {
            time += deltaTime;
            if (sceneToLoad != null)
            {
                objects.Clear();
                objects.AddRange(scenes[sceneToLoad]());
                sceneToLoad = null;
            }
            foreach (MonoBehaviour behaviour in objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                behaviour.Frame();
            }

            // A behaviour hears OnTriggerEnter2D when its object's box starts to overlap another's.
            HashSet<(GameObject, GameObject)> now = new HashSet<(GameObject, GameObject)>();
            foreach (GameObject a in objects.Where(o => o.GetComponent<MonoBehaviour>() != null).ToList())
            {
                foreach (GameObject b in objects.ToList())
                {
                    if (a != b && objects.Contains(b) && Overlap(a, b) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        foreach (MonoBehaviour behaviour in a.components.OfType<MonoBehaviour>())
                        {
                            behaviour.Send("OnTriggerEnter2D", b.GetComponent<Collider2D>());
                        }
                    }
                }
            }
            touching = now;
        }

        static bool Overlap(GameObject a, GameObject b)
        {
            Collider2D boxA = a.GetComponent<Collider2D>();
            Collider2D boxB = b.GetComponent<Collider2D>();
            return boxA != null && boxB != null
                && Math.Abs(a.transform.position.x - b.transform.position.x) * 2 < boxA.size.x + boxB.size.x
                && Math.Abs(a.transform.position.y - b.transform.position.y) * 2 < boxA.size.y + boxB.size.y;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        // As in the engine, the scene is replaced at the start of the next frame.
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}
