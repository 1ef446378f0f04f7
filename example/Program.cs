using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Jamming.NPC.Enemy;
using Jamming.Player;
using Jamming.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays Unity's part: loads the splash, then runs one command a line from standard input.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Scenes.Start();
            string line;
            while (!Application.hasQuit && (line = Console.ReadLine()) != null)
            {
                Run(line, Console.Out);
            }
        }

        /// <summary>wait S, hold KEY S, press KEY, click NAME [N], show; # comments and blank lines.</summary>
        public static void Run(string line, TextWriter output)
        {
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                return;
            }
            switch (words[0])
            {
                case "wait":
                    Frames(Seconds(words[1]));
                    break;
                case "hold":
                    Hold(words[1], Seconds(words[2]));
                    break;
                case "press":
                    Hold(words[1], 1);
                    break;
                case "click":
                    Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0, output);
                    break;
                case "show":
                    Show(output);
                    break;
                default:
                    output.WriteLine("unknown command: " + line);
                    break;
            }
        }

        private static int Seconds(string text) => (int)Math.Round(float.Parse(text, CultureInfo.InvariantCulture) / Engine.FrameTime);

        private static void Frames(int count)
        {
            for (var i = 0; i < count && !Application.hasQuit; i++)
            {
                Engine.Frame();
            }
        }

        private static void Hold(string key, int frames)
        {
            var code = Enum.Parse<KeyCode>(key, true);
            Input.SetKey(code, true);
            Frames(frames);
            Input.SetKey(code, false);
        }

        private static void Click(string name, int index, TextWriter output)
        {
            var target = Named(name).ElementAtOrDefault(index);
            if (target == null)
            {
                output.WriteLine($"no active {name} {index}");
                return;
            }
            Input.SetKey(KeyCode.Mouse0, true);
            try
            {
                target.GetComponent<IPointerClickHandler>()?.OnPointerClick(new PointerEventData());
            }
            catch (Exception e)
            {
                // Unity's event system logs what a click handler throws and goes on.
                Debug.LogError(e);
            }
            Frames(1);
            Input.SetKey(KeyCode.Mouse0, false);
        }

        /// <summary>The active objects of that name in the scene, in tree order.</summary>
        public static IEnumerable<Transform> Named(string name) =>
            Scenes.Root.gameObject.GetComponentsInChildren<Transform>().Where(t => t.name == name);

        private static string F(float value) => value.ToString("0.00", CultureInfo.InvariantCulture);
        private static string F(Vector2 v) => $"({F(v.x)}, {F(v.y)})";

        public static void Show(TextWriter output)
        {
            output.WriteLine($"t={F(Time.time)} scene={Scenes.Current}");
            if (Scenes.Current == "Splash")
            {
                foreach (var logo in Scenes.Root.gameObject.GetComponentsInChildren<Graphic>())
                {
                    output.WriteLine($"logo {logo.name}: alpha={F(logo.color.a)}");
                }
            }
            if (Scenes.Current != "Main")
            {
                return;
            }
            var panels = Scenes.Panels.gameObject.GetComponentsInChildren<BasePanelController>()
                .Concat(Scenes.Hud.gameObject.GetComponentsInChildren<BasePanelController>()).ToList();
            output.WriteLine("panels:" + string.Concat(panels.Select(p => " " + p.name)));
            foreach (var panel in panels)
            {
                foreach (var text in panel.gameObject.GetComponentsInChildren<TextMeshProUGUI>())
                {
                    output.WriteLine($"text {panel.name}/{text.name}: \"{text.text}\"");
                }
            }
            var players = Scenes.Levels.SelectMany(l => l.gameObject.GetComponentsInChildren<PlayerController>()).ToList();
            for (var i = 0; i < players.Count; i++)
            {
                var anim = players[i].gameObject.GetComponentsInChildren<AnimationController>()[0].GetCurrentAnimState;
                output.WriteLine($"player {i}: pos={F(players[i].transform.position)} vel={F(players[i].GetComponent<Rigidbody2D>().velocity)} anim={anim}");
            }
            var camera = Camera.main;
            output.WriteLine($"camera: pos={F(camera.transform.position)} size={F(camera.orthographicSize)}");
            output.WriteLine($"music: {Scenes.Ambient.clip?.name} vol={F(Scenes.Ambient.volume)} step={Scenes.Steps.lastOneShot?.name}");
            var enemies = Scenes.Enemies.gameObject.GetComponentsInChildren<EnemyController>();
            for (var i = 0; i < enemies.Length; i++)
            {
                output.WriteLine($"enemy {i}: pos={F(enemies[i].transform.position)}");
            }
            for (var i = 0; i < players.Count; i++)
            {
                var arrow = players[i].gameObject.GetComponentsInChildren<WaypointIndicator>()[0];
                output.WriteLine($"hint {i}: alpha={F(arrow.GetComponent<SpriteRenderer>().color.a)} angle={F(arrow.transform.eulerAngles.z)}");
            }
            var nodes = Named("RootNode(Clone)").ToList();
            for (var i = 0; i < nodes.Count; i++)
            {
                output.WriteLine($"node {i}: alpha={F(nodes[i].GetComponent<Image>().color.a)}");
            }
            if (panels.OfType<PhoneFixPanel>().Any())
            {
                var views = new[] { "Phone0", "Phone1", "ErrorPhone", "GoodPhone" }.Where(n => Named(n).Any());
                output.WriteLine("phone:" + string.Concat(views.Select(n => " " + n)));
            }
        }
    }
}
