// The host's part: it plays the engine's role for the app. It starts the credits server stand-in,
// registers the scenes, launches at build index 0 and reads the user's commands, one a line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    public static void Main()
    {
        using CreditsServer server = new CreditsServer();
        Scenes.Register(server.Url);
        Engine.Launch();
        string line;
        while ((line = Console.ReadLine()) != null && Run(line)) { }
    }

    /// <summary>Runs one command and then a frame; false once the program has ended.</summary>
    public static bool Run(string line)
    {
        // At most three parts: the command, an object name and the rest of the line kept whole. So
        // "type Name Jean Dupont" gives words[2] = "Jean Dupont", and an object whose name has a
        // space can't be addressed.
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string command = words[0];
        // Find sees only active objects and takes the first with that name, roots first. For key,
        // hold and wait the second word is a key or a number, and this lookup goes unused.
        GameObject target = words.Length > 1 ? Engine.Find(words[1]) : null;
        // A command that needs a target stops here, without a frame, when no active object has
        // that name.
        if (words.Length > 1 && new[] { "click", "type", "slide", "enter", "exit" }.Contains(command) && !target)
        {
            Console.WriteLine("No active object " + words[1]);
            return true;
        }
        // A failing command, such as an unparsable number or a target lacking the component, is
        // logged, and the frame below still runs.
        try
        {
            if (!Command(command, words, target, line)) return false;
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        Engine.Frame();
        // A script asking to quit during the frame also ends the loop, after OnApplicationQuit is
        // broadcast.
        if (!Engine.QuitRequested) return true;
        Engine.Broadcast("OnApplicationQuit");
        return false;
    }

    /// <summary>The command's own effect, before the frame; false for quit.</summary>
    static bool Command(string command, string[] words, GameObject target, string line)
    {
        switch (command)
        {
            case "click":
                // Presses buttons through the submit event rather than a pointer click; the event
                // data is null.
                ExecuteEvents.Execute(target, null, ExecuteEvents.submitHandler);
                break;
            case "type":
                InputField field = target.GetComponent<InputField>();
                // A missing third word clears the field. onEndEdit is raised by hand so that
                // listeners see a finished edit.
                field.text = words.Length > 2 ? words[2] : "";
                field.onEndEdit.Invoke(field.text);
                break;
            case "slide":
                Slider slider = target.GetComponent<Slider>();
                // A slider that is not interactable ignores the command, as it would ignore a
                // user.
                if (slider.interactable) slider.value = Number(words[2]);
                break;
            case "key":
                Input.Press(words[1]);
                break;
            case "hold":
                // words holds at most three parts, so the line is split again for four. "hold
                // Horizontal 1 0.5" holds Horizontal at 1 for half a second, then sets it back to
                // 0 before the usual frame.
                string[] hold = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Input.Hold(hold[1], Number(hold[2]));
                Engine.Run(Number(hold[3]));
                Input.Hold(hold[1], 0);
                break;
            case "wait":
                Engine.Run(Number(words[1]));
                break;
            case "enter":
            case "exit":
                string message = command == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
                // Both 3D and 2D trigger messages go out with new colliders, so whichever handler
                // a script has is called.
                target.SendMessage(message, new Collider());
                target.SendMessage(message + "2D", new Collider2D());
                break;
            case "pause":
            case "resume":
                // true for pause, false for resume.
                Engine.Broadcast("OnApplicationPause", command == "pause");
                break;
            case "show":
                foreach (GameObject go in Engine.ActiveObjects()) Show(go);
                break;
            case "quit":
                Engine.Broadcast("OnApplicationQuit");
                // Returns before any frame, and Run passes the false on.
                return false;
            default:
                Console.WriteLine("Commands: click, type, slide, key, hold, wait, enter, exit, pause, resume, show, quit");
                break;
        }
        return true;
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same in every locale; bad text throws, and Run logs
    /// it.
    /// </summary>
    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static void Show(GameObject go)
    {
        // The first matching component in this order decides the line. Images count only when
        // Filled, as the result bars are. An object matching none prints nothing.
        string state = go.GetComponent<Text>() is Text text ? "\"" + text.text + "\""
            : go.GetComponent<InputField>() is InputField field ? "field \"" + field.text + "\""
            : go.GetComponent<Button>() is Button button ? (button.interactable ? "button" : "button off")
            : go.GetComponent<Toggle>() is Toggle toggle ? (toggle.isOn ? "toggle on" : "toggle off")
            : go.GetComponent<Slider>() is Slider slider ? "slider " + slider.value.ToString("0.00", CultureInfo.InvariantCulture)
            : go.GetComponent<Image>() is Image image && image.type == Image.Type.Filled ? "bar " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)
            : null;
        if (state != null) Console.WriteLine(go.name + ": " + state);
    }
}
