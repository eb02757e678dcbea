// Plain stand-in for the Unity engine: scene loading, input, quitting. The start fills the scene
// list with the code that builds each scene, and sets the input that a player would give.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation
    {
        internal string scene;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
        public static void Quit(int exitCode) => Engine.quit = true;
    }

    // Axes keep their value until set again; a pressed button is down and held on the next frame,
    // and up on the one after.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static HashSet<string> pressed = new HashSet<string>(), held = new HashSet<string>(), released = new HashSet<string>();

        public static Vector3 mousePosition { get; set; }

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => released.Contains(buttonName);

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void Press(string buttonName) => pressed.Add(buttonName);

        internal static void NextFrame()
        {
            released = held;
            held = pressed;
            pressed = new HashSet<string>();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The scene list: a name and the code that builds it.
        public static readonly Dictionary<string, System.Action> scenes = new Dictionary<string, System.Action>();
        static string active, pending;
        static AsyncOperation loading;

        public static Scene GetActiveScene() => new Scene { name = active };

        // Switches at the end of the frame.
        public static void LoadScene(string sceneName) => pending = sceneName;

        // Progress climbs over a few frames to 1; then the scene switches.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            loading = new AsyncOperation { scene = sceneName };
            return loading;
        }

        internal static void EndFrame()
        {
            if (loading != null && loading.progress >= 1f)
            {
                pending = loading.scene;
                loading.isDone = true;
                loading = null;
            }
            else if (loading != null)
                loading.progress += 0.25f;
            if (pending == null)
                return;
            Engine.Clear();
            active = pending;
            pending = null;
            scenes[active]();
        }
    }
}
