/*
 * Runs the game from the console: it registers MainScene.Build as scene "Main", loads it and
 * prints what the screen shows. Each input line is a command plus an optional count. Button words
 * call the stored click only while that button is active, move words hold an input axis for n
 * frames, and spark and scan press a button for one frame. The loop ends when input runs out or
 * Application.quitting fires.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The start: does the host's part. It loads scene "Main", turns each typed command into input,
// button clicks and frames, then prints what the screen shows.
public static class Program
{
    public static void Main()
    {
        bool running = true;
        Application.quitting += () => running = false;
        Engine.scenes["Main"] = MainScene.Build;
        SceneManager.LoadScene("Main");
        // LoadScene only marks the scene, so the first step builds it at its end and the second
        // wakes, starts and updates the new objects.
        Frames(2);
        Print();
        string line;
        while (running && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // A second word that parses as a number sets n, otherwise n is 1. For example, "walk
            // 30" holds forward for 30 frames, 0.6 s at the fixed 0.02 s, while "turn 90" turns 90
            // degrees in one frame.
            int n = words.Length > 1 && int.TryParse(words[1], out int number) ? number : 1;
            Console.WriteLine("> " + line.Trim());
            switch (words[0])
            {
                case "start":
                case "menu":
                case "reset":
                case "quit":
                    var (button, click) = MainScene.buttons[words[0]];
                    // A button counts only while its object and all its parents are active, as it
                    // would need to be on screen.
                    if (!button.activeInHierarchy)
                    {
                        Console.WriteLine("no " + words[0] + " button on screen");
                        continue;
                    }
                    click();
                    Frames(2);
                    break;
                case "wait": Frames(n); break;
                case "walk": Hold("Vertical", 1f, n); break;
                case "back": Hold("Vertical", -1f, n); break;
                case "left": Hold("Horizontal", -1f, n); break;
                case "right": Hold("Horizontal", 1f, n); break;
                case "turn": Hold("Mouse X", n, 1); break;
                case "look": Hold("Mouse Y", n, 1); break;
                case "spark": Press("Fire1"); break;
                case "scan": Press("Fire2"); break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    continue;
            }
            if (running) Print();
        }
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n; i++)
        {
            Engine.Step();
        }
    }

    public static void Hold(string axis, float value, int frames)
    {
        Input.axes[axis] = value;
        Frames(frames);
        // Clearing returns every axis to 0, and Player stops the body at once when no move axis is
        // held.
        Input.axes.Clear();
    }

    public static void Press(string button)
    {
        Input.buttonsDown.Add(button);
        Frames(1);
        Input.buttonsDown.Clear();
    }

    static float Degrees(double radians) => (float)(radians * 180.0 / Math.PI);

    static float Facing(Transform t)
    {
        Vector3 f = t.rotation * Vector3.forward;
        // This is the heading in degrees from +z toward +x, moved into 0 to 360: facing -x gives
        // atan2 -90, printed as 270.
        return (Degrees(Math.Atan2(f.x, f.z)) + 360f) % 360f;
    }

    static void Print()
    {
        foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
        {
            Console.WriteLine("  " + text.text);
        }
        Player player = Player.Instance;
        Transform cam = player.cameraT;
        Vector3 look = cam.rotation * Vector3.forward;
        // Up is the asin of the look's y; since Player subtracts Mouse Y from pitch, "look 10"
        // prints up 10.
        Console.WriteLine($"static {Mathf.Clamp01(MainScene.staticOverlay.color.a):0.0} | player at {player.transform.position} facing {Facing(cam):0}, up {Degrees(Math.Asin(look.y)):0}, speed {player.rb.velocity.magnitude:0.0}");
        string halls = string.Join(", ", Object.FindObjectsOfType<HallPart>().Select(h => $"{h.gameObject.name} at {h.transform.position} facing {Facing(h.transform):0}, {h.hallsAwayFromPlayer} away"));
        Console.WriteLine("in " + (player.currentHall == null ? "no hall" : player.currentHall.gameObject.name) + " | halls: " + halls);
        RaycastHit hit;
        Console.WriteLine(Physics.Raycast(cam.position, look, out hit) ? $"aim: {hit.collider.gameObject.name}, {hit.distance:0.0} m" : "aim: nothing");
    }
}
