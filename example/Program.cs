// The host that does Unity's part for the game: it builds the scene in code from the game's own
// classes, as the editor's scene would hold it, then runs the player loop on typed commands and
// prints the screen as text after each one.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input: Main builds the scene once, runs a first frame and prints
/// it, then for each line runs tap, press or wait and prints the screen again. Tap, a successful
/// Press and Wait each run at least one frame of the stub engine before the screen is read.
/// PrintScreen changes nothing; it reads active objects, point raycasts and the GameController and
/// SoundController instances. It relies on the names and component order that BuildScene sets up.
/// </summary>
public static class Host
{
    /// <summary>
    /// Sixty frames per game second, so Wait(1) runs 60 frames of 1/60 s each.
    /// </summary>
    public const float FrameSeconds = 1f / 60f;

    public static void Main()
    {
        BuildScene();
        // A frame runs the pending Start calls and a first Update before the opening screen is
        // printed; Wait(0) still runs one frame because of its minimum.
        Wait(0f);
        PrintScreen();
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            // RemoveEmptyEntries lets repeated spaces pass, and a blank line gives no words and is
            // skipped without printing.
            string[] words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // Invariant culture makes "0.5" parse with a dot whatever the system locale is; a tap
            // whose numbers fail to parse falls through to the unknown-command branch.
            if (words[0] == "tap" && words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)) Tap(x, y);
            else if (words[0] == "press" && words.Length == 2)
            {
                // A missing button prints this and then falls through to PrintScreen, so the
                // screen is shown again even though no frame ran.
                if (!Press(words[1])) System.Console.WriteLine("No button '" + words[1] + "' on screen.");
            }
            else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) Wait(s);
            else
            {
                System.Console.WriteLine("Unknown command. Use: tap X Y | press NAME | wait SECONDS");
                // Unknown commands skip the reprint.
                continue;
            }
            PrintScreen();
        }
        // Unity saves the player prefs when the game quits.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A click at world point (x, y), delivered through Input and the camera, then one frame.
    /// </summary>
    public static void Tap(float x, float y)
    {
        // The click is queued in screen pixels and taken by the next frame. With the camera at (0,
        // 0), size 8 and 540x960 pixels, one pixel is 1/60 unit, so world (1, 2) becomes screen
        // (330, 600).
        Input.Click(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0f)));
        // Wait must come after Click, because only the frame that follows reads the queued click.
        Wait(0f);
    }

    /// <summary>
    /// A click on the active button named name, then one frame; false when it is not on screen.
    /// </summary>
    public static bool Press(string name)
    {
        // Find only returns active objects, so a button on a hidden panel gives null here and the
        // command reports it as not on screen.
        Button button = GameObject.Find(name)?.GetComponent<Button>();
        if (button == null) return false;
        // The listeners are called directly, without any click position going through Input.
        button.onClick.Invoke();
        Wait(0f);
        return true;
    }

    /// <summary>
    /// Lets the given seconds of game time pass in frames of 1/60 s (at least one frame).
    /// </summary>
    public static void Wait(float seconds)
    {
        // Rounds to whole frames: 0.5 s gives 30 frames, 0.01 s rounds 0.6 up to 1, and 0.005 s
        // rounds to 0 and is raised to 1. A zero or negative time also runs one frame.
        int frames = System.Math.Max(1, (int)System.Math.Round(seconds / FrameSeconds));
        for (int i = 0; i < frames; i++) Engine.RunFrame(FrameSeconds);
    }

    public static void PrintScreen()
    {
        // Every active object but the camera and the letters is untagged.
        List<GameObject> shown = GameObject.FindGameObjectsWithTag("Untagged").ToList();
        // Inactive panels are not found, so this lists only the open ones.
        System.Console.WriteLine("== Panels: " + string.Join(", ", shown.Where(g => g.name.StartsWith("Panel")).Select(g => g.name)));
        // Empty labels and fully transparent ones are skipped, so text hidden by alpha 0 does not
        // print.
        foreach (Text t in shown.Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text != string.Empty && t.color.a > 0f))
        {
            // Color is a record struct here, so only an exact match with (1, 0, 0, 1) is marked
            // red.
            System.Console.WriteLine("   " + t.name + ": " + t.text + (t.color == Color.red ? "  (red)" : string.Empty));
        }
        System.Console.WriteLine("   Buttons: " + string.Join(", ", shown.Where(g => g.GetComponent<Button>() != null).Select(g => g.name)));
        // The board is drawn only when neither the menu nor the how-to-play panel is open.
        if (!GameController.instance.panelMenu.activeSelf && !GameController.instance.panelHowToPlay.activeSelf)
        {
            System.Console.WriteLine("   Board ([x] selected; 2 3 4 bonus, * bomb, ! earthquake):");
            // Samples cell centres from -2 to 2 on both axes, printing the top row (y = 2) first.
            for (int y = 2; y >= -2; y--)
            {
                string row = "   ";
                for (int x = -2; x <= 2; x++)
                {
                    // A zero direction makes this a point query for the box holding the point; a
                    // cell with no box, or with a box that has no PieceController, prints a dot.
                    PieceController p = Physics2D.Raycast(new Vector2(x, y), Vector2.zero).collider?.GetComponent<PieceController>();
                    // The piece kind indexes the legend string: 0 gives a blank, 1 gives '?', 2 to
                    // 4 give the bonus digits, 5 gives '*' and 6 gives '!'. For example, a
                    // selected piece A of kind 3 prints "[A]3 ".
                    row += p == null ? "  .  " : (p.pieceSelected ? "[" + p.pieceChar + "]" : " " + p.pieceChar + " ") + " ?234*!"[p.pieceKind] + " ";
                }
                System.Console.WriteLine(row);
            }
        }
        // Index 8 is the ninth AudioSource, the looping "song" that BuildScene adds last;
        // GetComponents keeps the order in which they were added.
        AudioSource song = SoundController.instance.GetComponents<AudioSource>()[8];
        // A button with no sprite prints an empty icon name.
        System.Console.WriteLine("   Music icon: " + GameController.instance.buttonMusic.GetComponent<Image>().sprite?.name
            + (song.isPlaying ? ", song playing at volume " + song.volume : ", song stopped"));
    }

    public static void BuildScene()
    {
        // Clearing first resets time, input and the object list, so a rebuilt scene starts from
        // frame zero.
        Engine.Clear();
        GameObject cameraObject = Make("Main Camera");
        // Camera.main looks this tag up, and the tag also keeps the camera out of PrintScreen's
        // untagged list.
        cameraObject.tag = "MainCamera";
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = cameraObject.AddComponent<Camera>();
        // Portrait, and tall enough to see the row above the board where new letters appear.
        camera.orthographicSize = 8f;
        Make("Wallpaper").AddComponent<SpriteRenderer>();
        Make("DummyWallpaper").AddComponent<SpriteRenderer>();
        GameObject floor = Make("Floor");
        floor.transform.position = new Vector3(0f, -3f, 0f);
        // The floor's top edge is at -2.5, so a falling 1x1 piece stops at -3 + (1 + 1) / 2 = -2,
        // the bottom board row.
        floor.AddComponent<BoxCollider2D>().size = new Vector2(5f, 1f);

        // The object is active, so AddComponent runs GameController's Awake at once, before the
        // fields below are set; its Start comes later, in the first frame, after all of them are
        // assigned.
        GameController game = Make("GameController").AddComponent<GameController>();
        GameObject sound = Make("SoundController");
        // This order sets each source's index; PrintScreen reads the song at index 8.
        foreach (string clip in new[] { "collide", "collide", "collide", "pop", "explode", "type", "uh-oh", "beep", "song" })
        {
            AudioSource source = sound.AddComponent<AudioSource>();
            // Short clips report isPlaying for 0.3 s of unscaled time after Play; the song loops,
            // so it plays until it is stopped.
            source.clip = new AudioClip { name = clip, length = clip == "song" ? 180f : 0.3f };
            source.loop = clip == "song";
        }
        // Added after the sources, so all nine already exist when its Awake runs.
        SoundController music = sound.AddComponent<SoundController>();
        Make("AdController").AddComponent<AdController>();

        Canvas canvas = Make("Canvas").AddComponent<Canvas>();
        GameObject ui = canvas.gameObject;
        game.mainCamera = camera;
        game.canvasUI = canvas;
        game.wallpaper = GameObject.Find("Wallpaper");
        game.dummyWallpaper = GameObject.Find("DummyWallpaper");
        game.textScore = Label("TextScore", ui);
        game.textWordCounter = Label("TextWordCounter", ui);
        game.textTimeCounter = Label("TextTimeCounter", ui);
        game.textEarthquakeCounter = Label("TextEarthquakeCounter", ui);
        game.labelWordToCheck = Label("LabelWordToCheck", ui);
        game.labelWordPoints = Label("LabelWordPoints", ui);
        game.Gauge = Make("Gauge", ui);
        game.Gauge.AddComponent<Image>();
        Label("SongTitle", ui, "Musik latar");
        game.buttonEarthquake = MakeButton("ButtonEarthquake", ui, game.DoEarthquake);
        game.buttonMusic = MakeButton("ButtonMusic", ui, music.MuteUnmuteBackgroundmusic);
        game.buttonPause = MakeButton("ButtonPause", ui, game.PauseGame);
        // Check and Cross get no listener here, so pressing them does only what the scripts add.
        game.buttonCheck = MakeButton("ButtonCheck", ui, null);
        game.buttonCross = MakeButton("ButtonCross", ui, null);

        game.panelMenu = Make("PanelMenu", ui);
        Label("TextInfoTitle", game.panelMenu);
        Label("TextInfoContent", game.panelMenu);
        game.buttonStartGame = MakeButton("ButtonStartGame", game.panelMenu, game.RestartGame);
        game.buttonHowToPlay = MakeButton("ButtonHowToPlay", game.panelMenu, game.ShowHowToPlayPanel);
        game.buttonMusicAtMenu = MakeButton("ButtonMusicAtMenu", game.panelMenu, music.MuteUnmuteBackgroundmusic);
        MenuPanelController menu = game.panelMenu.AddComponent<MenuPanelController>();
        // The MenuPanelController has to exist first so that its method can be bound as this
        // button's listener.
        menu.buttonResetRecord = MakeButton("ButtonResetRecords", game.panelMenu, menu.ResetRecords);
        game.panelHowToPlay = Make("PanelHowToPlay", ui);
        Label("TextHowToPlay", game.panelHowToPlay, "Ketuk huruf untuk menyusun kata, lalu periksa katanya sebelum waktu habis.");
        game.buttonCloseHowToPlay = MakeButton("ButtonCloseHowToPlay", game.panelHowToPlay, game.BackToMenu);
        game.panelSplash = Make("PanelSplash", ui);
        game.panelSplash.AddComponent<SplashPanelAutoDeactivate>();
        game.panelGameOver = Make("PanelGameOver", ui);
        game.textGameOverInfo = Label("TextGameOverInfo", game.panelGameOver);
        MakeButton("ButtonPlayAgain", game.panelGameOver, game.RestartGame);
        MakeButton("ButtonGameOverMenu", game.panelGameOver, game.BackToMenu);
        game.panelGamePaused = Make("PanelGamePaused", ui);
        MakeButton("ButtonResume", game.panelGamePaused, game.UnpauseGame);
        MakeButton("ButtonPausedMenu", game.panelGamePaused, game.BackToMenu);

        // Prefabs wait under an inactive holder, out of play; their clones are active.
        GameObject prefabs = Make("Prefabs");
        // The holder is made inactive before any child gets a script, so prefab scripts never
        // wake; only clones, activated by Instantiate, run Awake and OnEnable.
        prefabs.SetActive(false);
        game.piece = Make("Piece", prefabs);
        // Tagged pieces stay out of PrintScreen's untagged list.
        game.piece.tag = "Piece";
        game.piece.AddComponent<SpriteRenderer>();
        // Frozen on X, a piece only falls straight down its column and never turns.
        game.piece.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        game.piece.AddComponent<BoxCollider2D>();
        game.piece.AddComponent<PieceController>();
        // The child sprite is cloned along with each piece.
        Make("Special", game.piece).AddComponent<SpriteRenderer>();
        game.textMessage = Label("Message", prefabs);
        game.textMessage.gameObject.AddComponent<ObjectAutoDestroy1s>();
        game.animationPlop = Make("Plop", prefabs);
        game.animationPlop.AddComponent<PlopAnimationController>();
        game.animationPlop.AddComponent<ObjectAutoDestroy1s>();
        game.animationExplosion = Make("Explosion", prefabs);
        game.animationBonus2x = Make("Bonus2x", prefabs);
        game.animationBonus3x = Make("Bonus3x", prefabs);
        game.animationBonus4x = Make("Bonus4x", prefabs);
        foreach (GameObject animation in new[] { game.animationExplosion, game.animationBonus2x, game.animationBonus3x, game.animationBonus4x })
        {
            animation.AddComponent<ObjectAutoDestroy1s>();
        }
        // Reads Resources/words.txt beside the program; if the file is missing, this throws and
        // the scene is never built.
        game.textAsset = new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "words.txt")));
    }

    /// <summary>
    /// Without worldPositionStays the child keeps a zero local position, so it sits exactly on its
    /// parent; a null parent makes the object a root.
    /// </summary>
    private static GameObject Make(string name, GameObject parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent?.transform, false);
        return g;
    }

    /// <summary>
    /// Labels start with empty text by default, so PrintScreen leaves them out until a script fills
    /// them in.
    /// </summary>
    private static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Each button gets an Image, which PrintScreen reads for the music icon; a null onClick leaves
    /// the button with no listener.
    /// </summary>
    private static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        GameObject g = Make(name, parent);
        g.AddComponent<Image>();
        Button button = g.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }
}
