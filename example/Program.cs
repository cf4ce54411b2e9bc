using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using TouchControlsKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>The start: loads Intro, runs about 30 frames a second and carries out typed commands.</summary>
    public static class Program
    {
        public static void Main()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            Host.Setup();
            SceneManager.LoadSceneAsync(SceneName.Intro.ToString());
            var lines = new BlockingCollection<string>();
            new Thread(() => { string line; while ((line = Console.ReadLine()) != null) lines.Add(line); lines.CompleteAdding(); }) { IsBackground = true }.Start();

            var clock = Stopwatch.StartNew();
            double waitUntil = 0.5;
            while (!Application.isQuitting)
            {
                if (clock.Elapsed.TotalSeconds >= waitUntil && SceneManager.activeScene != null)
                {
                    if (lines.TryTake(out string line)) waitUntil = clock.Elapsed.TotalSeconds + Run(line.Trim());
                    else if (lines.IsCompleted) { Application.Quit(); break; }
                }
                double frameEnd = clock.Elapsed.TotalSeconds + 1.0 / 30;
                Engine.Frame(1f / 30);
                int sleep = (int)((frameEnd - clock.Elapsed.TotalSeconds) * 1000);
                if (sleep > 0) Thread.Sleep(sleep);
            }
            Host.server?.Dispose();
        }

        /// <summary>Carries out one command; returns how long to let the game run before the next.</summary>
        public static double Run(string line)
        {
            if (line.Length == 0 || line.StartsWith("#")) return 0;
            Console.WriteLine("> " + line);
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            string name = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "click": var button = Find<Button>(name); if (button != null) Engine.Guard(button.onClick.Invoke); break;
                case "type":
                    var input = Find<InputField>(name);
                    if (input == null) break;
                    input.text = words.Length > 2 ? words[2] : "";
                    Engine.Guard(() => { input.onValueChanged.Invoke(input.text); input.onEndEdit.Invoke(input.text); });
                    break;
                case "slide":
                    var slider = Find<Slider>(name);
                    if (slider == null) break;
                    float value = float.Parse(words[2]);
                    Engine.Guard(() => slider.value = value);
                    break;
                case "stick":
                    var args = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    var axis = Find<TCKAxis>(name);
                    if (axis == null) break;
                    axis.Hold(float.Parse(args[2]), float.Parse(args[3]), float.Parse(args[4]));
                    return float.Parse(args[4]);
                case "wait": return double.Parse(name);
                case "show": Show(); break;
                default: Console.WriteLine("commands: click NAME, type NAME TEXT, slide NAME VALUE, stick NAME X Y SECONDS, wait SECONDS, show"); break;
            }
            return 0.1;
        }

        static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        /// <summary>The active object of that name, or whose path ends with it.</summary>
        public static T Find<T>(string name) where T : Component
        {
            var found = UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name || PathOf(c.transform).EndsWith("/" + name));
            if (found == null) Console.WriteLine("no active {0} named {1}", typeof(T).Name, name);
            return found;
        }

        static double Yaw(Vector3 v) { return Math.Atan2(v.x, v.z) * 180 / Math.PI; }
        static double Pitch(Vector3 v) { return Math.Asin(Math.Clamp(v.y, -1, 1)) * 180 / Math.PI; }

        public static void Show()
        {
            foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>()) Console.WriteLine("{0}: {1}", PathOf(text.transform), text.text);
            foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.sprite != null)) Console.WriteLine("{0}: [{1}]", PathOf(image.transform), image.sprite.name);
            foreach (var slider in UnityEngine.Object.FindObjectsOfType<Slider>()) Console.WriteLine("{0}: {1:0.##}", PathOf(slider.transform), slider.value);
            foreach (var tank in UnityEngine.Object.FindObjectsOfType<TankController>().Where(t => t.tank != null))
                Console.WriteLine("tank {0} ({1}): at {2} facing {3:0} turret {4:0} cannon {5:0}, HP {6:0}/{7:0}, {8}, kills {9}", tank.name, tank.tank.team, tank.transform.position,
                    Yaw(tank.transform.forward), Yaw(tank.turretTr.forward), Pitch(tank.cannonTr.forward), tank.tank.curHP, tank.tank.maxHP, tank.tank.tankStatus, tank.tank.killCount);
            var camera = UnityEngine.Object.FindObjectOfType<Camera>();
            if (camera != null) Console.WriteLine("camera: field of view {0:0.#}", camera.fieldOfView);
            Console.WriteLine("screen: " + Screen.orientation);
        }
    }
}
