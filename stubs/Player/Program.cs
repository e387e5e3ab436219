// Stand-in for the Unity player: loads a scene, steps frames and plays typed commands (see README).
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Player
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Table.Install();
            SceneManager.LoadScene(args.Length > 0 ? args[0] : "Splash");
            Engine.Step(30);
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                if (line.Trim() == "quit") break;
                try { Run(line); }
                catch (Exception e) { Console.WriteLine("! " + e.Message); }
            }
        }

        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        public static void Run(string line)
        {
            var c = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            switch (c.FirstOrDefault())
            {
                case null: break;
                case "tree":
                    foreach (var r in Engine.Roots()) Tree(r.transform, 0);
                    break;
                case "click":
                    var b = Get<Button>(c[1]);
                    Input.mousePosition = b.transform.position;
                    // Unity's Input has no setter for mousePosition and no SetMouseButton; this
                    // player writes both, so the Step below runs one frame with the left button
                    // held down at that position.
                    Input.SetMouseButton(0, true);
                    Engine.Step();
                    Input.SetMouseButton(0, false);
                    // A Unity Button fires onClick from a pointer click only when it is active and
                    // interactable; here onClick is invoked directly after the press, so it fires
                    // whatever the button's state or what lies under the pointer.
                    b.onClick.Invoke();
                    break;
                case "toggle":
                    var t = Get<Toggle>(c[1]);
                    t.isOn = !t.isOn;
                    break;
                case "type": Get<InputField>(c[1]).text = c.Length > 2 ? c[2] : ""; break;
                case "send":
                    var go = Path(c[1]);
                    var m = c[2].Trim().Split(' ', 2);
                    var sig = m.Length > 1 ? new[] { typeof(string) } : Type.EmptyTypes;
                    var target = go.GetComponents<MonoBehaviour>().FirstOrDefault(b => b.GetType().GetMethod(m[0], sig) != null)
                        ?? throw new Exception("no public method " + m[0] + " on " + c[1]);
                    try { target.GetType().GetMethod(m[0], sig).Invoke(target, m.Skip(1).ToArray()); }
                    catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
                    break;
                case "tap":
                    Input.mousePosition = c.Length > 2 ? new Vector3(F(c[1]), F(c[2])) : new Vector3(Screen.width / 2f, Screen.height / 2f);
                    Input.SetMouseButton(0, true);
                    Engine.Step();
                    Input.SetMouseButton(0, false);
                    break;
                case "tilt": Input.acceleration = new Vector3(F(c[1]), F(c[2].Split(' ')[0]), F(c[2].Split(' ')[1])); break;
                case "key": Input.PressKey(Enum.Parse<KeyCode>(c[1], true)); break;
                case "wait":
                    Engine.RunSeconds(F(c[1]));
                    return;
                default:
                    Console.WriteLine("commands: tree | click PATH | toggle PATH | type PATH TEXT | send PATH METHOD [TEXT] | tap [X Y] | tilt X Y Z | key K | wait SECONDS | quit");
                    return;
            }
            Engine.Step();
        }

        static GameObject Path(string path)
        {
            var parts = path.Split('/');
            foreach (var r in Engine.Roots().Where(r => r.name == parts[0]))
            {
                var t = r.transform;
                foreach (var p in parts.Skip(1))
                {
                    var n = p.Split('#');
                    t = t?.Cast<Transform>().Where(x => x.name == n[0] && x.gameObject).Skip(n.Length > 1 ? int.Parse(n[1]) : 0).FirstOrDefault();
                }
                if (t != null) return t.gameObject;
            }
            throw new Exception("no object " + path);
        }

        static T Get<T>(string path) where T : Component =>
            Path(path).GetComponent<T>();

        static void Tree(Transform t, int depth)
        {
            if (!t.gameObject.activeInHierarchy) return;
            var parts = t.gameObject.GetComponents<Component>().Select(Describe).Where(s => s != null);
            Console.WriteLine(new string(' ', depth * 2) + t.name + string.Concat(parts.Select(s => " " + s)));
            foreach (Transform child in t) Tree(child, depth + 1);
        }

        static string Describe(Component c) => c switch
        {
            Text x => "Text\"" + x.text.Replace("\n", "\\n") + "\"",
            InputField x => "InputField\"" + x.text + "\"",
            Toggle x => "Toggle(" + (x.isOn ? "on" : "off") + ")",
            Slider x => "Slider(" + x.value.ToString(CultureInfo.InvariantCulture) + ")",
            Live2D.Cubism.Core.CubismParameter x => "Parameter(" + x.Value.ToString("0.##", CultureInfo.InvariantCulture) + ")",
            Image x => "Image" + (x.sprite ? "(" + x.sprite.name + ")" : ""),
            RawImage x => "RawImage" + (x.texture ? "(" + x.texture.name + ")" : ""),
            AudioSource x when x.clip => "Audio(" + x.clip.name + ")",
            Button _ => "Button",
            MonoBehaviour x when x.GetType().Assembly != typeof(Engine).Assembly => "[" + x.GetType().Name + "]",
            _ => null
        };
    }
}
