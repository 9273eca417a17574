/*
 * When an overlay is available, tallies frames into a once-a-second fps figure and shows it with
 * client state on a HUD line. It also builds a hidden window that F8 toggles. The window's
 * controls write into fields that the HUD lambda and Draw read on later frames.
 */
using System;
using Kiln;

namespace UiSample;

/// <summary>
/// Demonstrates the Kiln.UI overlay: a HUD line that ticks every frame and a small
/// draggable window with a checkbox, a slider, a text input and a button. F8 toggles the
/// window.
/// </summary>
public sealed class UiSampleMod : Mod
{
    /// <summary>
    /// Assigned only when OnLoad finds an overlay, and read by the F8 handler and the Close button.
    /// </summary>
    private UiWindow _window = null!;
    private HudLine _hud = null!;
    private bool _showHud = true;
    private float _size = 1f;
    private string _name = "Kiln";
    private int _frames;
    private double _fps;
    private double _elapsed;
    private int _clicks;

    public override void OnLoad()
    {
        if (!Ui.Available)
        {
            Log.Info("uisample: no overlay here (dedicated server or no kiln.ui): nothing to do");
            return;
        }

        Ui.Frame += ui =>
        {
            _frames++;
            _elapsed += ui.DeltaSeconds;
            // Averages over at least one second, so 62 frames in 1.02 s gives about 61 fps, then
            // the counters restart.
            if (_elapsed >= 1.0)
            {
                _fps = _frames / _elapsed;
                _frames = 0;
                _elapsed = 0;
            }
        };

        // The lambda is re-read for each display and returns an empty string while the checkbox is
        // off.
        _hud = Hud.Show("uisample.fps",
            () => _showHud ? $"overlay {_fps:F0} fps | {Describe()}" : "",
            HudAnchor.TopRight, Color.Orange);

        _window = Ui.Window("UI sample", Draw, new UiWindowOptions
        {
            StartOpen = false,
            Width = 380f,
            Height = 260f,
            Position = (0.75f, 0.40f),
        });

        KeyBindings.Register("uisample.window", "F8", () => _window.Toggle(),
            description: "Toggle the sample window");

        Log.Info("uisample: HUD line and window ready; F8 toggles the window, Insert opens the Kiln menu");
    }

    private static string Describe()
    {
        // A throwing Client query yields the same fallback as an unavailable client, so the HUD
        // text never fails.
        try
        {
            return Client.Available
                ? $"{Client.State}{(Client.HasLocalPlayer ? $", player {Client.LocalPlayer}" : "")}"
                : "client ?";
        }
        catch (Exception)
        {
            return "client ?";
        }
    }

    private void Draw(UiDraw ui)
    {
        ui.Text("Hello from a Kiln mod.");
        ui.TextDisabled($"{ui.Width:F0}x{ui.Height:F0}, scale {ui.Scale:F2}");
        ui.Separator();

        // Passing by ref lets each control store the user's edit directly in the field.
        ui.Checkbox("Show the HUD line", ref _showHud);
        ui.Slider("Size", ref _size, 0.5f, 3f);
        ui.InputText("Name", ref _name);

        if (ui.Button($"Greet {_name}"))
        {
            _clicks++;
            Hud.Toast($"Hello, {_name}! ({_clicks})", ToastKind.Success, 4.0);
        }

        ui.SameLine();
        if (ui.Button("Close"))
            _window.Hide();

        // With the slider's 0.5 to 3 range, the bar fills from about 0.17 to 1.0.
        ui.Progress(_size / 3f, $"{_size:F2}");
    }

    public override void OnUnload()
    {
        Log.Info("uisample: unloaded");
    }
}
