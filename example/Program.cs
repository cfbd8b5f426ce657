// The start: a console host that does the engine's part. It builds the scene "Main" from the game's
// scripts on the engine stand-in, then plays it from commands typed one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Creates every object of the scene Main through Make, which records each in a list in creation
/// order; Fill is the action Main is registered with, and Find and All are how the console commands
/// reach those objects by name.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Entries are removed only at the start of Fill, so between loads the list can hold destroyed
    /// objects; every reader filters them out.
    /// </summary>
    private static readonly List<GameObject> objects = new List<GameObject>();

    // The newest living object of that name (a kept object outlives its reloaded twin).
    public static GameObject Find(string name)
    {
        // Returns null when no living object has the name; the truth test on o skips destroyed
        // entries still in the list.
        return objects.LastOrDefault(o => o && o.name == name);
    }

    public static IEnumerable<GameObject> All()
    {
        // Deferred over the live list, so a caller that may cause objects to be added while
        // looping should copy it first, as ReportTexts does with ToArray.
        return objects.Where(o => o);
    }

    public static T Find<T>(string name)
    {
        GameObject go = Find(name);
        // Gives default, null for a component type, both when no object has the name and when the
        // object has no T.
        return go ? go.GetComponent<T>() : default;
    }

    /// <summary>
    /// Coordinates are world positions: the parent is attached first and position is then set in
    /// world space, so a child's local offset is its world point minus the parent's.
    /// </summary>
    private static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, y, z);
        // Only objects recorded here can be found by the console commands or checked by
        // ReportTexts.
        objects.Add(go);
        return go;
    }

    private static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        // Each component gets its own new object, named as given and placed at the origin.
        return Make(name, parent).AddComponent<T>();
    }

    private static void Set(object target, string field, object value)
    {
        // SetField writes the field whether public or private, searching base types; a name that
        // no type in the chain has throws ArgumentException, which escapes Fill and the scene load
        // that runs it.
        Engine.SetField(target, field, value);
    }

    private static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        // The label is a TextMeshProUGUI on the button's own object showing its name; ReportTexts
        // skips texts on objects with a Button, so labels never show up as reports. With a null
        // onClick the caller wires the button later or hands it to a script field.
        Button button = Add<Button>(name, parent);
        button.gameObject.AddComponent<TextMeshProUGUI>().text = name;
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    private static AudioSource MakeSource(GameObject go, float volume)
    {
        // playOnAwake is turned off so a source stays silent until a script plays it, and each
        // gets a clip because Play does nothing while clip is null.
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip { name = go.name + "Clip" };
        source.playOnAwake = false;
        // The volume setter clamps to 0..1, so 0.7 is kept as is while 1.5 would become 1.
        source.volume = volume;
        return source;
    }

    /// <summary>
    /// Engine.LoadScene calls this with Awake held back until it returns, so every field set here
    /// is in place before any script's Awake runs, as with serialized fields loaded from a scene.
    /// </summary>
    public static void Fill()
    {
        // Drops objects destroyed by the previous load; objects kept across loads stay, ahead of
        // the new ones made below, so Find, taking the last match, sees a fresh object before its
        // kept twin.
        objects.RemoveAll(o => !o);

        // The menu: its camera (with the camera's listener), canvas, buttons, music and credits.
        GameObject menuCameraObject = Make("MenuCamera", null, 0f, 5f, -10f);
        CinemachineVirtualCamera menuCamera = menuCameraObject.AddComponent<CinemachineVirtualCamera>();
        menuCameraObject.AddComponent<AudioListener>();
        Transform menuCanvas = Add<Canvas>("MenuCanvas").transform;
        Button startButton = MakeButton("StartButton", menuCanvas, null);
        startButton.gameObject.AddComponent<ButtonGlowHover>();
        Button quitButton = MakeButton("QuitButton", menuCanvas, null);
        ButtonHoverMaterial quitHover = quitButton.gameObject.AddComponent<ButtonHoverMaterial>();
        Set(quitHover, "normalMaterial", new Material { name = "NormalMaterial" });
        Set(quitHover, "hoverMaterial", new Material { name = "HoverMaterial" });
        GameObject music = Make("MenuMusic", menuCanvas);
        AudioSource musicSource = MakeSource(music, 1f);
        MenuMusicController musicController = music.AddComponent<MenuMusicController>();
        Set(musicController, "audioSource", musicSource);
        Set(musicController, "menuMusicClip", musicSource.clip);
        CreditsMenu credits = Add<CreditsMenu>("CreditsPanel", menuCanvas);
        RectTransform container = Add<RectTransform>("CreditsContainer", credits.transform);
        TextMeshProUGUI creditsText = Add<TextMeshProUGUI>("CreditsText", container);
        Button creditsButton = MakeButton("CreditsButton", container, null);
        // ClickCatcher is a sibling of the container, both under CreditsPanel, and CreditsMenu
        // receives it as a GameObject rather than as a component.
        GameObject clickCatcher = Add<RectTransform>("ClickCatcher", credits.transform).gameObject;
        Set(credits, "creditsContainer", container);
        Set(credits, "creditsButton", creditsButton);
        Set(credits, "clickCatcher", clickCatcher);
        Set(credits, "creditsTextComponent", creditsText);

        // The fade screen, kept across scene loads.
        GameObject fade = Make("FadeScreen");
        Set(fade.AddComponent<FadeController>(), "fadeGroup", fade.AddComponent<CanvasGroup>());

        // The player, with its unlit torch, and the gameplay cameras.
        GameObject player = Make("Player");
        player.tag = "Player";
        // CharacterController derives from Collider here, so this is also the collider that
        // Find<Collider>("Player") returns as the default other collider of the enter and exit
        // commands.
        player.AddComponent<CharacterController>();
        PlayerMovement_v1 movement = player.AddComponent<PlayerMovement_v1>();
        Set(movement, "animator", player.AddComponent<Animator>());
        // With the player at the origin the torch sits 0.3, 1, 0.3 from it; its Collider lets it
        // be named as the other collider of an enter or exit command.
        GameObject playerTorch = Make("PlayerTorch", player.transform, 0.3f, 1f, 0.3f);
        playerTorch.AddComponent<Light>();
        playerTorch.AddComponent<Collider>();
        playerTorch.SetActive(false);
        CinemachineFreeLook freeLook = Add<CinemachineFreeLook>("FreeLookCamera");
        CinemachineVirtualCamera aimCamera = Add<CinemachineVirtualCamera>("AimCamera");
        // Virtual cameras start at priority 10, so dropping the aim camera to 0 leaves the
        // free-look camera the higher of the two.
        aimCamera.Priority = 0;
        CameraSwitcher switcher = Add<CameraSwitcher>("CameraSwitcher");
        Set(switcher, "thirdPersonCamera", freeLook);
        Set(switcher, "aimCamera", aimCamera);

        // The managers.
        MenuManager menuManager = Add<MenuManager>("MenuManager");
        AudioListenerManager listenerManager = Add<AudioListenerManager>("AudioListenerManager");
        Set(menuManager, "menuCamera", menuCamera);
        Set(menuManager, "gameplayCamera", freeLook);
        Set(menuManager, "menuCanvas", menuCanvas.gameObject);
        Set(menuManager, "playerMovementScript", movement);
        Set(menuManager, "audioListenerManager", listenerManager);
        Set(menuManager, "menuMusicController", musicController);
        // Wired only now because the MenuManager did not exist when the Start and Quit buttons
        // were made.
        startButton.onClick.AddListener(menuManager.StartGame);
        quitButton.onClick.AddListener(menuManager.QuitGame);
        MenuInputBlocker blocker = Add<MenuInputBlocker>("MenuInputBlocker");
        GameManager gameManager = Add<GameManager>("GameManager");
        ApplicationManager applicationManager = Add<ApplicationManager>("ApplicationManager");

        // The pause panel with the volume panel.
        Transform pauseCanvas = Add<Canvas>("PauseCanvas").transform;
        PauseMenuManager pause = Add<PauseMenuManager>("PausePanel", pauseCanvas);
        Button resumeButton = MakeButton("ResumeButton", pause.transform, null);
        Button quitToMenuButton = MakeButton("QuitToMenuButton", pause.transform, null);
        // Only this pause button gets a listener here; Resume and QuitToMenu are handed to
        // PauseMenuManager through its fields instead.
        MakeButton("PauseQuitGameButton", pause.transform, pause.QuitGame);
        Set(pause, "pauseCanvasGroup", pause.gameObject.AddComponent<CanvasGroup>());
        Set(pause, "menuManager", menuManager);
        Set(pause, "playerMovementScript", movement);
        Set(pause, "thirdPersonCamera", freeLook);
        Set(pause, "resumeButton", resumeButton);
        // The quitButton field receives QuitToMenuButton, not PauseQuitGameButton.
        Set(pause, "quitButton", quitToMenuButton);
        Set(pause, "resumeGlow", resumeButton.gameObject.AddComponent<ButtonGlowHover>());
        VolumeControl volume = Add<VolumeControl>("VolumePanel", pause.transform);
        Set(pause, "volumeControl", volume);
        Set(volume, "volumePanelCanvasGroup", volume.gameObject.AddComponent<CanvasGroup>());
        // Five exposed parameters with starting values in dB; the names must equal each slider's
        // mixerParameter, the channel plus "Volume", since GetFloat and SetFloat on any other name
        // return false. For example the Music channel uses "MusicVolume", which starts at -30 dB.
        volume.audioMixer = new AudioMixer(("MasterVolume", 0f), ("AmbientVolume", -10f), ("FXVolume", -20f),
            ("CharacterVolume", 0f), ("MusicVolume", -30f));
        // channels and sliderFields below are matched by index, so their orders must agree: index
        // 2 ties "FX" to sliderFX, "FXVolume", FXLabel and the infoFX field.
        string[] channels = { "Master", "Ambient", "FX", "Character", "Music" };
        Slider[] sliders = new Slider[channels.Length];
        VolumeSliderInfo[] infos = new VolumeSliderInfo[channels.Length];
        for (int i = 0; i < channels.Length; i++)
        {
            sliders[i] = Add<Slider>("Slider_" + channels[i], volume.transform);
            // All five sliders start at the same 0.75, whatever each mixer value is.
            sliders[i].value = 0.75f;
            sliders[i].GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 20f);
            infos[i] = sliders[i].gameObject.AddComponent<VolumeSliderInfo>();
            infos[i].slider = sliders[i];
            infos[i].mixerParameter = channels[i] + "Volume";
            infos[i].labelText = Add<Text>(channels[i] + "Label", sliders[i].transform);
            infos[i].valueText = Add<Text>(channels[i] + "Value", sliders[i].transform);
            infos[i].defaultMarker = Add<RectTransform>(channels[i] + "Default", sliders[i].transform);
            // Each slider carries its own label, value text, default marker and reset button as
            // children, all handed to its VolumeSliderInfo through fields.
            infos[i].resetButton = MakeButton(channels[i] + "Reset", sliders[i].transform, null);
        }
        volume.sliderMaster = sliders[0];
        volume.sliderAmbient = sliders[1];
        volume.sliderFX = sliders[2];
        volume.sliderCharacter = sliders[3];
        volume.sliderMusic = sliders[4];
        // Both are buttons that carry the volume script as an extra component, and neither gets an
        // onClick listener here.
        VolumeOriginalMix originalMix = MakeButton("OriginalMixButton", volume.transform, null).gameObject.AddComponent<VolumeOriginalMix>();
        VolumeSliderReset sliderReset = MakeButton("ResetSlidersButton", volume.transform, null).gameObject.AddComponent<VolumeSliderReset>();
        string[] sliderFields = { "sliderMaster", "sliderAmbient", "sliderFX", "sliderCharacter", "sliderMusic" };
        for (int i = 0; i < channels.Length; i++)
        {
            // The field names are built from the channel, such as "infoMaster" or "infoFX", so a
            // channel without a matching field in VolumeOriginalMix makes Set throw.
            Set(originalMix, "info" + channels[i], infos[i]);
            Set(originalMix, sliderFields[i], sliders[i]);
            Set(sliderReset, sliderFields[i], sliders[i]);
        }

        // The intro texts.
        IntroTextSequence intro = Add<IntroTextSequence>("IntroTexts", Add<Canvas>("IntroCanvas").transform);
        Set(intro, "textNarrative", Add<TextMeshProUGUI>("NarrativeText", intro.transform));
        Set(intro, "textMission", Add<TextMeshProUGUI>("MissionText", intro.transform));
        Set(intro, "textControls", Add<TextMeshProUGUI>("ControlsText", intro.transform));
        Set(intro, "menuManager", menuManager);
        Set(intro, "pauseMenuManager", pause);

        // The buttons for the public methods the game offers.
        Transform buttons = Add<Canvas>("ButtonsCanvas").transform;
        // These buttons give each public method a named object, so "click GameQuitButton" and the
        // like on the console reach the method through the button.
        MakeButton("GameQuitButton", buttons, gameManager.QuitGame);
        MakeButton("RestartButton", buttons, gameManager.RestartGame);
        // "Main" is the only scene the host registers, so this names the scene that is already
        // loaded.
        MakeButton("RestartByNameButton", buttons, () => gameManager.RestartGameByName("Main"));
        MakeButton("AppQuitButton", buttons, applicationManager.Quit);
        MakeButton("SkipIntroButton", buttons, intro.SkipSequence);
        MakeButton("BlockButton", buttons, blocker.ForceBlock);
        MakeButton("UnblockButton", buttons, blocker.ForceUnblock);

        // The world: the boat's route, the pedestal, the sound zones and the lights.
        BoatController boat = Add<BoatController>("Boat");
        boat.gameObject.AddComponent<Collider>();
        // The boat route in world space: Dock at z 10, Islet at z 20 and Rocks 10 to the side of
        // the islet; the boat itself starts at the origin.
        boat.startPoint = Make("Dock", null, 0f, 0f, 10f).transform;
        boat.destinoIslote = Make("Islet", null, 0f, 0f, 20f).transform;
        boat.destinoRocas = Make("Rocks", null, 10f, 0f, 20f).transform;
        boat.player = player.transform;
        IsletBoatActivator pedestal = Add<IsletBoatActivator>("Pedestal");
        // The pedestal is moved before its torch is made, so PedestalTorch, created at world (0,
        // 1, 22), ends 1 above the pedestal with a local offset of (0, 1, 0).
        pedestal.transform.position = new Vector3(0f, 0f, 22f);
        pedestal.boatController = boat;
        // The pedestal gets the player's torch in torchGirly as well as its own torch below.
        Set(pedestal, "torchGirly", playerTorch);
        GameObject pedestalTorch = Make("PedestalTorch", pedestal.transform, 0f, 1f, 22f);
        pedestalTorch.AddComponent<Light>();
        Set(pedestal, "torchPedestal", pedestalTorch);
        ZoneAudioTrigger forest = Add<ZoneAudioTrigger>("ForestZone");
        forest.zoneSound = MakeSource(forest.gameObject, 0.7f);
        ZoneMusicTrigger lake = Add<ZoneMusicTrigger>("LakeZone");
        lake.musicSource = MakeSource(lake.gameObject, 0.6f);
        // The boat's object has a Collider, so "enter LakeZone Boat" can deliver it as the other
        // collider.
        lake.boatObject = boat.gameObject;
        MusicLauncher launcher = Add<MusicLauncher>("MusicLauncher");
        launcher.musicSource = MakeSource(launcher.gameObject, 1f);
        Light campfire = Add<Light>("Campfire");
        campfire.range = 5f;
        campfire.intensity = 2f;
        campfire.gameObject.AddComponent<FireLight>().fireLight = campfire;
        campfire.gameObject.AddComponent<FireLightCode>();
        Light lamp = Add<Light>("Lamp");
        lamp.gameObject.AddComponent<FireLightScript>().fireLight = lamp;

        // The sample pieces.
        Transform samples = Add<Canvas>("SampleCanvas").transform;
        ChangeColor cube = Add<ChangeColor>("Cube");
        cube.gameObject.AddComponent<Renderer>().sharedMaterial = new Material { name = "CubeMaterial" };
        Add<Slider>("RedSlider", samples).onValueChanged.AddListener(cube.SetRed);
        Add<Slider>("GreenSlider", samples).onValueChanged.AddListener(cube.SetGreen);
        Add<Slider>("BlueSlider", samples).onValueChanged.AddListener(cube.SetBlue);
        DropdownSample dropdowns = Add<DropdownSample>("DropdownSample", samples);
        Set(dropdowns, "text", Add<TextMeshProUGUI>("DropdownText", dropdowns.transform));
        Set(dropdowns, "dropdownWithoutPlaceholder", Add<TMP_Dropdown>("Dropdown", dropdowns.transform));
        TMP_Dropdown withPlaceholder = Add<TMP_Dropdown>("DropdownPlaceholder", dropdowns.transform);
        withPlaceholder.value = -1;
        Set(dropdowns, "dropdownWithPlaceholder", withPlaceholder);
        MakeButton("DropdownButton", dropdowns.transform, dropdowns.OnButtonClick);
        ShowSliderValue label = Add<Text>("SliderLabel", samples).gameObject.AddComponent<ShowSliderValue>();
        Add<Slider>("LabelSlider", samples).onValueChanged.AddListener(label.UpdateLabel);
        Add<RectTransform>("TiltWindow", samples).gameObject.AddComponent<TiltWindow>();
        ActiveStateToggler panel = Add<RectTransform>("TogglePanel", samples).gameObject.AddComponent<ActiveStateToggler>();
        MakeButton("ToggleButton", samples, panel.ToggleActive);
    }
}

/// <summary>
/// Runs the scene in fixed frames; time advances only through the wait and key commands, so between
/// other commands the scene stands still.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every step lasts 1/60 s, about 0.0167 s.
    /// </summary>
    private const float Frame = 1f / 60f;
    /// <summary>
    /// Set by the Application.quitting handler; it ends both the read loop and a wait in progress.
    /// </summary>
    private static bool quit;
    /// <summary>
    /// The last text reported per object, null while hidden; keyed by the object, so a twin made by
    /// a scene reload starts with no entry.
    /// </summary>
    private static readonly Dictionary<GameObject, string> textsShown = new Dictionary<GameObject, string>();

    public static void Main()
    {
        // UTF-8 output so texts outside ASCII print as written.
        Console.OutputEncoding = Encoding.UTF8;
        // Subscribed before the scene loads so a quit raised at any point, even in the first
        // frame, is seen.
        Application.quitting += () => quit = true;
        Engine.AddScene("Main", MainScene.Fill);
        // LoadScene runs MainScene.Fill and then Awake; the first Step below runs Start and the
        // first Update.
        SceneManager.LoadScene("Main");
        Engine.Step(Frame);
        // Records the opening texts without printing, so later reports list only what changed.
        ReportTexts(false);
        string line;
        // Stops on end of input or once the game has quit.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            Console.WriteLine("> " + line.Trim());
            // RemoveEmptyEntries makes repeated spaces harmless, and the line is not blank, so
            // words[0] always exists.
            Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            // Runs after every command, including one that failed, so any text change it caused is
            // printed.
            ReportTexts(true);
        }
        if (quit)
            Console.WriteLine("The game has quit.");
    }

    private static float Number(string text)
    {
        // Invariant culture, so "0.5" parses whatever the machine's locale; bad input throws
        // FormatException, which Execute reports.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Picks the command by its first word and word count; a FormatException or ArgumentException
    /// raised inside becomes a message, so such a bad line does not end the loop.
    /// </summary>
    private static void Execute(string[] words)
    {
        string command = words[0];
        try
        {
            // Word counts are part of each match: "wait" alone falls through to the
            // two-or-three-word rule and is reported unknown, while "wait 1 2" is treated as an
            // object command and reports that no object is named 1.
            if (command == "wait" && words.Length == 2)
            {
                // Seconds become whole frames: wait 0.5 gives 0.5 × 60 = 30 steps, while wait
                // 0.005 rounds to 0 and runs nothing.
                int frames = (int)Math.Round(Number(words[1]) / Frame);
                for (int i = 0; i < frames && !quit; i++)
                    Engine.Step(Frame);
            }
            else if ((command == "key" || command == "hold" || command == "release") && words.Length == 2)
            {
                // Enum.Parse throws ArgumentException for a name KeyCode lacks; the match is
                // case-sensitive, and a numeric string is also accepted as a key value.
                KeyCode key = Enum.Parse<KeyCode>(words[1]);
                // hold and release only change the held set without stepping, so the change takes
                // effect at the next wait; a held key stays down until released.
                if (command == "hold")
                    Engine.HoldKey(key);
                else if (command == "release")
                    Engine.ReleaseKey(key);
                else
                {
                    // A press marks the key for one frame and then steps, so the key is down
                    // during that frame and released at its end.
                    Engine.PressKey(key);
                    Engine.Step(Frame);
                }
            }
            else if (command == "axis" && words.Length == 3)
                Engine.SetAxis(words[1], Number(words[2]));
            else if (command == "mouse" && words.Length == 3)
                Engine.SetMouse(Number(words[1]), Number(words[2]));
            else if (words.Length < 2 || words.Length > 3)
                Console.WriteLine("Unknown command: " + string.Join(" ", words));
            else if (MainScene.Find(words[1]) == null)
                Console.WriteLine("No object named " + words[1]);
            else
                Act(command, MainScene.Find(words[1]), words.Length == 3 ? words[2] : null);
        }
        catch (FormatException)
        {
            // Number throws this for any word that is not a number, whether in a device command or
            // in set.
            Console.WriteLine("Not a number: " + string.Join(" ", words));
        }
        catch (ArgumentException)
        {
            Console.WriteLine("Unknown key: " + words[1]);
        }
    }

    /// <summary>
    /// set on a dropdown truncates, so "set Dropdown 1.9" selects 1; an object with both a slider
    /// and a dropdown gets the slider; a word matching no branch, or set without a third word, ends
    /// in the unknown-command message.
    /// </summary>
    private static void Act(string command, GameObject target, string argument)
    {
        if (command == "click")
        {
            // The down event and then the click event, each going to the first object upward from
            // the target with an enabled handler.
            Engine.PointerDown(target);
            Engine.PointerClick(target);
        }
        else if (command == "hover")
            Engine.PointerEnter(target);
        else if (command == "unhover")
            Engine.PointerExit(target);
        else if (command == "set" && argument != null && target.GetComponent<Slider>() != null)
            target.GetComponent<Slider>().value = Number(argument);
        else if (command == "set" && argument != null && target.GetComponent<TMP_Dropdown>() != null)
            target.GetComponent<TMP_Dropdown>().value = (int)Number(argument);
        else if (command == "enter" || command == "exit")
        {
            // Without a third word the player's collider is used, so "enter LakeZone" passes the
            // player while "enter LakeZone Boat" passes the boat's own Collider.
            Collider other = MainScene.Find<Collider>(argument ?? "Player");
            if (other == null)
                Console.WriteLine("No collider named " + (argument ?? "Player"));
            else if (command == "enter")
                Engine.TriggerEnter(target, other);
            else
                Engine.TriggerExit(target, other);
        }
        else if (command == "look")
            Console.WriteLine(Look(target));
        else
            Console.WriteLine("Unknown command: " + command + " " + target.name);
    }

    // The texts (not button labels) that came into view, changed or went out of view.
    private static void ReportTexts(bool print)
    {
        // Copies the living objects first so the loop works on a fixed snapshot.
        foreach (GameObject go in MainScene.All().ToArray())
        {
            TextMeshProUGUI text = go.GetComponent<TextMeshProUGUI>();
            // Only TextMeshProUGUI texts count; legacy Text components and button labels are never
            // reported.
            if (text == null || go.GetComponent<Button>() != null)
                continue;
            // A text counts as shown only when its object is active in the hierarchy, its alpha is
            // above 0 and it has text, so a fade to alpha 0 reports it hidden.
            bool shown = go.activeInHierarchy && text.alpha > 0f && !string.IsNullOrEmpty(text.text);
            // Line breaks become " / " so each report fits on one line, e.g. "A\nB" prints as "A /
            // B".
            string now = shown ? text.text.Replace("\n", " / ") : null;
            // An object not seen before gives null, so a new text that starts hidden prints
            // nothing and one that starts shown prints as shown.
            textsShown.TryGetValue(go, out string before);
            if (print && now != before)
                Console.WriteLine(shown ? $"Shown: {go.name} \"{now}\"" : "Hidden: " + go.name);
            textsShown[go] = now;
        }
    }

    // One line of what a player would see or hear of the object.
    private static string Look(GameObject go)
    {
        // Each part below appears only when the object has that component, joined with commas; the
        // cursor state added at the end is global and does not depend on the object.
        List<string> parts = new List<string> { go.name + ": " + (go.activeInHierarchy ? "shown" : "hidden") };
        parts.Add("position " + go.transform.position + " rotation " + go.transform.rotation.eulerAngles);
        if (go.transform.parent != null)
            parts.Add("on " + go.transform.parent.name);
        if (go.transform is RectTransform rect)
            parts.Add("anchored " + rect.anchoredPosition);
        if (go.GetComponent<CanvasGroup>() is CanvasGroup group)
            parts.Add($"alpha {group.alpha:F2}" + (group.interactable ? " interactable" : "") + (group.blocksRaycasts ? " blocking" : ""));
        // A material float that nothing has set reads as 0, so glow prints 0.00 until something
        // sets _GlowPower; the material name is added only when it is set.
        if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI tmp)
            parts.Add($"text \"{tmp.text?.Replace("\n", " / ")}\" alpha {tmp.alpha:F2} glow {tmp.fontMaterial.GetFloat("_GlowPower"):F2}"
                + (tmp.fontMaterial.name == null ? "" : " material " + tmp.fontMaterial.name));
        if (go.GetComponent<Text>() is Text text)
            parts.Add($"text \"{text.text}\"");
        if (go.GetComponent<Slider>() is Slider slider)
            parts.Add($"value {slider.value:F2}");
        if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
            parts.Add("value " + dropdown.value);
        // Reads sharedMaterial, which after a script's first use of material is this renderer's
        // own copy, so colour changes made through material show here.
        if (go.GetComponent<Renderer>() is Renderer renderer)
            parts.Add("colour " + renderer.sharedMaterial.color);
        if (go.GetComponent<Light>() is Light light)
            parts.Add($"light range {light.range:F2} intensity {light.intensity:F2} colour {light.color}");
        if (go.GetComponent<AudioSource>() is AudioSource source)
            parts.Add($"volume {source.volume:F2} " + (source.isPlaying ? "playing" : "silent") + (source.loop ? " looping" : ""));
        if (go.GetComponent<CinemachineVirtualCamera>() is CinemachineVirtualCamera camera)
            parts.Add("priority " + camera.Priority);
        if (go.GetComponent<CinemachineFreeLook>() is CinemachineFreeLook freeLook)
            parts.Add($"priority {freeLook.Priority} speeds {freeLook.m_XAxis.m_MaxSpeed}/{freeLook.m_YAxis.m_MaxSpeed}");
        // Speed reads 0 until a script sets it.
        if (go.GetComponent<Animator>() is Animator animator)
            parts.Add("speed " + animator.GetFloat("Speed"));
        if (go.GetComponent<AudioListener>() != null)
            parts.Add("listening");
        // Lists every disabled Behaviour on the object by type name, such as "AudioSource off".
        foreach (Behaviour b in go.GetComponents<Behaviour>().Where(b => !b.enabled))
            parts.Add(b.GetType().Name + " off");
        parts.Add($"cursor {Cursor.lockState}" + (Cursor.visible ? " visible" : " hidden"));
        return string.Join(", ", parts);
    }
}
