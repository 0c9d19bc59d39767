// The start: declares the project settings, registers the scenes, loads MainMenu and runs the frame loop,
// taking a player's input as typed commands (one a line, from standard input).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public const float FrameTime = 1f / 60f;

    public static void Main(string[] args)
    {
        Boot(null);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Execute(line))
                break;
        }
    }

    /// <summary>
    /// Starts the game afresh with its saved data in dataPath (null: the default folder).
    /// </summary>
    public static void Boot(string dataPath)
    {
        Engine.Reset(dataPath);
        Engine.DeclareTag("Player");
        Engine.DeclareTag("Enemy");
        Engine.DeclareTag("MainCamera");
        Engine.DeclareLayer(8, "Player");
        Engine.DeclareLayer(9, "Enemy");
        Engine.DeclareSortingLayer("Bullet");
        Engine.DeclareSortingLayer("Top");
        Engine.RewardedZones.Add(MyFuse.AndroidRewarded);
        Engine.RewardedZones.Add(MyFuse.iOSRewarded);
        Scenes.Register();
        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
        Engine.Step(FrameTime);
    }

    /// <summary>
    /// Runs one command; false when the player quits. An input command is followed by one frame.
    /// </summary>
    public static bool Execute(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#"))
            return true;
        try
        {
            switch (words[0])
            {
                case "quit":
                    return false;
                case "wait":
                    int frames = (int)Math.Round(Number(words[1]) * 60);
                    for (int i = 0; i < frames; i++)
                        Engine.Step(FrameTime);
                    return true;
                case "show":
                    Console.Write(Show());
                    return true;
                case "click":
                    Click(words[1]);
                    break;
                case "slide":
                    Slider slider = Find(words[1]).GetComponent<Slider>();
                    Safely(() => slider.value = Number(words[2]));
                    break;
                case "drag":
                    Drag(words[1], new Vector2(Number(words[2]), Number(words[3])));
                    break;
                case "touch":
                    Engine.Touch(int.Parse(words[1]), new Vector2(Number(words[2]), Number(words[3])));
                    break;
                case "untouch":
                    Engine.Untouch(int.Parse(words[1]));
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    return true;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine("bad command: " + line);
            return true;
        }
        Engine.Step(FrameTime);
        return true;
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (!go)
            throw new ArgumentException("no active object at " + path);
        return go;
    }

    static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Button button = go ? go.GetComponent<Button>() : null;
        if (button && button.enabled && button.interactable)
            Safely(button.onClick.Invoke);
        else
            Console.WriteLine(path + " can't be clicked");
    }

    static void Drag(string path, Vector2 to)
    {
        GameObject go = Find(path);
        PointerEventData data = new PointerEventData(null);
        foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>())
            Safely(() => h.OnBeginDrag(data));
        Engine.SetPointer(to);
        foreach (IDragHandler h in go.GetComponents<IDragHandler>())
            Safely(() => h.OnDrag(data));
        foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>())
            Safely(() => h.OnEndDrag(data));
    }

    /// <summary>
    /// Runs a handler of the player's input; like Unity's event system, an exception it throws is logged
    /// and the game goes on.
    /// </summary>
    static void Safely(Action handler)
    {
        try
        {
            handler();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// What the screen shows and the speakers play: the loaded scenes; the active texts, buttons, sliders,
    /// scrollbars, layout sizes, filled images and plain images with their sprites; each active sprite with
    /// its position; the enabled lines; the camera's position; the sounds started since the last show.
    /// </summary>
    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scenes: " + string.Join(", ", Engine.LoadedScenes));
        foreach (GameObject go in Engine.LiveObjects())
        {
            if (!go.activeInHierarchy)
                continue;
            string path = Path(go.transform);
            Text text = go.GetComponent<Text>();
            if (text && text.enabled)
                sb.AppendLine(path + ": " + text.text.Replace("\n", " | "));
            Button button = go.GetComponent<Button>();
            if (button)
                sb.AppendLine(path + (button.interactable ? " [button]" : " [button, off]"));
            Slider slider = go.GetComponent<Slider>();
            if (slider)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} [slider {1} of {2}..{3}]", path, slider.value, slider.minValue, slider.maxValue));
            Scrollbar scrollbar = go.GetComponent<Scrollbar>();
            if (scrollbar)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} [scrollbar {1:0.##}]", path, scrollbar.value));
            LayoutElement layout = go.GetComponent<LayoutElement>();
            if (layout)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} [layout {1:0.#} x {2:0.#}]", path, layout.preferredWidth, layout.preferredHeight));
            Image image = go.GetComponent<Image>();
            CanvasGroup group = go.GetComponent<CanvasGroup>();
            if (image && image.type == Image.Type.Filled)
                sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} fill={1:0.##}", path, image.fillAmount));
            else if (image && image.enabled && image.overrideSprite)
                sb.AppendLine(path + " image " + image.overrideSprite.name + (group && group.alpha < 1 ? string.Format(CultureInfo.InvariantCulture, " alpha={0:0.##}", group.alpha) : ""));
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (sprite && sprite.enabled && sprite.sprite)
                sb.AppendLine(path + " sprite " + sprite.sprite.name + " at " + go.transform.position
                    + (go.transform.localScale != Vector3.one ? " scale " + go.transform.localScale : "")
                    + (sprite.flipX ? " flipX" : "") + (sprite.flipY ? " flipY" : ""));
            LineRenderer line = go.GetComponent<LineRenderer>();
            if (line && line.enabled)
                sb.AppendLine(path + " [line]");
        }
        if (Camera.main)
            sb.AppendLine("camera: " + Camera.main.transform.position);
        if (Engine.Sounds.Count > 0)
            sb.AppendLine("sounds: " + string.Join(", ", Engine.Sounds.ConvertAll(clip => clip.name)));
        Engine.Sounds.Clear();
        return sb.ToString();
    }

    public static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
