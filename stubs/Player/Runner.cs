// Stand-in for the Unity player's loop and the person at the device: runs frames and takes typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public class CommandRunner
    {
        public readonly GameScene scene;

        public CommandRunner(GameScene scene) { this.scene = scene; }

        // Builds and loads the scene and plays its first frame, so that the splash opens the home screen.
        public static CommandRunner Start(string prefsPath = null)
        {
            SceneRunner.Unload();
            if (prefsPath != null) PlayerPrefs.Load(prefsPath);
            GameScene scene = new GameScene();
            scene.Build();
            scene.Load();
            SceneRunner.Frame();
            return new CommandRunner(scene);
        }

        public bool quit => SceneRunner.hasQuit;

        public void Wait(float seconds)
        {
            // Seconds become a whole number of fixed frames, run back to back with no real time
            // passing, unlike Unity's player, which plays frames in real time; a wait of at most
            // half a frame runs none.
            int frames = (int)Math.Round(seconds / SceneRunner.frameTime);
            for (int i = 0; i < frames && !quit; i++) SceneRunner.Frame();
        }

        // Runs one command line; prints what it has to say.
        public void Execute(string line)
        {
            string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || quit) return;
            float F(int i) => float.Parse(parts[i], CultureInfo.InvariantCulture);
            try
            {
                switch (parts[0])
                {
                    case "click": Click(parts[1]); break;
                    case "type": Type(parts[1], parts.Length > 2 ? parts[2] : ""); break;
                    // Only one finger exists, held from this frame until release clears it, where
                    // Unity tracks several touches.
                    case "touch": Input.finger = new Vector2(F(1), F(2)); Wait(SceneRunner.frameTime); break;
                    case "release": Input.finger = null; Wait(SceneRunner.frameTime); break;
                    case "key":
                        KeyCode key = Enum.Parse<KeyCode>(parts[1], true);
                        Input.keys.Add(key);
                        Wait(SceneRunner.frameTime);
                        Input.keys.Remove(key);
                        break;
                    case "wait": Wait(F(1)); break;
                    case "screen": Console.Write(Screen()); break;
                    case "quit": Application.Quit(); Wait(SceneRunner.frameTime); break;
                    default: Console.WriteLine("unknown command: " + parts[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("usage: click PANEL/BUTTON | type PANEL/FIELD TEXT | touch X Y | release | key NAME | wait SECONDS | screen | quit");
            }
        }

        void Click(string path)
        {
            if (!scene.buttons.TryGetValue(path, out var b)) { Console.WriteLine("no button " + path); return; }
            if (!GameScene.Shown(b.obj.transform)) { Console.WriteLine(path + " is not shown"); return; }
            if (!b.obj.GetComponent<Button>().interactable) { Console.WriteLine(path + " is disabled"); return; }
            // The wired action runs inside a frame with no pointer event or raycast, as Unity's
            // EventSystem would send, and only after the button is found, shown and interactable.
            SceneRunner.Frame(b.click);
        }

        void Type(string path, string text)
        {
            if (!scene.fields.TryGetValue(path, out var f)) { Console.WriteLine("no field " + path); return; }
            if (!GameScene.Shown(f.field.transform)) { Console.WriteLine(path + " is not shown"); return; }
            SceneRunner.Frame(() => { f.field.text = text; f.edit(); });
        }

        // Each shown panel with its texts and buttons, and while a round runs each player's crowd.
        public string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject panel in scene.panels.Where(p => GameScene.Shown(p.transform)))
            {
                sb.AppendLine("== " + panel.name);
                foreach (Transform child in panel.transform.children) Describe(child, sb, "  ");
                if (panel.GetComponent<PlayUI>() is PlayUI play)
                {
                    foreach (vPlayerProperty p in play._playersList.Where(p => p != null))
                        sb.AppendLine($"  player {p.playerName}: {p.followerList.Count} followers at ({p.transform.position.x:0.0}, {p.transform.position.z:0.0})");
                    sb.AppendLine($"  idle followers: {play.totalfollowers.Count(f => f != null && f.isSteady)}");
                }
            }
            return sb.ToString();
        }

        static void Describe(Transform t, StringBuilder sb, string indent)
        {
            if (!GameScene.Visible(t)) return;
            GameObject go = t.gameObject;
            if (go.GetComponent<Button>() is Button b)
            {
                Image img = go.GetComponent<Image>();
                sb.AppendLine($"{indent}[{go.name}]{(img?.sprite != null ? " " + img.sprite.name : "")}{(b.interactable ? "" : " (disabled)")}");
            }
            else if (go.GetComponent<Text>() is Text text && text.text.Length > 0) sb.AppendLine($"{indent}{go.name}: {text.text}");
            else if (go.GetComponent<InputField>() is InputField field) sb.AppendLine($"{indent}{go.name}: [{field.text}]");
            foreach (Transform child in t.children) Describe(child, sb, indent + "  ");
        }
    }

    public static class Program
    {
        public static void Main()
        {
            CommandRunner runner = CommandRunner.Start();
            Console.WriteLine("Commands: click PANEL/BUTTON, type PANEL/FIELD TEXT, touch X Y, release, key NAME, wait SECONDS, screen, quit");
            string line;
            while (!runner.quit && (line = Console.ReadLine()) != null) runner.Execute(line);
            if (!runner.quit) runner.Execute("quit");
        }
    }
}
