// The host's part of the Unity engine for this game (see README.md): builds scene 0 (loading) and scene 1 (the
// game) in code, runs frames on the stand-in in stubs/UnityEngine, and reads typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

Host.Start();
Console.WriteLine(Host.Status());
string line;
// The loop ends when the game has quit or when the input ends and ReadLine returns null; HasQuit
// is checked first, so a quit stops the loop without waiting for another line.
while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
{
    // A rejected line runs no frame, because Command returns false before it calls Release or
    // Frame.
    Console.WriteLine(Host.Command(line) ? Host.Status() : "unknown command: " + line);
    if (Engine.HasQuit)
        Console.WriteLine("The game quit.");
}

/// <summary>
/// Host builds scenes for Engine through the BuildScene callback, turns typed lines into held keys,
/// trigger entries and button presses followed by frames, and sums up scene 1 in one status line.
/// Build(1) reassigns its static fields, so after a restart they point at the new scene's objects.
/// </summary>
public static class Host
{
    // Scene 1's parts that the commands and the status line use, set anew each time it is built.
    public static CarCs Car;
    public static Collider CarBody, DropZone;
    public static List<Collider> TreeTriggers;
    public static GameObject ExitButton;

    /// <summary>
    /// Opens scene 0 and runs frames until Loading lets scene 1 open.
    /// </summary>
    public static void Start()
    {
        // This must be set before Open, because Engine's Load calls it at once and again each time
        // a later scene load happens.
        Engine.BuildScene = Build;
        Engine.Open(0);
        while (Engine.Scene == 0)
            Engine.Frame();
    }

    /// <summary>
    /// Builds a scene as its scene file would, wired field by field as in the Inspector; art is left out.
    /// </summary>
    public static void Build(int scene)
    {
        if (scene == 0)
        {
            Make("Loading").AddComponent<Loading>().txtl = Add<Text>("txtl");
            return;
        }
        // The four wheel colliders are children of the car, so Rigidbody.Step finds them through
        // GetComponentsInChildren and their torques move the car body.
        GameObject car = Make("Car");
        Car = car.AddComponent<CarCs>();
        Car.gs = new List<Transform>();
        Car.RigitBody = car.AddComponent<Rigidbody>();
        CarBody = car.AddComponent<Collider>();
        Car.WL = Add<WheelCollider>("WL", car);
        Car.WR = Add<WheelCollider>("WR", car);
        Car.RL = Add<WheelCollider>("RL", car);
        Car.RR = Add<WheelCollider>("RR", car);
        // WheelSet and its four wheels are top-level objects, not children of the car.
        Car.WheelSet = Make("WheelSet");
        Car.W1 = Make("W1", Car.WheelSet);
        Car.W2 = Make("W2", Car.WheelSet);
        Car.W3 = Make("W3", Car.WheelSet);
        Car.W4 = Make("W4", Car.WheelSet);

        Car.CandyBox = Make("CandyBox");
        // Each candy's Rigidbody is wired into cfb1 to cfb36, and its collider sits on the child
        // tagged "CB". The drop command uses that child's collider, since the candy object has
        // none of its own.
        for (int i = 1; i <= 36; i++)
        {
            GameObject candy = Make("Candy" + i, Car.CandyBox, "Candy");
            // The field name is built from the loop index, so it is set by reflection; a name that
            // does not exist makes GetField return null and the call throw.
            Wire(Car, "cfb" + i, candy.AddComponent<Rigidbody>());
            Make("CB", candy, "CB").AddComponent<Collider>();
        }
        TreeTriggers = new List<Collider>();
        for (int i = 1; i <= 10; i++)
        {
            GameObject tree = Make("Tree" + i);
            Wire(Car, "t" + i, tree);
            Lights(tree);
            // The trigger is a child of its tree, and Status reads the trigger's parent to find
            // that tree's lights.
            TreeTriggers.Add(Make("Trigger", tree, "T" + i).AddComponent<Collider>());
        }

        Car.ut = Make("ut", null, "Do0").AddComponent<Text>();
        Car.ct = Add<Text>("ct");
        Car.ct.text = "0/30";
        Car.PauseMenuObj = Make("PauseMenuObj");
        Car.MT = Add<Text>("MT", Car.PauseMenuObj);
        Car.MI1 = Add<Text>("MI1", Car.PauseMenuObj);
        Car.MI2 = Add<Text>("MI2", Car.PauseMenuObj);
        Car.MI3 = Add<Text>("MI3", Car.PauseMenuObj);
        Car.MT.text = "Paused";
        Car.MI1.text = "Esc: Resume";
        Car.MI2.text = "R: Restart";
        Car.MI3.text = "P: Exit";
        // The exit button is under PauseMenuObj, so while the menu is hidden the button is not
        // active in the hierarchy and the exit command finds no handler.
        ExitButton = Make("Exit", Car.PauseMenuObj);
        ExitButton.AddComponent<Exit>().btn = ExitButton.AddComponent<Button>();
        Car.PauseMenuObj.SetActive(false);

        Car.MapCam = Make("MapCam");
        Car.MapCam.SetActive(false);
        Car.DefCam = Make("DefCam");
        Car.nili = Make("nili");
        Car.dyli = Make("dyli");
        Car.dyli.AddComponent<TreeAnimate>();
        // These lights are switched off and dyli is made inactive, so Engine sends no messages to
        // the TreeAnimate script on dyli until dyli is activated.
        foreach (Light light in Lights(Car.dyli))
            light.enabled = false;
        Car.dyli.SetActive(false);

        GameObject zone = Make("DropZone");
        CandyDrop drop = zone.AddComponent<CandyDrop>();
        DropZone = zone.AddComponent<Collider>();
        // The drop zone's script is handed the same text objects that the car uses.
        drop.tdi = Car.ut;
        drop.pm = Car.PauseMenuObj;
        drop.tt = Car.MT;
        drop.t1 = Car.MI1;
        drop.t2 = Car.MI2;
        drop.t3 = Car.MI3;
    }

    private static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        GameObject obj = new GameObject(name) { tag = tag };
        // Objects join Engine's list when they are constructed; a null parent leaves the object at
        // the top level.
        obj.transform.parent = parent?.transform;
        return obj;
    }

    private static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    private static void Wire(object script, string field, object value) => script.GetType().GetField(field).SetValue(script, value);

    /// <summary>
    /// Makes three children named Light1 to Light3; the tree loop ignores the returned array.
    /// </summary>
    private static Light[] Lights(GameObject parent) => new[] { Add<Light>("Light1", parent), Add<Light>("Light2", parent), Add<Light>("Light3", parent) };

    /// <summary>
    /// Releases the keys of the command before and runs one frame.
    /// </summary>
    public static void Release()
    {
        // Holding no keys lifts them all; this also makes a key held by the previous command
        // register as newly pressed if the next command holds it again.
        Input.Hold();
        Engine.Frame();
    }

    /// <summary>
    /// Runs one typed command: KEY[+KEY...] [FRAMES], tree N, drop or exit. False when it is not one.
    /// </summary>
    public static bool Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        int number = 1;
        // A single word runs one frame. More than two words, or a second word that is not an
        // integer, is rejected.
        if (words.Length == 0 || words.Length > 2 || words.Length == 2 && !int.TryParse(words[1], out number))
            return false;
        // "tree 0" and "tree 11" fall through to key parsing, where "tree" is not a KeyCode, so
        // they are rejected.
        if (words[0] == "tree" && words.Length == 2 && number >= 1 && number <= 10)
        {
            Release();
            Collider trigger = TreeTriggers[number - 1];
            // A tree whose trigger is already inactive gets no entry, but the command still runs a
            // frame and returns true.
            if (trigger.gameObject.activeInHierarchy)
                Engine.Enter(CarBody, trigger);
        }
        else if (words[0] == "drop" && words.Length == 1)
        {
            Release();
            // Only active candy bodies are searched, and the first one still tagged "Candy" is
            // chosen; if there is none, nothing is entered.
            GameObject candy = Car.CandyBox.GetComponentsInChildren<Rigidbody>().Select(body => body.gameObject).FirstOrDefault(obj => obj.tag == "Candy");
            if (candy != null)
                Engine.Enter(candy.GetComponentsInChildren<Collider>()[0], DropZone);
        }
        else if (words[0] == "exit" && words.Length == 1)
        {
            Release();
            // A press reaches the button's object as the event system sends it, and only while it is shown.
            foreach (IPointerDownHandler handler in ExitButton.GetComponentsInChildren<IPointerDownHandler>())
                handler.OnPointerDown(new PointerEventData());
        }
        else
        {
            List<KeyCode> keys = new List<KeyCode>();
            foreach (string name in words[0].Split('+'))
            {
                // Enum.TryParse also accepts numbers such as "3" and is case-sensitive; the letter
                // check rejects numeric names, so "w" and "3" are both refused.
                if (!Enum.TryParse(name, out KeyCode key) || !char.IsLetter(name[0]))
                    return false;
                keys.Add(key);
            }
            Release();
            // For example, "W 20" holds W for 20 frames; GetKeyDown is true only in the first of
            // them.
            Input.Hold(keys.ToArray());
            for (int i = 0; i < number; i++)
                Engine.Frame();
            return true;
        }
        Engine.Frame();
        return true;
    }

    public static string Status()
    {
        if (Engine.Scene == 0)
            return "scene 0 (loading)";
        // A tree is listed if any of its lights is on, even on an inactive object. Lights on dyli
        // are not counted while dyli is inactive, since that search leaves out inactive objects.
        string lit = string.Join(",", Enumerable.Range(1, 10).Where(i => TreeTriggers[i - 1].transform.parent.gameObject.GetComponentsInChildren<Light>(true).Any(light => light.enabled)));
        // The box itself is untagged, so only candies still tagged "Candy" are counted.
        int candies = Car.CandyBox.GetComponentsInChildren<Transform>(true).Count(candy => candy.tag == "Candy");
        string menu = $"{(Car.PauseMenuObj.activeSelf ? "on" : "off")} [{Car.MT.text}|{Car.MI1.text}|{Car.MI2.text}|{Car.MI3.text}]";
        int winLights = Car.dyli.GetComponentsInChildren<Light>().Count(light => light.enabled);
        return $"scene 1 | {Car.Status} | speed {Car.RigitBody.velocity.z:0.##} at z {Car.transform.position.z:0.##}"
            + $" | steer {Car.WL.steerAngle} motor {Car.WL.motorTorque} brake {Car.WL.brakeTorque} | wheel spin {Car.W1.transform.rotation.eulerAngles.x:0.##}"
            + $" | hint \"{Car.ut.text.Replace("\n", "\\n")}\" | score {Car.ct.text} | menu {menu} | map {(Car.MapCam.activeSelf ? "on" : "off")}"
            + $" | lit trees [{lit}] | win lights {winLights} | candies in box {candies}";
    }
}
