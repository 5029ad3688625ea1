// Does Unity's part for the game: the player's finger and eyes. Each command plays frames of the
// engine stand-in, presses the game's buttons, types, drags, or prints the screen as text.
using System.Globalization;
using System.IO;
using System.Text;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Commands
{
    public const float Step = 1f / 60f;
    /// <summary>
    /// Centre of a 1080x1920 phone screen, where a drag starts.
    /// </summary>
    public static readonly Vector3 ScreenCentre = new Vector3(540f, 960f, 0f);

    /// <summary>
    /// Keeps the saved files in dataDir, registers the scenes and loads scene 0 at the next frame.
    /// </summary>
    public static void Start(string dataDir)
    {
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = dataDir;
        Scenes.Register();
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Runs one command line and returns what it prints (empty when nothing).
    /// </summary>
    public static string Run(string line)
    {
        line = line.Trim();
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        switch (command)
        {
            case "":
                return string.Empty;
            case "frames":
                Frames(int.Parse(arg, CultureInfo.InvariantCulture));
                return string.Empty;
            case "click":
                return Click(arg);
            case "type":
                return Type(arg);
            case "drag":
                Drag(float.Parse(arg, CultureInfo.InvariantCulture));
                return string.Empty;
            case "screen":
                return Screen();
            default:
                return "unknown command: " + command + " (frames N, click NAME, type TEXT, drag DX, screen, quit)";
        }
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Host.Frame(Step);
        }
    }

    /// <summary>
    /// Presses the active button of that name, then plays one frame.
    /// </summary>
    public static string Click(string name)
    {
        foreach (Button b in Object.FindObjectsOfType<Button>())
        {
            if (b.name == name && b.enabled)
            {
                if (!b.interactable)
                {
                    return "button " + name + " is not interactable";
                }
                b.onClick.Invoke();
                Host.Frame(Step);
                return string.Empty;
            }
        }
        return "no active button " + name;
    }

    public static string Type(string text)
    {
        foreach (InputField f in Object.FindObjectsOfType<InputField>())
        {
            f.text = text;
            return string.Empty;
        }
        return "no active input field";
    }

    /// <summary>
    /// Presses at the screen centre, moves dx pixels over five frames, then releases.
    /// </summary>
    public static void Drag(float dx)
    {
        Vector3 p = ScreenCentre;
        Input.mousePosition = p;
        Input.SetMouseButton(true);
        Host.Frame(Step);
        for (int i = 0; i < 5; i++)
        {
            p.x += dx / 5f;
            Input.mousePosition = p;
            Host.Frame(Step);
        }
        Input.SetMouseButton(false);
        Host.Frame(Step);
    }

    /// <summary>
    /// Every active text as "name: text", the input fields, the active buttons (with "(off)" when not
    /// interactable and their icon's name when they show one) and the banner ad.
    /// </summary>
    public static string Screen()
    {
        StringBuilder sb = new StringBuilder();
        foreach (Text t in Object.FindObjectsOfType<Text>())
        {
            if (t.enabled)
            {
                sb.AppendLine(t.name + ": " + t.text);
            }
        }
        foreach (InputField f in Object.FindObjectsOfType<InputField>())
        {
            sb.AppendLine(f.name + ": [" + f.text + "]");
        }
        sb.Append("buttons:");
        string sep = " ";
        foreach (Button b in Object.FindObjectsOfType<Button>())
        {
            if (b.enabled)
            {
                sb.Append(sep + b.name + (b.interactable ? string.Empty : " (off)"));
                if (b.image != null && b.image.sprite != null)
                {
                    sb.Append(" [" + b.image.sprite.name + "]");
                }
                sep = ", ";
            }
        }
        if (BannerView.Shown != null)
        {
            sb.AppendLine();
            sb.Append("banner ad: shown");
        }
        return sb.ToString();
    }
}
