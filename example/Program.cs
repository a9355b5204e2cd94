// The console start: does the host's part of Unity. It builds the scene that is loaded from the game's
// classes, runs frames, and turns typed commands into clicks and triggers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game from standard input: Main loads MainMenu and prints a status line, then passes
/// each nonblank line not starting with # to Command and prints the status again, until input ends
/// or Application.Quit has been called.
/// </summary>
public static class Host
{
    // The panels, cameras and signs whose state the status line shows.
    static List<GameObject> shown = new List<GameObject>();

    public static void Main()
    {
        Load("MainMenu");
        Console.WriteLine(Status());
        string line;
        // The quit flag is tested before the next read, so a command that calls Application.Quit
        // ends the loop without waiting for more input.
        while (!Application.quitAsked && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            Command(line);
            Console.WriteLine(Status());
        }
    }

    public static void Load(string scene)
    {
        // LoadScene calls this delegate directly, so it must be set first; left null, that call
        // would throw a NullReferenceException.
        SceneManager.build = Build;
        SceneManager.LoadScene(scene);
        // One frame runs Awake and Start of the new scripts, so the status line and the tests see
        // the scene after its start-up.
        Engine.Frame();
    }

    /// <summary>
    /// Builds a scene as it would stand in the editor. "Loading" stands for GamePlay: the loading
    /// screen's own script is not in the code.
    /// </summary>
    public static void Build(string scene)
    {
        // LoadScene has already destroyed the old objects; emptying the list keeps the status line
        // to this scene's panels.
        shown.Clear();
        // Any name but MainMenu builds the game scene below.
        if (scene == "MainMenu")
        {
            var menu = New("Canvas").AddComponent<CanvasMenu>();
            menu.gameObject.AddComponent<AudioSource>();
            menu.buttonSound = new AudioClip { name = "click" };
            menu.dailMainMenu = Panel("dailMainMenu", true);
            menu.dailExit = Panel("dailExit", false);
            menu.dialVehicleSelection = Panel("dialVehicleSelection", true);
            menu.dailLevelSelection = Panel("dailLevelSelection", true);
            menu.loading = Panel("loading", false);
            return;
        }
        var gm = New("GameManager").AddComponent<GameManager>();
        gm._audiosrc = gm.gameObject.AddComponent<AudioSource>();
        gm.horn = new AudioClip { name = "horn" };
        gm.siren = new AudioClip { name = "siren" };
        gm.btnSound = new AudioClip { name = "click" };
        gm.dailPause = Panel("dailPause", false);
        gm.dailGamePlay = Panel("dailGamePlay", false);
        gm.dailGameOver = Panel("dailGameOver", false);
        gm.dialLevelComplete = Panel("dialLevelComplete", false);
        gm.nextBtn = New("nextBtn", gm.dialLevelComplete);
        gm.dialNoCash = Panel("dialNoCash", false);
        gm.diaParkPouUp = Panel("diaParkPouUp", true);
        gm.pnSetting = Panel("pnSetting", false);
        gm.pnWait = Panel("pnWait", true);
        gm.pnWait.AddComponent<Image>();
        gm.hrnBtn = New("hrnBtn", gm.dailGamePlay);
        // The RectTransform replaces the panel's Transform, so gameMsgs, created next, is parented
        // under the RectTransform.
        gm.msnPanel = Panel("msnPanel", false).AddComponent<RectTransform>();
        gm.gameMsgs = New("gameMsgs", gm.msnPanel.gameObject).AddComponent<Text>();
        gm.CashTxt = New("CashTxt", gm.dailGamePlay).AddComponent<Text>();
        gm.m_text = New("m_text", gm.dailGamePlay).AddComponent<Text>();
        gm.m_leftTime = 240f;
        // Enumerable.Range(1, 10) gives Level1 to Level10, so the scene has ten levels; the tests
        // expect UnlockLevel to stop at that count.
        New("LevelManager").AddComponent<LevelManager>().Levels = Enumerable.Range(1, 10).Select(i => New("Level" + i)).ToArray();

        var bus = New("Bus");
        bus.AddComponent<Rigidbody>();
        bus.AddComponent<RCC_CarControllerV3>();
        var fuel = bus.AddComponent<Fuel_Manager>();
        // The gauge that holds the Animator is fuelImg's parent, so the tests reach the Animator
        // through fuelImg's parent.
        var gauge = New("FuelGauge", gm.dailGamePlay);
        gauge.AddComponent<Animator>();
        fuel.fuelImg = New("fuelImg", gauge).AddComponent<Image>();
        // Parented to the bus so that bus.transform.Find("InsideCam") reaches it; as a Panel it
        // also shows on the status line.
        Panel("InsideCam", false).transform.parent = bus.transform;
        // The tests expect 10 seconds of driving to take 10/200 off the gauge with this value.
        fuel.totalFuel = 200f;
        fuel.insideCamActiveTime = 3f;
        var inside = bus.AddComponent<Inside_Passengers>();
        inside.passengerOutPos = New("passengerOutPos").transform;
        inside.passengerOutPos.position = new Vector3(4f, 0f, 10f);
        inside.rPassenger = New("rPassenger", gm.dailGamePlay).AddComponent<Text>();
        // Three passengers and one of each stop; each gets its tag and a Collider, because the
        // trigger messages carry the other object's Collider.
        foreach (var tag in new[] { "passenger", "passenger", "passenger", "BusStop", "FuelStop" })
        {
            var other = New(tag);
            other.tag = tag;
            other.AddComponent<Collider>();
            if (tag == "passenger") other.AddComponent<Passenger_Controller>();
        }

        var follow = New("Camera").AddComponent<SmoothFollow>();
        // Each name must match a private instance field of SmoothFollow; otherwise GetField
        // returns null and the call throws.
        Serialize(follow, "target", bus.transform);
        Serialize(follow, "rotationDamping", 3f);
        Serialize(follow, "heightDamping", 2f);
        var activator = New("TimedObjectActivator").AddComponent<TimedObjectActivator>();
        // Each sign starts in the state opposite to its entry's action: signOn hidden, signOff and
        // signGone shown.
        activator.entries.entries = new[]
        {
            new TimedObjectActivator.Entry { target = Panel("signOn", false), action = TimedObjectActivator.Action.Activate, delay = 2f },
            new TimedObjectActivator.Entry { target = Panel("signOff", true), action = TimedObjectActivator.Action.Deactivate, delay = 2f },
            new TimedObjectActivator.Entry { target = Panel("signGone", true), action = TimedObjectActivator.Action.Destroy, delay = 3f },
        };
        var smoke = Panel("smoke", true);
        Panel("spark", true).transform.parent = smoke.transform;
        Serialize(smoke.AddComponent<TimedObjectDestructor>(), "m_TimeOut", 4f);
        Serialize(smoke.GetComponent<TimedObjectDestructor>(), "m_DetachChildren", true);
    }

    static GameObject New(string name, GameObject parent = null)
    {
        var g = new GameObject(name);
        g.transform.parent = parent?.transform;
        return g;
    }

    static GameObject Panel(string name, bool active)
    {
        var g = New(name);
        g.SetActive(active);
        shown.Add(g);
        return g;
    }

    // Sets a private [SerializeField] as Unity's serializer does from the scene file.
    static void Serialize(object script, string field, object value) =>
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);

    public static void Command(string line)
    {
        // Main passes only nonblank lines, so words has at least one entry; runs of spaces give no
        // empty words.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var bus = Object.FindObjectOfType<RCC_CarControllerV3>();
        switch (words[0])
        {
            // Load and Run advance their own frames, so these two cases return before the closing
            // frame.
            case "load":
                Load(words[1]);
                return;
            case "wait":
                // Invariant culture parses "1.5" the same under any locale; Run rounds seconds to
                // whole frames, so 1.5 gives 45.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return;
            case "speed":
                bus.speed = float.Parse(words[1], CultureInfo.InvariantCulture);
                break;
            case "stay":
            case "leave":
                // The search ignores activeInHierarchy, so it takes the first object with the tag
                // in creation order even when that object is hidden.
                var other = Engine.objects.FirstOrDefault(g => g.tag == words[1]);
                if (other == null) { Console.WriteLine("nothing here is tagged " + words[1]); return; }
                // Every script on the bus gets the message with the other object's Collider, as a
                // physics trigger would deliver it.
                bus.gameObject.SendMessage(words[0] == "stay" ? "OnTriggerStay" : "OnTriggerExit", other.GetComponent<Collider>());
                break;
            default:
                // A button's click: the first script in the scene with that public method.
                var script = Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>())
                    .FirstOrDefault(s => s.GetType().GetMethod(words[0]) != null);
                // Only active objects are searched, in creation order and then component order,
                // and GetMethod finds public methods only; "BtnPause" reaches the GameManager.
                if (script == null) { Console.WriteLine("no script here has " + words[0]); return; }
                var method = script.GetType().GetMethod(words[0]);
                // Each parameter takes the next word converted to its type; a missing word gives
                // null, which reflection passes as the default for a value type. Example:
                // "DamagingCar 0.5" calls DamagingCar(0.5f).
                method.Invoke(script, method.GetParameters().Select((p, i) => i + 1 < words.Length
                    ? Convert.ChangeType(words[i + 1], p.ParameterType, CultureInfo.InvariantCulture) : null).ToArray());
                break;
        }
        Engine.Frame();
    }

    public static string Status()
    {
        // g && drops destroyed panels, and activeInHierarchy drops panels under an inactive
        // parent.
        string s = SceneManager.GetSceneAt(0).name + " | on: " + string.Join(",", shown.Where(g => g && g.activeInHierarchy).Select(g => g.name));
        var gm = GameManager.instance;
        // After a load to MainMenu this is false even if instance still holds the old manager,
        // because Engine.Clear marked its components destroyed.
        if (gm)
        {
            // FindObjectOfType searches only active objects; fill is printed to three decimals,
            // and the briefing only while msnPanel itself is active.
            s += $" | cash {gm.CashTxt.text} | timer {gm.m_text.text} | passengers {Object.FindObjectOfType<Inside_Passengers>().rPassenger.text}"
                + $" | fuel {Object.FindObjectOfType<Fuel_Manager>().fuelImg.fillAmount:0.000}"
                + $" | wait overlay alpha {gm.pnWait.GetComponent<Image>().alpha}"
                + $" | camera {Object.FindObjectOfType<SmoothFollow>().transform.position}"
                + $" | briefing '{(gm.msnPanel.gameObject.activeSelf ? gm.gameMsgs.text : "")}'";
        }
        return s + $" | Level {Preferences.Instance.Level} UnlockLevel {Preferences.Instance.UnlockLevel} | timeScale {Time.timeScale}";
    }
}
