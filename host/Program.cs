// The start: does the engine's part for the game on a console, from typed commands.
using System;
using System.Globalization;
using System.Reflection;
using System.Text;
using GameLogic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Game time run after most commands and once at startup; at the engine's default 60 frames a
    /// second this is 30 frames.
    /// </summary>
    const float CommandSeconds = 0.5f;

    public static int Main(string[] args)
    {
        int scene = 0;
        // Stops one short of the end so every flag has a value after it; a flag in the last place,
        // or any other argument, is ignored.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--prefs")
            {
                PlayerPrefs.FilePath = args[i + 1];
            }
            else if (args[i] == "--scene")
            {
                // Must be a whole number: 0 builds the game and 1 the vibrator test, as registered
                // below.
                scene = int.Parse(args[i + 1]);
            }
        }
        Console.OutputEncoding = Encoding.UTF8;
        // Plain logs print as they are; other log types get their lower-cased name in front, so
        // LogType.Warning gives "warning: ..." before the message.
        Application.logMessageReceived += (message, stack, type) =>
            Console.WriteLine(type == LogType.Log ? message : type.ToString().ToLowerInvariant() + ": " + message);
        SceneManager.AddScene(0, Scenes.BuildGame);
        SceneManager.AddScene(1, Scenes.BuildVibratorTest);
        SceneManager.LoadScene(scene);
        // Half a second runs before the first read, so the scene's Start calls and first frames
        // are done before any command arrives.
        Engine.RunFrames(CommandSeconds);
        string line;
        // QuitRequested is checked before each read, so a quit raised by the previous command ends
        // the loop without reading more; a null from ReadLine means input ended.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine("> " + line.Trim());
                try
                {
                    Run(line.Trim());
                }
                catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
                {
                    Console.WriteLine("can't read that command: " + e.Message);
                }
            }
        }
        Engine.Quit();
        return 0;
    }

    static float Number(string s)
    {
        // Read with a dot as the decimal point whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    public static void Run(string line)
    {
        // Splits only at the first space, so the rest keeps its inner spaces: "slide
        // Canvas/Slider_Milliseconds 80" gives "slide" and "Canvas/Slider_Milliseconds 80".
        string[] parts = line.Split(' ', 2);
        string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
        switch (parts[0])
        {
            case "tap":
                Tap(rest);
                break;
            case "slide":
                Slide(rest);
                break;
            case "drag":
                // Empty entries are dropped so repeated spaces still give four numbers; fewer than
                // four throws IndexOutOfRangeException, which Main reports, and extra ones are
                // ignored.
                string[] p = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Drag(new Vector2(Number(p[0]), Number(p[1])), new Vector2(Number(p[2]), Number(p[3])));
                break;
            case "wait":
                // Runs exactly the given seconds and returns, skipping the half second other
                // commands add.
                Engine.RunFrames(Number(rest));
                return;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                break;
            case "gui":
                GUI.Click(rest);
                break;
            case "menu":
                Menu(rest);
                break;
            case "closead":
                GameObject sdk = GameObject.Find("InlandSdk");
                if (sdk != null)
                {
                    // The message carries the type followed by ",main", so "closead X" sends
                    // "X,main".
                    sdk.SendMessage("ADClose", rest + ",main");
                }
                break;
            case "show":
                Console.Write(Show());
                return;
            default:
                Console.WriteLine("unknown command; commands: tap PATH, slide PATH VALUE, drag X1 Y1 X2 Y2, wait SECONDS, key Escape, gui TEXT, menu PATH ITEM, closead TYPE, show");
                return;
        }
        Engine.RunFrames(CommandSeconds);
    }

    static void Tap(string path)
    {
        // Takes the same slash path that show prints; when an object has both a Button and a
        // Toggle, only the button is clicked.
        GameObject go = GameObject.Find(path);
        Button button = go == null ? null : go.GetComponent<Button>();
        Toggle toggle = go == null ? null : go.GetComponent<Toggle>();
        if (button != null)
        {
            button.onClick.Invoke();
        }
        else if (toggle != null)
        {
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            Console.WriteLine("nothing to tap on screen at " + path);
        }
    }

    // A finger moves the slider to this value: its onValueChanged fires.
    static void Slide(string rest)
    {
        // The value is the word after the last space and the path is everything before it, so
        // "Canvas/Slider_Amplitude 200" sets that slider to 200; with no space the whole text
        // serves as both path and value.
        int split = rest.LastIndexOf(' ');
        string path = split < 0 ? rest : rest.Substring(0, split);
        GameObject go = GameObject.Find(path);
        Slider slider = go == null ? null : go.GetComponent<Slider>();
        if (slider != null)
        {
            slider.value = Number(rest.Substring(split + 1));
        }
        else
        {
            Console.WriteLine("no slider on screen at " + path);
        }
    }

    // One finger: down, a few moves, up, a frame each.
    public static void Drag(Vector2 from, Vector2 to)
    {
        // Eight frames in all: Began at from, six Moved steps at 1/6 to 6/6 of the way, so the
        // last Moved is already at to, then Ended there; from (0,0) to (60,0) moves through x =
        // 10, 20, ..., 60.
        Input.SetTouch(TouchPhase.Began, from);
        Engine.RunFrame();
        for (int i = 1; i <= 6; i++)
        {
            Input.SetTouch(TouchPhase.Moved, from + (to - from) * (i / 6f));
            Engine.RunFrame();
        }
        Input.SetTouch(TouchPhase.Ended, to);
        Engine.RunFrame();
    }

    static void Menu(string rest)
    {
        // Path and item split at the last space, so an item name cannot contain a space; with no
        // space at all no object is searched and the not-found line prints.
        int split = rest.LastIndexOf(' ');
        GameObject go = split < 0 ? null : GameObject.Find(rest.Substring(0, split));
        string item = split < 0 ? rest : rest.Substring(split + 1);
        foreach (Component c in go == null ? new Component[0] : go.GetComponents<Component>())
        {
            // Components are searched in order, each through its public and non-public instance
            // methods; the first with a ContextMenu item equal to the word is called with no
            // arguments and the search ends.
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ContextMenu menu = m.GetCustomAttribute<ContextMenu>();
                if (menu != null && menu.menuItem == item)
                {
                    m.Invoke(c, null);
                    return;
                }
            }
        }
        Console.WriteLine("no context menu " + rest);
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    static void ShowUi(Transform t, StringBuilder sb)
    {
        // An inactive object hides its whole subtree, so nothing below it is listed.
        if (!t.gameObject.activeInHierarchy)
        {
            return;
        }
        string what = string.Empty;
        Text text = t.GetComponent<Text>();
        Toggle toggle = t.GetComponent<Toggle>();
        Image image = t.GetComponent<Image>();
        if (text != null)
        {
            what += " \"" + text.text + "\"";
        }
        if (toggle != null)
        {
            what += toggle.isOn ? " [on]" : " [off]";
        }
        // A button whose Image is fully transparent prints as dim; an Image that is not a button
        // prints its fill with two decimals, e.g. "fill 0.35".
        if (t.GetComponent<Button>() != null)
        {
            what += image != null && image.color.a == 0f ? " [button, dim]" : " [button]";
        }
        else if (image != null)
        {
            what += " fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
        }
        if (what.Length > 0)
        {
            sb.AppendLine("  " + Path(t) + what);
        }
        for (int i = 0; i < t.childCount; i++)
        {
            ShowUi(t.GetChild(i), sb);
        }
    }

    // What the screen shows: the UI's controls, then the board.
    public static string Show()
    {
        StringBuilder sb = new StringBuilder("screen:\n");
        GameObject canvas = GameObject.Find("Canvas");
        if (canvas != null)
        {
            ShowUi(canvas.transform, sb);
        }
        // The board is only added in scene 0 with a LevelManager instance; otherwise just the UI
        // lines are returned.
        LevelManager levels = SceneManager.GetActiveScene().buildIndex == 0 ? LevelManager.Instance : null;
        if (levels == null)
        {
            return sb.ToString();
        }
        ControlPlayer player = ControlPlayer.Instance;
        Rigidbody ball = player.GetComponent<Rigidbody>();
        sb.AppendLine("  level " + levels.CurLevel + " (" + levels.LevelState + "), lives " + player.Life + ", ball at " + ball.position
            + " speed " + ball.velocity.magnitude.ToString("0.0", CultureInfo.InvariantCulture));
        GameObject life = player.transform.Find("Life").gameObject;
        sb.AppendLine("  life text " + (life.activeSelf ? "\"" + life.GetComponent<TextMesh>().text + "\"" : "hidden")
            + ", camera at " + Camera.main.transform.position);
        sb.AppendLine("  targets " + levels.LevelTargets.Count + ":");
        foreach (LevelTarget target in levels.LevelTargets)
        {
            sb.AppendLine("    " + target.name + " at " + target.transform.position + (target.HitReasonIsPlayer ? " hit" : string.Empty));
        }
        return sb.ToString();
    }
}
