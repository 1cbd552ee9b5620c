// Stand-in for the Unity player: loads the first scene and plays the commands typed on standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace StandIn
{
    /// <summary>
    /// The player's start.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Registers the build settings, loads scene 0 and runs the commands until the input ends or the game quits.
        /// </summary>
        public static void Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            Scenes.Register();
            PlayerHost.LoadFirstScene();
            string line;
            while (!PlayerHost.HasQuit && (line = Console.ReadLine()) != null)
            {
                Execute(line);
            }
        }

        /// <summary>
        /// Runs one typed command line, and a frame after it unless it is wait or show.
        /// </summary>
        public static void Execute(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return;
            }

            try
            {
                if (Run(words[0], words.Skip(1).ToArray()))
                {
                    PlayerHost.RunFrame();
                }

                if (InputModule.Pending.Count > 0)
                {
                    InputModule.Pending.Clear();
                    Console.WriteLine("error: " + line + ": no event system ran it");
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + line + ": " + e.GetBaseException().Message);
            }
        }

        /// <summary>
        /// Runs one command; true when a frame should follow it.
        /// </summary>
        private static bool Run(string command, string[] args)
        {
            var path = string.Join(" ", args);
            switch (command)
            {
                case "wait":
                    PlayerHost.Run(Number(args[0]));
                    return false;
                case "key":
                    PlayerHost.PressKey(Key(path));
                    return true;
                case "hold":
                    PlayerHost.HoldKey(Key(path));
                    return true;
                case "release":
                    PlayerHost.ReleaseKey(Key(path));
                    return true;
                case "axis":
                    PlayerHost.SetAxis(args[0], Number(args[1]));
                    return true;
                case "click":
                    InputModule.Pending.Enqueue(() => Click(path));
                    return true;
                case "press":
                    InputModule.Pending.Enqueue(() => Find(path).GetComponent<EventTrigger>().OnPointerDown(new PointerEventData()));
                    return true;
                case "up":
                    InputModule.Pending.Enqueue(() => Find(path).GetComponent<EventTrigger>().OnPointerUp(new PointerEventData()));
                    return true;
                case "slide":
                    InputModule.Pending.Enqueue(() => Find(Head(args, 1)).GetComponent<Slider>().value = Number(args[args.Length - 1]));
                    return true;
                case "swipe":
                    if (path != "left" && path != "right")
                    {
                        throw new ArgumentException("swipe takes left or right");
                    }

                    Swipe(path == "left" ? -1f : 1f);
                    return true;
                case "place":
                    var target = Find(Head(args, 3));
                    var n = args.Length;
                    target.transform.position = new Vector3(Number(args[n - 3]), Number(args[n - 2]), Number(args[n - 1]));
                    var body = target.GetComponent<Rigidbody>();
                    if (body != null)
                    {
                        body.Sleep();
                    }

                    return true;
                case "show":
                    var roots = path.Length > 0
                        ? new[] { Find(path).transform }
                        : Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.parent == null).ToArray();
                    foreach (var root in roots)
                    {
                        Show(root, "");
                    }

                    return false;
                default:
                    Console.WriteLine("unknown command: " + command);
                    return false;
            }
        }

        /// <summary>
        /// Clicks a button as a pointer does: only an active, interactable one reacts.
        /// </summary>
        private static void Click(string path)
        {
            var button = Find(path).GetComponent<Button>();
            // Only the button's own interactable flag is checked here; Unity's Button also refuses
            // a click when the component is disabled or an enclosing CanvasGroup turns interaction
            // off.
            if (button == null || !button.interactable)
            {
                Console.WriteLine(path + ": no interactable button");
                return;
            }

            button.onClick.Invoke();
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private static KeyCode Key(string name)
        {
            return (KeyCode)Enum.Parse(typeof(KeyCode), name);
        }

        private static string Head(string[] args, int tail)
        {
            return string.Join(" ", args.Take(args.Length - tail));
        }

        private static GameObject Find(string path)
        {
            var found = GameObject.Find(path);
            if (found == null)
            {
                throw new ArgumentException("no active object " + path);
            }

            return found;
        }

        /// <summary>
        /// Drags the mouse across the middle of the screen (direction -1 to the left) and lets go.
        /// </summary>
        private static void Swipe(float direction)
        {
            for (var i = 0; i <= 4; i++)
            {
                PlayerHost.SetMouse(new Vector3(Screen.width * (0.5f + direction * (i * 0.1f - 0.2f)), Screen.height / 2f, 0f), true);
                PlayerHost.RunFrame();
            }

            PlayerHost.SetMouse(Input.mousePosition, false);
        }

        private static void Show(Transform transform, string indent)
        {
            var line = new StringBuilder(indent + transform.name + " " + transform.position);
            var text = transform.GetComponent<Text>();
            var mesh = transform.GetComponent<TextMesh>();
            var slider = transform.GetComponent<Slider>();
            var button = transform.GetComponent<Button>();
            var audio = transform.GetComponent<AudioSource>();
            line.Append(text != null ? " text=\"" + text.text + "\"" : "");
            line.Append(mesh != null ? " text=\"" + mesh.text + "\"" : "");
            line.Append(slider != null ? " value=" + slider.value.ToString(CultureInfo.InvariantCulture) : "");
            line.Append(button != null ? " interactable=" + button.interactable : "");
            line.Append(audio != null ? " volume=" + audio.volume.ToString(CultureInfo.InvariantCulture) : "");
            line.Append(audio != null && audio.isPlaying ? " playing" : "");
            Console.WriteLine(line);
            for (var i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                if (child.gameObject.activeSelf)
                {
                    Show(child, indent + "  ");
                }
            }
        }
    }
}
