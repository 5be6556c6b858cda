// What Scene.Build returns: handy references into the built scene, and the lookups the start's
// commands use (find by name, click, the texts on screen).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public sealed class SceneObjects
    {
        public GameCore Reddie;
        // The ball objects ("<NAME>", child 0 of "<NAME>_Wrapper"), by ball index.
        public readonly GameObject[] Balls = new GameObject[GameCore.BallNames.Length];
        public Camera MainCamera;
        public LevelManager LevelManager;
        public SoundManager SoundManager;
        public Purchaser Purchaser;
        public ContestTime ContestTime;
        public SplashManager SplashManager;
        public LikeTheGamePoll Poll;
        public BallDemo BallDemo;
        public BallDemoBuy BallDemoBuy;
        public GUIParticlesController GuiParticles;
        // Every object the build made.
        public readonly List<GameObject> All = new List<GameObject>();

        // The ball object that is active (the one the player sees), or null.
        public GameObject ActiveBall
        {
            get
            {
                foreach (GameObject ball in Balls)
                    if (ball && ball.activeInHierarchy)
                        return ball;
                return null;
            }
        }

        // The built objects, depth first from the scene's roots, children in order.
        public IEnumerable<GameObject> Walk()
        {
            foreach (GameObject go in All)
                if (go && go.transform.parent == null)
                    foreach (GameObject found in Walk(go.transform))
                        yield return found;
        }

        static IEnumerable<GameObject> Walk(Transform t)
        {
            yield return t.gameObject;
            for (int i = 0; i < t.childCount; i++)
                foreach (GameObject found in Walk(t.GetChild(i)))
                    yield return found;
        }

        /// <summary>
        /// The first active-in-hierarchy object with that name; "Parent/Name" (any depth of parents)
        /// narrows it down, e.g. "BallDemoBuy/Cancel".
        /// </summary>
        public GameObject Find(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject go in Walk())
            {
                if (!go.activeInHierarchy)
                    continue;
                Transform t = go.transform;
                int i = names.Length - 1;
                while (i >= 0 && t != null && t.name == names[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0)
                    return go;
            }
            return null;
        }

        /// <summary>
        /// Clicks the named object as a tap would: its Button's onClick if it has an enabled,
        /// interactable one, else OnMouseUp. Returns null when done, else why not.
        /// </summary>
        public string Click(string path)
        {
            GameObject go = Find(path);
            if (go == null)
                return "no active object named " + path;
            Button button = go.GetComponent<Button>();
            if (button != null)
            {
                if (!button.enabled || !button.interactable)
                    return path + ": the button is disabled";
                button.onClick.Invoke();
            }
            else
                go.SendMessage("OnMouseUp");
            return null;
        }

        // Each active-in-hierarchy Text, in scene order.
        public IEnumerable<Text> Texts()
        {
            foreach (GameObject go in Walk())
            {
                Text text = go.activeInHierarchy ? go.GetComponent<Text>() : null;
                if (text != null)
                    yield return text;
            }
        }

        // Destroys the built objects (Scene.Build does it to the scene built before, as loading a
        // scene replaces the one before it).
        public void Unload()
        {
            foreach (GameObject go in All.ToArray())
                if (go && go.transform.parent == null)
                    UnityEngine.Object.Destroy(go);
        }
    }
}
