// The start: does Unity's part. Builds the scene, then runs it at 60 frames a second of game time,
// driven by commands read from standard input, one a line. Debug.Log and the stand-ins print as
// they go.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        const float FrameTime = 1f / 60f;
        const string Usage = "commands: wait SECONDS | press X Y | release | click NAME | screen | quit";

        static SceneObjects scene;
        static Vector2 touchPoint;

        public static int Main(string[] args)
        {
            string data = "data";
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                    data = args[++i];
                else
                {
                    Console.WriteLine("usage: Host [--data DIR]   (saved progress, default ./data)");
                    return 2;
                }
            }
            Directory.CreateDirectory(data);
            Application.persistentDataPath = Path.GetFullPath(data);

            string contestUrl = ContestServer.Start(7);
            scene = Scene.Build(contestUrl);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                    continue;
                if (Console.IsInputRedirected)
                    Console.WriteLine("> " + line);
                if (!Run(line))
                    break;
            }
            Catch(() => { EngineLoop.Quit(); return null; });
            ContestServer.Stop();
            return 0;
        }

        // Runs one command; false for quit. Only wait advances time, but press and release run one
        // frame so the game sees the touch change (and a click before any frame runs the first one).
        static bool Run(string line)
        {
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "wait" when words.Length == 2 && TryNumber(words[1], out float seconds) && seconds >= 0f:
                    Frames((int)Math.Round(seconds * 60f));
                    return true;
                case "press" when words.Length == 3 && TryNumber(words[1], out float x) && TryNumber(words[2], out float y):
                    touchPoint = new Vector2(x, y);
                    Input.SetTouch(true, touchPoint);
                    Frames(1);
                    return true;
                case "release" when words.Length == 1:
                    Input.SetTouch(false, touchPoint);
                    Frames(1);
                    return true;
                case "click" when rest.Length > 0:
                    if (Time.frameCount == 0)
                        Frames(1); // a tap comes once the scene runs, as in Unity
                    string error = Catch(() => scene.Click(rest));
                    if (error != null)
                        Console.WriteLine("click: " + error);
                    return true;
                case "screen" when words.Length == 1:
                    PrintScreen();
                    return true;
                case "quit" when words.Length == 1:
                    return false;
                default:
                    Console.WriteLine(Usage);
                    return true;
            }
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Catch(() => { EngineLoop.Step(FrameTime); return null; });
        }

        // An exception is printed, as Unity's console would, and the game goes on.
        static string Catch(Func<string> action)
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception at frame " + Time.frameCount + ": " + e);
                return null;
            }
        }

        // Every text on screen as "object: text" (a line break shown as \n, a fully transparent text
        // marked so, an empty one left out), then the active ball.
        static void PrintScreen()
        {
            Console.WriteLine("screen at " + Time.realtimeSinceStartup.ToString("0.00", CultureInfo.InvariantCulture) + " s:");
            foreach (UnityEngine.UI.Text text in scene.Texts())
                if (text.text.Length > 0)
                    Console.WriteLine("  " + text.name + ": " + text.text.Replace("\n", "\\n") + (text.color.a == 0f ? "   (transparent)" : ""));
            GameObject ball = scene.ActiveBall;
            Console.WriteLine("  active ball: " + (ball != null ? ball.name : "none"));
        }

        static bool TryNumber(string s, out float value) =>
            float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
}
