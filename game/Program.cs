// The start: does the engine's part. It loads the title, then turns typed commands into frames of
// taps, swipes, pinches, keys and button clicks. Points are ground coordinates X Z.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program
{
    static void Main()
    {
        // Prefs are read from PlayerPrefs.txt beside the program before the title is built, so the
        // first scene's scripts already see the saved values.
        PlayerPrefs.Load(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Start();
        string line;
        // The loop stops on a quit request, at the end of input (ReadLine gives null) or on a line
        // that trims to quit; in each case the prefs are saved below.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Run(line);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Setup runs first so the scene names and the builder are in place when build index 0, the
    /// title, is loaded.
    /// </summary>
    public static void Start()
    {
        Scenes.Setup();
        Engine.LoadScene(0);
    }

    /// <summary>
    /// Numbers parse with the invariant culture, so 1.5 means one and a half on any locale; bad
    /// text throws FormatException, which Run reports.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    // The screen point over ground point X Z, through the camera as it is this frame.
    static Vector3 Screen(float x, float z)
    {
        Camera cam = Camera.main;
        // Only levels build a camera, so on the title and menu scenes every X Z maps to the screen
        // centre.
        return cam == null ? new Vector3(Camera.pixelWidth / 2, Camera.pixelHeight / 2, 0) : cam.WorldToScreenPoint(new Vector3(x, 0, z));
    }

    /// <summary>
    /// One engine frame: the input is set, then the frame runs. Once a quit is requested nothing is
    /// set and no frame runs, so the rest of a command is dropped.
    /// </summary>
    static void Frame(Action input = null)
    {
        if (Application.quitRequested) return;
        input?.Invoke();
        Engine.Frame();
    }

    static void Pointer(float x, float z, bool down, bool up)
    {
        Frame(() =>
        {
            Input.mousePosition = Screen(x, z);
            Input.mouseDown = down;
            Input.mouseUp = up;
            // Held is true on the press and on moves, and false only on the release frame.
            Input.mouseHeld = !up;
            // A press on the screen, away from every button, leaves none selected.
            if (down) EventSystem.current.currentSelectedGameObject = null;
        });
    }

    public static void Run(string line)
    {
        // Splitting drops repeated spaces, so "tap  3   4" reads as tap 3 4; a blank line does
        // nothing.
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        try
        {
            switch (a[0])
            {
                case "tap":
                    // A tap is two frames at one point: press, then release.
                    Pointer(F(a[1]), F(a[2]), true, false);
                    Pointer(F(a[1]), F(a[2]), false, true);
                    return;
                case "swipe":
                    float x1 = F(a[1]), z1 = F(a[2]), x2 = F(a[3]), z2 = F(a[4]);
                    Pointer(x1, z1, true, false);
                    // Four evenly spaced moves, the last on the end point. For swipe 0 0 8 4 that
                    // is a press at (0, 0), moves to (2, 1), (4, 2), (6, 3) and (8, 4), then a
                    // release at (8, 4): six frames.
                    for (int i = 1; i <= 4; i++) Pointer(x1 + (x2 - x1) * i / 4, z1 + (z2 - z1) * i / 4, false, false);
                    Pointer(x2, z2, false, true);
                    return;
                case "pinch":
                    // Two fingers 100 pixels apart that were 300 apart (in), or the other way (out).
                    float now = a[1] == "in" ? 50 : 150, before = a[1] == "in" ? 150 : 50;
                    // Any word other than in gives out. For in, the left finger is at centre minus
                    // 50 with a delta of 100, so it came from centre minus 150.
                    Vector2 c = new Vector2(Camera.pixelWidth / 2, Camera.pixelHeight / 2);
                    Frame(() => Input.touches = new[] {
                        new Touch { position = c + new Vector2(-now, 0), deltaPosition = new Vector2(before - now, 0) },
                        new Touch { position = c + new Vector2(now, 0), deltaPosition = new Vector2(now - before, 0) } });
                    return;
                case "key":
                    // Press and release fall in separate frames, as in a tap.
                    Frame(() => Input.keysDown.Add(a[1]));
                    Frame(() => Input.keysUp.Add(a[1]));
                    return;
                case "click":
                    // Only the first object with this name that is active and holds an enabled,
                    // interactable Button is used, so an inactive namesake is passed over.
                    Button button = Engine.Objects().Where(g => g.name == a[1] && g.activeInHierarchy)
                        .Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled && b.interactable);
                    if (button == null) { Console.WriteLine("No active button " + a[1] + "."); return; }
                    // The button is selected and its handler runs inside one frame, before the
                    // engine steps.
                    Frame(() => { EventSystem.current.currentSelectedGameObject = button.gameObject; button.onClick?.Invoke(); });
                    return;
                case "wait":
                    // Seconds become whole frames by rounding. With a step of 0.1, wait 1 runs 10
                    // frames, while wait 0.04 rounds to 0 and runs none, as does a negative time.
                    for (int i = (int)Math.Round(F(a[1]) / Engine.step); i > 0; i--) Frame();
                    return;
                case "show": Show(); return;
                case "prefs": Prefs(); return;
            }
        }
        catch (IndexOutOfRangeException) { Console.WriteLine("Missing numbers: " + line); return; }
        catch (FormatException) { Console.WriteLine("Not a number: " + line); return; }
        // Reached only when no case matched, since every case returns; parse failures return
        // earlier with their own message.
        Console.WriteLine("Unknown command: " + a[0]);
    }

    /// <summary>
    /// Only the ground position is shown, X then Z to one decimal; height is left out.
    /// </summary>
    static string At(Vector3 p) => "(" + p.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + p.z.ToString("0.0", CultureInfo.InvariantCulture) + ")";

    static void Show()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        // A text is printed if its object is active and the component is enabled with non-empty
        // text. A parent other than the root or Canvas is put in front, as in Leaderboard3/Text,
        // and line breaks become spaces so each text stays on one line.
        foreach (Text t in Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>()))
            if (t != null && t.enabled && t.text != "")
                Console.WriteLine("  text " + (t.transform.parent == null || t.transform.parent.name == "Canvas" ? "" : t.transform.parent.name + "/") + t.name + ": " + t.text.Replace("\n", " "));
        // Buttons are listed by the same test that click uses, so every name shown here can be
        // clicked.
        string buttons = string.Join(", ", Engine.Objects().Where(g => g.activeInHierarchy)
            .Where(g => g.GetComponent<Button>() is Button b && b.enabled && b.interactable).Select(g => g.name));
        if (buttons != "") Console.WriteLine("  buttons: " + buttons);
        // Outside levels there is no Player object, and this line is skipped.
        GameObject player = GameObject.Find("Player");
        if (player != null)
        {
            PlayerControls controls = player.GetComponent<PlayerControls>();
            // Dashing is checked before movement; otherwise any nonzero agent speed counts as
            // walking.
            Console.WriteLine("  Player " + At(player.transform.position) + (player.GetComponent<PlayerStatus>().alive ? " alive" : " dead")
                + (controls.dashing ? " dashing" : player.GetComponent<NavMeshAgent>().velocity.magnitude > 0 ? " walking" : " still"));
        }
        // Guards are gathered from every object, active or not.
        foreach (EnemyGuard g in Engine.Objects().Select(o => o.GetComponent<EnemyGuard>()).Where(g => g != null))
            Console.WriteLine("  " + g.name + " " + At(g.transform.position) + (g.alive ? " alive " : " dead ") + g.state + (g.elite ? " elite" : ""));
    }

    static void Prefs()
    {
        foreach (var kv in PlayerPrefs.values) Console.WriteLine("  " + kv.Key + " = " + kv.Value);
    }
}
