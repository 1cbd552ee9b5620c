// Stand-in for the game's Unity build settings, menu scene and prefabs: built in code with the objects the scripts look up.
using System;
using System.Reflection;
using Assets.Scripts.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace StandIn
{
    /// <summary>
    /// The build settings, the scenes and the prefabs of the game.
    /// </summary>
    public static partial class Scenes
    {
        /// <summary>
        /// Levels per set, as LevelTransit.SettingLevelCount holds them (not read from it: its static
        /// fields count the scenes, so it must not be touched before they are registered).
        /// </summary>
        private static readonly int[] LevelCount = { 4, 8, 8, 8, 8 };

        /// <summary>
        /// Registers scene 0 "loadScene", the levels "0-1".."4-8" and the two prefabs.
        /// </summary>
        public static void Register()
        {
            PlayerHost.RegisterScene("loadScene", Menu);
            for (var set = 0; set < LevelCount.Length; set++)
            {
                for (var level = 1; level <= LevelCount[set]; level++)
                {
                    var name = set + "-" + level;
                    PlayerHost.RegisterScene(name, () => Level(name));
                }
            }

            PlayerHost.RegisterPrefab("UI/Prefabs/LoadingScreen", LoadingScreen);
            PlayerHost.RegisterPrefab("UI/Prefabs/ClosePanel", ClosePanelPrefab);
        }

        private static GameObject LoadingScreen()
        {
            var screen = Ui("LoadingScreen", null, typeof(Canvas));
            Ui("LoadingIcon", screen.transform, typeof(Image)).AddComponent<LoadingIcon>();
            Txt("Loading", screen.transform, "", true);
            return screen;
        }

        private static GameObject ClosePanelPrefab()
        {
            var panel = Ui("ClosePanel", null);
            var close = panel.AddComponent<ClosePanel>();
            Txt("ExitQuestion", panel.transform, "", true);
            Btn("Yes", panel.transform, close, "ExitGame");
            Btn("No", panel.transform, close, "HidePanel");
            return panel;
        }

        private static void Menu()
        {
            Cam(new Vector3(0f, 1f, -10f));
            Txt("Splash", CanvasWithEvents(), "", true);
            var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
            Set(menu, "showPlayLevelAsBackground", true);
            Set(menu, "clickClip", Clip("Click", 0.1f));
            var root = menu.transform;

            var social = Panel("SocialPanel", root);
            Txt("Version", social, "", false);
            foreach (var site in new[] { "Website", "Community" })
            {
                var button = Ui(site, social, typeof(Image), typeof(Button)).GetComponent<Button>();
                button.onClick.AddPersistentListener(menu, "OpenUrl", button);
            }

            var main = Panel("MainMenuPanel", root);
            Btn("Play", main, menu, "ShowLevels", true);
            Btn("Settings", main, menu, "ShowSettings", true);
            Btn("About", main, menu, "ShowAbout", true);

            var settings = Panel("SettingsPanel", root);
            Sld("SvfValue", settings, false);
            Sld("MusicVolume", settings, false);
            Sld("LanguageSlider", settings, true).onValueChanged.AddPersistentListener(menu, "LangSliderChangeValue");
            Btn("Save", settings, menu, "SaveSettings");
            Btn("Back", settings, menu, "ShowSettings", false);

            var about = Panel("AboutPanel", root);
            Txt("AboutText", about, "", true);
            Btn("Back", about, menu, "ShowAbout", false);

            // The set panels start active: MainMenu wires and locks their level buttons through
            // GetComponentsInChildren, which skips inactive objects; it hides them as it slides.
            var levels = Panel("LevelPanel", root);
            var panels = Ui("LevelPanels", levels).transform;
            for (var set = 0; set < LevelCount.Length; set++)
            {
                var panel = Ui(set.ToString(), panels).transform;
                Btn("Leaders", panel);
                Txt("Score", panel, "0", false);
                Ui("Lock", panel, typeof(Image)).SetActive(false);
                for (var level = 1; level <= LevelCount[set]; level++)
                {
                    Ui("Lock", Btn(level.ToString(), panel).transform, typeof(Image)).SetActive(false);
                }
            }

            Btn("Next", levels, menu, "NextLevel", true);
            Btn("Previous", levels, menu, "NextLevel", false);
            Btn("Back", levels, menu, "ShowLevels", false);
            Btn("OpenLevels", levels, menu, "OpenLevels");
        }

        private static GameObject Go(string name, Transform parent, params Type[] types)
        {
            var gameObject = new GameObject(name, types);
            if (parent != null)
            {
                gameObject.transform.SetParent(parent, false);
            }

            return gameObject;
        }

        private static GameObject Ui(string name, Transform parent, params Type[] types)
        {
            var all = new Type[types.Length + 1];
            all[0] = typeof(RectTransform);
            types.CopyTo(all, 1);
            return Go(name, parent, all);
        }

        private static Transform Panel(string name, Transform parent)
        {
            var panel = Ui(name, parent);
            panel.SetActive(false);
            return panel.transform;
        }

        private static Text Txt(string name, Transform parent, string text, bool translate)
        {
            var label = Ui(name, parent, typeof(Text)).GetComponent<Text>();
            label.text = text;
            if (translate)
            {
                label.gameObject.AddComponent<Translator>();
            }

            return label;
        }

        /// <summary>
        /// A button with a label; a Translator sets the label when the tables name the button;
        /// a target wires onClick as the editor would.
        /// </summary>
        private static Button Btn(string name, Transform parent, Object target = null, string method = null, object argument = null)
        {
            var button = Ui(name, parent, typeof(Image), typeof(Button)).GetComponent<Button>();
            Txt("Text", button.transform, name, false);
            if (!char.IsDigit(name[0]))
            {
                button.gameObject.AddComponent<Translator>();
            }

            if (target != null)
            {
                // Unity adds persistent listeners only in the editor, through UnityEventTools with
                // a delegate; here they are added at runtime by target and method name, with an
                // optional fixed argument.
                button.onClick.AddPersistentListener(target, method, argument);
            }

            return button;
        }

        private static Slider Sld(string name, Transform parent, bool wholeNumbers)
        {
            var slider = Ui(name, parent, typeof(Slider)).GetComponent<Slider>();
            slider.minValue = 0f;
            slider.maxValue = 1f;
            slider.wholeNumbers = wholeNumbers;
            Txt("Text", slider.transform, "", false);
            if (!wholeNumbers)
            {
                slider.gameObject.AddComponent<Translator>();
            }

            return slider;
        }

        private static Transform CanvasWithEvents()
        {
            var canvas = Ui("Canvas", null, typeof(Canvas));
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(1920f, 1080f);
            Ui("EventSystem", canvas.transform, typeof(EventSystem), typeof(InputModule));
            return canvas.transform;
        }

        private static GameObject Cam(Vector3 position)
        {
            var camera = new GameObject("Main Camera", typeof(Camera));
            camera.tag = "MainCamera";
            camera.transform.position = position;
            camera.transform.LookAt(Vector3.zero);
            return camera;
        }

        /// <summary>
        /// Sets a serialized (maybe private) field, as the editor does.
        /// </summary>
        private static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        private static AudioClip Clip(string name, float seconds)
        {
            return AudioClip.Create(name, (int)(44100 * seconds), 1, 44100, false);
        }

        /// <summary>
        /// A legacy clip moving localPosition along one axis of the object at path.
        /// </summary>
        private static AnimationClip AnimClip(string name, string path, string property, WrapMode wrapMode, params Keyframe[] keys)
        {
            var clip = new AnimationClip { name = name, wrapMode = wrapMode };
            clip.SetCurve(path, typeof(Transform), property, new AnimationCurve(keys));
            return clip;
        }

        private static Animation Anim(GameObject gameObject, AnimationClip clip, bool playAutomatically)
        {
            var animation = gameObject.GetComponent<Animation>() ?? gameObject.AddComponent<Animation>();
            animation.clip = clip;
            animation.playAutomatically = playAutomatically;
            return animation;
        }
    }
}
