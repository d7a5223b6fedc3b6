// Stand-in for the Unity player: it builds each scene's objects in code (engine
// scenes are not written as files), starts them, and reads one command a line from standard input:
// click/press/release PATH, drag PATH X Y, slide PATH VALUE, type PATH TEXT, key NAME, wait SECONDS,
// show [PATH], quit. It prints what the game does: logs, sounds started, scene loads.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class Player
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Console.InputEncoding = Encoding.UTF8;
        Load(args.Length > 0 ? args[0] : "Login");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Do(line);
    }

    static Player()
    {
        SceneManager.builders["Login"] = Login;
        ToolScenes();
    }
    static partial void ToolScenes();

    /// <summary>Loads a scene and runs its first frame, so Start has run.</summary>
    public static void Load(string scene)
    {
        SceneManager.Load(scene);
        Engine.Step();
    }

    public static void Wait(float seconds)
    {
        for (int i = Mathf.RoundToInt(seconds / Engine.FrameTime); i > 0 && !Engine.quit; i--) Engine.Step();
    }

    /// <summary>Runs one typed command.</summary>
    public static void Do(string line)
    {
        line = line.Trim();
        if (line == "" || line.StartsWith("#")) return;
        string verb = line.Split(' ')[0], rest = line.Substring(verb.Length).Trim();
        try
        {
            switch (verb)
            {
                case "click": case "press": case "release": Tap(verb, rest); break;
                case "drag":
                    {
                        var (path, args) = Split(rest, 2);
                        var g = Target(path);
                        if (g == null) return;
                        Input.mousePosition = new Vector3(Number(args[0]), Number(args[1]), 0);
                        g.SendMessage("OnDragOver");
                        g.SendMessage("OnDragDropRelease", Camera().ScreenToWorldPoint(Input.mousePosition));
                        break;
                    }
                case "slide":
                    {
                        var (path, args) = Split(rest, 1);
                        var g = Target(path);
                        if (g == null) return;
                        g.SendMessage("OnPress", true);
                        var bar = g.GetComponents<UIProgressBar>().FirstOrDefault(b => b.enabled);
                        if (bar != null) bar.value = Number(args[0]);
                        g.SendMessage("OnPress", false);
                        break;
                    }
                case "type":
                    {
                        var words = rest.Split(' ');
                        for (int k = 1; k <= words.Length; k++)
                        {
                            var g = Find(string.Join(" ", words.Take(k)));
                            if (g == null) continue;
                            g.GetComponent<UILabel>().text = string.Join(" ", words.Skip(k));
                            break;
                        }
                        break;
                    }
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
                case "wait": Wait(Number(rest)); return;
                case "show": Show(rest == "" ? null : Find(rest), rest); return;
                case "quit": Engine.quit = true; return;
                default: Engine.Output("unknown command: " + verb); return;
            }
        }
        catch (Exception e) { Engine.LogException(e); }
        Engine.Step();
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static (string, string[]) Split(string rest, int numbers)
    {
        var words = rest.Split(' ');
        return (string.Join(" ", words.Take(words.Length - numbers)), words.Skip(words.Length - numbers).ToArray());
    }

    public static Camera Camera()
    {
        var g = GameObject.Find("UI Root/Camera");
        return g != null ? g.GetComponent<Camera>() : Engine.Roots().Select(r => r.GetComponentInChildren<Camera>()).First(c => c != null);
    }

    /// <summary>The object at a path from a root, inactive ones included.</summary>
    public static GameObject Find(string path)
    {
        var parts = path.Split(new[] { '/' }, 2);
        foreach (var r in Engine.Roots())
            if (r.name == parts[0])
            {
                var t = parts.Length == 1 ? r.transform : r.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
        return null;
    }

    /// <summary>An object that takes the pointer: active, and with no switched-off BoxCollider2D.</summary>
    static GameObject Target(string path)
    {
        var g = Find(path);
        if (g == null) { Engine.Output("no object " + path); return null; }
        var box = g.GetComponent<BoxCollider2D>();
        if (!g.activeInHierarchy || box != null && !box.enabled) { Engine.Output(path + " takes no tap"); return null; }
        return g;
    }

    static void Tap(string verb, string path)
    {
        var g = Target(path);
        if (g == null) return;
        Input.mousePosition = Camera().WorldToScreenPoint(g.transform.position);
        if (verb != "release") { Input.PressMouse(true); g.SendMessage("OnPress", true); }
        if (verb != "press") { Input.PressMouse(false); g.SendMessage("OnPress", false); }
        if (verb == "click") g.SendMessage("OnClick");
    }

    static void Show(GameObject from, string path)
    {
        if (from == null && path != "") { Engine.Output("no object " + path); return; }
        foreach (var g in from == null ? Engine.Roots() : new[] { from }) Show(g, 0);
    }
    static void Show(GameObject g, int depth)
    {
        if (!g.activeInHierarchy) return;
        var p = g.transform.localPosition;
        var parts = g.GetComponents<Component>().Select(State).Where(s => s != null).ToArray();
        Engine.Output(new string(' ', depth * 2) + g.name + (p == Vector3.zero ? "" : " " + p) + (parts.Length == 0 ? "" : " [" + string.Join(", ", parts) + "]"));
        foreach (Transform t in g.transform) Show(t.gameObject, depth + 1);
    }
    static string State(Component c)
    {
        string off = c is Behaviour b && !b.enabled ? " off" : "";
        float alpha = c is UIWidget w ? w.alpha : c is UIPanel panel ? panel.alpha : 1;
        if (alpha < 1) off = " alpha " + Number(alpha) + off;
        string rgb = c is UIWidget colored ? string.Join(", ", new[] { colored.color.r, colored.color.g, colored.color.b }.Select(v => Number(Mathf.Clamp01(v)))) : "1, 1, 1";
        if (rgb != "1, 1, 1") off = " color (" + rgb + ")" + off; // as drawn: NGUI clamps each channel to 0..1
        switch (c)
        {
            case Transform _: case UIEventListener _: return null;
            case UILabel l: return "label \"" + l.text + "\"" + off;
            case UISprite s: return "sprite \"" + s.spriteName + "\"" + off;
            case UITexture t: return "texture" + (t.mainTexture == null ? "" : " \"" + t.mainTexture.name + "\"") + off;
            case UIProgressBar bar: return "slider " + Number(bar.value) + off;
            case UIToggle toggle: return "toggle " + (toggle.value ? "on" : "off");
            case AudioSource a: return "audio" + (a.clip == null ? "" : " " + a.clip.name) + (a.isPlaying ? " playing" : "");
            case LineRenderer l: return "line" + string.Concat(Enumerable.Range(0, l.positionCount).Select(i => " " + l.GetPosition(i)));
            case SpriteRenderer r: return "renderer" + (r.sprite == null ? "" : " \"" + r.sprite.name + "\"");
            default: return c.GetType().Name + off;
        }
    }
    static string Number(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }

    // ---- scene builders ----

    /// <summary>An object under parent (a root when null) with these components.</summary>
    public static GameObject Make(string name, GameObject parent, params Type[] components)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        foreach (var t in components) g.AddComponent(t);
        return g;
    }

    /// <summary>The Login scene: UI Root with its camera, the game's managers, the UFO and the title screen.</summary>
    static void Login()
    {
        var root = Make("UI Root", null);
        root.transform.localScale = Vector3.one * (2f / Screen.height);
        var camera = Make("Camera", root, typeof(Camera), typeof(MyDepthOfField));
        camera.GetComponent<MyDepthOfField>().enabled = false;
        Make("Mgr", root, typeof(MainMgr), typeof(SoundBase), typeof(GuanKaInit), typeof(AudioSource));
        var btn = Make("btn", root);
        var ufo = btn.AddComponent<UFO>();
        ufo.Mgr = Find("UI Root/Mgr");
        ufo.space = Make("space", btn, typeof(UITexture));
        ufo.sky = Make("sky", btn, typeof(UITexture), typeof(BoxCollider2D));
        ufo.sky.GetComponent<BoxCollider2D>().enabled = false;
        ufo.earth = Make("earth", btn, typeof(UITexture));
        ufo.earth.transform.localPosition = new Vector3(0, -300, 0);
        ufo.ufo = Make("UFO", ufo.earth, typeof(AudioSource), typeof(BoxCollider2D));
        ufo.ufo.transform.localPosition = new Vector3(-200, 400, 0);
        ufo.ufo.transform.localScale = Vector3.one * 0.5f;
        Make("lab", ufo.ufo, typeof(UILabel));
        Make("ufo", ufo.ufo, typeof(SpriteRenderer));
        Make("fire", ufo.ufo, typeof(EllipsoidParticleEmitter));
        ufo._starsTX = Make("starsTX", btn, typeof(UISprite));
        ufo._btn_跳过开场动画 = Make("skip", btn, typeof(UISprite), typeof(BoxCollider2D));
        ufo._btnGrid = Make("btnGrid", btn, typeof(UISprite));
        ufo._btnGrid.SetActive(false);
        ufo._btn_开始游戏 = Make("start", ufo._btnGrid, typeof(UISprite), typeof(BoxCollider2D));
        ufo._btn_关于 = Make("about", ufo._btnGrid, typeof(UISprite), typeof(BoxCollider2D));
        ufo._btn_关于.transform.localPosition = new Vector3(0, -120, 0);

        var connect = Make("Connect", btn).AddComponent<Connect>();
        connect._btn = Make("btn", connect.gameObject, typeof(UISprite));
        connect._lab = Make("lab", connect.gameObject).AddComponent<UILabel>();
        var pass = Make("GuanKaPass", btn).AddComponent<GuanKaPass>();
        pass._btn = Make("btn", pass.gameObject, typeof(UISprite));
        pass._lab = Make("lab", pass.gameObject).AddComponent<UILabel>();
    }
}
