/*
 * Runs a falling-letter word game on a 5 by 5 board. Lettered pieces spawn column by column from a
 * per-column queue, and the player's selected letters are checked against a word list loaded from
 * a text asset and scored. A timer counted in ticks ends the game when it reaches zero. While
 * appState is PLAY, LateUpdate drives the game: it shows queued messages one at a time, releases
 * queued pieces and ticks the timer. Valid words, bombs, earthquakes and stage-ups each remove
 * pieces and add to pieceQueue, and coroutines that animate these removals switch appState away
 * from PLAY so input and ticking wait until they end.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Singleton controller, reachable through the static instance field that Awake sets.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set by the first GameController to wake; any later copy destroys its own GameObject in
    /// Awake.
    /// </summary>
    public static GameController instance = null;

    public GameObject piece;

    /// <summary>
    /// Values for appState. LateUpdate ticks the game only in PLAY, and the check and cross buttons
    /// act only in PLAY; NOTHING and WAIT_ANIMATION hold play still while board-wide coroutines
    /// run.
    /// </summary>
    public const int _APPSTATE_NOTHING = -1;
    public const int _APPSTATE_GAMEOVER = 0;
    public const int _APPSTATE_PLAY = 1;
    public const int _APPSTATE_PAUSE = 2;
    public const int _APPSTATE_WAIT_ANIMATION = 3;
    public int appState = _APPSTATE_PLAY;

    public Camera mainCamera;

    public Text textMessage;
    public Text labelWordToCheck;
    /// <summary>
    /// Letters of the current selection, in order; empty means nothing is selected, which hides the
    /// check and cross buttons in UpdateLabelWordToCheck.
    /// </summary>
    public string wordToCheck = string.Empty;
    public Text labelWordPoints;

    public Text textScore;
    public Text textWordCounter;
    public Text textTimeCounter;
    public Text textEarthquakeCounter;
    public TextAsset textAsset;

    public Button buttonEarthquake;
    public Button buttonStartGame;
    public Button buttonHowToPlay;
    public Button buttonCloseHowToPlay;
    public Button buttonMusic;
    public Button buttonMusicAtMenu;
    public Button buttonPause;
    public Button buttonCheck;
    public Button buttonCross;

    public GameObject panelMenu;
    public GameObject panelHowToPlay;
    public GameObject panelSplash;
    public GameObject panelGameOver;
    public GameObject panelGamePaused;

    public Text textGameOverInfo;

    /// <summary>
    /// Names of the selected pieces, looked up with GameObject.Find; names stay distinct because
    /// CreatePieceIdentity numbers each piece from pieceNumber.
    /// </summary>
    public List<string> pieceSelectedList;
    public static int pieceNumber = 0;
    /// <summary>
    /// Filled in Start with one entry per line of textAsset; a word counts only if it matches an
    /// entry exactly.
    /// </summary>
    private List<string> wordList;

    public GameObject animationPlop;
    public GameObject animationExplosion;
    public GameObject animationBonus2x;
    public GameObject animationBonus3x;
    public GameObject animationBonus4x;
    public Canvas canvasUI;

    /// <summary>
    /// Pending on-screen messages, shown oldest first, one every messageCounterDuration seconds by
    /// LateUpdate.
    /// </summary>
    private List<string> gameMessages;
    private float messageCounter;
    private const float messageCounterDuration = 0.3f;
    private float queueCounter;
    /// <summary>
    /// Pending spawns per column: index 0 to 4 maps to board column x = index - 2, so column -2 is
    /// index 0 and column 2 is index 4.
    /// </summary>
    private int[] pieceQueue = new int[5];

    /// <summary>
    /// Values for PieceController.pieceKind; each bonus value equals the multiplier it adds in
    /// PlopLetters.
    /// </summary>
    private const int _PIECE_NORMAL = 0;
    private const int _PIECE_BONUS2X = 2;
    private const int _PIECE_BONUS3X = 3;
    private const int _PIECE_BONUS4X = 4;
    private const int _PIECE_SPECIAL_BOMB = 5;
    private const int _PIECE_SPECIAL_EARTHQUAKE = 6;
    /// <summary>
    /// Game overs since the last interstitial; SetGameOver shows one only after this reaches
    /// interstitialSkipAdMax, so at most one in every ten game overs.
    /// </summary>
    private int interstitialSkipAdCounter = 0;
    private int interstitialSkipAdMax = 9;
    private int earthquakeCount = 0;
    private int wordCount = 0;
    /// <summary>
    /// Letter indexes 0 to 25, where the letter is 'a' + index as CreatePieceIdentity builds it;
    /// vowel holds a, e, i, o and u, and consonant holds the other 21.
    /// </summary>
    private int[] vowel = { 0, 4, 8, 14, 20 };
    private int[] consonant = { 1, 2, 3, 5, 6, 7, 9, 10, 11, 12, 13, 15, 16, 17, 18, 19, 21, 22, 23, 24, 25 };
    /// <summary>
    /// Points per letter index, 26 entries, copied into PieceController.piecePoint when a piece is
    /// made.
    /// </summary>
    private int[] point = { 1, 3, 3, 2, 1, 4, 2, 4, 1, 8, 5, 1, 3, 1, 1, 3, 10, 1, 1, 1, 1, 4, 4, 8, 4, 10 };

    public Sprite[] pieceSprites;
    public Sprite[] pieceDarkSprites;
    private Sprite[] pieceSpecials;
    private Sprite[] backgrounds;

    //===[Background]===
    public GameObject wallpaper;
    public GameObject dummyWallpaper;

    /// <summary>
    /// Highest stage; stage runs from 1 to maxStage and indexes the per-stage arrays below
    /// directly.
    /// </summary>
    private const int maxStage = 7;
    public int stage = 1;
    /// <summary>
    /// Word count at which each stage is reached: 10 words set stage 2, 25 set stage 3, and so on
    /// up to 125 for stage 7. ButtonCheckClicked reads only indices 1 to 6.
    /// </summary>
    private int[] wordCountThresholdPerStage = { 0, 10, 25, 50, 75, 100, 125, 999999999 };
    /// <summary>
    /// Seconds per timer tick at each stage. Stage 1 ticks every 1.4 s and stage 7 every 0.8 s, so
    /// the same cycleRemaining runs out sooner at later stages.
    /// </summary>
    private float[] cycleDurationPerStage = { 0.0f, 1.4f, 1.3f, 1.2f, 1.1f, 1.0f, 0.9f, 0.8f };
    private int score = 0;
    public string longestWord = string.Empty;
    private string[] gameOverWords =
    {
        "Jangan menyerah, ayo kita coba lagi.", 
        "Bermain bersama teman pasti lebih seru.",
        "Bermain sambil belajar itu sangatlah menyenangkan."
    };
    /// <summary>
    /// Whether the check and cross buttons were showing when the game was paused, restored by
    /// UnpauseGame.
    /// </summary>
    private bool lastGameButtonState = false;
    private int lastAppState = _APPSTATE_PLAY;

    //===[Gauge]===
    public GameObject Gauge;
    /// <summary>
    /// Timer ticks given at the start of a game and again at each stage-up.
    /// </summary>
    public const int _CYCLE_REMAINING_INITIAL = 25;
    /// <summary>
    /// Ticks left before game over. cycleRemainingMax is what the gauge treats as full; it is set
    /// equal to cycleRemaining whenever time is added, so the gauge refills.
    /// </summary>
    private int cycleRemaining;
    private int cycleRemainingMax;
    /// <summary>
    /// Seconds gathered toward the next tick.
    /// </summary>
    private float cycleCounter;

    //===[High Scores]===
    public int recordedHighScore = 0;
    public float recordedLongestPlay = 0;
    public float playTime = 0;
    public int recordedMostWord = 0;
    public string recordedLongestWord = string.Empty;

    private void Awake()
    {
        if (instance == null){ instance = this; }
        else if (instance != this){ 
			Destroy(gameObject);
		}
    }

    public void PauseGame()
    {
        // The state before the pause is saved so that UnpauseGame restores it, e.g. a game over
        // that is waiting or a board that is clearing stays so.
        if (appState != _APPSTATE_PAUSE) lastAppState = appState;
        appState = _APPSTATE_PAUSE;
        lastGameButtonState = buttonCheck.IsActive();
        buttonCheck.gameObject.SetActive(false);
        buttonCross.gameObject.SetActive(false);
        panelGamePaused.gameObject.SetActive(true);
        // With timeScale 0, deltaTime is zero and WaitForSeconds coroutines stall, so play time,
        // spawns, ticks, a pending JumpToGameOver and running animations all hold until
        // UnpauseGame.
        Time.timeScale = 0f;
        SoundController.instance.PauseSong();
    }

    /// <summary>
    /// Reverses PauseGame by restoring button visibility and the saved state; it relies on
    /// PauseGame having recorded lastGameButtonState and lastAppState.
    /// </summary>
    public void UnpauseGame()
    {
        panelGamePaused.gameObject.SetActive(false);
        buttonCheck.gameObject.SetActive(lastGameButtonState);
        buttonCross.gameObject.SetActive(lastGameButtonState);
        Time.timeScale = 1f;
        SoundController.instance.UnpauseSong();
        appState = lastAppState;
    }

    /// <summary>
    /// Cancels the pending spawns in every column.
    /// </summary>
    private void EmptyPieceQueue()
    {
        for (int i = 0; i < 5; i++) { pieceQueue[i] = 0; }
    }

    /// <summary>
    /// Clears the board for a new game. It removes each piece still tagged Piece along with its
    /// root object, zeroes the per-board counters and the selection, redraws the labels and queues
    /// a full refill. The wallpaper follows the current stage, so RestartGame sets stage before
    /// calling this.
    /// </summary>
    private void ResetBoard()
    {
        ChangeWallpaper();

        buttonCheck.gameObject.SetActive(false);
        buttonCross.gameObject.SetActive(false);
        EmptyPieceQueue();

        // Only pieces still tagged Piece are found; pieces already flung off by a bomb, an
        // earthquake or a stage-up were untagged beforehand.
        GameObject[] pieces = GameObject.FindGameObjectsWithTag("Piece");
        if (pieces.Count() > 0)
        {
            for (int i = pieces.Count() - 1; i >= 0; i--)
            {
                GameObject g = pieces[i];
                if (g != null)
                {
                    Destroy(g.transform.root.gameObject);
                }
            }
        }

        wordToCheck = string.Empty;
        pieceNumber = 0;
        cycleCounter = 0f;
        wordCount = 0;
        pieceSelectedList.Clear();

        // The labels are redrawn after the counters reset; UpdateLabelWordToCheck also shows the
        // word label again, which SetGameOver had hidden.
        UpdateLabelScore();
        UpdateLabelWordToCheck();
        UpdateWordCounter();
        UpdateCycleCounter();
        UpdateEarthquakeCounter();
        FillBucket();
    }

    /// <summary>
    /// Starts a new game. NOTHING keeps LateUpdate from ticking while the state is rebuilt, and
    /// play resumes only at the end.
    /// </summary>
    public void RestartGame()
    {
        appState = _APPSTATE_NOTHING;
        panelSplash.SetActive(false);
        panelMenu.SetActive(false);
        panelHowToPlay.SetActive(false);
        panelGameOver.SetActive(false);
        panelGamePaused.SetActive(false);

        stage = 1;
        score = 0;
        longestWord = string.Empty;
        playTime = 0f;

        // A new game starts with one earthquake in stock.
        earthquakeCount = 1;
        // The timer values are set before ResetBoard because it redraws the gauge as
        // cycleRemaining / cycleRemainingMax, here 25 / 25, which is full.
        cycleRemaining = _CYCLE_REMAINING_INITIAL;
        cycleRemainingMax = cycleRemaining;
        queueCounter = 0f;

        ResetBoard();

        // Clears any pause left over from a game that ended or was abandoned while paused.
        Time.timeScale = 1f;
        SoundController.instance.UnpauseSong();

        appState = _APPSTATE_PLAY;
    }

    /// <summary>
    /// Shows the splash and menu with play stopped, wires the check and cross buttons, places the
    /// top buttons for the screen shape, and loads the word list and the sprite sheets that later
    /// name lookups depend on.
    /// </summary>
    void Start()
    {
        appState = _APPSTATE_NOTHING;

        panelSplash.SetActive(true);
        panelMenu.SetActive(true);
        panelHowToPlay.SetActive(false);
        panelGameOver.SetActive(false);
        panelGamePaused.SetActive(false);

        buttonCheck.gameObject.SetActive(false);
        buttonCross.gameObject.SetActive(false);
        buttonCheck.onClick.AddListener(ButtonCheckClicked);
        buttonCross.onClick.AddListener(ButtonCrossClicked);

        // aspect is width over height, so 0.5 or less means a screen at least twice as tall as it
        // is wide; there the top buttons sit closer to the centre.
        if (mainCamera.aspect <= 0.5f)
        {
            buttonMusic.transform.localPosition = new Vector2(-160.0f, 430.0f);
            buttonMusicAtMenu.transform.localPosition = new Vector2(-160.0f, 430.0f);
            buttonPause.transform.localPosition = new Vector2(170.0f, 430.0f);
        }
        else
        {
            buttonMusic.transform.localPosition = new Vector2(-190.0f, 430.0f);
            buttonMusicAtMenu.transform.localPosition = new Vector2(-190.0f, 430.0f);
            buttonPause.transform.localPosition = new Vector2(200.0f, 430.0f);
        }

        gameMessages = new List<string>();
        labelWordToCheck.text = string.Empty;

        wordList = new List<string>();
        // Each line becomes one entry; ButtonCheckClicked compares the whole selected word against
        // these with List.Contains.
        wordList.AddRange(Regex.Split(textAsset.text, "\n|\r|\r\n"));

        pieceSelectedList = new List<string>();

        // Sprites are found later by name with Single, e.g. pieces_3 for letter index 3, so each
        // sheet must hold exactly one sprite for every name asked for.
        pieceSprites = Resources.LoadAll<Sprite>("pieces");
        pieceDarkSprites = Resources.LoadAll<Sprite>("pieces_dark");
        pieceSpecials = Resources.LoadAll<Sprite>("specialpieces");
        backgrounds = Resources.LoadAll<Sprite>("backgrounds3");
    }

    /// <summary>
    /// Swaps the menu for the how-to-play panel; BackToMenu hides it again.
    /// </summary>
    public void ShowHowToPlayPanel()
    {
        panelHowToPlay.SetActive(true);
        panelMenu.SetActive(false);
    }

    /// <summary>
    /// Returns to the menu from game over, pause or the instructions and lets time run again, but
    /// leaves appState as it was.
    /// </summary>
    public void BackToMenu()
    {
        panelMenu.SetActive(true);
        panelGameOver.SetActive(false);
        panelGamePaused.SetActive(false);
        panelHowToPlay.SetActive(false);
        Time.timeScale = 1f;
        SoundController.instance.UnpauseSong();
    }

    /// <summary>
    /// Runs only while appState is PLAY, in three independent steps, each with its own time
    /// counter: messages, spawns and the timer.
    /// </summary>
    void LateUpdate()
    {
        if (appState == _APPSTATE_PLAY)
        {
            //===[PlayTime counter]
            playTime += Time.deltaTime;

            //===[Message]
            if (messageCounter >= messageCounterDuration)
            {
                // While nothing is queued the counter stays at or above the threshold, so a newly
                // queued message shows on the next frame and any later ones follow 0.3 s apart.
                if (gameMessages.Count() > 0)
                {
                    string s = gameMessages[0];
                    // worldPositionStays false keeps (0, 0) as a local position, which centres the
                    // message on the canvas.
                    Text messageObj = Instantiate(textMessage, new Vector2(0.0f, 0.0f), Quaternion.identity);
                    messageObj.text = s;
                    messageObj.transform.SetParent(canvasUI.transform, false);
                    gameMessages.RemoveAt(0);
                    messageCounter = 0f;
                }
            }
            else
            {
                messageCounter += Time.deltaTime;
            }

            //===[QueueCounter]
            if (queueCounter > 0.1f)
            {
                // About every 0.1 s, each column with pending spawns releases one piece, so a full
                // bucket of 5 per column lands in five waves.
                for (int x = 0; x < 5; x++)
                {
                    if (pieceQueue[x] > 0)
                    {
                        // x - 2 turns the queue index back into a board column, e.g. index 0
                        // spawns at x = -2.
                        CreateAFallingPiece(x - 2);
                        pieceQueue[x]--;
                    }
                }
                queueCounter = 0f;
            }
            else
            {
                queueCounter += Time.deltaTime;
            }

            //===[CycleCounter]. Time limit
            if (cycleCounter >= cycleDurationPerStage[stage])
            {
                cycleRemaining--;
                UpdateCycleCounter();
                // Beeps on each of the last five ticks, from 5 down to 1.
                if (cycleRemaining > 0 && cycleRemaining <= 5)
                {
                    SoundController.instance.PlayBeep();
                }
                if (cycleRemaining <= 0)
                {
                    // Leaving PLAY stops LateUpdate at once, so no further ticks or spawns and no
                    // button input happen during the one-second wait before SetGameOver.
                    appState = _APPSTATE_GAMEOVER;
                    StartCoroutine(JumpToGameOver());
                }

                cycleCounter = 0f;
                // At 3 ticks left an interstitial ad is requested, giving it time to load before
                // SetGameOver checks IsLoaded.
                if (cycleRemaining == 3)
                {
                    AdController.instance.RequestInterstitialAd();
                }
            }
            else
            { 
                cycleCounter += Time.deltaTime;
            }
        }
    }

    //-----
    private IEnumerator JumpToGameOver()
    {
        yield return new WaitForSeconds(1.0f);
        SetGameOver();
    }

    /// <summary>
    /// Returns a letter index. Random.Range(1, 4) yields 1, 2 or 3, so a consonant is chosen 2
    /// times in 3 and a vowel 1 time in 3, each drawn evenly within its group.
    /// </summary>
    private int SelectRandomAlphabet()
    {
        if (Random.Range(1, 4) > 1)
        {
            return consonant[Random.Range(0, consonant.Count())];
        }
        else
        {
            return vowel[Random.Range(0, vowel.Count())];
        }
    }

    /// <summary>
    /// Gives a freshly spawned piece its unique name, a random letter, sprite and points, a
    /// downward speed and a kind, and returns the same object.
    /// </summary>
    private GameObject CreatePieceIdentity(GameObject piece)
    {
        int kind;
        int bonusMax = 1;

        piece.name = "Piece_" + (++pieceNumber);

        int n = SelectRandomAlphabet();
        piece.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, -2f);
        piece.GetComponent<SpriteRenderer>().sprite = GetPieceSprite(n, false);
        piece.GetComponent<PieceController>().nthIndex = n; //initial normal
        // 97 is 'a', so index 4 gives 'e'.
        piece.GetComponent<PieceController>().pieceChar = System.Convert.ToChar(n + 97);
        piece.GetComponent<PieceController>().piecePoint = point[n];
        piece.GetComponent<PieceController>().pieceSelected = false;

        // Stage 1 makes only plain letters. From stage 2 on, 1 piece in 50 is an earthquake piece,
        // and 1 in 5 of the rest is a bonus.
        if (stage > 1)
        {
            //Earthquake
            if (Random.Range(0, 50) == 0)
            {
                kind = _PIECE_SPECIAL_EARTHQUAKE;
                piece.GetComponent<PieceController>().pieceKind = kind;
                // The overlay sprite is named after the kind, e.g. specialpieces_6 for the
                // earthquake.
                piece.transform.Find("Special").GetComponent<SpriteRenderer>().sprite = pieceSpecials.Single(s => s.name == "specialpieces_" + kind);
            }
            //Bonus
            else
            {
                // bonusMax caps Random.Range(2, bonusMax + 1), whose upper bound is exclusive:
                // stages 2 and 3 give only 2x, stage 4 gives 2x or 3x, stage 5 goes up to 4x, and
                // stages 6 and 7 can also give kind 5, the bomb.
                switch (stage)
                {
                    case 2:
                    case 3: bonusMax = 2; break;
                    case 4: bonusMax = 3; break;
                    case 5: bonusMax = 4; break;
                    case 6:
                    case 7: bonusMax = 5; break;
                }
                if (Random.Range(0, 5) == 0)
                {
                    kind = Random.Range(_PIECE_BONUS2X, bonusMax + 1);
                    piece.GetComponent<PieceController>().pieceKind = kind;
                    piece.transform.Find("Special").GetComponent<SpriteRenderer>().sprite = pieceSpecials.Single(s => s.name == "specialpieces_" + kind);
                }
                else
                {
                    piece.GetComponent<PieceController>().pieceKind = _PIECE_NORMAL;
                    piece.transform.Find("Special").GetComponent<SpriteRenderer>().sprite = null;
                }
            }
        }
        else
        {
            piece.GetComponent<PieceController>().pieceKind = _PIECE_NORMAL;
            piece.transform.Find("Special").GetComponent<SpriteRenderer>().sprite = null;
        }

        return piece;
    }

    /// <summary>
    /// Spawns a piece above the board at y = 6 in column x, from -2 to 2, and records that column
    /// so a later removal can queue a replacement there.
    /// </summary>
    private void CreateAFallingPiece(int x)
    {
        Vector2 startPosition = new Vector2(x, 6.0f);
        GameObject p = Instantiate(piece, startPosition, Quaternion.identity);
        p = CreatePieceIdentity(p);
        p.GetComponent<PieceController>().positionX = x;
    }

    /// <summary>
    /// Adds one pending spawn to column x; x must be from -2 to 2 to stay inside the 5-slot array.
    /// </summary>
    private void QueueAFallingPiece(int x)
    {
        pieceQueue[x + 2]++;
    }

    /// <summary>
    /// Clears the board at a stage-up. Each tagged piece pops and is flung away by physics, one
    /// every 0.01 s, instead of being destroyed here, and then a full refill is queued. NOTHING
    /// blocks input and ticking meanwhile.
    /// </summary>
    private IEnumerator ResetBucket()
    {
        appState = _APPSTATE_NOTHING;
        EmptyPieceQueue();

        GameObject[] gs = GameObject.FindGameObjectsWithTag("Piece");
        int totalPiece = gs.Count();

        if (totalPiece > 0)
        {
            for (int i = 0; i < totalPiece; i++)
            {
                GameObject g = gs[i];
                if (g != null)
                {
                    int x = g.GetComponent<PieceController>().positionX;
                    int y = (int)g.transform.position.y;

                    Instantiate(animationPlop, new Vector2(x, y), Quaternion.identity);
                    // Untagging removes the piece from later tag searches and from PlopLetters'
                    // replacement queuing; disabling the collider and clearing the constraints
                    // lets it fall freely.
                    g.tag = "Untagged";
                    g.GetComponent<BoxCollider2D>().enabled = false;
                    g.GetComponent<BoxCollider2D>().isTrigger = true;
                    g.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                    g.GetComponent<Rigidbody2D>().constraints = new RigidbodyConstraints2D();
                    g.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-2f, 2f), Random.Range(0f, -1f));
                    g.GetComponent<PieceController>().spinning = true;
                    gs[i] = null;
                }

                yield return new WaitForSeconds(0.01f);
            }
        }

        FillBucket();
        // A word still popping keeps its selection; PlopLetters then resumes play when it ends.
        appState = pieceSelectedList.Count > 0 ? _APPSTATE_WAIT_ANIMATION : _APPSTATE_PLAY;
    }

    /// <summary>
    /// Sets each column to 5 pending pieces, 25 in all, enough for the 5 by 5 board; it overwrites
    /// the counts rather than adding to them.
    /// </summary>
    public void FillBucket()
    {
        for (int i = 0; i < 5; i++) pieceQueue[i] = 5;
    }

    /// <summary>
    /// Checks the selection against the word list. A match pops the letters and adds time, plus a
    /// stage-up when a threshold is reached; a miss blinks the word red and plays a sound. Nothing
    /// happens outside PLAY or with an empty word.
    /// </summary>
    private void ButtonCheckClicked()
    {
        if (appState == _APPSTATE_PLAY)
        {
            if (!wordToCheck.Equals(string.Empty))
            {
                if (wordList.Contains(wordToCheck))
                {
                    // StartCoroutine runs PlopLetters up to its first yield before returning, so
                    // appState is already WAIT_ANIMATION and the first letter already handled when
                    // the code below runs.
                    StartCoroutine(PlopLetters());

                    wordCount++;
                    UpdateWordCounter();

                    // The time bonus is the word length times a factor: 1 for up to 3 letters, 2
                    // for 4 to 6, and 3 for 7 or more. For example, 5 letters give 2 × 5 = 10
                    // ticks and 8 letters give 3 × 8 = 24.
                    int n = wordToCheck.Count();
                    int k;
                    if (n <= 3)
                    {
                        k = 1;
                    }
                    else if (n <= 6)
                    {
                        k = 2;
                    }
                    else
                    {
                        k = 3;
                    }
                    int bonusInSeconds = k * n;
                    cycleRemaining += bonusInSeconds;
                    // Setting the max to the new remaining time refills the gauge to full.
                    cycleRemainingMax = cycleRemaining;
                    QueueGameMessage("Waktu +" + bonusInSeconds);
                    UpdateCycleCounter();

                    // Only a strictly longer word replaces the longest; on a tie the earlier word
                    // stays.
                    if (n > longestWord.Count())
                    {
                        longestWord = wordToCheck;
                    }

                    // A stage-up happens only when wordCount equals a threshold exactly, which
                    // works because words are counted one at a time; e.g. the 25th word matches x
                    // = 2 and sets stage 3.
                    for (int x = maxStage - 1; x >= 1; x--)
                    {
                        if (wordCount == wordCountThresholdPerStage[x])
                        {
                            stage = x + 1;
                            score += 100;
                            QueueGameMessage("Skor +100 poin");
                            cycleRemaining += _CYCLE_REMAINING_INITIAL;
                            cycleRemainingMax = cycleRemaining;
                            QueueGameMessage("Waktu +25");
                            earthquakeCount++;
                            UpdateEarthquakeCounter();
                            QueueGameMessage("Gampa +1");
                            // ResetBucket starts clearing the board while PlopLetters is still
                            // running.
                            StartCoroutine(ResetBucket());
                            ChangeWallpaper();
                            break;
                        }
                    }
                }
                else
                {
                    StartCoroutine(BlinkWordToCheck());
                    SoundController.instance.PlayUhOh();
                }
            }
        }
    }

    /// <summary>
    /// Flashes the word red and white three times, about 0.45 s in total at normal time scale.
    /// </summary>
    private IEnumerator BlinkWordToCheck()
    {
        for (int i = 0; i < 3; i++) {
            labelWordToCheck.GetComponent<Text>().color = Color.red;
            yield return new WaitForSeconds(0.075f);
            labelWordToCheck.GetComponent<Text>().color = Color.white;
            yield return new WaitForSeconds(0.075f);
        }
    }

    /// <summary>
    /// Removes the selected pieces one every 0.05 s, applying each piece's kind, then adds the
    /// word's score. The score is the sum of the letter points times the sum of the bonus
    /// multipliers, or times 1 if there is no bonus: letters worth 1, 3 and 2 with one 2x and one
    /// 3x piece score 6 × (2 + 3) = 30.
    /// </summary>
    private IEnumerator PlopLetters()
    {
        // The WAIT_ANIMATION state keeps the check button and taps out while the letters pop, so
        // the word can't be counted twice.
        appState = _APPSTATE_WAIT_ANIMATION;
        int points = 0;
        int totalPoints = 0;
        int bonusMultiplier = 0;
        int kind = 0;
        for (int i = 0; i < pieceSelectedList.Count(); i++)
        {
            // Pieces are found by name; one that is already destroyed or inactive is skipped and
            // scores nothing.
            GameObject g = GameObject.Find(pieceSelectedList[i]);
            if (g != null)
            {
                points += g.GetComponent<PieceController>().piecePoint;
                kind = g.GetComponent<PieceController>().pieceKind;
                int x = g.GetComponent<PieceController>().positionX;
                Vector2 v = new Vector2(g.transform.position.x, g.transform.position.y);

                switch (kind)
                {
                    case _PIECE_BONUS2X:
                        bonusMultiplier += 2;
                        Instantiate(animationPlop, v, Quaternion.identity);
                        Instantiate(animationBonus2x, v, Quaternion.identity);
                        break;
                    case _PIECE_BONUS3X:
                        bonusMultiplier += 3;
                        Instantiate(animationPlop, v, Quaternion.identity);
                        Instantiate(animationBonus3x, v, Quaternion.identity);
                        break;
                    case _PIECE_BONUS4X:
                        bonusMultiplier += 4;
                        Instantiate(animationPlop, v, Quaternion.identity);
                        Instantiate(animationBonus4x, v, Quaternion.identity);
                        break;
                    case _PIECE_SPECIAL_BOMB:
                        // A bomb flings away the unselected pieces around it; the bomb itself
                        // still scores its letter points.
                        ExplodingPieces(g);
                        Instantiate(animationExplosion, v, Quaternion.identity);
                        break;
                    case _PIECE_SPECIAL_EARTHQUAKE:
                        Instantiate(animationPlop, v, Quaternion.identity);
                        earthquakeCount++;
                        UpdateEarthquakeCounter();
                        break;
                    default:
                        Instantiate(animationPlop, v, Quaternion.identity);
                        break;
                }


                // Destroy takes effect only after the current frame, so g.tag can still be read on
                // the next line.
                Destroy(g.transform.root.gameObject);
                // Each removed letter gets one replacement queued in its own column, unless a
                // stage-up's ResetBucket has already untagged it, as its FillBucket refills it.
                if (g.tag == "Piece") QueueAFallingPiece(x);
                yield return new WaitForSeconds(0.05f);
            }
        }

        // Multipliers add rather than multiply, so a 3x and a 4x piece together give ×7, not ×12.
        if (bonusMultiplier > 0)
        {
            totalPoints = points * bonusMultiplier;
        }
        else
        {
            totalPoints = points;
        }

        score += totalPoints;
        UpdateLabelScore();
        pieceSelectedList.Clear();
        wordToCheck = string.Empty;
        UpdateLabelWordToCheck();
        // A stage-up's ResetBucket may have set NOTHING meanwhile; it resumes play itself.
        if (appState == _APPSTATE_WAIT_ANIMATION) appState = _APPSTATE_PLAY;
    }

    /// <summary>
    /// Scans the 3 by 3 cells around the bomb, including its own, and flings each tagged,
    /// unselected piece found there outward, queuing a replacement in its column. Selected pieces,
    /// the bomb among them, are left for PlopLetters to score and remove.
    /// </summary>
    private void ExplodingPieces(GameObject g)
    {
        SoundController.instance.PlayBoom();

        float originalVX = g.transform.position.x;
        float originalVY = g.transform.position.y;

        float vx, vy;
        for (int j = 1; j >= -1; j--)
        {
            for (int i = -1; i <= 1; i++)
            {
                vx = originalVX + i;
                vy = originalVY + j;

                // The casts truncate toward zero, and the check keeps the scan to board cells -2
                // to 2 on each axis.
                if (IsInBoard((int)vx, (int)vy))
                {
                    // A raycast with zero direction returns the collider lying at that point.
                    RaycastHit2D rayHit = Physics2D.Raycast(new Vector2(vx, vy), Vector2.zero);
                    if (rayHit.collider != null && rayHit.collider.gameObject.tag == "Piece")
                    {
                        if (!pieceSelectedList.Contains(rayHit.collider.gameObject.name))
                        {
                            int x = rayHit.collider.GetComponent<PieceController>().positionX;
                            rayHit.collider.tag = "Untagged";
                            rayHit.collider.GetComponent<BoxCollider2D>().enabled = false;
                            rayHit.collider.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                            rayHit.collider.GetComponent<Rigidbody2D>().constraints = new RigidbodyConstraints2D();
                            float forceScale = Random.Range(3.0f, 8.0f);
                            // The speed range is shifted by the cell offset so pieces fly away
                            // from the bomb: a piece one cell to the right (i = 1) gets an x speed
                            // between 0 and 2 × forceScale, and one in the same column gets
                            // between -forceScale and forceScale.
                            rayHit.collider.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range((i - 1) * forceScale, (i + 1) * forceScale), Random.Range((j - 1) * forceScale, (j + 1) * forceScale));
                            rayHit.collider.GetComponent<PieceController>().spinning = true;
                            QueueAFallingPiece(x);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Spends one earthquake if any are left; the selection is cleared first because the shake can
    /// remove selected pieces.
    /// </summary>
    public void DoEarthquake()
    {
        if (earthquakeCount > 0)
        {
            DeselectAllPieces();
            earthquakeCount--;
            UpdateEarthquakeCounter();
            StartCoroutine(ShakeItAll());
        }
    }

    /// <summary>
    /// Jitters the camera by up to 0.1 units for 20 steps while knocking off one random piece per
    /// step from a snapshot of the board, queuing a replacement in its column. A pick that lands on
    /// an already removed slot removes nothing, so at most 20 pieces go. The earthquake button
    /// stays hidden until the camera is restored.
    /// </summary>
    private IEnumerator ShakeItAll()
    {
        float moveScale = 0.1f;
        Vector3 originalPos = mainCamera.transform.localPosition;
        buttonEarthquake.gameObject.SetActive(false);
        GameObject[] gs = GameObject.FindGameObjectsWithTag("Piece");

        for (int i = 0; i < 20; i++)
        {
            Vector3 moved = new Vector3(Random.Range(-moveScale, moveScale), Random.Range(-moveScale, moveScale), 0.0f);
            mainCamera.transform.localPosition = originalPos + moved;
            // On an empty board no yield happens, so all 20 steps finish in one frame.
            if (gs.Count() > 0)
            {
                int selected = Random.Range(0, gs.Count());
                GameObject g = gs[selected];
                if (g != null)
                {
                    int x = g.GetComponent<PieceController>().positionX;
                    int y = (int)g.transform.position.y;

                    Instantiate(animationPlop, new Vector2(x, y), Quaternion.identity);
                    g.tag = "Untagged";
                    g.GetComponent<BoxCollider2D>().enabled = false;
                    g.GetComponent<BoxCollider2D>().isTrigger = true;
                    g.GetComponent<SpriteRenderer>().maskInteraction = SpriteMaskInteraction.None;
                    g.GetComponent<Rigidbody2D>().constraints = new RigidbodyConstraints2D();
                    g.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-3f, 3f), Random.Range(0f, -1f));
                    g.GetComponent<PieceController>().spinning = true;
                    QueueAFallingPiece(x);
                    gs[selected] = null;
                }
                yield return new WaitForSeconds(0.01f);
            }
        }

        mainCamera.transform.localPosition = originalPos;
        buttonEarthquake.gameObject.SetActive(true);
    }

    /// <summary>
    /// Cancels the current selection, but only during play.
    /// </summary>
    private void ButtonCrossClicked()
    {
        if (appState == _APPSTATE_PLAY)
        {
            DeselectAllPieces();
        }
    }

    /// <summary>
    /// Clears the word, gives each selected piece back its normal sprite by letter index and
    /// empties the selection; with nothing selected it does nothing.
    /// </summary>
    private void DeselectAllPieces()
    {
        if (pieceSelectedList.Count > 0)
        {
            wordToCheck = string.Empty;
            UpdateLabelWordToCheck();
            GameObject g;
            int x;

            for (int i = 0; i < pieceSelectedList.Count; i++)
            {
                g = GameObject.Find(pieceSelectedList[i]);
                if (g != null)
                {
                    g.GetComponent<PieceController>().pieceSelected = false;
                    x = g.GetComponent<PieceController>().nthIndex;
                    g.GetComponent<SpriteRenderer>().sprite = GetPieceSprite(x, false);
                }
            }
            wordToCheck = string.Empty;
            UpdateLabelWordToCheck();
            pieceSelectedList.Clear();
        }
    }

    /// <summary>
    /// Shows the game-over panel. It may show an interstitial ad first, then compares this game
    /// against each saved record and lists every record broken, or one random line from
    /// gameOverWords if none was.
    /// </summary>
    private void SetGameOver()
    {
        appState = _APPSTATE_GAMEOVER;
        string gameOverMessage = string.Empty;

        D("Interstitial ad skip counter = " + interstitialSkipAdCounter);
        // The first 9 game overs only count up. From the 10th on, an ad is shown if one is loaded
        // and the count restarts; otherwise it tries again at the next game over.
        if (interstitialSkipAdCounter < interstitialSkipAdMax)
        {
            interstitialSkipAdCounter++;
        } else
        {
            if (AdController.instance.interstitialAd.IsLoaded())
            {
                AdController.instance.HideBannerAd();
                D("Showing InterstitialAd");
                AdController.instance.ShowInterstitialAd();
                interstitialSkipAdCounter = 0;
            } else
            {
                D("InterstitialAd failed to load");
            }
        }

        buttonCheck.gameObject.SetActive(false);
        buttonCross.gameObject.SetActive(false);
        labelWordToCheck.gameObject.SetActive(false);
        labelWordPoints.gameObject.SetActive(false);

        //===High Score
        recordedHighScore = GetHighScore();
        // A saved value reads as 0 or an empty string when no record exists, so the first finished
        // game with any score above 0 sets a record. Ties do not count.
        if (score > recordedHighScore)
        {
            SetHighScore(score);
            gameOverMessage += "Rekor skor tertinggi baru (" + score + "). ";
        }

        recordedLongestPlay = GetLongestPlay();
        if (playTime > recordedLongestPlay)
        {
            SetLongestPlay(playTime);
            gameOverMessage += "Rekor permainan terlama baru (" + Float2Time(playTime) + "). ";
        }

        recordedMostWord = GetMostWord();
        if (wordCount > recordedMostWord)
        {
            SetMostWord(wordCount);
            gameOverMessage += "Rekor kata terbanyak baru (" + wordCount + "). ";
        }

        recordedLongestWord = GetLongestWord();
        // The longest word is compared by length only.
        if (longestWord.Count() > recordedLongestWord.Count())
        {
            SetLongestWord(longestWord);
            gameOverMessage += "Rekor kata terpanjang baru '" + longestWord + "'. ";
        }

        if (gameOverMessage == string.Empty)
        {
            gameOverMessage += gameOverWords[Random.Range(0, gameOverWords.Count())];
        }
        textGameOverInfo.text = gameOverMessage;
        textGameOverInfo.gameObject.SetActive(true);

        panelGameOver.gameObject.SetActive(true);
    }

    /// <summary>
    /// Messages wait in gameMessages until LateUpdate shows them during play.
    /// </summary>
    void QueueGameMessage(string s)
    {
        gameMessages.Add(s);
    }

    /// <summary>
    /// True for cells -2 to 2 on both axes, the 5 by 5 board centred on the origin.
    /// </summary>
    private bool IsInBoard(int x, int y)
    {
        if (x >= -2 && x <= 2 && y >= -2 && y <= 2) return true;
        else return false;
    }

    /// <summary>
    /// Redraws the selected word in upper case with a points preview computed the same way as in
    /// PlopLetters, and shows the check and cross buttons only while a word is selected. A word
    /// with an empty selection list leaves the points label as it was.
    /// </summary>
    public void UpdateLabelWordToCheck()
    {
        if (!wordToCheck.Equals(string.Empty))
        {
            if (pieceSelectedList.Count() > 0)
            {
                int points = 0;
                int totalPoints = 0;
                int bonusMultiplier = 0;
                int kind = 0;
                for (int i = 0; i < pieceSelectedList.Count(); i++)
                {
                    GameObject g = GameObject.Find(pieceSelectedList[i]);
                    if (g != null)
                    {
                        points += g.GetComponent<PieceController>().piecePoint;
                        kind = g.GetComponent<PieceController>().pieceKind;
                        switch (kind)
                        {
                            case _PIECE_BONUS2X:
                                bonusMultiplier += 2;
                                break;
                            case _PIECE_BONUS3X:
                                bonusMultiplier += 3;
                                break;
                            case _PIECE_BONUS4X:
                                bonusMultiplier += 4;
                                break;
                        }
                    }
                }

                if (bonusMultiplier > 0)
                {
                    totalPoints = points * bonusMultiplier;
                }
                else
                {
                    totalPoints = points;
                }

                labelWordPoints.text = totalPoints.ToString();
                labelWordPoints.gameObject.SetActive(true);
            }

            buttonCheck.gameObject.SetActive(true);
            buttonCross.gameObject.SetActive(true);

        }
        else
        {
            labelWordPoints.text = string.Empty;
            labelWordPoints.gameObject.SetActive(false);
            buttonCheck.gameObject.SetActive(false);
            buttonCross.gameObject.SetActive(false);
        }

        labelWordToCheck.text = wordToCheck.ToUpper();
        labelWordToCheck.gameObject.SetActive(true);
    }

    public void UpdateLabelScore()
    {
        textScore.text = score.ToString();
    }

    /// <summary>
    /// Shows the ticks left and fills the gauge to remaining over max, e.g. 10 of 25 fills it to
    /// 0.4.
    /// </summary>
    public void UpdateCycleCounter()
    {
        textTimeCounter.text = cycleRemaining.ToString();
        Gauge.GetComponent<Image>().fillAmount = (float)cycleRemaining / cycleRemainingMax;
    }

    public void UpdateWordCounter()
    {
        textWordCounter.text = wordCount.ToString();
    }

    public void UpdateEarthquakeCounter()
    {
        textEarthquakeCounter.text = earthquakeCount.ToString();
    }

    /// <summary>
    /// Picks the background for the current stage, backgrounds3_0 for stage 1 up to backgrounds3_6
    /// for stage 7. Stage 1 swaps at once; later stages copy the old image to dummyWallpaper, make
    /// the wallpaper fully transparent with the new image and fade it in.
    /// </summary>
    private void ChangeWallpaper()
    {
        if (stage == 1)
        {
            wallpaper.GetComponent<SpriteRenderer>().sprite = backgrounds.Single(s => s.name == "backgrounds3_" + (stage - 1));
        }
        else
        {
            dummyWallpaper.GetComponent<SpriteRenderer>().sprite = wallpaper.GetComponent<SpriteRenderer>().sprite;
            wallpaper.GetComponent<SpriteRenderer>().color = new Color(255.0f, 255.0f, 255.0f, 0f);
            wallpaper.GetComponent<SpriteRenderer>().sprite = backgrounds.Single(s => s.name == "backgrounds3_" + (stage - 1));
            StartCoroutine(FadeInWallpaper());
        }
    }

    /// <summary>
    /// Raises alpha from 0 to 1 in 256 steps; each wait resumes no sooner than the next frame, so
    /// the fade lasts at least 256 frames.
    /// </summary>
    private IEnumerator FadeInWallpaper()
    {
        for (int x = 0; x <= 255; x++)
        {
            wallpaper.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, x / 255.0f);
            yield return new WaitForSeconds(0.0025f);
        }
    }

    //===HighScores===
    public void SetHighScore(int score)
    {
        // Each setter saves to disk at once so the record survives the app closing.
        PlayerPrefs.SetInt("highscore", score);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Returns 0 when no score has been saved.
    /// </summary>
    public int GetHighScore()
    {
        return PlayerPrefs.GetInt("highscore");
    }

    public void SetLongestPlay(float duration)
    {
        PlayerPrefs.SetFloat("longestplay", duration);
        PlayerPrefs.Save();
    }

    public float GetLongestPlay()
    {
        return PlayerPrefs.GetFloat("longestplay");
    }

    public void SetMostWord(int count)
    {
        PlayerPrefs.SetInt("mostword", count);
        PlayerPrefs.Save();
    }

    public int GetMostWord()
    {
        return PlayerPrefs.GetInt("mostword");
    }

    public void SetLongestWord(string s)
    {
        PlayerPrefs.SetString("longestword", s);
        PlayerPrefs.Save();
    }

    public string GetLongestWord()
    {
        return PlayerPrefs.GetString("longestword");
    }

    /// <summary>
    /// Sets all four records back to their empty values and saves; after that, any finished game
    /// with a nonzero result beats them.
    /// </summary>
    public void ResetRecords()
    {
        PlayerPrefs.SetInt("highscore", 0);
        PlayerPrefs.SetFloat("longestplay", 0f);
        PlayerPrefs.SetInt("mostword", 0);
        PlayerPrefs.SetString("longestword", string.Empty);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Formats seconds as mm:ss, or as hh:mm:ss from one hour up, dropping fractions: 3725.4 gives
    /// 01:02:05 and 95 gives 01:35.
    /// </summary>
    public string Float2Time(float f)
    {
        float hour = Mathf.Floor(f / 3600);
        f -= hour * 3600;
        float minute = Mathf.Floor(f / 60);
        f -= minute * 60;
        float second = Mathf.Floor(f % 60);

        if (hour > 0)
        {
            return hour.ToString("00") + ":" + minute.ToString("00") + ":" + second.ToString("00");
        } else
        {
            return string.Empty + minute.ToString("00") + ":" + second.ToString("00");
        }
    }

    /// <summary>
    /// Returns the normal or dark sprite for a letter index; dark sprites use the same index, e.g.
    /// pieces_dark_4. Single throws if the name is missing or appears twice.
    /// </summary>
    public Sprite GetPieceSprite(int n, bool dark)
    {
        if (dark)
        {
            return pieceDarkSprites.Single(s => s.name == "pieces_dark_" + n);
        }
        else
        {
            return pieceSprites.Single(s => s.name == "pieces_" + n);
        }
    }

    //===[UTILITIES]===
    void Delay(int s)
    {
        // Blocks the calling thread for s seconds.
        System.Threading.Thread.Sleep(s * 1000);
    }

    /// <summary>
    /// Shorthand for Debug.Log, used for the ad messages in SetGameOver.
    /// </summary>
    void D(string s)
    {
        Debug.Log(s);
    }
}
