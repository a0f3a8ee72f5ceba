using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the example's scene and plays it as the example does: frames of the player
/// loop, clicks through Input and presses through the buttons.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh writer and Logged counts
    /// only that test's output.
    /// </summary>
    private readonly StringWriter log = new StringWriter();

    public GameTests()
    {
        // Saved records and the music choice would otherwise carry over from the test that ran
        // before.
        PlayerPrefs.DeleteAll();
        // Sends everything the game writes to Console into log, which is how sounds and ads are
        // counted.
        Console.SetOut(log);
    }

    /// <summary>
    /// Read on every use rather than stored in a field.
    /// </summary>
    private static GameController Game => GameController.instance;

    /// <summary>
    /// Builds the scene and waits past the splash.
    /// </summary>
    private static void Launch()
    {
        Host.BuildScene();
        // 2.1 s is just past the splash, which the launch test sees gone between 1 s and 2.1 s.
        Host.Wait(2.1f);
    }

    private static void NewGame()
    {
        Launch();
        Host.Press("ButtonStartGame");
        // After 3 s all 25 cells are filled, as the board test checks at 1.3 + 0.2 + 1.5 s.
        Host.Wait(3f);
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so this is false for a hidden panel or button.
    /// </summary>
    private static bool Active(string name) => GameObject.Find(name) != null;

    /// <summary>
    /// Null when the object is inactive; Number then throws, because int.Parse rejects null.
    /// </summary>
    private static string Shown(string name) => GameObject.Find(name)?.GetComponent<Text>().text;

    private static int Number(string name) => int.Parse(Shown(name));

    /// <summary>
    /// Floating messages are untagged clones named "Message(Clone)"; only their texts are returned.
    /// </summary>
    private static string[] Messages() => GameObject.FindGameObjectsWithTag("Untagged").Where(g => g.name == "Message(Clone)").Select(g => g.GetComponent<Text>().text).ToArray();

    private static PieceController[] OnBoard() => GameObject.FindGameObjectsWithTag("Piece").Select(g => g.GetComponent<PieceController>()).ToArray();

    /// <summary>
    /// A piece whose tag is no longer "Piece" counts as knocked off the board.
    /// </summary>
    private static PieceController[] Knocked() => GameObject.FindGameObjectsWithTag("Untagged").Select(g => g.GetComponent<PieceController>()).Where(p => p != null).ToArray();

    /// <summary>
    /// Sorted by x, then y, as "x,y" pairs; a full board reads from -2,-2 through 2,2.
    /// </summary>
    private static string Cells() => string.Join(" ", OnBoard().Select(p => p.transform.position).OrderBy(v => v.x).ThenBy(v => v.y).Select(v => v.x + "," + v.y));

    /// <summary>
    /// Counts lines that start with the given text, so a longer line with the same beginning also
    /// counts.
    /// </summary>
    private int Logged(string line) => log.ToString().Split(Environment.NewLine).Count(l => l.StartsWith(line));

    /// <summary>
    /// Sets the letters of word on the board's cells in reading order, one point each and no
    /// special kind.
    /// </summary>
    private static PieceController[] Put(string word) => word.Select((c, i) =>
    {
        // Index i maps onto the 5×5 grid in reading order: x = i % 5 − 2, y = 2 − i / 5. For
        // example, the eighth letter (i = 7) lands on (0, 1). The zero-direction raycast picks up
        // the piece whose collider covers that point.
        PieceController p = Physics2D.Raycast(new Vector2(i % 5 - 2, 2 - i / 5), Vector2.zero).collider.GetComponent<PieceController>();
        p.pieceChar = c;
        // Alphabet position of the letter, 'a' giving 0; the words used are all lowercase.
        p.nthIndex = c - 'a';
        // One point and kind 0 make scores plain: "buku" scores 4.
        p.piecePoint = 1;
        p.pieceKind = 0;
        return p;
    }).ToArray();

    /// <summary>
    /// Taps at the piece's current world position, so the piece must still be on the board.
    /// </summary>
    private static void Tap(PieceController p) => Host.Tap(p.transform.position.x, p.transform.position.y);

    private static void Select(params PieceController[] pieces)
    {
        foreach (PieceController p in pieces) Tap(p);
    }

    private static void PlayWord(string word)
    {
        // Tapping in the order Put returned spells the word as written.
        Select(Put(word));
        Host.Press("ButtonCheck");
        // 3 s is enough for the popped cells to be refilled before the next word.
        Host.Wait(3f);
    }

    private static void WaitForGameOver()
    {
        while (!Active("PanelGameOver")) Host.Wait(1f);
    }

    [Fact]
    public void LaunchShowsTheSplashThenTheMenuWithSavedRecordsMusicAndTheBanner()
    {
        PlayerPrefs.SetInt("highscore", 120);
        PlayerPrefs.SetString("longestword", "sekolah");
        Host.BuildScene();
        Host.Wait(1f);
        Assert.True(Active("PanelSplash") && Active("PanelMenu"));
        Assert.Equal(1, Logged("Sound: song"));
        Assert.Equal(1, Logged("Ad: banner banner-ad-unit loaded at the Bottom"));
        Assert.Equal("notes_1", Game.buttonMusicAtMenu.GetComponent<Image>().sprite.name);
        Host.Wait(1.1f);
        Assert.False(Active("PanelSplash"));
        Assert.Equal(string.Empty, Shown("TextInfoTitle"));
        Host.Wait(2f);
        Assert.Equal(("Skor tertinggi", "120"), (Shown("TextInfoTitle"), Shown("TextInfoContent")));
        Assert.NotEqual(0f, GameObject.Find("SongTitle").GetComponent<Text>().color.a);
        Host.Wait(1f);
        Assert.Equal(0f, GameObject.Find("SongTitle").GetComponent<Text>().color.a);
        // The longest play and the most words are zero, so they are left out.
        Host.Wait(3.5f);
        Assert.Equal(("Kata terpanjang", "'sekolah'"), (Shown("TextInfoTitle"), Shown("TextInfoContent")));
    }

    [Fact]
    public void HowToPlayOpensAndClosesBackToTheMenu()
    {
        Launch();
        Host.Press("ButtonHowToPlay");
        Assert.True(Active("PanelHowToPlay"));
        Assert.False(Active("PanelMenu"));
        Host.Press("ButtonCloseHowToPlay");
        Assert.True(Active("PanelMenu"));
        Assert.False(Active("PanelHowToPlay"));
    }

    [Fact]
    public void NewGameFillsTheBoardAndCountsDown()
    {
        Launch();
        Host.Press("ButtonStartGame");
        Assert.False(Active("PanelMenu"));
        // A new round starts at score 0, 0 words, 25 seconds and 1 earthquake.
        Assert.Equal(("0", "0", "25", "1"), (Shown("TextScore"), Shown("TextWordCounter"), Shown("TextTimeCounter"), Shown("TextEarthquakeCounter")));
        Host.Wait(1.3f);
        // The first countdown tick comes between 1.3 s and 1.5 s after the start.
        Assert.Equal(25, Number("TextTimeCounter"));
        Host.Wait(0.2f);
        Assert.Equal(24, Number("TextTimeCounter"));
        Host.Wait(1.5f);
        Assert.Equal("-2,-2 -2,-1 -2,0 -2,1 -2,2 -1,-2 -1,-1 -1,0 -1,1 -1,2 0,-2 0,-1 0,0 0,1 0,2 1,-2 1,-1 1,0 1,1 1,2 2,-2 2,-1 2,0 2,1 2,2", Cells());
        Assert.True(Logged("Sound: collide") > 0);
    }

    [Fact]
    public void TappingLettersBuildsTheWordAndTappingASelectedOneUndoesItAndTheLaterOnes()
    {
        NewGame();
        // Check stays hidden until a letter is selected.
        Assert.False(Active("ButtonCheck"));
        PieceController[] p = Put("kata");
        Tap(p[0]);
        Assert.Equal(1, Logged("Sound: type"));
        Assert.Equal(("K", "1"), (Shown("LabelWordToCheck"), Shown("LabelWordPoints")));
        Assert.True(Active("ButtonCheck") && Active("ButtonCross"));
        // A selected piece switches to the dark sprite; a deselected one goes back to pieces_0.
        Assert.Equal("pieces_dark_10", p[0].GetComponent<SpriteRenderer>().sprite.name);
        Select(p[1], p[2], p[3]);
        Assert.Equal(("KATA", "4"), (Shown("LabelWordToCheck"), Shown("LabelWordPoints")));
        // The last selected letter drifts out of view and is destroyed.
        p[3].transform.position = new Vector3(0f, -20f, 0f);
        Host.Wait(0f);
        Assert.True(p[3] == null);

        // Tapping the second selected letter drops it and every later one, including the destroyed
        // p[3]; only p[0] stays selected.
        Tap(p[1]);
        Assert.Equal(("K", "1"), (Shown("LabelWordToCheck"), Shown("LabelWordPoints")));
        // Only the first three are checked, because p[3] has been destroyed.
        Assert.Equal(new[] { true, false, false }, p.Take(3).Select(x => x.pieceSelected));
        Assert.Equal("pieces_0", p[1].GetComponent<SpriteRenderer>().sprite.name);
        // The selection list holds piece names.
        Assert.Equal(new[] { p[0].name }, Game.pieceSelectedList);
    }

    [Fact]
    public void CheckingAWordPopsItAndScoresOrBlinksRedWhenItIsNotInTheList()
    {
        NewGame();
        Select(Put("zqx"));
        Host.Press("ButtonCheck");
        // The label turns red at once and is white again by 0.5 s.
        Assert.Equal(Color.red, GameObject.Find("LabelWordToCheck").GetComponent<Text>().color);
        Assert.Equal(1, Logged("Sound: uh-oh"));
        Host.Wait(0.5f);
        Assert.Equal(Color.white, GameObject.Find("LabelWordToCheck").GetComponent<Text>().color);
        Assert.Equal(0, Number("TextWordCounter"));
        Host.Press("ButtonCross");

        PieceController[] word = Put("buku");
        Select(word);
        int time = Number("TextTimeCounter");
        Host.Press("ButtonCheck");
        // A second press while the letters pop doesn't count the word again.
        Host.Press("ButtonCheck");
        // 4 letters × 2 = 8 seconds, added only once despite the two presses.
        Assert.Equal(time + 8, Number("TextTimeCounter"));
        Assert.Equal(1, Number("TextWordCounter"));
        Host.Wait(0.4f);
        Assert.Equal(new[] { "Waktu +8" }, Messages());
        // One pop per letter of "buku".
        Assert.Equal(4, Logged("Sound: pop"));
        Assert.Equal(4, Number("TextScore"));
        Assert.Equal(string.Empty, Shown("LabelWordToCheck"));
        Assert.False(Active("ButtonCheck"));
        Assert.All(word, p => Assert.True(p == null));
        Host.Wait(2.5f);
        // After 0.4 + 2.5 s the four cells have been refilled.
        Assert.Equal(25, OnBoard().Length);
    }

    [Fact]
    public void CrossClearsTheSelection()
    {
        NewGame();
        PieceController[] p = Put("abc");
        Select(p);
        Host.Press("ButtonCross");
        Assert.Equal(string.Empty, Shown("LabelWordToCheck"));
        Assert.False(Active("ButtonCheck") || Active("ButtonCross"));
        Assert.Empty(Game.pieceSelectedList);
        Assert.All(p, x => Assert.False(x.pieceSelected));
    }

    [Fact]
    public void StagesRiseAtTenAndTwentyFiveWordsWithBonusesAndANewBoard()
    {
        NewGame();
        // Nine three-letter words at 3 points each; the tenth word, "jembatan", raises the stage
        // to 2.
        for (int i = 1; i <= 9; i++) PlayWord("api");
        Assert.Equal(1, Game.stage);
        string[] before = OnBoard().Select(p => p.name).ToArray();
        Select(Put("jembatan"));
        Host.Press("ButtonCheck");
        Assert.Equal(2, Game.stage);
        Assert.Equal("2", Shown("TextEarthquakeCounter"));
        // The wallpaper sprite changes with the stage: backgrounds3_1 at stage 2 and
        // backgrounds3_2 at stage 3.
        Assert.Equal("backgrounds3_1", Game.wallpaper.GetComponent<SpriteRenderer>().sprite.name);
        // At 90 frames a second the board clears before a long word has popped; pressing check
        // again meanwhile doesn't count the word twice.
        string[] seen = Enumerable.Range(0, 150).SelectMany(_ => { GameObject.Find("ButtonCheck")?.GetComponent<Button>().onClick.Invoke(); Engine.RunFrame(1f / 90f); return Messages(); }).Distinct().ToArray();
        // 8 letters × 3 gives +24 seconds, followed by the stage bonuses of 100 points, 25 seconds
        // and 1 earthquake.
        Assert.Equal(new[] { "Waktu +24", "Skor +100 poin", "Waktu +25", "Gampa +1" }, seen);
        Assert.Equal(10, Number("TextWordCounter"));
        Host.Wait(1.5f);
        // 9 × 3 + 8 + 100 = 135.
        Assert.Equal(9 * 3 + 8 + 100, Number("TextScore"));
        Assert.Equal(25, OnBoard().Length);
        // No old piece name is left, so the whole board was replaced rather than refilled.
        Assert.Empty(OnBoard().Select(p => p.name).Intersect(before));

        // Words 11 to 24 keep stage 2; the 25th word reaches stage 3.
        for (int i = 11; i <= 24; i++) PlayWord("api");
        Assert.Equal(2, Game.stage);
        PlayWord("api");
        Assert.Equal(3, Game.stage);
        Assert.Equal("backgrounds3_2", Game.wallpaper.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void ABombKnocksItsNeighboursAwayAndAnEarthquakePieceAddsAnEarthquake()
    {
        NewGame();
        PieceController[] p = Put("bom");
        // Kind 5 is the bomb here; 'o' sits at (−1, 2) on the top row.
        p[1].pieceKind = 5;
        Select(p);
        Host.Press("ButtonCheck");
        Host.Wait(0.2f);
        Assert.Equal(1, Logged("Sound: explode"));
        // The bomb's neighbours at (-2, 1), (-1, 1) and (0, 1); those in the word are popped.
        Assert.Equal(new[] { -2f, -1f, 0f }, Knocked().Select(k => (float)k.positionX).OrderBy(x => x));
        Host.Wait(3f);
        Assert.Equal(25, OnBoard().Length);

        p = Put("api");
        // Kind 6 raises the earthquake counter from 1 to 2 once the word is checked.
        p[2].pieceKind = 6;
        Select(p);
        Host.Press("ButtonCheck");
        Host.Wait(0.5f);
        Assert.Equal("2", Shown("TextEarthquakeCounter"));
    }

    [Fact]
    public void TheEarthquakeButtonKnocksLettersAwayOnceAndTheyAreRefilled()
    {
        NewGame();
        Select(Put("a"));
        Host.Press("ButtonEarthquake");
        // Using the earthquake takes the counter from 1 to 0, clears the selection and hides the
        // button until it returns by 0.4 s.
        Assert.Equal("0", Shown("TextEarthquakeCounter"));
        Assert.Empty(Game.pieceSelectedList);
        Assert.False(Active("ButtonEarthquake"));
        Host.Wait(0.4f);
        // Only a range is checked, not an exact count.
        Assert.InRange(Knocked().Length, 1, 20);
        Assert.True(Active("ButtonEarthquake"));
        Host.Wait(3f);
        Assert.Equal(25, OnBoard().Length);

        // With the counter at 0, a second press knocks nothing off.
        Host.Press("ButtonEarthquake");
        Host.Wait(0.4f);
        Assert.Equal("0", Shown("TextEarthquakeCounter"));
        Assert.Empty(Knocked());
    }

    [Fact]
    public void PauseFreezesTimeAndFallingAndResumeRestoresTheButtonsAndMusic()
    {
        Launch();
        Host.Press("ButtonStartGame");
        Host.Wait(0.5f);
        Host.Press("ButtonPause");
        string cells = Cells();
        // The ninth AudioSource is the one the tests follow as the song; its volume is 0 while
        // paused and 0.5 after resuming.
        AudioSource song = SoundController.instance.GetComponents<AudioSource>()[8];
        Assert.Equal(0f, song.volume);
        Host.Wait(3f);
        // Nothing falls and the clock stays at 25 during the 3 s pause.
        Assert.Equal((cells, "25"), (Cells(), Shown("TextTimeCounter")));
        Assert.True(Active("PanelGamePaused"));
        Host.Press("ButtonResume");
        Assert.Equal(0.5f, song.volume);
        Assert.False(Active("ButtonCheck"));
        Host.Wait(3f);
        // The clock drops from 25 to 23 over the 3 s after resuming.
        Assert.Equal(23, Number("TextTimeCounter"));

        Select(Put("a"));
        Host.Press("ButtonPause");
        // Pausing hides check and cross even with letters selected; resuming shows them again.
        Assert.False(Active("ButtonCheck") || Active("ButtonCross"));
        Host.Press("ButtonResume");
        Assert.True(Active("ButtonCheck") && Active("ButtonCross"));
    }

    [Fact]
    public void TheCountdownEndsInGameOverThatSavesEachRecordBeaten()
    {
        NewGame();
        PlayWord("buku");
        WaitForGameOver();
        Assert.Equal(5, Logged("Sound: beep"));
        Assert.Equal(1, Logged("Ad: interstitial interstitial-ad-unit loaded"));
        Assert.Equal(0, Logged("Ad: interstitial shown"));
        string info = Shown("TextGameOverInfo");
        // "00:4" means the round lasted 40 to 49 seconds: 25 s to start, plus 8 s for "buku", plus
        // the time before the word was played.
        Assert.StartsWith("Rekor skor tertinggi baru (4). Rekor permainan terlama baru (00:4", info);
        Assert.EndsWith("Rekor kata terbanyak baru (1). Rekor kata terpanjang baru 'buku'. ", info);
        Assert.Equal((4, 1, "buku"), (PlayerPrefs.GetInt("highscore"), PlayerPrefs.GetInt("mostword"), PlayerPrefs.GetString("longestword")));
        // The same duration is saved in seconds.
        Assert.InRange(PlayerPrefs.GetFloat("longestplay"), 40f, 50f);

        Host.Press("ButtonPlayAgain");
        Assert.False(Active("PanelGameOver"));
        // Play again resets the score and the clock at once.
        Assert.Equal(("0", "25"), (Shown("TextScore"), Shown("TextTimeCounter")));
        WaitForGameOver();
        Host.Press("ButtonGameOverMenu");
        Assert.True(Active("PanelMenu"));

        Launch();
        Host.Wait(2f);
        // A fresh launch shows the high score saved by the game over.
        Assert.Equal(("Skor tertinggi", "4"), (Shown("TextInfoTitle"), Shown("TextInfoContent")));
    }

    [Fact]
    public void ALongerWordReplacesTheRecordAndAnEquallyLongOneDoesNot()
    {
        // With these records no score, duration or word count can be beaten, so only the longest
        // word is in play.
        PlayerPrefs.SetInt("highscore", 1000);
        PlayerPrefs.SetFloat("longestplay", 1000f);
        PlayerPrefs.SetInt("mostword", 1000);
        PlayerPrefs.SetString("longestword", "kata");
        NewGame();
        PlayWord("buku");
        WaitForGameOver();
        // "buku" is as long as "kata", so the record stays.
        Assert.Equal("kata", PlayerPrefs.GetString("longestword"));
        // With no record beaten, the panel shows one of these three lines.
        Assert.Contains(Shown("TextGameOverInfo"), new[] { "Jangan menyerah, ayo kita coba lagi.", "Bermain bersama teman pasti lebih seru.", "Bermain sambil belajar itu sangatlah menyenangkan." });

        Host.Press("ButtonPlayAgain");
        Host.Wait(3f);
        PlayWord("sekolah");
        WaitForGameOver();
        Assert.Equal("sekolah", PlayerPrefs.GetString("longestword"));
        // Only the beaten record is listed.
        Assert.Equal("Rekor kata terpanjang baru 'sekolah'. ", Shown("TextGameOverInfo"));
    }

    [Fact]
    public void EveryTenthGameOverHidesTheBannerAndShowsTheInterstitial()
    {
        NewGame();
        // Counting the first round, these are game overs 1 to 9, none of which shows the
        // interstitial.
        for (int i = 1; i <= 9; i++)
        {
            WaitForGameOver();
            Host.Press("ButtonPlayAgain");
        }
        Assert.Equal(0, Logged("Ad: interstitial shown"));
        WaitForGameOver();
        // The tenth game over hides the banner and shows the interstitial.
        Assert.Equal(1, Logged("Ad: banner hidden"));
        Assert.Equal(1, Logged("Ad: interstitial shown"));
    }

    [Fact]
    public void ResetRecordsClearsTheSavedRecordsFromTheMenu()
    {
        PlayerPrefs.SetInt("highscore", 50);
        PlayerPrefs.SetString("longestword", "buku");
        Launch();
        Host.Wait(2f);
        Assert.Equal("Skor tertinggi", Shown("TextInfoTitle"));
        Host.Press("ButtonResetRecords");
        // Reset writes 0, 0, 0 and an empty word.
        Assert.Equal((0, 0f, 0, ""), (PlayerPrefs.GetInt("highscore"), PlayerPrefs.GetFloat("longestplay"), PlayerPrefs.GetInt("mostword"), PlayerPrefs.GetString("longestword")));
        Host.Wait(4f);
        // With no records left, the info title stays empty.
        Assert.Equal(string.Empty, Shown("TextInfoTitle"));
    }

    [Fact]
    public void MusicSwitchesOffAndOnAndTheChoiceIsKeptForTheNextRun()
    {
        Launch();
        Host.Press("ButtonMusicAtMenu");
        AudioSource song = SoundController.instance.GetComponents<AudioSource>()[8];
        // Switching music off at the menu stops the song and also changes the in-game button's
        // sprite.
        Assert.False(song.isPlaying);
        Assert.Equal("notes_0", Game.buttonMusic.GetComponent<Image>().sprite.name);

        // Clearing the log makes the later counts cover only the round that follows.
        log.GetStringBuilder().Clear();
        NewGame();
        // The off choice carries into the new round, so the song does not start.
        Assert.Equal(0, Logged("Sound: song"));
        Assert.Equal("notes_0", Game.buttonMusicAtMenu.GetComponent<Image>().sprite.name);
        Host.Press("ButtonMusic");
        Assert.Equal(1, Logged("Sound: song"));
        Assert.Equal("notes_1", Game.buttonMusic.GetComponent<Image>().sprite.name);
        // Turning music back on saves 1.
        Assert.Equal(1, PlayerPrefs.GetInt("backgroundmusic"));
    }

    [Fact]
    public void LettersKnockedOffTheBoardAreDestroyedOnceTheyLeaveTheView()
    {
        NewGame();
        Host.Press("ButtonEarthquake");
        Host.Wait(0.4f);
        PieceController[] knocked = Knocked();
        Assert.NotEmpty(knocked);
        Host.Wait(3f);
        // Every knocked letter is destroyed within 3 s.
        Assert.All(knocked, p => Assert.True(p == null));
    }

    [Fact]
    public void ThePointsPreviewMatchesTheScoreWithSeveralBonusPieces()
    {
        NewGame();
        PieceController[] p = Put("kata");
        // The first letter is worth 5 points; kinds 2 and 3 are the multipliers.
        p[0].piecePoint = 5;
        p[1].pieceKind = 2;
        p[3].pieceKind = 3;
        Select(p);
        // (5 + 1 + 1 + 1) points, times 2 + 3.
        Assert.Equal("40", Shown("LabelWordPoints"));
        Host.Press("ButtonCheck");
        Host.Wait(0.5f);
        Assert.Equal(40, Number("TextScore"));
    }

    [Fact]
    public void TheTimeBonusIsTheLengthTimesOneTwoOrThree()
    {
        NewGame();
        foreach ((string word, string message) in new[] { ("api", "Waktu +3"), ("buku", "Waktu +8"), ("sekali", "Waktu +12"), ("sekolah", "Waktu +21") })
        {
            Select(Put(word));
            Host.Press("ButtonCheck");
            Host.Wait(0.4f);
            Assert.Equal(new[] { message }, Messages());
            Host.Wait(2.6f);
        }
    }

    [Fact]
    public void Float2TimeShowsHoursOnlyFromOneHour()
    {
        Launch();
        // 3725.4 s is 1 h 2 min 5 s, so hours appear with two digits.
        Assert.Equal("01:02:05", Game.Float2Time(3725.4f));
        // 3599.9 s shows "59:59", so the fraction is dropped rather than rounded up.
        Assert.Equal("59:59", Game.Float2Time(3599.9f));
    }
}
