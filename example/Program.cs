// The example host: plays the Unity host's part for one job. It builds what the scene would hold (inactive
// first, serialized fields set as the scene loader sets them, then activated), calls what the engine and the
// scene's buttons call, advances frames and prints what happened.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using Toolkit;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one of seven commands, picked by the first argument. Each command builds the objects a
/// scene would hold for one script, drives it through the calls the engine and its buttons would
/// make, and prints the resulting state. Arguments after the first are split into key=value options
/// and plain words. Engine time moves only inside Frames, which feeds EngineLoop fixed 0.05 s
/// frames. The commands share process-wide state (the object list GameObject.Find searches, the
/// static fields of Application and Screen, the game's shared instances), so each run performs
/// exactly one command.
/// </summary>
static class Program
{
    static int Main(string[] args)
    {
        // An option splits at its first '=' only, so data=/tmp/a=b gives key data and value
        // /tmp/a=b. Giving the same key twice makes ToDictionary throw.
        Dictionary<string, string> options = args.Skip(1).Where(a => a.Contains('=')).ToDictionary(a => a.Split('=')[0], a => a.Substring(a.IndexOf('=') + 1));
        string[] words = args.Skip(1).Where(a => !a.Contains('=')).ToArray();
        switch (args.Length > 0 ? args[0] : "")
        {
            case "panel": Panel(); return 0;
            // Each name must match a field named m_ plus that name on the bar type. Setting must
            // be among them because Bar looks it up.
            case "home": Bar<HomeFunctionBtns>(options, "NOAD", "NOShake", "Shake", "Audio", "NOAudio", "Restore", "Setting"); return 0;
            case "gameover": Bar<GameOverFuntionBtns>(options, "NOAD", "NOShake", "Shake", "Audio", "NOAudio", "Restore", "Rank", "Setting"); return 0;
            case "label": Label(words, options); return 0;
            // Enum.Parse is case-sensitive here, so the type must be written DAY or NIGHT.
            case "skin": Skin((SkinType)Enum.Parse(typeof(SkinType), words[0])); return 0;
            case "adapt": Adapt(int.Parse(words[0]), int.Parse(words[1])); return 0;
            // Without installed=, Split gives one empty string, so no real package counts as
            // installed. Without data=, a pushad-data folder in the temp directory is used.
            case "pushad": return Pushad(words[0], words.Contains("ios"), options.GetValueOrDefault("installed", "").Split(','), options.GetValueOrDefault("data", Path.Combine(Path.GetTempPath(), "pushad-data")));
        }
        Console.WriteLine("usage: panel | home|gameover audio=on|off shake=on|off ad=on|off | label KEY [VALUE] [lang=LANGUAGE] | skin DAY|NIGHT | adapt WIDTH HEIGHT | pushad URL [ios] [installed=PKG,...] [data=DIR]");
        return 1;
    }

    /// <summary>
    /// Does the scene loader's part by writing an instance field by name through reflection,
    /// private ones included. A private field declared on a base class is not found, and an unknown
    /// name makes GetField return null, so SetValue throws.
    /// </summary>
    static void SetField(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Steps engine time in 0.05 s frames until at least seconds have passed. These are the host's
    /// only frames, so nothing driven by Update moves between calls.
    /// </summary>
    static void Frames(float seconds)
    {
        for (float time = 0; time < seconds; time += 0.05f)
        {
            EngineLoop.Frame(0.05f);
        }
    }

    // As Unity's event system: the click reaches onClick only while the button is enabled and its object active.
    static void Click(GameObject obj)
    {
        // The object must carry a Button; otherwise GetComponent gives null and the next line
        // throws.
        Button button = obj.GetComponent<Button>();
        Console.WriteLine("click " + obj.name + (button.isActiveAndEnabled ? "" : " (not clickable)"));
        if (button.isActiveAndEnabled)
        {
            button.onClick.Invoke();
        }
    }

    static void Panel()
    {
        GameObject panelObj = new GameObject("Panel");
        // The object is built inactive, so adding BasePanel does not run its Awake yet.
        // SetActive(true) below runs it once both tween lists are filled, as a scene load would.
        panelObj.SetActive(false);
        GameObject content = new GameObject("Content");
        content.transform.SetParent(panelObj.transform);
        Image shade = new GameObject("Shade").AddComponent<Image>();
        shade.transform.SetParent(panelObj.transform);
        BasePanel panel = panelObj.AddComponent<BasePanel>();
        // Content's ends are the origin and 1500 units down, and Shade's ends are opaque white and
        // alpha 0. Which end each stage uses is up to BasePanel.
        SetField(panel, "m_TweenerMoveList", new List<BasePanel.TweenerMoveObject> { new BasePanel.TweenerMoveObject { m_Object = content, m_StartValue = Vector3.zero, m_EndValue = new Vector3(0, -1500, 0) } });
        SetField(panel, "m_TweenerAphlaList", new List<BasePanel.TweenerAphlaObject> { new BasePanel.TweenerAphlaObject { m_Object = shade, m_StartColor = Color.white, m_EndColor = new Color(1, 1, 1, 0) } });
        panelObj.SetActive(true);
        Action print = () => Console.WriteLine("  active=" + panelObj.activeSelf + " Content=" + content.transform.localPosition + " Shade=" + shade.color);

        panel.Init();
        Console.WriteLine("after Init:");
        print();
        panel.Show(() => Console.WriteLine("  Show callback"));
        Frames(0.25f);
        // This second Show comes 0.25 s into the first, while its tweens may still run. The
        // printout shows how BasePanel treats the overlap and which callbacks fire.
        panel.Show(() => Console.WriteLine("  second Show callback"));
        Console.WriteLine("after a Show during the tween (0.25 s in):");
        print();
        Frames(0.3f);
        Console.WriteLine("after Show and 0.5 s of frames:");
        print();
        panel.Hide(() => Console.WriteLine("  Hide callback"));
        Frames(0.55f);
        Console.WriteLine("after Hide:");
        print();
    }

    /// <summary>
    /// Drives either button bar the same way. Refresh and Setting are reached by reflection because
    /// T is known only as a MonoBehaviour.
    /// </summary>
    static void Bar<T>(Dictionary<string, string> options, params string[] names) where T : MonoBehaviour
    {
        // The flags are set before the bar exists, so the bar finds them already in place when it
        // reads them. Any value other than exactly on, such as ON, counts as off.
        GameDataManager data = MonoSingleton<GameDataManager>.Instance;
        data.Audio = options.GetValueOrDefault("audio", "on") == "on";
        data.PhoneShake = options.GetValueOrDefault("shake", "on") == "on";
        data.AD = options.GetValueOrDefault("ad", "on") == "on";

        GameObject barObj = new GameObject(typeof(T).Name);
        barObj.SetActive(false);
        T bar = barObj.AddComponent<T>();
        Dictionary<string, GameObject> buttons = new Dictionary<string, GameObject>();
        foreach (string name in names)
        {
            GameObject button = new GameObject(name);
            button.transform.SetParent(barObj.transform);
            button.AddComponent<Button>();
            SetField(bar, "m_" + name, button);
            buttons[name] = button;
        }
        GameObject setting = buttons["Setting"];
        // Setting gets a nonzero start position, so the printed pos shows whether opening and
        // closing move it.
        setting.transform.localPosition = new Vector3(400, -800, 0);
        // A click calls T's public Setting method. It arrives only through Click, which checks
        // that the button is active and enabled.
        setting.GetComponent<Button>().onClick.AddListener(() => typeof(T).GetMethod("Setting").Invoke(bar, null));
        barObj.SetActive(true);
        Action<string> print = step =>
        {
            Console.WriteLine(step + ":");
            foreach (GameObject button in buttons.Values)
            {
                Console.WriteLine("  " + button.name.PadRight(8) + (button.activeSelf ? " shown " : " hidden") + " pos=" + button.transform.localPosition + " scale=" + button.transform.localScale
                    + (button == setting ? " angle=" + button.transform.localEulerAngles.z : ""));
            }
        };

        // Passes true as the only argument, so T's public Refresh must take exactly one parameter.
        typeof(T).GetMethod("Refresh").Invoke(bar, new object[] { true });
        print("after Refresh(true)");
        // The first click opens and a second comes 0.25 s later, mid-tween. After 0.3 s more the
        // state is printed, and the third click closes, with 0.6 s before the next print.
        Click(setting);
        Frames(0.25f);
        Click(setting);
        Frames(0.3f);
        print("after Setting (open) and 0.55 s");
        Click(setting);
        Frames(0.6f);
        print("after Setting (close) and 0.6 s");
        // Only the game-over bar is opened once more and then refreshed with no argument while
        // open.
        if (bar is GameOverFuntionBtns gameOver)
        {
            Click(setting);
            Frames(0.6f);
            gameOver.Refresh();
            print("after Setting (open) and Refresh()");
        }
    }

    static void Label(string[] words, Dictionary<string, string> options)
    {
        // The language is set before activation, so it is in place when the label's Awake runs.
        // lang must be a SystemLanguage name such as French, and English is used when it is
        // omitted.
        Application.systemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), options.GetValueOrDefault("lang", "English"));
        GameObject labelObj = new GameObject("Label");
        labelObj.SetActive(false);
        Text text = labelObj.AddComponent<Text>();
        LocalizationLable lable = labelObj.AddComponent<LocalizationLable>();
        SetField(lable, "key", words[0]);
        // With only a key given, value is null.
        SetField(lable, "value", words.Length > 1 ? words[1] : null);
        labelObj.SetActive(true);
        Console.WriteLine(text.text);
    }

    static Sprite Placeholder(string name)
    {
        return Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Sky gets a DAY and a NIGHT entry, while Ground gets only DAY. So NIGHT shows what UseSkin
    /// does with an object that has no entry of that type.
    /// </summary>
    static void Skin(SkinType type)
    {
        GameObject skinObj = new GameObject("Skin");
        skinObj.SetActive(false);
        SkinComponent skin = skinObj.AddComponent<SkinComponent>();
        List<SkinObject> list = new List<SkinObject>();
        foreach (string name in new[] { "Sky", "Ground" })
        {
            Image image = new GameObject(name).AddComponent<Image>();
            image.transform.SetParent(skinObj.transform);
            SkinObject item = new SkinObject { m_Texture = image };
            item.m_SkinInfos.Add(new SkinItem { m_Icon = Placeholder(name + "_day"), m_Type = SkinType.DAY });
            if (name == "Sky")
            {
                item.m_SkinInfos.Add(new SkinItem { m_Icon = Placeholder(name + "_night"), m_Type = SkinType.NIGHT });
            }
            image.sprite = item.m_SkinInfos[0].m_Icon;
            list.Add(item);
        }
        SetField(skin, "m_List", list);
        skinObj.SetActive(true);

        skin.Init();
        skin.UseSkin(type);
        foreach (SkinObject item in list)
        {
            // Prints each image as name: sprite name, e.g. Sky: Sky_day while the day sprite is
            // still set.
            Console.WriteLine(item.m_Texture.name + ": " + item.m_Texture.sprite.name);
        }
    }

    /// <summary>
    /// Sets the screen size and a 1080x1920 scaler matching height (1) before activation runs
    /// IphonexAdapt's Awake. The printout then shows whether IphonexAdapt changed
    /// matchWidthOrHeight for that size.
    /// </summary>
    static void Adapt(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        GameObject canvasObj = new GameObject("Canvas");
        canvasObj.SetActive(false);
        canvasObj.AddComponent<Canvas>();
        CanvasScaler scaler = canvasObj.AddComponent<CanvasScaler>();
        scaler.referenceResolution = new Vector2(1080, 1920);
        scaler.matchWidthOrHeight = 1;
        canvasObj.AddComponent<IphonexAdapt>();
        canvasObj.SetActive(true);
        Console.WriteLine("screen " + width + "x" + height + ": matchWidthOrHeight = " + scaler.matchWidthOrHeight);
    }

    /// <summary>
    /// Polls every 100 ms of wall-clock time, at most 150 times (about 15 s). No frames run
    /// meanwhile, so readiness can only come from work that proceeds outside EngineLoop.Frame.
    /// </summary>
    static bool WaitUntilCanShow(PushAd ad)
    {
        for (int i = 0; i < 150 && !ad.IsCanShow(); i++)
        {
            System.Threading.Thread.Sleep(100);
        }
        Console.WriteLine(ad.IsCanShow() ? "ready" : "not ready after 15 s, giving up");
        return ad.IsCanShow();
    }

    static void PrintObjects(Transform parent, string indent)
    {
        foreach (Transform child in parent)
        {
            Button button = child.GetComponent<Button>();
            SkeletonGraphic skeleton = child.GetComponent<SkeletonGraphic>();
            Console.WriteLine(indent + child.name + (child.gameObject.activeSelf ? "" : " (inactive)")
                + (skeleton != null && skeleton.material != null ? " spine=" + skeleton.material.mainTexture.name : "")
                + (button != null ? " button " + (button.enabled ? "enabled" : "disabled") : ""));
            PrintObjects(child, indent + "  ");
        }
    }

    // The game's part: callbacks, Init, then Show, clicks, the small window, a forced click and a refresh.
    static int Pushad(string url, bool ios, string[] installed, string data)
    {
        // The folder is created if missing and becomes persistentDataPath before PushAd is
        // obtained.
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        PushAd ad = PushAd.GetInstance();
        ad.strHttpUrl = url.TrimEnd('/') + "/";
        ad.logLevel = PushAd.LogLevel.LogLevel_Debug;
        ad.gameClick = (name, iosAppID) => Console.WriteLine("gameClick " + name + " " + iosAppID);
        ad.gameClose = (name, iosAppID) => Console.WriteLine("gameClose " + name + " " + iosAppID);
        ad.gamePrivacy = (name, iosAppID) => Console.WriteLine("gamePrivacy " + name + " " + iosAppID);
        ad.windowGameClick = (name, iosAppID) => Console.WriteLine("windowGameClick " + name + " " + iosAppID);
        ad.gameIsInstallApp = package => installed.Contains(package) ? 1 : 0;
        ad.Init(ios);
        if (!WaitUntilCanShow(ad))
        {
            return 1;
        }

        ad.Show();
        Frames(2);
        // Find sees active objects only, so null means no active object named PushAdCanvas.
        GameObject canvas = GameObject.Find("PushAdCanvas");
        if (canvas == null)
        {
            Console.WriteLine("not shown");
            return 1;
        }
        Console.WriteLine("current game: " + ad.GetCurrentGameName());
        PrintObjects(canvas.transform, "  ");
        Click(canvas.transform.Find("Play").gameObject);
        Click(canvas.transform.Find("Close").gameObject);
        Click(canvas.transform.Find("Privacy").gameObject);
        Transform content = canvas.transform.Find("PushAdScroll").Find("ViewPort").Find("Content");
        if (content.childCount > 0)
        {
            Click(content.GetChild(0).gameObject);
            Frames(2);
            Console.WriteLine("current game: " + ad.GetCurrentGameName());
        }

        // The small window may be absent. When present, its video URL is printed if it has a
        // VideoPlayer, and it is clicked, so it must carry a Button.
        GameObject window = ad.GetWindowGame();
        if (window != null)
        {
            UnityEngine.Video.VideoPlayer video = window.GetComponent<UnityEngine.Video.VideoPlayer>();
            Console.WriteLine("window: " + window.name + (video != null ? " video=" + video.url : ""));
            Click(window);
        }
        ad.ForceClickGame();

        ad.HideAndRefresh();
        if (!WaitUntilCanShow(ad))
        {
            return 1;
        }
        ad.Show();
        Frames(2);
        // canvas is still the object found after the first Show, so this prints whether that same
        // object is active again.
        Console.WriteLine("after HideAndRefresh and Show, current game: " + ad.GetCurrentGameName() + ", shown: " + canvas.activeSelf);
        ad.Hide();
        Console.WriteLine("after Hide, shown: " + canvas.activeSelf);
        return 0;
    }
}
