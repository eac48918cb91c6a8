// The start: opens MainScene, then takes one typed command a line as the player's clicks, runs a frame after
// each and prints what the screen shows.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const float Step = 1 / 60f;

    public static void Main()
    {
        Start();
        System.Console.WriteLine(Screen());
        for (string line; !Host.QuitAsked && (line = System.Console.ReadLine()) != null;)
        {
            var said = Run(line);
            System.Console.WriteLine(Host.QuitAsked ? "quit" : "\n" + said + Screen());
        }
    }

    public static void Start()
    {
        Scenes.Register();
        SceneManager.LoadScene("MainScene");
        Frame();
    }

    public static string Run(string command)
    {
        var words = command.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault())
        {
            case "press" when words.Length == 2:
                var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == words[1] && Shown(b.gameObject));
                if (button == null) return "no button " + words[1] + " here\n";
                // The pointer is on the button as it is clicked.
                Point(button.transform.position, -1);
                button.Click();
                break;
            case "mouse" or "click" or "rclick" when words.Length == 3:
                Point(new Vector3(Number(1), Number(2)), words[0] == "click" ? 0 : words[0] == "rclick" ? 1 : -1);
                break;
            case "wait" when words.Length == 2:
                for (int i = (int)System.Math.Round(Number(1) / Step); i > 1; i--) Frame();
                break;
            default:
                return "commands: press NAME, mouse X Y, click X Y, rclick X Y, wait S\n";
        }
        Frame();
        return "";
    }

    // A scene that has just been loaded is first seen, and can first be clicked, after its first frame.
    static void Frame()
    {
        var scene = SceneManager.GetActiveScene().handle;
        Host.Frame(Step);
        if (SceneManager.GetActiveScene().handle != scene) Host.Frame(Step);
    }

    // Moves the pointer to a world point, with the button that goes down in this frame (-1 for none).
    static void Point(Vector3 world, int button)
    {
        var camera = Camera.main;
        Host.Mouse(camera == null ? world : camera.WorldToScreenPoint(world), button);
    }

    public static string Screen()
    {
        var lines = new List<string> { "scene: " + SceneManager.GetActiveScene().name };
        var texts = Object.FindObjectsOfType<Text>().Where(t => t.text != "" && Shown(t.gameObject)).Select(t => t.text);
        lines.Add("texts: " + string.Join(" | ", texts));
        var shown = new[] { "Options", "PausePanel" }.Where(name => GameObject.Find(name) != null).ToList();
        if (GameObject.Find("GameOver")?.GetComponent<SpriteRenderer>().enabled == true) shown.Add("GameOver");
        shown.AddRange(Object.FindObjectsOfType<Canvas>().Where(c => c.enabled).Select(c => "panel " + Where(c.transform.parent)));
        lines.Add("shown: " + string.Join(", ", shown));
        lines.Add("buttons: " + string.Join(" ", Object.FindObjectsOfType<Button>().Where(b => Shown(b.gameObject)).Select(b => b.gameObject.name)));
        foreach (var tag in new[] { "Music", "Balloon", "DartMonkey", "SuperMonkey", "NinjaMonkey", "Cannon" })
        {
            var tagged = GameObject.FindGameObjectsWithTag(tag);
            if (tagged.Length > 0)
                lines.Add(tag + ": " + string.Join(", ", tagged.Select(g => g.name + " " + Where(g.transform)
                    + (tag == "Music" && g.GetComponent<AudioSource>().isPlaying ? " playing" : ""))));
        }
        return string.Join("\n", lines);
    }

    static string Where(Transform t) => System.FormattableString.Invariant($"({t.position.x:0.00}, {t.position.y:0.00})");

    // Shown unless a switched-off canvas holds it.
    static bool Shown(GameObject g) =>
        g.GetComponent<Canvas>()?.enabled != false && (g.transform.parent == null || Shown(g.transform.parent.gameObject));
}
