// The engine's input and a player's view: turns typed lines into the taps and touches a player makes,
// and prints what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Shell
{
    /// <summary>
    /// Maps a finger id to the zone it went down on, so that finger's moves and lift reach the same
    /// zone even when they leave it.
    /// </summary>
    private static readonly Dictionary<int, TouchZone> pressed = new Dictionary<int, TouchZone>();

    /// <summary>
    /// Runs one command; false once the game should stop.
    /// </summary>
    public static bool Execute(string line)
    {
        // A null separator list splits on any whitespace, and empty entries are dropped, so "
        // press   X " gives two words.
        string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        switch (words.Length == 0 ? "" : words[0])
        {
            case "":
                break;
            case "quit":
                return false;
            case "wait":
                Host.Run(Number(words[1]));
                break;
            case "show":
                Show();
                break;
            case "press":
                Press(words[1], words.Length > 2 ? words[2] : null);
                // One frame after each input, so the game reacts before the next command is read.
                Host.Frame();
                break;
            case "toggle":
                Toggle toggle = Object.FindObjectsOfType<Toggle>().FirstOrDefault(t => t.name == words[1] && Visible(t.gameObject));
                if (toggle == null)
                {
                    Console.WriteLine("no switch to toggle: " + words[1]);
                    break;
                }

                toggle.isOn = !toggle.isOn;
                Host.Frame();
                break;
            case "touch":
                // The finger id defaults to 0; give distinct ids for two players touching at once.
                TouchCommand(words[1], new Vector2(Number(words[2]), Number(words[3])), words.Length > 4 ? int.Parse(words[4]) : 0);
                Host.Frame();
                break;
            default:
                Console.WriteLine("commands: press METHOD [ARG], toggle NAME, touch down|move|up X Y [ID], wait SECONDS, show, quit");
                break;
        }

        // Also stops when the game itself called Application.Quit during this command's frames.
        return !Host.QuitRequested;
    }

    private static float Number(string text)
    {
        // Invariant culture, so "0.5" parses the same whatever the machine's locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    private static void Press(string method, string argument)
    {
        // The first visible control with that method wins. For example, Button_GoBack exists on
        // both the difficulty and the number-of-goals windows, and only the open one matches.
        Scenes.Control control = Scenes.Controls.FirstOrDefault(c => c.method == method && Visible(c.gameObject));
        if (control == null)
        {
            Console.WriteLine("nothing to press: " + method);
            return;
        }

        MethodInfo info = control.target.GetType().GetMethod(method);
        // The text argument is converted to each parameter's type, so "3" becomes 3 for an int. A
        // method with no parameters gets an empty array, and the argument is ignored.
        object[] args = info.GetParameters().Select(p => Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        info.Invoke(control.target, args);
    }

    /// <summary>
    /// A finger goes down on the touch zone under it; its moves and its lift go to that zone.
    /// </summary>
    private static void TouchCommand(string phase, Vector2 position, int id)
    {
        TouchZone zone;
        PointerEventData data = new PointerEventData(EventSystem.current) { pointerId = id, position = position };
        // Drops the finger's previous touch, so Input.touches holds at most one entry per finger.
        // An "up" adds none back, which removes the finger.
        Input.touches.RemoveAll(t => t.fingerId == id);
        if (phase == "down")
        {
            zone = Object.FindObjectsOfType<TouchZone>().FirstOrDefault(z =>
                CyneVik.AeroHockey.Utils.GetWorldRect((RectTransform)z.transform, Vector2.one).Contains(position));
            if (zone == null)
            {
                Console.WriteLine("no touch zone there");
                return;
            }

            pressed[id] = zone;
            Input.touches.Add(new Touch { fingerId = id, position = position });
            zone.OnTochDown(data);
        }
        else if (pressed.TryGetValue(id, out zone) && zone)
        {
            if (phase == "move")
            {
                Input.touches.Add(new Touch { fingerId = id, position = position });
                zone.OnTouchMove(data);
            }
            else
            {
                pressed.Remove(id);
                zone.OnTouchExit(data);
            }
        }
    }

    public static bool IsOpen(WindowPopup window)
    {
        // Only the last show or close trigger counts. Show, close, show gives open; a close last
        // gives closed.
        return window.animator.triggers.LastOrDefault(t => t == window.showTriggerKey || t == window.closeTriggerKey) == window.showTriggerKey;
    }

    /// <summary>
    /// Active, and inside no window that is closed.
    /// </summary>
    private static bool Visible(GameObject go)
    {
        if (!go || !go.activeInHierarchy)
        {
            return false;
        }

        // Walks up to the root, so an active button inside a closed window still counts as hidden.
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            WindowPopup window = t.GetComponent<WindowPopup>();
            if (window && !IsOpen(window))
            {
                return false;
            }
        }

        return true;
    }

    public static void Show()
    {
        GameplayManager gameplay = GameplayManager.Instance;
        if (gameplay)
        {
            Console.WriteLine("hud: " + gameplay.hudState + ", windows: "
                + string.Join(", ", Object.FindObjectsOfType<WindowPopup>().Where(IsOpen).Select(w => w.name)));
        }

        // Only non-empty visible texts are printed.
        Console.WriteLine("texts: " + string.Join(", ", Object.FindObjectsOfType<Text>().Where(t => t.text != "" && Visible(t.gameObject))
            .Select(t => t.name + " \"" + t.text + "\"" + (t.transform.localScale.y < 0 ? " (turned)" : ""))));
        if (!gameplay)
        {
            return;
        }

        Console.WriteLine("field: " + string.Join(", ", Object.FindObjectsOfType<PuckScript>().Select(p => p.name + " " + (Vector2)p.transform.position)
            .Concat(Object.FindObjectsOfType<BasePlayer>().Select(p => p.name + " " + (Vector2)p.transform.position))));
        float music, sound;
        SoundManager.Instance.soundMixer.audioMixer.GetFloat("musicVolume", out music);
        SoundManager.Instance.soundMixer.audioMixer.GetFloat("soundVolume", out sound);
        Console.WriteLine("mixer: musicVolume " + music + " dB, soundVolume " + sound + " dB, listener " + AudioListener.volume);
        // Any behaviour with an activePart field is reported as a switch, on when that part is
        // active.
        Console.WriteLine("switches: " + string.Join(", ", Object.FindObjectsOfType<MonoBehaviour>()
            .Select(b => new { b.name, field = b.GetType().GetField("activePart"), behaviour = b })
            .Where(s => s.field != null)
            .Select(s => s.name + " " + (((GameObject)s.field.GetValue(s.behaviour)).activeSelf ? "on" : "off"))));
    }
}
