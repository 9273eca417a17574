// A stand-in for the Kiln mod loader and its overlay.
using static System.Console;

namespace Kiln;

public abstract class Mod
{
    public virtual void OnLoad() { }
    public virtual void OnUnload() { }
}

public enum HudAnchor { TopRight }
public enum Color { Orange }
public enum ToastKind { Success }

public static class Log
{
    public static void Info(string line) => WriteLine(line);
}

public static class Client
{
    public static bool Available => Ui.Available;
    public static string State => "in game";
    public static bool HasLocalPlayer => LocalPlayer != null;
    public static string? LocalPlayer { get; internal set; }
}

public sealed class HudLine;

public static class Hud
{
    internal static readonly List<Func<string>> Lines = [];

    public static HudLine Show(string id, Func<string> text, HudAnchor anchor, Color color)
    {
        Lines.Add(text);
        return new();
    }

    public static void Toast(string text, ToastKind kind, double seconds) => WriteLine($"{kind}: {text}");
}

public static class KeyBindings
{
    internal static readonly Dictionary<string, Action> Keys = [];

    public static void Register(string id, string key, Action action, string description) => Keys[key] = action;
}

public sealed class UiWindowOptions
{
    public bool StartOpen;
    public float Width, Height;
    public (float, float) Position;
}

public sealed class UiWindow(bool open)
{
    internal bool Open { get; private set; } = open;

    public void Toggle() => Open = !Open;

    public void Hide() => Open = false;
}

public readonly record struct UiFrame(double DeltaSeconds);

public sealed class UiDraw(string input, UiWindowOptions options)
{
    public float Width => options.Width;
    public float Height => options.Height;
    public float Scale => 1;

    public void Text(string text) => WriteLine(text);
    public void TextDisabled(string text) => Text(text);
    public void Separator() => WriteLine("----");
    public void SameLine() { }

    public void Checkbox(string label, ref bool value) => WriteLine($"{label}: {value ^= input == label}");

    public void Slider(string label, ref float value, float min, float max) =>
        WriteLine($"{label}: {value = Math.Clamp(Given(label) is { } text ? float.Parse(text) : value, min, max)}");

    public void InputText(string label, ref string value) => WriteLine($"{label}: {value = Given(label) ?? value}");

    public bool Button(string label)
    {
        WriteLine($"[{label}]");
        return input == label;
    }

    public void Progress(float fraction, string overlay) => WriteLine($"{overlay} {fraction * 100:F0}%");

    private string? Given(string label) => input.StartsWith(label + "=") ? input[(label.Length + 1)..] : null;
}

public static class Ui
{
    public static bool Available { get; private set; }
    public static event Action<UiFrame>? Frame;
    private static event Action<string>? Draw;

    public static UiWindow Window(string title, Action<UiDraw> draw, UiWindowOptions options)
    {
        var window = new UiWindow(options.StartOpen);
        Draw += input =>
        {
            if (!window.Open)
                return;
            WriteLine(title);
            draw(new UiDraw(input, options));
        };
        return window;
    }

    public static void Main(string[] args)
    {
        Available = args is not ["--server"];
        Client.LocalPlayer = args.FirstOrDefault();
        var mod = new UiSample.UiSampleMod();
        mod.OnLoad();
        while (ReadLine() is { } line)
        {
            KeyBindings.Keys.GetValueOrDefault(line)?.Invoke();
            for (var frames = line.StartsWith("wait ") ? Math.Round(double.Parse(line[5..]) * 60) : 0; frames >= 0; frames--)
                Frame?.Invoke(new UiFrame(1.0 / 60));
            foreach (var text in Hud.Lines)
                WriteLine(text());
            Draw?.Invoke(line);
        }
        mod.OnUnload();
    }
}
