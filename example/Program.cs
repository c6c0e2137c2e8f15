/*
 * The start: does the host's part that Unity would do. It sets each scene up in code (Scenes.cs),
 * loads scene 0, runs frames and reads typed commands from standard input, one a line, until the
 * input ends or the game quits. Options: --debug turns UHMobileNative's debug menu on; --prefs FILE
 * sets the PlayerPrefs file (default playerprefs.txt).
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EVP;

public static class Program
{
    public static int Main(string[] args)
    {
        // IndexOf gives -1 when the option is absent. The path is used only if a value follows
        // "--prefs", so a trailing "--prefs" falls back to the default file.
        int prefs = Array.IndexOf(args, "--prefs");
        PlayerPrefs.path = prefs >= 0 && prefs + 1 < args.Length ? args[prefs + 1] : "playerprefs.txt";
        // This must be set before Begin, because Kit reads Scenes.debug while scene 0 is built.
        Scenes.debug = args.Contains("--debug");
        Application.bundleIdentifier = "com.example.farming";
        // The scene builder must be in place before Begin(0) loads scene 0. The Frame after it
        // lets scene 0's scripts start, the same way Command handles later loads.
        Engine.sceneSetup = Scenes.Setup;
        Engine.Begin(0);
        Engine.Frame();

        string line;
        // Quit is checked before each read, so nothing more is read once the game has quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are neither echoed nor run.
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            Command(line);
        }
        return 0;
    }

    static void Command(string line)
    {
        // The scene is noted up front so a load caused by this command can be spotted afterwards.
        int scene = Application.loadedLevel;
        int space = line.IndexOf(' ');
        string verb = space < 0 ? line : line.Substring(0, space);
        string rest = space < 0 ? string.Empty : line.Substring(space + 1).Trim();
        float number;
        // The parse uses the invariant culture, so "0.5" parses and "0,5" does not. An empty rest
        // is never a number.
        bool isNumber = float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out number);

        if (verb == "click" && Active<Button>(rest) != null)
            Active<Button>(rest).onClick.Invoke();
        else if ((verb == "hold" || verb == "free") && Active<IPointerDownHandler>(rest) != null)
        {
            // Hold calls OnPointerDown and free calls OnPointerUp on every pointer-down component
            // of the named object. Free reaches the up handler through a cast of the same
            // component.
            foreach (IPointerDownHandler handler in GameObject.Find(rest).GetComponents<IPointerDownHandler>())
                if (verb == "hold")
                    handler.OnPointerDown(new PointerEventData());
                else
                    ((IPointerUpHandler)handler).OnPointerUp(new PointerEventData());
        }
        else if (verb == "slide" && rest.Contains(' ') && Active<Slider>(rest.Substring(0, rest.LastIndexOf(' '))) != null
                 && float.TryParse(rest.Substring(rest.LastIndexOf(' ') + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            Active<Slider>(rest.Substring(0, rest.LastIndexOf(' '))).value = number;
        else if (verb == "wheel" && (rest == "free" || isNumber) && Active<Image>("SteeringWheel") != null && Active<SteeringWheel>("EventHandling") != null)
            Wheel(rest == "free" ? (float?)null : number);
        else if (verb == "tilt" && isNumber)
            Input.acceleration = new Vector3(number, 0f, 0f);
        else if ((verb == "enter" || verb == "exit") && Active<Collider>(rest) != null)
            Touch(Active<Collider>(rest), verb == "enter");
        else if (verb == "wait" && isNumber && number >= 0f)
            Engine.Run(number - Engine.step);
        else if (verb == "gui" && rest.Length > 0)
            GUI.tap = rest;
        else if (verb == "show")
            Show();
        else
        {
            // A refused command returns before any frame runs, so the game does not advance.
            Console.WriteLine("can't do '" + line + "': " + Why(verb, rest));
            return;
        }
        Engine.Frame();
        // A new scene's scripts start in the frame after its load.
        if (Application.loadedLevel != scene)
            Engine.Frame();
    }

    /// <summary>
    /// Picks a reason by verb. Only a verb outside the list names all the commands.
    /// </summary>
    static string Why(string verb, string rest)
    {
        string[] verbs = { "click", "hold", "free", "slide", "wheel", "tilt", "enter", "exit", "wait", "gui", "show" };
        if (!verbs.Contains(verb))
            return "the commands are " + string.Join(", ", verbs);
        if (verb == "wheel")
            return "the steering wheel is not on screen, or the angle is not a number";
        if (verb == "tilt" || verb == "wait")
            return "it takes a number";
        if (verb == "slide")
            return "no active slider by that name, or no value";
        return "no active " + (verb == "click" ? "button" : verb == "enter" || verb == "exit" ? "trigger" : verb == "gui" ? "label" : "hold button") + " named '" + rest + "'";
    }

    /// <summary>
    /// Returns null when the object is not found or lacks a T. GameObject.Find finds only active
    /// objects, so hidden buttons and triggers are refused.
    /// </summary>
    static T Active<T>(string name) where T : class
    {
        GameObject go = GameObject.Find(name);
        return go == null ? null : go.GetComponent<T>();
    }

    // The player's collider meets or leaves the trigger.
    static void Touch(Collider trigger, bool enter)
    {
        // The collider searched for is the first one under the object tagged Player.
        // Engine.Trigger returning false means the meeting did not happen.
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player == null || !Engine.Trigger(player.GetComponentInChildren<Collider>(), trigger, enter))
            Console.WriteLine("nothing happens: the trigger or the player's collider is off");
    }

    // Grabs the wheel at its top and turns the pointer round its centre, ten degrees at a time.
    static void Wheel(float? degrees)
    {
        // The centre is the EventHandling object's position, where SteeringWheel sits.
        SteeringWheel wheel = GameObject.Find("EventHandling").GetComponent<SteeringWheel>();
        Vector3 centre = wheel.transform.position;
        if (degrees == null)
        {
            wheel.OnPointerUp(new PointerEventData());
            return;
        }
        // The grab is 100 units straight above the centre. A turn of 0 only grabs, and the wheel
        // stays held until "wheel free".
        wheel.OnPointerDown(new PointerEventData { position = new Vector2(centre.x, centre.y + 100f) });
        // MoveTowards lands exactly on the target, so the loop ends. For 25 the turn goes 10, 20,
        // 25, putting the pointer at 80, 70 and 65 degrees from the x axis, which is clockwise
        // from the top. Negative values turn the other way.
        for (float turned = 0f; turned != degrees.Value;)
        {
            turned = Mathf.MoveTowards(turned, degrees.Value, 10f);
            float angle = (90f - turned) * Mathf.Deg2Rad;
            wheel.OnDrag(new PointerEventData { position = new Vector2(centre.x + 100f * (float)Math.Cos(angle), centre.y + 100f * (float)Math.Sin(angle)) });
        }
    }

    /// <summary>
    /// Prints the scene number, every live root with its active children, the player's state if one
    /// is tagged Player, and the debug menu labels when any were drawn.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("scene " + Application.loadedLevel);
        foreach (GameObject root in Engine.Live().Where(g => g.transform.parent == null))
            Show(root, "  ");
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player != null)
        {
            Vector3 forward = player.transform.forward;
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "player {0} at {1} heading {2:F0} speed {3:F1}, camera at {4}", player.name,
                player.transform.position, Heading(forward), player.GetComponent<VehicleController>().speed, Camera.main.transform.position));
        }
        if (GUI.drawn.Count > 0)
            Console.WriteLine("debug menu: " + string.Join(" ", GUI.drawn));
    }

    static float Heading(Vector3 forward)
    {
        // Gives compass degrees from +z toward +x: forward (0, 0, 1) gives 0, (1, 0, 0) gives 90
        // and (-1, 0, 0) gives 270.
        return (Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg + 360f) % 360f;
    }

    static void Show(GameObject go, string indent)
    {
        string line = indent + go.name;
        foreach (Component c in go.GetComponents<Component>())
        {
            if (c is Text)
                line += " \"" + ((Text)c).text + "\"";
            else if (c is Image && ((Image)c).sprite != null)
                line += " [" + ((Image)c).sprite.name + "]";
            // This chain is separate from the one above, so an Image can show both its sprite and
            // a fill below 1.
            if (c is Image && ((Image)c).fillAmount < 1f)
                line += string.Format(CultureInfo.InvariantCulture, " fill {0:F2}", ((Image)c).fillAmount);
            else if (c is Slider)
                line += string.Format(CultureInfo.InvariantCulture, " value {0:F2}", ((Slider)c).value);
            else if (c is PlayerTarget && ((PlayerTarget)c).target != null)
                line += " pointing at " + ((PlayerTarget)c).target.name;
            else if (c is HarvestingRoller)
            {
                // This measures the roller's turn about its local x axis: up (0, 1, 0) reads 0 and
                // (0, 0, 1) reads 90.
                Vector3 up = go.transform.localRotation * Vector3.up;
                line += string.Format(CultureInfo.InvariantCulture, " turned {0:F0}", (Mathf.Atan2(up.z, up.y) * Mathf.Rad2Deg + 360f) % 360f);
            }
            else if (c is AudioSource)
                line += string.Format(CultureInfo.InvariantCulture, " volume {0:F2}", ((AudioSource)c).volume);
        }
        Console.WriteLine(line);
        // Children that are themselves inactive are skipped, along with their whole subtree.
        for (int i = 0; i < go.transform.childCount; i++)
            if (go.transform.GetChild(i).gameObject.activeSelf)
                Show(go.transform.GetChild(i).gameObject, indent + "  ");
    }
}
