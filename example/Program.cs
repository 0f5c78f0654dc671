// The host's part: reads typed commands (tap, wait S, click NAME), one a line, and prints a status line
// after each. Options: --offline, --seed N, --ad URL, and tween for the demo scene.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        // The number after --seed reseeds UnityEngine.Random, so the same seed and the same
        // commands give the same run.
        int at = Array.IndexOf(args, "--seed");
        if (at >= 0) UnityEngine.Random.InitState(int.Parse(args[at + 1]));
        at = Array.IndexOf(args, "--ad");
        if (at >= 0) Scenes.adUrl = args[at + 1];
        if (args.Contains("--offline")) Application.internetReachability = NetworkReachability.NotReachable;
        bool tween = args.Contains("tween");
        SceneManager.builder = tween ? Scenes.Tween : Scenes.Game;
        // LoadScene clears any objects and runs the chosen builder; the game scene then gets one
        // frame, so Awake and Start have run before the first status line.
        SceneManager.LoadScene(0);
        if (!tween) Engine.Frame();
        Console.WriteLine("commands: tap | wait S | click NAME");
        Console.WriteLine(tween ? Scenes.TweenStatus() : Scenes.Status());
        for (string line; (line = Console.ReadLine()) != null;)
        {
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length == 0) continue;
            // wait S runs round(S / 0.02) frames, so wait 1 is 50 frames and wait 0.005 is none;
            // click calls the listeners of the first active Button with that name.
            if (word[0] == "tap")
            {
                // Input.GetButtonDown sees fire only during this one frame, because Frame clears
                // it at the end, so each tap presses the button once.
                Engine.fire = true;
                Engine.Frame();
            }
            else if (word[0] == "wait" && word.Length > 1 && float.TryParse(word[1], out float seconds)) Engine.Wait(seconds);
            else if (word[0] == "click" && word.Length > 1 && UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == word[1]) is Button button)
                button.onClick.Invoke();
            else
            {
                // Also reached by wait without a number and by click naming no active Button; no
                // status line follows.
                Console.WriteLine("not understood (or no such button shown): " + line);
                continue;
            }
            Console.WriteLine(tween ? Scenes.TweenStatus() : Scenes.Status());
        }
    }
}
