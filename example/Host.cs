// The start of the game: the host's part on the Unity stand-in. It loads the scene "Main", reads a
// player's commands from standard input, one a line, runs frames and prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    const string usage = "commands: key NAME | click NAME [N] | drop X Y | scroll D | wait SECONDS | show | type digit|phone CHARS";

    public static void Main()
    {
        Start();
        Console.WriteLine(usage);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Run(line, Console.Out);
    }

    public static void Start()
    {
        Engine.scenes["Main"] = MainScene.Build;
        Engine.quit = false;
        Engine.LoadScene("Main");
    }

    /// <summary>
    /// Runs one command; each runs at least one frame.
    /// </summary>
    public static void Run(string line, TextWriter output)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "key":
                    Engine.Press(Enum.Parse<KeyCode>(words[1], true));
                    return;
                case "click":
                    Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1, output);
                    break;
                case "drop":
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]));
                    Engine.Frame();
                    Engine.ReleaseMouse();
                    return;
                case "scroll":
                    Engine.Scroll(Number(words[1]));
                    return;
                case "wait":
                    for (float time = Engine.step; time < Number(words[1]); time += Engine.step)
                        Engine.Frame();
                    break;
                case "show":
                    Engine.Frame();
                    Show(output);
                    return;
                case "type":
                    Type(words[1] == "phone" ? new TMP_PhoneNumberValidator() : new TMP_DigitValidator(), words[2], output);
                    break;
                default:
                    output.WriteLine(usage);
                    break;
            }
            Engine.Frame();
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            output.WriteLine(usage);
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Puts the mouse on the n-th active object of that name and presses it: its Button fires, else
    /// its pointer-down handler, else its OnMouseDown. The button is released by the next drop.
    /// </summary>
    static void Click(string name, int n, TextWriter output)
    {
        var target = Engine.ActiveObjects().Where(o => o.name == name).ElementAtOrDefault(n - 1);
        if (target == null)
        {
            output.WriteLine("no " + name);
            return;
        }
        Input.mousePosition = ScreenPoint(target);
        if (target.GetComponent<Button>() is Button button)
            button.onClick.Invoke();
        else if (target.GetComponent<IPointerDownHandler>() is IPointerDownHandler handler)
            handler.OnPointerDown(new PointerEventData());
        else
            target.SendMessage("OnMouseDown");
    }

    static Vector3 ScreenPoint(GameObject obj)
    {
        var position = obj.transform.position;
        return obj.GetComponentInParent<Canvas>() != null ? position : Camera.main.WorldToScreenPoint(position);
    }

    /// <summary>
    /// Every active object that draws, then every sound playing, then the window mode.
    /// </summary>
    static void Show(TextWriter output)
    {
        foreach (var obj in Engine.ActiveObjects())
        {
            var graphic = obj.GetComponent<Graphic>();
            var sprite = obj.GetComponent<SpriteRenderer>();
            if (sprite == null && (graphic == null || !graphic.enabled))
                continue;
            var point = ScreenPoint(obj);
            var line = $"{obj.name} ({point.x:0}, {point.y:0})";
            var image = (graphic as Image)?.sprite ?? sprite?.sprite;
            if (image != null)
                line += " " + image.name;
            var alpha = graphic != null ? graphic.color.a : sprite.color.a;
            if (alpha < 1)
                line += $" a={alpha:0.00}";
            var text = (graphic as Text)?.text ?? (graphic as TextMeshProUGUI)?.text;
            if (text != null)
                line += $" \"{text}\"";
            output.WriteLine(line);
        }
        foreach (var source in Engine.ActiveObjects().Select(o => o.GetComponent<AudioSource>()).Where(s => s != null && s.isPlaying))
            output.WriteLine("sound " + source.clip.name);
        output.WriteLine(Screen.fullScreen ? "window fullscreen" : "window windowed");
    }

    /// <summary>
    /// Passes each character to the validator as an input field does, with the text and caret by
    /// reference.
    /// </summary>
    static void Type(TMP_InputValidator validator, string characters, TextWriter output)
    {
        var text = "";
        var caret = 0;
        foreach (var ch in characters)
        {
            var result = validator.Validate(ref text, ref caret, ch);
            output.WriteLine($"{(result == 0 ? "0" : result.ToString())} \"{text}\" {caret}");
        }
    }
}
