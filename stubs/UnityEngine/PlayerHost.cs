// Stand-in for the Unity player's side of the engine: build settings, prefabs, the frame loop and the input device.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player does for the engine: here the Player (stubs/Player) and the tests call it.
    /// </summary>
    public static class PlayerHost
    {
        /// <summary>
        /// Adds a scene to the build settings (or replaces the one of that name).
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            var index = World.Scenes.FindIndex(s => s.Key == name);
            var entry = new System.Collections.Generic.KeyValuePair<string, Action>(name, build);
            if (index < 0)
            {
                World.Scenes.Add(entry);
            }
            else
            {
                World.Scenes[index] = entry;
            }
        }

        /// <summary>
        /// Registers a prefab that Resources.Load returns and Instantiate builds anew.
        /// </summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            World.Prefabs[path] = new GameObject(path, build);
        }

        /// <summary>
        /// Queues the first scene of the build settings.
        /// </summary>
        public static void LoadFirstScene()
        {
            SceneManager.LoadScene(0);
        }

        /// <summary>
        /// Runs one frame of 1/60 s.
        /// </summary>
        public static void RunFrame()
        {
            World.RunFrame();
        }

        /// <summary>
        /// Runs frames for that many seconds, or until the game quits.
        /// </summary>
        public static void Run(float seconds)
        {
            for (var i = 0; i < Math.Round(seconds * 60f) && !HasQuit; i++)
            {
                World.RunFrame();
            }
        }

        /// <summary>
        /// Whether Application.Quit was called.
        /// </summary>
        public static bool HasQuit { get; internal set; }

        /// <summary>
        /// Destroys every object and resets time and input (scenes and prefabs stay registered).
        /// </summary>
        public static void Reset()
        {
            World.Clear();
            Time.Reset();
            Input.Reset();
            HasQuit = false;
        }

        /// <summary>
        /// Presses a key for the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.Pressed.Add(key);
        }

        /// <summary>
        /// Holds a key down.
        /// </summary>
        public static void HoldKey(KeyCode key)
        {
            Input.Pressed.Add(key);
            Input.Held.Add(key);
        }

        /// <summary>
        /// Lets a held key go.
        /// </summary>
        public static void ReleaseKey(KeyCode key)
        {
            Input.Held.Remove(key);
        }

        /// <summary>
        /// Sets an input axis until changed.
        /// </summary>
        public static void SetAxis(string name, float value)
        {
            Input.Axes[name] = value;
        }

        /// <summary>
        /// Moves the mouse and sets its button 0 (a touch on a phone).
        /// </summary>
        public static void SetMouse(Vector3 position, bool buttonDown)
        {
            Input.mousePosition = position;
            Input.MouseHeld = buttonDown;
        }
    }
}
