// The Unity player's part: builds the scene (a camera tagged MainCamera, the GameLogic object),
// runs a first frame, then reads commands from standard input, one a line, until `quit`.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // Arguments are read in pairs; an unknown flag and its value are skipped, and a last flag
        // with no value is ignored, so "--seed 5 --data" sets only the seed.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--data") UnityPlayer.dataPath = args[i + 1];
            else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[i + 1]));
        }
        // The scene exists and has run one frame before the first command is read.
        Boot();
        string line;
        // Input stops at end of stream or at a line that trims to "quit"; other lines are split on
        // runs of spaces, so "  click  Play " gives the words click and Play.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Run(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }

    public static void Boot()
    {
        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        new GameObject("GameLogic").AddComponent<GameLogic>();
        UnityPlayer.Frame();
    }

    // In the background, as on a phone, the player runs no frames.
    private static bool background;

    private static void Frames(int count)
    {
        // The background flag is checked before each frame, so while paused "frames 10" runs none,
        // and hold or touch press and release with no frame between.
        for (int i = 0; i < count && !background; i++) UnityPlayer.Frame();
    }

    private static void Run(string[] words)
    {
        if (words.Length == 0) return;
        // Each command is echoed with "> " ahead of whatever it prints.
        Console.WriteLine("> " + string.Join(" ", words));
        switch (words[0])
        {
            // Arguments are taken by position with no count check; a missing or unparsable one
            // throws out of Run.
            case "frames": Frames(int.Parse(words[1])); break;
            // Only a Button whose component is enabled is clicked, and the click goes straight to
            // OnPointerClick rather than through an EventSystem raycast.
            case "click": Find<Button>(words[1], b => b.enabled)?.OnPointerClick(new PointerEventData(null)); break;
            case "toggle":
                // A toggle is found in any state and only ever set on.
                Toggle toggle = Find<Toggle>(words[1], t => true);
                if (toggle != null) toggle.isOn = true;
                break;
            case "drag": Drag(words[1], Number(words[2]), Number(words[3])); break;
            case "hold":
                // The key name must match a KeyCode member exactly, such as Space; the key stays
                // down for the given number of frames.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                UnityPlayer.SetKey(key, true);
                Frames(int.Parse(words[2]));
                UnityPlayer.SetKey(key, false);
                break;
            case "touch":
                // The mouse is held at screen point x, y for the given frames, then released with
                // its position reset to zero.
                UnityPlayer.SetMouse(true, new Vector3(Number(words[1]), Number(words[2]), 0));
                Frames(int.Parse(words[3]));
                UnityPlayer.SetMouse(false, Vector3.zero);
                break;
            case "pause": background = true; UnityPlayer.ApplicationPause(true); break;
            case "resume": background = false; UnityPlayer.ApplicationPause(false); break;
            case "screen": Screen(); break;
            case "world": World(); break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same on any machine locale.
    /// </summary>
    private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    /// <summary>
    /// Removes "(Clone)" anywhere in the name, so "Menu(Clone)" is matched and printed as "Menu".
    /// </summary>
    private static string Name(GameObject go) { return go.name.Replace("(Clone)", ""); }

    // Every active object under UIRoot, depth first, with its path under UIRoot.
    private static IEnumerable<(string, GameObject)> UI()
    {
        GameObject root = GameObject.Find("UIRoot");
        // Without a UIRoot the walk is empty: Find reports nothing found and screen prints
        // nothing.
        return root == null ? Enumerable.Empty<(string, GameObject)>() : Walk(root.transform, "");
    }

    private static IEnumerable<(string, GameObject)> Walk(Transform parent, string prefix)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            GameObject child = parent.GetChild(i).gameObject;
            // An inactive child is skipped together with its whole subtree.
            if (!child.activeInHierarchy) continue;
            // UIRoot's own name is left out: its child Panel with child Play gives "Panel" and
            // "Panel/Play".
            string path = prefix + Name(child);
            yield return (path, child);
            foreach (var item in Walk(child.transform, path + "/")) yield return item;
        }
    }

    private static T Find<T>(string path, Func<T, bool> usable) where T : Component
    {
        foreach ((string p, GameObject go) in UI().ToList())
        {
            T found = go.GetComponent<T>();
            // A path matches exactly or as a suffix after "/": "Play" finds "Panel/Play" but not
            // "Panel/Replay"; the first match in depth-first order wins.
            if ((p == path || p.EndsWith("/" + path)) && found != null && usable(found)) return found;
        }
        Console.WriteLine("no active " + typeof(T).Name + " at " + path);
        return null;
    }

    // A drag of dx, dy pixels from the screen centre, handed to the element's drag handlers.
    private static void Drag(string path, float dx, float dy)
    {
        // Every GameObject has a Transform, so this only checks that an active object exists at
        // the path.
        Transform target = Find<Transform>(path, t => true);
        if (target == null) return;
        // Integer division: a screen 1081 pixels wide puts the centre at 540.
        Vector2 centre = new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
        // Press and current position differ by exactly dx, dy, so a UIPageView on the target turns
        // to the next page for a negative dx.
        PointerEventData data = new PointerEventData(null) { pressPosition = centre, position = centre + new Vector2(dx, dy), delta = new Vector2(dx, dy) };
        // One event object goes to all begin handlers, then all drag handlers, then all end
        // handlers, as a one-step drag.
        foreach (IBeginDragHandler h in target.gameObject.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
        foreach (IDragHandler h in target.gameObject.GetComponents<IDragHandler>()) h.OnDrag(data);
        foreach (IEndDragHandler h in target.gameObject.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
    }

    private static void Screen()
    {
        foreach ((string path, GameObject go) in UI())
        {
            string line = path;
            Text text = go.GetComponent<Text>();
            if (text != null) line += " \"" + text.text + "\"";
            Button button = go.GetComponent<Button>();
            if (button != null) line += button.enabled ? " [button]" : " [button disabled]";
            Toggle toggle = go.GetComponent<Toggle>();
            if (toggle != null) line += toggle.isOn ? " [toggle on]" : " [toggle off]";
            Image image = go.GetComponent<Image>();
            // Fill is shown only below 1, with two decimals: 0.5 prints " [fill 0.50]".
            if (image != null && image.fillAmount < 1) line += " [fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + "]";
            Console.WriteLine(line);
        }
    }

    private static void World()
    {
        // With no UIRoot, no object counts as under the UI and every active object with a collider
        // is printed.
        GameObject root = GameObject.Find("UIRoot");
        foreach (GameObject go in UnityPlayer.Objects.ToList())
        {
            if (!go.activeInHierarchy || go.GetComponent<Collider>() == null) continue;
            bool underUI = false;
            // Climbs from the object itself through each parent, so UIRoot and everything below it
            // are excluded.
            for (Transform t = go.transform; t != null; t = t.parent) underUI |= t.gameObject == root;
            if (!underUI) Console.WriteLine(Name(go) + " " + go.transform.position);
        }
    }
}
