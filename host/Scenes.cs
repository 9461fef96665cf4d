// The two scenes of the Unity project, built in code as the engine would load them: every object,
// serialized field and wiring of buttons, toggles and sliders. Sounds are blank named clips.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    // Input actions are assets: they outlive the scenes. The start is their device.
    public static readonly InputAction Point = new InputAction();
    /// <summary>
    /// Point carries a screen position in pixels as a Vector2. Click carries the float 1 sent by
    /// the click command.
    /// </summary>
    public static readonly InputAction Click = new InputAction();
    /// <summary>
    /// Every fuel prefab gets layer 6, and the scoop's mask is 1 &lt;&lt; 6 = 64, so that mask
    /// selects only fuel.
    /// </summary>
    public const int FuelLayer = 6;

    public static void Register()
    {
        SceneManager.Register("MainScene", BuildMain);
        SceneManager.Register("LevelScene", BuildLevel);
    }

    private static void BuildMain()
    {
        Add<GameManager>(Obj("GameManager"));
        PlaySounds music = Sounds("Music", "MenuTheme");
        GameObject canvas = Obj("Canvas");
        MainUI ui = Add<MainUI>(canvas, "_playSounds", music);
        Btn("BtnNewGame", canvas, ui.NewGame);
        Btn("BtnSettings", canvas, ui.Settings);
        Btn("BtnUpgrades", canvas, ui.ViewUpPanel);
        Btn("BtnQuit", canvas, ui.Quit);
        // The lambda parameter n is captured per button, so BtnLevel1 calls LoadScene(0) and
        // BtnLevel5 calls LoadScene(4).
        Button[] levels = Enumerable.Range(0, 5).Select(n => Btn($"BtnLevel{n + 1}", canvas, () => ui.LoadScene(n))).ToArray();

        // Panels start inactive, so GameObject.Find cannot see the controls inside them until the
        // panel opens.
        GameObject settings = Panel("SettingsPanel", canvas);
        Toggle tglFone = Add<Toggle>(Obj("TglFone", settings));
        // The handlers drop the new value. MainUI reaches these controls through the fields set at
        // the end of this method.
        tglFone.onValueChanged += _ => ui.ChangeSoundFone();
        Toggle tglEffects = Add<Toggle>(Obj("TglEffects", settings));
        tglEffects.onValueChanged += _ => ui.ChangeSoundEffects();
        Slider sldFone = Add<Slider>(Obj("SldFone", settings));
        sldFone.onValueChanged += _ => ui.ChangeVolumeFone();
        Slider sldEffects = Add<Slider>(Obj("SldEffects", settings));
        sldEffects.onValueChanged += _ => ui.ChangeVolumeEffects();
        Btn("BtnCloseSettings", settings, ui.CloseSettings);

        GameObject up = Panel("UpPanel", canvas);
        GameObject hint = Panel("HintPanel", up);
        // The hint panel is a child of the upgrade panel, so it can only be active in the
        // hierarchy while that panel is open.
        UpSkils skils = Add<UpSkils>(up, "txtGold", Txt("TxtGold", up), "txtHint", Txt("TxtHint", hint), "hintPanel", hint);
        // One button for each price UpSkils has: fuel, clicks, belts, boxes, scoop size.
        int[] columns = { 7, 5, 3, 2, 2 };
        var ups = new List<Button>();
        for (int row = 1; row <= columns.Length; row++)
        {
            for (int col = 0; col < columns[row - 1]; col++)
            {
                // Row 1 gives ids 10 to 16, row 2 gives 20 to 24, row 3 gives 30 to 32, and rows 4
                // and 5 give 40, 41 and 50, 51: nineteen buttons.
                int id = row * 10 + col;
                // id is declared inside the loop, so each lambda keeps its own value.
                Button b = Btn($"BtnUp{id}", up, () => skils.OnUpBtnClick(id));
                Add<Image>(b.gameObject);
                Add<HintButton>(b.gameObject, "id", id, "upSkils", skils);
                ups.Add(b);
            }
        }
        Set(skils, "btnUps", ups.ToArray());
        // EndEdit runs before the panel is closed.
        Btn("BtnEndEdit", up, () => { skils.EndEdit(); ui.CloseUpPanel(); });

        // These fields are wired last, once every control exists. A name that matches no field
        // makes Set throw.
        Set(ui, "btnLevels", levels, "_settingsPanel", settings, "_upPanel", up, "_sliderFone", sldFone,
            "_sliderEffects", sldEffects, "_togleFone", tglFone, "_togleEffects", tglEffects);
    }

    // Table: belts run along x in rows z = -1, 0, 1 ... from SpawnLenta at x -6; boxes wait at
    // z -2.55; the boiler stands right of them at x 5 with its load point above.
    private static void BuildLevel()
    {
        Add<GameManager>(Obj("GameManager"));
        // The camera sits ten above the table. By its mapping, pixel (960, 540) at depth 10 falls
        // on (0, 0, 0), the scoop's x and z.
        Camera camera = Add<Camera>(Obj("Main Camera", null, 0, 10, 0));
        PlaySounds music = Sounds("Music", "LevelTheme");
        // Clip 0 is Click, the number SoundType.Click gives, and clip 1 is BoxHit.
        PlaySounds effects = Sounds("Effects", "Click", "BoxHit");

        GameObject canvas = Obj("Canvas");
        GameObject win = Panel("WinPanel", canvas);
        GameObject loss = Panel("LossPanel", canvas);
        LevelUI ui = Add<LevelUI>(canvas, "_playFone", music, "_playSounds", effects,
            "imgTime", Img("ImgTime", canvas), "imgTemp", Img("ImgTemp", canvas), "imgClick", Img("ImgClick", canvas),
            "txtTime", Txt("TxtTime", canvas), "txtTemp", Txt("TxtTemp", canvas), "txtClick", Txt("TxtClick", canvas),
            "txtMany", Txt("TxtMany", canvas), "txtCond1", Txt("TxtCond1", canvas), "txtCond2", Txt("TxtCond2", canvas),
            "txtGold", Txt("TxtGold", win), "winPanel", win,
            "txtNotTime", Txt("TxtNotTime", loss), "txtMonet", Txt("TxtMonet", loss), "lossPanel", loss);
        Btn("WinMenu", win, ui.LoadMenu);
        Btn("WinRestart", win, ui.Restart);
        Btn("LossMenu", loss, ui.LoadMenu);
        Btn("LossRestart", loss, ui.Restart);

        // Fuel kinds 0 to 9: later kinds burn longer and hotter, light later and cool faster.
        GameObject[] fuels = new GameObject[10];
        // Kind 4, for one, gets multGradus 2, timeFire 28, timeIgnition 3 and coolCoef 1.4.
        for (int k = 0; k < fuels.Length; k++)
        {
            // Prefabs stay out of the scene, and only copies made by Instantiate take part in it.
            fuels[k] = GameObject.Prefab($"Fuel{k}");
            fuels[k].tag = "Fuel";
            fuels[k].layer = FuelLayer;
            Add<BoxCollider>(fuels[k], "size", Vector3.one * 0.5f);
            Add<FuelData>(fuels[k], "id", k, "multGradus", 1f + 0.25f * k, "timeFire", 20f + 2 * k,
                "timeIgnition", 1f + 0.5f * k, "coolCoef", 1f + 0.1f * k);
        }
        GameObject lenta = GameObject.Prefab("Lenta");
        // The belt is six long along x, the direction the belts run.
        Add<BoxCollider>(lenta, "size", new Vector3(6, 0.2f, 0.8f));
        Add<LentaControl>(lenta);

        // Obj sets world positions, so the load point sits at height 5 over the boiler's x and z.
        GameObject kotel = Obj("Kotel", null, 5, -0.5f, -2.55f);
        GameObject load = Obj("KotelLoadPoint", kotel, 5, 5, -2.55f);
        // Box4 gets size 4 and width 1.8, and Box6 gets size 6 and width 2.8.
        LevelManager lm = Add<LevelManager>(Obj("LevelManager"), "fuelPieces", fuels,
            "boxPrefabs", new[] { Box("Box4", 4, 1.8f), Box("Box6", 6, 2.8f) },
            "kotelLoadPoint", load.transform, "kotel", kotel.transform, "levelUI", ui);
        // A 2-unit trigger cube centred on the boiler.
        Add<BoxCollider>(kotel, "isTrigger", true, "size", new Vector3(2, 2, 2));
        Add<KotelControl>(kotel, "levelManager", lm, "ps_Par", Add<ParticleSystem>(Obj("Steam", kotel, 5, 1, -2.55f)),
            "hinge", Add<HingeJoint>(Obj("Valve", kotel, 6, 1, -2.55f)));

        Add<SpawnLenta>(Obj("SpawnLenta", null, -6, 0, 0), "lentaPrefab", lenta, "levelManager", lm);
        // The spawn trigger touches only the first belt of each row; the dead one is past the table.
        foreach ((string tag, float x) in new[] { ("SpawnTrigger", -8f), ("DeadTrigger", 16f) })
        {
            // Each trigger's tag is its name, so the two can be told apart with CompareTag.
            GameObject t = Obj(tag, null, x, 0, 1);
            t.tag = tag;
            Add<BoxCollider>(t, "isTrigger", true, "size", new Vector3(0.2f, 2, 6));
        }

        GameObject scoop = Obj("Scoop", null, 0, 1, 0);
        // With drag 15, the stub physics keeps 1 - 15 × deltaTime of the velocity each frame,
        // which is 0.7 at a deltaTime of 0.02.
        Add<Rigidbody>(scoop, "drag", 15f);
        // RectMovement gets references to the same Point and Click actions that the start
        // performs.
        Add<RectMovement>(scoop, "speed", 20f, "clickDelay", 0.5f, "levelManager", lm, "_playerCamera", camera,
            "moveAction", InputActionReference.Create(Point), "clickAction", InputActionReference.Create(Click),
            "_fuelLayerMask", (LayerMask)(1 << FuelLayer));
    }

    // A box prefab: a trigger that holds the slots at y 1.5 and 2.5, above the flying pieces, and a door.
    private static GameObject Box(string name, int size, float width)
    {
        // The prefab sits at the origin, so the door's world y of -0.7 is the bottom of the
        // 1.4-high trigger, and copies keep it as a local offset.
        GameObject box = GameObject.Prefab(name);
        Add<BoxCollider>(box, "isTrigger", true, "size", new Vector3(width, 1.4f, 1.2f));
        Add<BoxControl>(box, "size", size);
        GameObject door = Obj("Door", box, 0, -0.7f, 0);
        Add<HingeJoint>(door);
        Add<DoorOpenControl>(door);
        return box;
    }

    /// <summary>
    /// The parent is set before the position, and the position setter works in world space, so x, y
    /// and z are world coordinates even under a parent.
    /// </summary>
    private static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    private static GameObject Panel(string name, GameObject parent)
    {
        GameObject panel = Obj(name, parent);
        panel.SetActive(false);
        return panel;
    }

    private static Button Btn(string name, GameObject parent, Action onClick)
    {
        Button b = Add<Button>(Obj(name, parent));
        b.onClick += onClick;
        return b;
    }

    private static Text Txt(string name, GameObject parent) => Add<Text>(Obj(name, parent));

    private static Image Img(string name, GameObject parent) => Add<Image>(Obj(name, parent));

    private static PlaySounds Sounds(string name, params string[] clips)
    {
        GameObject go = Obj(name);
        // Clips are empty objects that only carry a name. The AudioSource is added first so it can
        // be handed over in the same call.
        return Add<PlaySounds>(go, "_clips", clips.Select(c => new AudioClip { name = c }).ToArray(),
            "_source", go.AddComponent<AudioSource>());
    }

    /// <summary>
    /// Adds the component, then sets its fields from the name and value pairs.
    /// </summary>
    private static T Add<T>(GameObject go, params object[] fields) where T : Component, new() => Set(go.AddComponent<T>(), fields);

    // Sets serialized fields by name, pairs of name and value, as the scene file would.
    private static T Set<T>(T target, params object[] fields)
    {
        // Pairs are read two at a time, so an odd count throws IndexOutOfRangeException.
        for (int i = 0; i < fields.Length; i += 2)
        {
            FieldInfo f = null;
            // Searches the type and then each base type, public or not. A name found nowhere makes
            // t null, and GetField then throws a NullReferenceException.
            for (Type t = target.GetType(); f == null; t = t.BaseType)
            {
                f = t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            // Values are not converted. A boxed int for a float field makes SetValue throw an
            // ArgumentException, so float fields get float values such as 1f + 0.25f * k.
            f.SetValue(target, fields[i + 1]);
        }
        return target;
    }
}
