// The engine's host part: builds the game's two scenes in code, as its Unity scenes hold them, with
// the fields wired the way the scripts read them. Clips and sprites are named blanks.
using System;
using System.Collections.Generic;
using CyneVik.GameConstructor;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Host.Build, either directly for scene 0 from Start or when its index is
/// loaded. That lets fields be assigned after AddComponent, because no Awake or OnEnable runs until
/// the builder returns. Controls is the only state left behind; Shell reads it to turn a press
/// command into a method call.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A tappable button or switch: the method it calls on its target.
    /// </summary>
    public class Control
    {
        /// <summary>
        /// The object Shell checks for visibility before a press. For a window button this is the
        /// button itself, and for a switch it also carries the target script.
        /// </summary>
        public GameObject gameObject;
        /// <summary>
        /// Receives the call. Window buttons use the window itself, so the window's own method
        /// decides what a tap does.
        /// </summary>
        public MonoBehaviour target;
        /// <summary>
        /// A public method name, looked up on target by reflection at press time. It is also the
        /// word Shell matches, so controls that share a method name, such as Button_GoBack, are
        /// told apart only by which one is visible.
        /// </summary>
        public string method;
    }

    /// <summary>
    /// Cleared at the start of each builder, so after a scene load it lists only the new scene's
    /// controls.
    /// </summary>
    public static readonly List<Control> Controls = new List<Control>();

    /// <summary>
    /// Registers both scenes and loads scene 0, as the phone starts the game.
    /// </summary>
    public static void Start()
    {
        Application.bundleIdentifier = "com.example.tablehockey";
        Application.companyName = "ExampleStudio";
        // With 720x1280 the full-screen rects below (canvas, background, windows) cover the screen
        // exactly, and the camera's aspect is 0.5625.
        Screen.width = 720;
        Screen.height = 1280;
        Screen.dpi = 320;
        // Registered by build index; index 1 is the game scene.
        SceneManager.AddScene(0, BuildLoading);
        SceneManager.AddScene(1, BuildGame);
        // Scene 0 is built at once rather than through a load, so it exists before Main runs its
        // first frame.
        Host.Build(BuildLoading);
    }

    public static void BuildLoading()
    {
        // Without this, a reload of scene 0 would keep controls that point at destroyed objects.
        Controls.Clear();
        Transform canvas = Ui("Canvas", null, 0, 0, 720, 1280);
        ConfigGame config = new GameObject("ConfigGame").AddComponent<ConfigGame>();
        // loadingText is set after AddComponent. This is only in time because Host.Build holds
        // back ConfigGame's Awake until the builder returns.
        config.loadingText = Label("LoadingText", canvas, 360, 640, "");
    }

    public static void BuildGame()
    {
        Controls.Clear();
        GameObject cameraObject = new GameObject("Main Camera");
        // The MainCamera tag is what Camera.main looks for.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0, 0, -10);
        // Orthographic size 5 makes the view 10 units tall (y from -5 to 5) and 5 × 0.5625 =
        // 2.8125 units to each side. The walls below are placed against exactly those edges.
        cameraObject.AddComponent<Camera>().orthographicSize = 5;

        GameObject eventSystem = new GameObject("EventSystem");
        // Shell's touch command builds its PointerEventData from EventSystem.current.
        eventSystem.AddComponent<EventSystem>();
        eventSystem.AddComponent<DragThresholdUtil>();

        AudioMixer mixer = new AudioMixer { name = "Master" };
        // Both groups share one mixer but expose different volume parameters, so Shell.Show reads
        // musicVolume and soundVolume through the sound group's mixer alone.
        AudioMixerGroup soundGroup = new AudioMixerGroup { name = "Sound", audioMixer = mixer, volumeParameter = "soundVolume" };
        AudioMixerGroup musicGroup = new AudioMixerGroup { name = "Music", audioMixer = mixer, volumeParameter = "musicVolume" };

        Transform canvas = Ui("Canvas", null, 0, 0, 720, 1280);
        Image background = Ui("Background", canvas, 0, 0, 720, 1280).gameObject.AddComponent<Image>();
        // The two touch zones split the screen at y = 640: the bottom zone covers 0..640 and the
        // top zone 640..1280.
        TouchZone zoneBottom = Ui("TouchZoneBottom", canvas, 0, 0, 720, 640).gameObject.AddComponent<TouchZone>();
        TouchZone zoneTop = Ui("TouchZoneTop", canvas, 0, 640, 720, 640).gameObject.AddComponent<TouchZone>();
        zoneBottom.gameObject.AddComponent<NonDrawingGraphic>();
        zoneTop.gameObject.AddComponent<NonDrawingGraphic>();

        CameraFader fader = new GameObject("CameraFader").AddComponent<CameraFader>();
        fader.animator = fader.gameObject.AddComponent<Animator>();

        // The windows.
        GameWindows windows = new GameWindows();
        // mainMenuWidow is spelled as the GameWindows field is. The menu's buttons all target the
        // window itself.
        windows.mainMenuWidow = Window<MainMenuWindow>("MainMenuWindow", canvas);
        Text menuTitle = Label("Title", windows.mainMenuWidow.transform, 360, 1000, "Table Hockey");
        menuTitle.gameObject.AddComponent<Gradient>();
        menuTitle.gameObject.AddComponent<NicerOutline>();
        // Kept so PulsatorManager can pulse it.
        GameObject playButton = Button("PlayButton", windows.mainMenuWidow, windows.mainMenuWidow, "Button_Play");
        Button("ExitButton", windows.mainMenuWidow, windows.mainMenuWidow, "Button_ExitGame");
        // rateButton and moreAppsButton are kept for RateUsManager. moreAppsButton is made with Ui
        // rather than Button because its target, the RateUsManager, does not exist yet; it is
        // registered further down.
        GameObject rateButton = Button("RateUsButton", windows.mainMenuWidow, windows.mainMenuWidow, "Button_RateUs");
        GameObject moreAppsButton = Ui("MoreAppsButton", windows.mainMenuWidow.transform, 0, 0, 200, 80).gameObject;

        // Switch puts the toggle script on the tapped object. Its On and Off children are what the
        // script shows or hides, and Shell.Show reports a switch as on when its activePart is
        // active.
        Music_SFXToggle musicToggle = Switch<Music_SFXToggle>("MusicToggle", windows.mainMenuWidow, "SetMusic");
        musicToggle.activePart = Part("On", musicToggle.transform);
        musicToggle.inactivePart = Part("Off", musicToggle.transform);
        Sound_SFXToggle soundToggle = Switch<Sound_SFXToggle>("SoundToggle", windows.mainMenuWidow, "SetSound");
        soundToggle.activePart = Part("On", soundToggle.transform);
        soundToggle.inactivePart = Part("Off", soundToggle.transform);
        Vibro_Toggle vibroToggle = Switch<Vibro_Toggle>("VibrationToggle", windows.mainMenuWidow, "SetVibro");
        vibroToggle.activePart = Part("On", vibroToggle.transform);
        vibroToggle.inactivePart = Part("Off", vibroToggle.transform);
        // This switch is worked through a UI Toggle instead of a press. Shell's toggle command
        // flips Toggle.isOn on an object named SoundMusicToggle, so it is not added to Controls.
        GameObject soundMusicObject = Ui("SoundMusicToggle", windows.mainMenuWidow.transform, 0, 0, 100, 100).gameObject;
        soundMusicObject.AddComponent<Toggle>();
        SoundMusic_SFXToggle soundMusicToggle = soundMusicObject.AddComponent<SoundMusic_SFXToggle>();
        soundMusicToggle.activePart = Part("On", soundMusicObject.transform);
        soundMusicToggle.inactivePart = Part("Off", soundMusicObject.transform);

        windows.chooseModeWindow = Window<ChoseModeWindow>("ChooseModeWindow", canvas);
        Label("Title", windows.chooseModeWindow.transform, 360, 1000, "Choose mode");
        // Buttons names each button after its method and targets the window, so "press
        // Button_Mode_Player_vs_AI" calls ChoseModeWindow.Button_Mode_Player_vs_AI.
        Buttons(windows.chooseModeWindow, "Button_Mode_Player_vs_AI", "Button_Mode_Player_vs_Player", "Button_GoMainMenu");

        windows.difficultyWindow = Window<DifficultyWindow>("DifficultyWindow", canvas);
        Label("Title", windows.difficultyWindow.transform, 360, 1000, "Difficulty");
        Buttons(windows.difficultyWindow, "Button_Easy_AI", "Button_Normal_AI", "Button_Hard_AI", "Button_GoBack");

        windows.numberOfGoalsWindow = Window<NumberOfGoalsWindow>("NumberOfGoalsWindow", canvas);
        Label("Title", windows.numberOfGoalsWindow.transform, 360, 1000, "Number of goals");
        Buttons(windows.numberOfGoalsWindow, "Button_SetGoals_Start", "Button_GoBack");

        windows.inGameWindow = Window<InGameWindow>("InGameWindow", canvas);
        windows.inGameWindow.scorePlayerBottomText = Label("ScoreBottom", windows.inGameWindow.transform, 680, 560, "0");
        windows.inGameWindow.scorePlayerTopText = Label("ScoreTop", windows.inGameWindow.transform, 680, 720, "0");
        windows.inGameWindow.scorePlayerBottomText.gameObject.AddComponent<NicerOutline>();
        windows.inGameWindow.scorePlayerTopText.gameObject.AddComponent<NicerOutline>();
        Buttons(windows.inGameWindow, "Button_Pause");

        windows.pauseWindow = Window<PauseWindow>("PauseWindow", canvas);
        Label("Title", windows.pauseWindow.transform, 360, 1000, "Pause");
        Buttons(windows.pauseWindow, "Button_Resume", "Button_Restart", "Button_GoHome");

        // finish and windows.finishWindow are the same object, wired field by field below.
        FinishWindow finish = windows.finishWindow = Window<FinishWindow>("FinishWindow", canvas);
        finish.playerBottom = Winner("PlayerBottomWinner", finish.transform);
        finish.playerTop = Winner("PlayerTopWinner", finish.transform);
        finish.playerBottom_Score = Label("PlayerBottomScore", finish.transform, 360, 400, "");
        finish.playerTop_Score = Label("PlayerTopScore", finish.transform, 360, 880, "");
        finish.playerTopTitleText = Label("PlayerTopTitle", finish.transform, 360, 1000, "");
        // The top title is exposed as a Transform as well as a Text. Shell.Show marks any text
        // whose y scale is negative as "(turned)".
        finish.playerTopTitle = finish.playerTopTitleText.transform;
        finish.playerBottom_TitleText = Label("PlayerBottomTitle", finish.transform, 360, 280, "");
        finish.playerTopTitleText.gameObject.AddComponent<Gradient_2>();
        // Only the bottom title's gradient type is set; the top one keeps whatever type the
        // component starts with.
        finish.playerBottom_TitleText.gameObject.AddComponent<Gradient_2>().GradientType = Gradient_2.Type.Horizontal;
        Buttons(finish, "Button_GoHome", "Button_Restart");

        // Created before Gamefield and the managers, yet it cannot see them half-built, since
        // Awake waits for the whole scene.
        GameplayManager gameplay = new GameObject("GameplayManager").AddComponent<GameplayManager>();
        gameplay.gameWindows = windows;
        gameplay.cameraFader = fader;

        // The field: walls, goals and the prefabs Gamefield spawns.
        Gamefield field = new GameObject("Gamefield").AddComponent<Gamefield>();
        field.container = new GameObject("Container").transform;
        // A child of the field, so destroying the field also destroys whatever is placed in the
        // container.
        field.container.SetParent(field.transform);
        // Players start 3.5 units from the centre line, each in their own half. The puck starts at
        // the centre, or 1.5 units into the top or bottom half at the goal spawns.
        field.playerBottomPointSpawn = new Vector3(0, -3.5f, 0);
        field.playerTopPointSpawn = new Vector3(0, 3.5f, 0);
        field.puckPointSpawnAtStart = Vector3.zero;
        field.puckPointSpawnAtTopGoal = new Vector3(0, 1.5f, 0);
        field.puckPointSpawnAtBottomGoal = new Vector3(0, -1.5f, 0);
        // Worked sizes: BorderUp's centre is at 5.5 with height 1, so its inner face is at y = 5,
        // the view's top edge. The side walls at ±3.3125 with width 1 have inner faces at ±2.8125,
        // the view's side edges. The width 7.625 = 2 × 3.3125 + 1 reaches the outer faces of both
        // side walls.
        field.borderUp = Wall("BorderUp", 0, 5.5f, 7.625f, 1);
        field.borderDown = Wall("BorderDown", 0, -5.5f, 7.625f, 1);
        // Height 12 spans -6..6, meeting the top and bottom walls' outer faces.
        field.borderLeft = Wall("BorderLeft", -3.3125f, 0, 1, 12);
        field.borderRight = Wall("BorderRight", 3.3125f, 0, 1, 12);
        field.touchZoneBottom = zoneBottom;
        field.touchZoneTop = zoneTop;

        Material puckMaterial = new Material { name = "PuckMaterial" };
        // The puck is dynamic with radius 0.3, so physics moves it. Players are kinematic with
        // radius 0.5, so collisions and forces never push them.
        field.puckPrefab = Host.MakePrefab(Body<PuckScript>("Puck", "Puck", 0.3f, false));
        // Set on the prefab, so every Instantiate copy carries the drag.
        field.puckPrefab.GetComponent<Rigidbody2D>().drag = 0.3f;
        // MakePrefab takes each body out of the scene, and Gamefield gets these unwoken prefabs.
        // Only Instantiate copies of them take part in the game.
        field.player1Prefab = Host.MakePrefab(Body<Player>("Player1", "Player", 0.5f, true));
        field.player2Prefab = Host.MakePrefab(Body<Player>("Player2", "Player", 0.5f, true));
        field.playerAIPrefab = Host.MakePrefab(Body<AIPlayer>("PlayerAI", "Player", 0.5f, true));

        // The goal mouths sit at y = ±5, on the inner faces of the top and bottom walls.
        Goal("GoalTop", PlayerSide.Top, 5f, canvas);
        Goal("GoalBottom", PlayerSide.Bottom, -5f, canvas);

        // The managers.
        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        sound.clickMenuClip = Clip("click");
        sound.hitBorderClip = Clip("hit_border");
        sound.puckHitClip = Clip("puck_hit");
        sound.goalClip = Clip("goal");
        sound.winClip = Clip("win");
        sound.loseClip = Clip("lose");
        sound.soundMixer = soundGroup;
        // Only soundToggle is listed. The combined SoundMusic switch is in neither manager's
        // array.
        sound.toggles = new[] { soundToggle };

        MusicManager music = new GameObject("MusicManager").AddComponent<MusicManager>();
        music.musicMixer = musicGroup;
        // toggleSpriteses is spelled as the MusicManager field is.
        music.toggleSpriteses = new[] { musicToggle };

        new GameObject("GameConstructor").AddComponent<GameConstructor>().musicMain = Clip("music_main");

        PulsatorManager pulsator = new GameObject("PulsatorManager").AddComponent<PulsatorManager>();
        // The Animators are added here, on the title and the play button, for the pulsator to
        // drive.
        pulsator.animatorsPulse = new[] { menuTitle.gameObject.AddComponent<Animator>(), playButton.AddComponent<Animator>() };

        ParticlePoolManager pool = new GameObject("ParticlePoolManager").AddComponent<ParticlePoolManager>();
        GameObject particle = new GameObject("HitParticle");
        particle.AddComponent<ParticleSystem>();
        particle.AddComponent<UnscaledTimeParticle>();
        // The particle prefab is taken out of the scene like the bodies; the pool works from it,
        // with parentPool as its own object and destroyTime 1 second.
        pool.prefabs = new[] { Host.MakePrefab(particle) };
        pool.parentPool = pool.gameObject;
        pool.destroyTime = 1f;

        RateUsManager rateUs = new GameObject("RateUsManager").AddComponent<RateUsManager>();
        rateUs.visibleButtons = new[] { rateButton, moreAppsButton };
        // Registered only now that rateUs exists, so "press MoreAppAction" calls
        // RateUsManager.MoreAppAction while the main menu is open.
        Controls.Add(new Control { gameObject = moreAppsButton, target = rateUs, method = "MoreAppAction" });

        new GameObject("VibroManager").AddComponent<VibroManager>().VibroToggles = new[] { vibroToggle };
        new GameObject("AchievmentManager").AddComponent<AchievmentManager>();

        ColorizedPresets colors = new GameObject("ColorizedPresets").AddComponent<ColorizedPresets>();
        colors.nameActivePresets = "Blue";
        // Both presets recolour the same puck material and background image, each with its own
        // sprite. "Blue" is named as the active one.
        colors.presets = new[] { Preset("Red", puckMaterial, background, Color.red), Preset("Blue", puckMaterial, background, Color.blue) };
    }

    private static ColorizedPreset Preset(string name, Material material, Image image, Color color)
    {
        // One material colour and one image swap per preset. The sprite name is "background_" plus
        // the preset name, for example background_Blue.
        return new ColorizedPreset
        {
            name = name,
            materialColors = new[] { new MaterialColor { material = material, materialColor = color } },
            images = new[] { new ImageColor { image = image, sprite = new Sprite { name = "background_" + name }, imageColor = color } }
        };
    }

    private static AudioClip Clip(string name)
    {
        // Every clip is 1 second long, so anything that waits for a clip to end waits 1 second.
        return new AudioClip { name = name, length = 1f };
    }

    /// <summary>
    /// A UI object whose rect has its bottom left corner at a pixel position.
    /// </summary>
    private static RectTransform Ui(string name, Transform parent, float x, float y, float width, float height)
    {
        RectTransform rect = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
        // worldPositionStays is false, so localPosition below is measured from the parent. For
        // example, TouchZoneTop at (0, 640) with height 640 covers y 640..1280.
        rect.SetParent(parent, false);
        rect.localPosition = new Vector3(x, y, 0);
        rect.rect = new Rect(0, 0, width, height);
        return rect;
    }

    private static Text Label(string name, Transform parent, float x, float y, string text)
    {
        Text label = Ui(name, parent, x, y, 400, 80).gameObject.AddComponent<Text>();
        // Labels don't catch pointer events, so they never block the buttons or touch zones under
        // them.
        label.raycastTarget = false;
        label.text = text;
        return label;
    }

    private static GameObject Part(string name, Transform parent)
    {
        return Ui(name, parent, 0, 0, 100, 100).gameObject;
    }

    private static T Window<T>(string name, Transform canvas) where T : WindowPopup
    {
        T window = Ui(name, canvas, 0, 0, 720, 1280).gameObject.AddComponent<T>();
        // Every window's Animator is wired into its animator field. Shell.IsOpen reads that
        // Animator's triggers to decide whether the window is open.
        window.animator = window.gameObject.AddComponent<Animator>();
        return window;
    }

    private static GameObject Button(string name, WindowPopup window, MonoBehaviour target, string method)
    {
        GameObject button = Ui(name, window.transform, 0, 0, 200, 80).gameObject;
        Controls.Add(new Control { gameObject = button, target = target, method = method });
        return button;
    }

    private static void Buttons(WindowPopup window, params string[] methods)
    {
        foreach (string method in methods)
        {
            // Each button object takes its method's name, so Shell's messages and the scene's
            // object names agree.
            Button(method, window, window, method);
        }
    }

    private static T Switch<T>(string name, WindowPopup window, string method) where T : MonoBehaviour
    {
        GameObject button = Ui(name, window.transform, 0, 0, 100, 100).gameObject;
        T target = button.AddComponent<T>();
        Controls.Add(new Control { gameObject = button, target = target, method = method });
        return target;
    }

    /// <summary>
    /// The winner's badge on the finish screen: its "Win" animation starts each time it is shown.
    /// </summary>
    private static GameObject Winner(string name, Transform parent)
    {
        GameObject winner = Ui(name, parent, 0, 0, 200, 200).gameObject;
        // Each time the badge's object is enabled, OnEnableCallback invokes a persistent call to
        // its Animator's SetTrigger with the text argument "Win".
        winner.AddComponent<OnEnableCallback>().onEnable.AddPersistentListener(winner.AddComponent<Animator>(), "SetTrigger", "Win");
        return winner;
    }

    private static BoxCollider2D Wall(string name, float x, float y, float width, float height)
    {
        GameObject wall = new GameObject(name);
        wall.tag = GameTags.Border;
        wall.transform.position = new Vector3(x, y, 0);
        BoxCollider2D box = wall.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    /// <summary>
    /// A round body with its glow: "Glow" sets the glow animation's trigger.
    /// </summary>
    private static T Body<T>(string name, string tag, float radius, bool kinematic) where T : MonoBehaviour
    {
        GameObject body = new GameObject(name);
        body.tag = tag;
        body.AddComponent<Rigidbody2D>().isKinematic = kinematic;
        body.AddComponent<CircleCollider2D>().radius = radius;
        MyCallbackItem glow = new MyCallbackItem { name = "Glow", callback = new UnityEngine.Events.UnityEvent() };
        // A persistent call rather than AddListener. Persistent calls are serialized and carried
        // over by Instantiate, runtime listeners are not, and these bodies become prefabs that are
        // only used through copies.
        glow.callback.AddPersistentListener(body.AddComponent<Animator>(), "SetTrigger", "Glow");
        body.AddComponent<OnCustomCallback>().callbacks = new[] { glow };
        // The game script is added last and returned; MakePrefab accepts it in place of the
        // GameObject.
        return body.AddComponent<T>();
    }

    /// <summary>
    /// A goal trigger across the goal mouth (|x| &lt; 1.33), its glow animation and its goal panel.
    /// </summary>
    private static void Goal(string name, PlayerSide side, float y, Transform canvas)
    {
        GameObject goal = new GameObject(name);
        goal.transform.position = new Vector3(0, y, 0);
        BoxCollider2D mouth = goal.AddComponent<BoxCollider2D>();
        mouth.size = new Vector2(2.66f, 0.6f);
        // A trigger, so the puck passes into the mouth while the goal is detected, without
        // bouncing off. The width 2.66 gives |x| < 1.33.
        mouth.isTrigger = true;
        GoalCollider collider = goal.AddComponent<GoalCollider>();
        collider.playerSide = side;
        collider.goalColliderAnimator = goal.AddComponent<Animator>();
        // An animation event: 0.5 s into the "Goal" clip, OnAnimationGlowEnd is called on the
        // goal's scripts.
        collider.goalColliderAnimator.AddEvent("Goal", 0.5f, "OnAnimationGlowEnd");

        collider.goalPanel = Ui(name + "Panel", canvas, 360, 640, 720, 200).gameObject.AddComponent<GoalPanel>();
        collider.goalPanel.anim = collider.goalPanel.gameObject.AddComponent<Animator>();
        // The panel's "Goal" clip calls OnBeginGoalPanelAnimation at 0.2 s and
        // OnFinishGoalPanelAnimation at 1.5 s.
        collider.goalPanel.anim.AddEvent("Goal", 0.2f, "OnBeginGoalPanelAnimation");
        collider.goalPanel.anim.AddEvent("Goal", 1.5f, "OnFinishGoalPanelAnimation");
    }
}
