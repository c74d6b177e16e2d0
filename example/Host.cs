using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Garvotor.Seagulls.Game.Core.Infrastructure;
using Garvotor.Seagulls.Game.Delivery;
using Garvotor.Seagulls.Game.Delivery.Scene;
using Garvotor.Seagulls.Game.Delivery.View;
using Garvotor.Seagulls.Game.Delivery.View.SoundEffects;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Garvotor.Example;

/// <summary>
/// The engine's part: runs frames at 1/60 s and passes input. Commands: wait S, key K, swipe DIR, click NAME, show, quit.
/// </summary>
public static class Host
{
    public const float FrameTime = 1f / 60f;

    public const string Commands = "wait S | key K | swipe left|right|up|down | click NAME | show | quit";

    private static readonly Dictionary<string, Vector2> Directions = new Dictionary<string, Vector2>(StringComparer.OrdinalIgnoreCase)
    {
        { "left", new Vector2(-1f, 0f) }, { "right", new Vector2(1f, 0f) }, { "up", new Vector2(0f, 1f) }, { "down", new Vector2(0f, -1f) }
    };

    /// <summary>
    /// Runs as the editor does, or as a phone build (--phone: not the editor, so touch input); --dev turns on the
    /// toggles an editor build turns on. Loads StartGame.
    /// </summary>
    public static void Start(bool dev, bool phone = false)
    {
        Application.isEditor = !phone;
        if (dev)
        {
            FeatureToggles.TurnOn(Features.DebugMode);
            FeatureToggles.TurnOn(Features.EditorMode);
        }
        Scenes.Register();
        SceneManager.LoadScene(ScenesConfiguration.Start.SceneName);
        Engine.Frame(FrameTime);
    }

    /// <summary>Runs one command line; false on quit.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        var argument = words.Length > 1 ? words[1] : "";
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait" when float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds):
                Wait(seconds);
                break;
            case "key" when Enum.TryParse<KeyCode>(argument, true, out var key):
                Key(key);
                break;
            case "swipe" when Directions.TryGetValue(argument, out var direction):
                Swipe(direction);
                break;
            case "click":
                if (!Click(argument)) output.WriteLine("no active button " + argument);
                break;
            case "show":
                Show(output);
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command '" + line + "': " + Commands);
                break;
        }
        return true;
    }

    public static void Wait(float seconds)
    {
        for (var frames = (int)Math.Round(seconds / FrameTime); frames > 0; frames--) Engine.Frame(FrameTime);
    }

    /// <summary>The key is down for one frame.</summary>
    public static void Key(KeyCode key)
    {
        Engine.PressKey(key);
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// A finger's swipe over three frames: it begins at the middle of the screen, moves a quarter of the screen in the
    /// direction, then ends.
    /// </summary>
    public static void Swipe(Vector2 direction)
    {
        var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        var end = start + new Vector2(direction.x * Screen.width, direction.y * Screen.height) * 0.25f;
        Touch(TouchPhase.Began, start, default);
        Touch(TouchPhase.Moved, end, end - start);
        Touch(TouchPhase.Ended, end, default);
    }

    private static void Touch(TouchPhase phase, Vector2 position, Vector2 delta)
    {
        Input.touches = new[] { new Touch { phase = phase, position = position, deltaPosition = delta } };
        Engine.Frame(FrameTime);
    }

    /// <summary>Clicks the active, interactable button of that name, then runs one frame.</summary>
    public static bool Click(string name)
    {
        var button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.interactable);
        if (button == null) return false;
        button.onClick.Invoke();
        Engine.Frame(FrameTime);
        return true;
    }

    /// <summary>Destroys every object, as quitting does (OnDestroy runs), and forgets the scene.</summary>
    public static void Quit() => Engine.Reset();

    /// <summary>The scene, the player's position, the active texts, fills, panels and buttons, and the sounds since the last show.</summary>
    public static void Show(TextWriter output)
    {
        output.WriteLine(string.Create(CultureInfo.InvariantCulture, $"scene {SceneManager.GetActiveScene().name} at {Time.time:0.00} s"));
        var player = Object.FindObjectsOfType<PlayerAnimation>().FirstOrDefault();
        var level = Object.FindObjectsOfType<DecorationList>().FirstOrDefault();
        if (player != null)
        {
            var position = player.transform.position;
            output.WriteLine(string.Create(CultureInfo.InvariantCulture, $"player x {position.x:0.00} y {position.y:0.00}, level z {level.transform.position.z:0.0}"));
        }
        Line(output, "texts", Object.FindObjectsOfType<Text>().Select(t => (t.name, t.text))
            .Concat(Object.FindObjectsOfType<TMP_Text>().Select(t => (t.name, t.text)))
            .Where(t => t.text.Length > 0).Select(t => $"{t.name} \"{t.text}\""));
        Line(output, "fills", Object.FindObjectsOfType<Image>().Where(i => i.fillAmount < 1f || i.name.Contains("Timer"))
            .Select(i => string.Create(CultureInfo.InvariantCulture, $"{i.name}{(i.sprite != null ? "[" + i.sprite.name + "]" : "")} {i.fillAmount:0.00}"))
            .Concat(Object.FindObjectsOfType<Slider>().Where(s => s.value > 0f || s.maxValue != 1f).Select(s => string.Create(CultureInfo.InvariantCulture, $"{s.name} {s.value:0}/{s.maxValue:0}"))));
        Line(output, "panels", Scenes.Panels.Where(p => p != null && p.activeInHierarchy).Select(p => (p.transform.parent != null ? p.transform.parent.name + "/" : "") + p.name)
            .Concat(Object.FindObjectsOfType<DevToolsView>().Select(d => d.name)));
        Line(output, "buttons", Object.FindObjectsOfType<Button>().Where(b => b.interactable).Select(b => b.name));
        var sounds = Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying).ToList();
        Line(output, "sounds", sounds.Select(s => s.name).Append(UnitySoundSystem.Mute ? "(muted)" : ""));
        foreach (var effect in sounds.Where(s => Enum.GetNames<SfxType>().Contains(s.name))) effect.Stop();
    }

    private static void Line(TextWriter output, string title, IEnumerable<string> items)
    {
        var list = items.Where(i => i.Length > 0).ToList();
        if (list.Count > 0) output.WriteLine(title + ": " + string.Join(", ", list));
    }
}
