// Stand-in for the Unity player: runs the scene's behaviours frame by frame as Unity would, with keys taken from
// steps read one a line, and prints the scene as a text screen. Game time is a fixed 1/60 s a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        internal const int FramesPerSecond = 60;
        const string Steps = "steps, one a line: right N, left N (hold the arrow N frames, 1 if no N), up, down, z, space (press once), wait S (let S seconds pass)";
        static readonly Dictionary<string, KeyCode> presses = new Dictionary<string, KeyCode>
        {
            { "right", KeyCode.RightArrow }, { "left", KeyCode.LeftArrow }, { "up", KeyCode.UpArrow },
            { "down", KeyCode.DownArrow }, { "z", KeyCode.Z }, { "space", KeyCode.Space }
        };

        class Routine
        {
            public IEnumerator body;
            public int frame;
            public float until;
        }

        internal static List<GameObject> objects;
        internal static List<MonoBehaviour> behaviours;
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static List<Routine> routines;
        static int frame, stillFrames;
        static string screen, printed;
        static TextWriter output = TextWriter.Null;

        // Empties the scene, as loading a new one does.
        public static void NewScene()
        {
            objects = new List<GameObject>();
            behaviours = new List<MonoBehaviour>();
            routines = new List<Routine>();
            held.Clear();
            frame = stillFrames = 0;
            screen = printed = null;
        }

        // Plays the scene: lets it settle, then takes each step of the input, printing the screen each time it stands still.
        public static void Play(TextReader input, TextWriter screenOutput)
        {
            output = screenOutput;
            Settle();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                float count = 1;
                bool counted = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out count);
                KeyCode key;
                if (counted && words[0] == "wait")
                {
                    Run((int)(count * FramesPerSecond));
                }
                else if ((words.Length == 1 || counted && (words[0] == "right" || words[0] == "left")) && presses.TryGetValue(words[0], out key))
                {
                    held.Add(key);
                    down.Add(key);
                    Run((int)count);
                    held.Remove(key);
                }
                else
                {
                    output.WriteLine(Steps);
                    continue;
                }
                Settle();
            }
        }

        static void Settle()
        {
            stillFrames = 0;
            // Unlike the Unity player, which runs until quit, this runs frames until the screen
            // has stayed the same for 3 s (180 frames), or at most for 60 s (3600 frames).
            for (int i = 0; i < 60 * FramesPerSecond && stillFrames < 3 * FramesPerSecond; i++)
            {
                Frame();
            }
        }

        static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            frame++;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    // Awake runs here at the start of the next frame, for every added behaviour,
                    // even one on an inactive object. Unity calls it during creation, and only
                    // once the object is active.
                    b.awake?.Invoke();
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.started && Active(b))
                {
                    b.started = true;
                    b.start?.Invoke();
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Active(b))
                {
                    b.update?.Invoke();
                }
            }
            foreach (Routine r in routines.ToArray())
            {
                if (r.frame < frame && frame >= r.until)
                {
                    routines.Remove(r);
                    Resume(r.body);
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.started && Active(b))
                {
                    b.lateUpdate?.Invoke();
                }
            }
            down.Clear();

            string now = Screen();
            stillFrames = now == screen ? stillFrames + 1 : 0;
            screen = now;
            // A screen is printed once it has stood still for half a second (30 frames), and only
            // if it differs from the last one printed.
            if (stillFrames == FramesPerSecond / 2 && screen != printed)
            {
                printed = screen;
                output.Write("--- " + Number((float)frame / FramesPerSecond) + " s\n" + screen);
            }
        }

        static bool Active(MonoBehaviour b) => b.enabled && b.gameObject.activeInHierarchy;

        // Runs a coroutine to its next yield, and keeps it waiting: a frame for null, or the game time of a WaitForSeconds.
        internal static void Resume(IEnumerator body)
        {
            if (body.MoveNext())
            {
                WaitForSeconds wait = body.Current as WaitForSeconds;
                routines.Add(new Routine { body = body, frame = frame, until = wait == null ? 0 : frame + wait.seconds * FramesPerSecond });
            }
        }

        // A line for each active object that shows something: its name, its (x, y), and what it shows.
        static string Screen()
        {
            StringBuilder text = new StringBuilder();
            foreach (GameObject o in objects)
            {
                if (!o.activeInHierarchy)
                {
                    continue;
                }
                List<string> shown = new List<string>();
                foreach (Component c in o.components)
                {
                    string show = c.Show();
                    if (show != null)
                    {
                        shown.Add(show);
                    }
                }
                BoxCollider2D box = o.GetComponent<BoxCollider2D>();
                if (shown.Count == 0 && box)
                {
                    shown.Add("from " + Number(box.bounds.min.x) + " to " + Number(box.bounds.max.x));
                }
                if (shown.Count > 0)
                {
                    if (o.transform.localScale.x < 0)
                    {
                        shown.Add("(facing left)");
                    }
                    Vector3 p = o.transform.position;
                    text.Append(o.name + " (" + Number(p.x) + ", " + Number(p.y) + ") " + string.Join(" ", shown) + "\n");
                }
            }
            return text.ToString();
        }

        internal static string Number(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
