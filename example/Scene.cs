/*
 * Builds in code the object tree that the game's scripts look up or are handed. It covers the
 * camera, the providers, the board with one cell and one tile, the canvas with its buttons, digit
 * displays and volume dial, the game master, the score keeping and a hidden help panel. Build
 * clears the engine and opens the prefs before Make runs. Program builds the whole tree before
 * Engine.Load wakes the behaviours, so each Awake finds the children and fields set here. The
 * public fields keep the objects that the text screen reads back.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scene that Unity would load, built in code with the game's own classes: every object the
/// scripts look up or are handed, with blank placeholder art and sounds.
/// </summary>
public partial class Scene
{
    /// <summary>
    /// Kept so the text screen can read the game's state back from these objects.
    /// </summary>
    public GameMasterController itsMaster;
    public MouseCursorManager itsCursor;
    public MessageManager itsMessage;
    public Transform itsBoard;
    public Transform itsTilePool;
    public Transform itsTileQueue;
    public NumberDisplay itsScore;
    public NumberDisplay itsTileRemain;
    public NumberDisplay[] itsRecords = new NumberDisplay[5];
    public Transform itsHelpPanel;
    public Text itsVolumeText;

    /// <summary>
    /// Forgets any scene before, opens the prefs file and builds the scene; Engine.Load starts it.
    /// </summary>
    public static Scene Build(string thePrefsPath)
    {
        // The engine's lists are static, so without this reset they would still hold the objects
        // of an earlier scene.
        Engine.Reset();
        PlayerPrefs.Open(thePrefsPath);
        return new Scene().Make();
    }

    Scene Make()
    {
        Camera camera = Add<Camera>(null, "Main Camera");
        // The centre (4.5, 3.5) lies midway across columns 0 to 9, which span the board and the
        // queue at x 9, and midway up rows 0 to 7. In Unity's terms a size of 4.5 is half the
        // view's height, so y from -1 to 8 is in view.
        camera.transform.localPosition = new Vector3(4.5f, 3.5f, -10f);
        camera.orthographicSize = 4.5f;

        Add<GameSpriteProvider>(null, "GameSpriteProvider").itsBaseTexture = new Texture2D(512, 512);
        Add<MessageSpriteProvider>(null, "MessageSpriteProvider").itsBaseTexture = new Texture2D(256, 256);
        AudioClipPlayer player = Add<AudioClipPlayer>(null, "AudioClipPlayer");
        player.gameObject.AddComponent<AudioSource>();
        player.itsTileClip = new AudioClip("tile");
        player.itsLoopClip = new AudioClip("loop");
        player.itsEndClip = new AudioClip("end");
        player.itsTileVolume = player.itsLoopVolume = player.itsEndVolume = 1f;

        // The board: cell (c, r) at world (c, r); the queue to its right, the pool out of sight.
        GameFieldController field = Add<GameFieldController>(null, "GameField");
        itsBoard = field.transform;
        field.gameObject.AddComponent<FieldSpriteSetup>();
        // Only one cell and one tile are made here. Board in the text screen walks every child of
        // CellArea and TilePool and takes column and row from each child's world position.
        GameObject cell = Add<SpriteRenderer>(Add<Transform>(itsBoard, "CellArea"), "GameCell00").gameObject;
        cell.AddComponent<BoxCollider2D>();
        cell.AddComponent<MouseClickReceiver>();
        cell.AddComponent<GameCellController>();
        // The pool sits at x -20. Board draws a pool child only on a grid point from 0 to 7, and
        // Queued only at the queue's place, so a tile left at the pool shows in neither.
        itsTilePool = Add<TilePoolManager>(itsBoard, "TilePool", -20f, 0f).transform;
        Add<SpriteRenderer>(itsTilePool, "GameTile000").gameObject.AddComponent<GameTileController>();
        // Queued compares tile positions with this transform's world position, right of the top
        // row.
        itsTileQueue = Add<SpriteRenderer>(itsBoard, "TileQueue", 9f, 7f).transform;
        itsTileQueue.gameObject.AddComponent<TileQueueManager>();
        // (3.5, 3.5) is the centre of the 8 by 8 board.
        Add<SpriteRenderer>(itsBoard, "CellFrame", 3.5f, 3.5f);
        Add<SpriteRenderer>(itsBoard, "QueueFrame", 9f, 7f);

        // The canvas and the panels that UiSetup, HelpManager and the volume setting look up.
        Transform canvas = Add<UiSetup>(null, "Canvas").transform;
        // ReadAllText throws FileNotFoundException when version.txt is missing from the program's
        // folder; Trim drops the file's trailing line break.
        canvas.GetComponent<UiSetup>().itsVersionText = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "version.txt")).Trim());
        Transform left = Add<Transform>(canvas, "LeftPanel");
        Transform right = Add<Transform>(canvas, "RightPanel");
        Add<Text>(left, "VersionText");
        Add<Image>(left, "WindowLabel");
        Transform windowSize = Add<Transform>(left, "WindowSizeSetting");
        // Each toggle needs an Image on itself and an Image as its graphic:
        // UiSpriteUtil.SetupTogglesT sets the first and casts graphic to Image for the second.
        for (int i = 1; i <= 2; i++)
        {
            Toggle toggle = Add<Toggle>(windowSize, "WindowSizeToggle" + i);
            toggle.gameObject.AddComponent<Image>();
            toggle.graphic = Add<Image>(toggle.transform, "Checkmark");
        }
        Add<Image>(left, "VolumeLabel");
        itsMessage = Add<MessageManager>(canvas, "Message");
        // Message in the text screen reads this same Image to tell which message shows.
        itsMessage.itsImage = itsMessage.gameObject.AddComponent<Image>();

        GameObject volume = Add<Image>(left, "AudioVolumeSetting").gameObject;
        volume.AddComponent<AudioSource>().clip = new AudioClip("dial");
        volume.GetComponent<AudioSource>().volume = 0.5f;
        volume.AddComponent<LoopAudio>();
        AudioVolumeManager manager = volume.AddComponent<AudioVolumeManager>();
        manager.itsPrefsKey = "Volume";
        manager.itsDefaultPosition = 500;
        AudioVolumeSettingDl setting = volume.AddComponent<AudioVolumeSettingDl>();
        // UiDialControll's Awake finds AudioVolumePointer and the two arrow buttons by name with
        // transform.Find, so those names must stay. They may come after it because the whole scene
        // exists before Engine.Load.
        setting.itsUiDial = volume.AddComponent<UiDialControll>();
        Add<Image>(volume.transform, "AudioVolumePointer");
        Add<Image>(volume.transform, "AudioVolumeButtonU");
        Add<Image>(volume.transform, "AudioVolumeButtonD");
        itsVolumeText = setting.itsAudioVolumeDisplay = Add<Text>(volume.transform, "AudioVolumeValue");

        itsMaster = Add<GameMasterController>(null, "GameMaster");
        // Title compares this renderer's sprite with the title sprite.
        itsMaster.gameObject.AddComponent<SpriteRenderer>();
        itsMaster.itsGameField = field;
        // All three main buttons start off; the master keeps the returned UiButtonSwitcher, whose
        // SetInteractable turns a button on.
        itsMaster.itsQuitButton = AddButton(left, "QuitButton", itsMaster.CommandQuit, false);
        itsMaster.itsHelpButton = AddButton(left, "HelpButton", itsMaster.CommandHelp, false);
        itsMaster.itsStartButton = AddButton(right, "StartButton", itsMaster.CommandStart, false);
        itsCursor = itsMaster.gameObject.AddComponent<MouseCursorManager>();
        // Entry 0 stays null for the system cursor. CursorType reports the index of the current
        // texture, so entries 1 and 2 must be distinct objects.
        itsCursor.itsCursorTexture = new Texture2D[] { null, new Texture2D(32, 32), new Texture2D(32, 32) };
        itsMaster.gameObject.AddComponent<MouseClickDispatcher>().itsMouseCursorManager = itsCursor;

        Add<Image>(right, "ScoreLabel");
        Add<Image>(right, "RecordLabel");
        // A value wider than its display shows as all nines: 99999 here, 999 for tiles left.
        itsScore = AddDisplay(right, "ScoreDisplay", 5);
        for (int i = 0; i < 5; i++)
        {
            itsRecords[i] = AddDisplay(right, "RecordDisplay" + i, 5);
        }
        itsTileRemain = field.itsTileRemainDisplay = AddDisplay(right, "TileRemainDisplay", 3);
        ScoreManager score = Add<ScoreManager>(null, "ScoreManager");
        field.itsScoreManager = score;
        score.itsScoreDisplay = itsScore;
        // CopyTo writes into the array the ScoreManager already holds; it throws unless that array
        // has room for five.
        itsRecords.CopyTo(score.itsRecordDisplay, 0);
        score.gameObject.AddComponent<UserDataManager>().itsPrefsKey = "Records";

        // The help panel starts hidden; its buttons call HelpManager as the scene would join them.
        HelpManager help = canvas.gameObject.AddComponent<HelpManager>();
        itsMaster.itsHelpManager = help;
        help.itsHelpTexture = new Texture2D(1024, 1024);
        itsHelpPanel = Add<Transform>(canvas, "HelpPanel");
        // Print shows the help line only while this panel is active.
        itsHelpPanel.gameObject.SetActive(false);
        Add<Image>(itsHelpPanel, "HelpBody");
        Add<Image>(itsHelpPanel, "PageMark");
        for (int i = 0; i < 4; i++)
        {
            // A C# for loop shares one i among all its lambdas, which would then all see 4. The
            // copy gives the buttons 0 to 3, while their names count 1 to 4.
            int page = i;
            AddButton(itsHelpPanel, "PageButton" + (i + 1), () => help.HelpPage(page), true);
            Add<Image>(itsHelpPanel, "PageLabel" + (i + 1));
        }
        AddButton(itsHelpPanel, "CloseButton", help.HelpClose, true);
        Add<Image>(itsHelpPanel, "CloseLabel");
        return this;
    }

    static T Add<T>(Transform theParent, string theName, float theX = 0f, float theY = 0f) where T : Component
    {
        GameObject theObject = new GameObject(theName);
        theObject.transform.parent = theParent;
        theObject.transform.localPosition = new Vector3(theX, theY, 0f);
        // GetComponent finds the Transform every object already has, so Add<Transform> makes no
        // second one; other types are added.
        return theObject.GetComponent<T>() ?? theObject.AddComponent<T>();
    }

    /// <summary>
    /// A button with its image and its click joined to theCommand.
    /// </summary>
    static UiButtonSwitcher AddButton(Transform theParent, string theName, Action theCommand, bool theInteractable)
    {
        Button button = Add<Button>(theParent, theName);
        button.interactable = theInteractable;
        button.onClick.AddListener(theCommand);
        // SetupButtonS looks for the Image on the button's own object.
        button.gameObject.AddComponent<Image>();
        return button.gameObject.AddComponent<UiButtonSwitcher>();
    }

    static NumberDisplay AddDisplay(Transform theParent, string theName, int theDigits)
    {
        NumberDisplay display = Add<NumberDisplay>(theParent, theName);
        // Sized before Awake, because NumberDisplay.Awake sizes its digit values from this array's
        // length. Digit0 is printed leftmost.
        display.itsDigitImage = new Image[theDigits];
        for (int i = 0; i < theDigits; i++)
        {
            display.itsDigitImage[i] = Add<Image>(display.transform, "Digit" + i);
        }
        return display;
    }
}
