// The start: does the engine's part. It fills the scene list, loads the start screen, runs the
// frames, turns typed lines into mouse and key input and prints a text view.
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game from text commands, one per line, and writes every reply to the given writer.
/// </summary>
public static class Program
{
    const string Usage = "type one of: wait S | press BUTTON | axis NAME VALUE | point X Z | ui NAME [VALUE] | type TEXT | look";

    public static void Main()
    {
        Start();
        string line;
        // Stops at the end of input or once the game has set Engine.quit.
        while (!Engine.quit && (line = System.Console.ReadLine()) != null)
            Run(line, System.Console.Out);
    }

    // Loads the start screen and runs its first frame.
    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("StartScreen");
        Engine.Step();
        Engine.Step();
    }

    public static void Run(string line, TextWriter output)
    {
        // A null separator array splits on any whitespace, and runs of spaces give no empty words.
        // A blank line gives no words, so command is empty and the usage is printed.
        string[] words = line.Split((char[])null, System.StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        float a = 0f, b = 0f;
        if (command == "wait" && words.Length == 2 && Number(words[1], out a))
            Engine.Run(a);
        else if (command == "press" && words.Length == 2)
        {
            // The frame it is down, then the frame it is up.
            Input.Press(words[1]);
            Engine.Run(2f / 60f);
        }
        else if (command == "axis" && words.Length == 3 && Number(words[2], out a))
            Input.SetAxis(words[1], a);
        else if (command == "point" && words.Length == 3 && Number(words[1], out a) && Number(words[2], out b))
            Point(a, b, output);
        else if (command == "ui" && (words.Length == 2 || words.Length == 3 && Number(words[2], out a)))
            Use(words[1], words.Length == 3, a, output);
        else if (command == "type" && words.Length > 1)
            Type(line.Trim().Substring(4).Trim(), output);
        else if (command == "look" && words.Length == 1)
            Look(output);
        else
            output.WriteLine(Usage);
    }

    /// <summary>
    /// Invariant culture, so "0.5" reads the same under every machine locale.
    /// </summary>
    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    // Puts the pointer over the world point (x, z) as the main camera sees it.
    static void Point(float x, float z, TextWriter output)
    {
        Camera camera = Camera.main;
        if (camera == null)
        {
            output.WriteLine("no camera in this scene");
            return;
        }
        // Projects the offset onto the camera's right and up axes, in world units from the camera.
        // With the game camera at (0, 10, 0) facing down, "point 3 -4" gives (3, -4, 0).
        Vector3 offset = new Vector3(x, 0, z) - camera.transform.position;
        Input.mousePosition = new Vector3(Vector3.Dot(offset, camera.transform.right), Vector3.Dot(offset, camera.transform.up), 0);
    }

    // Uses a control as a click on it would, then runs that frame.
    static void Use(string name, bool hasValue, float value, TextWriter output)
    {
        Slider slider = Object.FindObjectsOfType<Slider>().FirstOrDefault(s => s.name == name);
        // A button must be interactable to match, but a slider matches in any state. Only controls
        // on active objects are found, and among equal names the first one wins.
        Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(c => c.name == name && c.interactable);
        if (hasValue && slider != null)
            Engine.Guard(() => { slider.value = value; });
        else if (!hasValue && button != null)
            Engine.Guard(() => button.onClick());
        else
        {
            output.WriteLine("no active control " + name + (hasValue ? " that takes a value" : ""));
            return;
        }
        Engine.Run(1f / 60f);
    }

    static void Type(string text, TextWriter output)
    {
        // Takes the first active field. No frame is run after the text is set.
        TMP_InputField field = Object.FindObjectsOfType<TMP_InputField>().FirstOrDefault();
        if (field == null)
            output.WriteLine("no active input field");
        else
            field.text = text;
    }

    static void Look(TextWriter output)
    {
        Camera camera = Camera.main;
        output.WriteLine("scene " + SceneManager.GetActiveScene().name + ", time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture)
            + (camera ? ", camera at " + camera.transform.position : ""));
        output.WriteLine("panels: " + string.Join(", ", Scenes.panels.Where(p => p && p.activeInHierarchy).Select(p => p.name)));
        foreach (TMP_Text text in Object.FindObjectsOfType<TMP_Text>())
            if (text.GetComponentInParent<AI>() == null)
                output.WriteLine("text " + text.name + ": " + text.text);
        foreach (TMP_InputField field in Object.FindObjectsOfType<TMP_InputField>())
            output.WriteLine("field " + field.name + ": " + field.text);
        foreach (Slider slider in Object.FindObjectsOfType<Slider>())
            output.WriteLine("slider " + slider.name + ": " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
        output.WriteLine("buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.interactable ? b.name : b.name + " (not interactable)")));
        GameObject troops = GameObject.Find("Troops");
        // When there is no Troops object, as on the start screen, no troop lines are printed.
        for (int i = 0; troops && i < troops.transform.childCount; i++)
        {
            Transform troop = troops.transform.GetChild(i);
            AI ai = troop.GetComponent<AI>();
            // A child without an AI prints as a corpse.
            output.WriteLine("troop " + troop.name + ": " + (ai ? ai.allegiance + " " + ai.GetState() + " " + ai.hp + "/" + ai.maxHp : "corpse") + " at " + troop.position);
        }
        foreach (ItemPoint point in Object.FindObjectsOfType<ItemPoint>())
            output.WriteLine("point " + point.name + ": " + point.curSide + ", " + point.GetComponent<MeshRenderer>().material.name
                + (point.playerParticles.activeSelf || point.enemyParticles.activeSelf ? ", particles" : ""));
        output.WriteLine("mixer: " + string.Join(", ", new[] { "MainVolume", "SfVolume", "MusicVolume" }
            .Where(n => Scenes.mixer.GetFloat(n, out _))
            .Select(n => { Scenes.mixer.GetFloat(n, out float v); return n + " " + v.ToString("0.00", CultureInfo.InvariantCulture) + " dB"; })));
        output.WriteLine("sounds: " + string.Join(", ", AudioSource.started));
        // Cleared, so each look lists only the sounds started since the previous look.
        AudioSource.started.Clear();
    }
}
