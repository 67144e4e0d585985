// The host's part: loads the first scene, then runs typed commands (frames, keys, clicks, contacts).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using android.content.pm;
using jg.b;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// Its keys are the only words Main accepts as commands. A value is printed when Run rejects
    /// the arguments, and help lists all the values. Because "exit" is a key, "exit" followed by
    /// words passes the check and reaches Run, which has no case for it and so prints this usage
    /// line.
    /// </summary>
    static readonly Dictionary<string, string> usage = new Dictionary<string, string>
    {
        { "load", "load <scene name>" },
        { "frames", "frames <n>" },
        { "seconds", "seconds <s>" },
        { "press", "press <key>   (Left, Right, Up, Space, Escape or a KeyCode name)" },
        { "release", "release <key>" },
        { "click", "click [<object>/]<Component>.<Method> [arg]" },
        { "button", "button <object name>" },
        { "meet", "meet <tag or name> [above|side]" },
        { "drag", "drag <object name> <dx> <dy> [frames]" },
        { "show", "show [<object>]" },
        { "prefs", "prefs" },
        { "network", "network off|on" },
        { "pause", "pause" },
        { "resume", "resume" },
        { "install", "install <package>" },
        { "moreapp", "moreapp <icon url> <store url>" },
        { "help", "help" },
        { "exit", "exit" },
    };

    /// <summary>
    /// These short names are checked before the KeyCode enum and match case-insensitively, so
    /// "left" gives LeftArrow. Space and Escape are not in this table; they come from the enum
    /// parse in ParseKey.
    /// </summary>
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode>(StringComparer.OrdinalIgnoreCase)
    {
        { "Left", KeyCode.LeftArrow }, { "Right", KeyCode.RightArrow }, { "Up", KeyCode.UpArrow },
    };

    static void Main()
    {
        // Scenes.Install gives Host the scene builder and the fixed physics step, so it runs
        // before the first scene is loaded.
        Scenes.Install();
        Host.printer = Console.WriteLine;
        Host.Load("splpage");
        string line;
        // Host.quit is tested before reading, so a command that sets it ends the loop without
        // waiting for another line. End of input also ends the loop, and a line that trims to
        // exactly "exit" stops here without reaching Run.
        while (!Host.quit && (line = Console.ReadLine()) != null && line.Trim() != "exit")
        {
            line = line.Trim();
            if (line.Length == 0)
            {
                continue;
            }
            // Only the first space splits the line: "meet coin above" gives the command "meet" and
            // the rest "coin above". The rest keeps its inner spaces, so "load Play 3" passes the
            // whole name "Play 3".
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            if (!usage.ContainsKey(command))
            {
                Console.WriteLine("unknown command: " + command + " (type help)");
            }
            else if (!Run(command, rest, rest.Split(' ', StringSplitOptions.RemoveEmptyEntries)))
            {
                Console.WriteLine("usage: " + usage[command]);
            }
        }
    }

    // Runs a command; false when its arguments are wrong.
    static bool Run(string command, string rest, string[] args)
    {
        switch (command)
        {
            case "load":
                if (rest.Length == 0)
                {
                    return false;
                }
                // The whole remainder is the scene name, spaces included, which fits Scenes.Build
                // names such as "Play 3". One frame runs right after the load.
                Host.Load(rest);
                Host.Frame();
                return true;
            case "frames":
                if (args.Length != 1 || !int.TryParse(args[0], out int n) || n < 0)
                {
                    return false;
                }
                Host.Frames(n);
                return true;
            case "seconds":
                // The invariant culture makes "0.5" parse with a dot whatever the machine's
                // locale. Negative durations are rejected and zero is allowed.
                if (args.Length != 1 || !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float s) || s < 0)
                {
                    return false;
                }
                Host.Seconds(s);
                return true;
            case "press":
            case "release":
                if (args.Length != 1 || !ParseKey(args[0], out KeyCode key))
                {
                    return false;
                }
                if (command == "press")
                {
                    Host.Press(key);
                }
                else
                {
                    Host.Release(key);
                }
                return true;
            case "click":
                // The argument is everything in rest after its first word, so it may hold spaces.
                // With rest "Menu/MenuControl.Open a b", the target is "Menu/MenuControl.Open" and
                // the argument is "a b". A bare target passes null, which asks for a method with
                // no parameters.
                return args.Length >= 1 && Click(args[0], args.Length == 1 ? null : rest.Substring(args[0].Length).Trim());
            case "button":
                Button button = Host.Find(rest)?.GetComponent<Button>();
                if (button == null)
                {
                    return false;
                }
                // The listener call is handed to Host.Frame instead of running now, so the click
                // lands inside a frame, as it does in Click.
                Host.Frame(button.onClick.Invoke);
                return true;
            case "meet":
                if (args.Length < 1 || args.Length > 2 || (args.Length == 2 && args[1] != "above" && args[1] != "side"))
                {
                    return false;
                }
                GameObject met = HostPhysics.Meet(args[0], args.Length == 2 ? args[1] : null);
                Console.WriteLine(met == null ? "nothing to meet" : "met " + met.name);
                return true;
            case "drag":
                return Drag(args);
            case "show":
                if (rest.Length == 0)
                {
                    Show();
                }
                else
                {
                    Show(rest);
                }
                return true;
            case "prefs":
                foreach (KeyValuePair<string, object> p in PlayerPrefs.all)
                {
                    Console.WriteLine(p.Key + " = " + p.Value);
                }
                return true;
            case "network":
                if (args.Length != 1 || (args[0] != "off" && args[0] != "on"))
                {
                    return false;
                }
                Host.online = args[0] == "on";
                return true;
            case "pause":
            case "resume":
                foreach (GameObject o in Host.sceneObjects)
                {
                    Host.Send(o, "OnApplicationPause", command == "pause");
                }
                return true;
            case "install":
                if (args.Length != 1)
                {
                    return false;
                }
                PackageManager.installed.Add(args[0]);
                return true;
            case "moreapp":
                if (args.Length != 2)
                {
                    return false;
                }
                AdConfig.moreApps.Add((args[0], args[1]));
                return true;
            case "help":
                foreach (string u in usage.Values)
                {
                    Console.WriteLine(u);
                }
                return true;
        }
        // Only "exit" with arguments reaches this line, because Main turns away every other
        // unknown word before calling Run.
        return false;
    }

    /// <summary>
    /// Enum.TryParse also accepts numeric text such as "1000". IsDefined rejects values outside
    /// KeyCode, and the digit test rejects numeric text even when its value is defined, so only
    /// names pass. name is never empty, because the split drops empty entries.
    /// </summary>
    static bool ParseKey(string name, out KeyCode key)
    {
        return keys.TryGetValue(name, out key)
            || (Enum.TryParse(name, true, out key) && Enum.IsDefined(key) && !char.IsDigit(name[0]));
    }

    // As a button's OnClick: a public method of the first component of that type, on the named object if
    // one is given, with one converted argument. The click comes in a frame.
    static bool Click(string target, string arg)
    {
        // With "Menu/MenuControl.Open", objectName is "Menu" and the target becomes
        // "MenuControl.Open". With no slash, slash is -1, objectName stays null, and Substring(0)
        // keeps the whole target.
        int slash = target.LastIndexOf('/');
        string objectName = slash < 0 ? null : target.Substring(0, slash);
        target = target.Substring(slash + 1);
        int dot = target.LastIndexOf('.');
        // dot <= 0 rejects a missing dot and an empty type name. The split uses the last dot, so
        // "UnityEngine.UI.Button.Press" gives the type name "UnityEngine.UI.Button", which never
        // equals a short Type.Name below.
        if (dot <= 0)
        {
            return false;
        }
        string typeName = target.Substring(0, dot);
        string methodName = target.Substring(dot + 1);
        // The Game assembly is searched before the assembly holding GameObject, so a game
        // component wins over an engine one with the same short name. Only Component types match.
        Type type = new[] { Assembly.Load("Game"), typeof(GameObject).Assembly }
            .SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
        // The parameter count must match: none without an argument, exactly one with it. Among
        // overloads with that count, the first one GetMethods returns is used.
        MethodInfo method = type?.GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == methodName && !m.IsGenericMethod && m.GetParameters().Length == (arg == null ? 0 : 1));
        if (method == null)
        {
            return false;
        }
        MethodInfo get = typeof(GameObject).GetMethod("GetComponent").MakeGenericMethod(type);
        // Sorting by !activeInHierarchy puts active objects first, because false sorts before
        // true. OrderBy is stable, so scene order is kept within each group, and the first
        // non-null component wins.
        object component = Host.sceneObjects.Where(o => objectName == null || o.name == objectName).OrderBy(o => !o.activeInHierarchy)
            .Select(o => get.Invoke(o, null))
            .FirstOrDefault(c => (Component)c != null);
        if (component == null)
        {
            Console.WriteLine("no " + (objectName == null ? "" : objectName + "/") + typeName + " in the scene");
            // This returns true because the command was well formed, so no usage line follows the
            // message.
            return true;
        }
        object[] values = null;
        if (arg != null)
        {
            try
            {
                // ChangeType turns the text into the parameter's type, for example "2" into int 2
                // or "0.5" into float 0.5 in any locale. A failed or unsupported conversion
                // returns false, which prints the usage line.
                values = new[] { Convert.ChangeType(arg, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
            }
            catch (Exception)
            {
                return false;
            }
        }
        Host.Frame(() => method.Invoke(component, values));
        return true;
    }

    // Moves the mouse by (dx, dy) screen pixels from the object's place over some frames, dragging it: the
    // pointer comes over the object and rests there for a frame before the press, and the last move is
    // applied before the release.
    static bool Drag(string[] args)
    {
        int steps = 10;
        if (args.Length < 3 || args.Length > 4
            || !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
            || !float.TryParse(args[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy)
            || (args.Length == 4 && (!int.TryParse(args[3], out steps) || steps < 1)))
        {
            return false;
        }
        GameObject target = Host.Find(args[0]);
        if (target == null)
        {
            return false;
        }
        Camera cam = Camera.main;
        // Without a main camera, the drag starts from the current mouse position. z is zeroed so
        // the depth from WorldToScreenPoint is not carried into the mouse position.
        Vector3 start = cam != null ? cam.WorldToScreenPoint(target.transform.position) : Input.mousePosition;
        start.z = 0;
        Input.mousePosition = start;
        Host.Frames(2);
        Host.Drag(target);
        for (int i = 1; i <= steps; i++)
        {
            // Step i moves i/steps of the way. With dx 100 over 4 steps the offsets are 25, 50, 75
            // and 100, one per frame, ending exactly at start plus (dx, dy).
            Input.mousePosition = start + new Vector3(dx, dy, 0) * ((float)i / steps);
            Host.Frame();
        }
        Host.Frame();
        Host.Drag(null);
        return true;
    }

    static void Show()
    {
        Console.WriteLine("scene " + Host.sceneName);
        // Panels are the active direct children of every object named "Canvas". Text lines below
        // come only from active objects, so labels inside hidden panels are left out.
        foreach (GameObject canvas in Host.sceneObjects.Where(o => o.name == "Canvas"))
        {
            foreach (Transform child in canvas.transform)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Console.WriteLine("panel " + child.name);
                }
            }
        }
        foreach (GameObject o in Host.sceneObjects.Where(o => o.activeInHierarchy))
        {
            Text text = o.GetComponent<Text>();
            if (text != null)
            {
                Console.WriteLine(o.name + ": " + text.text);
            }
        }
    }

    // An object and its children: whether each is active, its place and rotation, and its image.
    static void Show(string name)
    {
        // Names repeat within a scene, such as "Coins" in the HUD and in each shop pack. An active
        // match is therefore preferred, then scene order decides.
        GameObject found = Host.sceneObjects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
        if (found == null)
        {
            Console.WriteLine("no " + name + " in the scene");
        }
        else
        {
            ShowTree(found.transform, "");
        }
    }

    static void ShowTree(Transform t, string indent)
    {
        Vector3 p = t.position;
        Vector3 r = t.eulerAngles;
        string line = indent + t.name + (t.gameObject.activeInHierarchy ? " active" : " inactive")
            + " at (" + Number(p.x) + ", " + Number(p.y) + ") rotation (" + Angle(r.x) + ", " + Angle(r.y) + ", " + Angle(r.z) + ")";
        Image image = t.GetComponent<Image>();
        if (image != null)
        {
            line += " sprite " + (image.sprite == null ? "none" : image.sprite.name) + " fill " + Number(image.fillAmount);
        }
        Console.WriteLine(line);
        foreach (Transform child in t)
        {
            ShowTree(child, indent + "  ");
        }
    }

    /// <summary>
    /// Adding 0 turns negative zero into positive zero, so -0.001 rounds to -0 but prints "0"
    /// rather than "-0".
    /// </summary>
    static string Number(double value)
    {
        return (Math.Round(value, 2) + 0).ToString(CultureInfo.InvariantCulture);
    }

    static string Angle(float degrees)
    {
        // Rounding before the modulo folds values just under a full turn: 359.996 rounds to 360,
        // and 360 % 360 prints "0" instead of "360".
        return Number(Math.Round(degrees, 2) % 360);
    }
}
