/*
 * Plays the game end to end as a user would, through the Play helpers and Player: start the scene,
 * press buttons by name, click or drag at card positions, step frames, then read the screens,
 * stacks, score, clock, save file and sound log. Most rule tests first lay a few chosen cards with
 * Play.SetBoard, so a single move is judged without a random deal. Tests that start twice in one
 * data folder play a relaunch of the game.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using Xunit;

/// <summary>
/// One test a job of the game, then the rules the jobs rest on. Cards: index % 13 is the rank (0 ace,
/// 12 king), index / 13 the suit (♣ ♦ ♠ ♥), so 0 is A♣, 11 Q♣, 12 K♣, 13 A♦, 14 2♦, 25 K♦, 37 Q♠, 51 K♥.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Takes the music from the first child of the sound manager's object; the start and
    /// sound-toggle tests read its isPlaying flag.
    /// </summary>
    private static AudioSource Music => SoundManager.Instance.transform.GetChild(0).GetComponent<AudioSource>();

    /// <summary>
    /// Lists the seven columns, the four foundations, the dock and the closed deck in that order,
    /// cards in child order, with a leading ~ on a face-down card, so a column holding 5 down under
    /// 20 up reads "~5,20".
    /// </summary>
    private static string Snapshot(GameController game)
    {
        return string.Join(" | ", game.slots.Concat(game.saves).Append(game.dock).Append(game.dockClosed)
            .Select(stack => string.Join(",", Play.Cards(stack).Zip(Play.Faces(stack), (card, face) => face ? card.ToString() : "~" + card))));
    }

    [Fact]
    public void StartShowsOnlyTheMainMenuWithMusicAndEscapeThereQuits()
    {
        Play.Start();
        Assert.True(Play.Shown("MenuScreen"));
        Assert.All(new[] { "MenuPlayScreen", "SaveContinueScreen", "InstructionsScreen", "AboutScreen", "GameScreen", "GameMenuScreen", "Board" }, screen => Assert.False(Play.Shown(screen)));
        Assert.True(Music.isPlaying);
        Assert.Contains("♪ music", Play.Output.ToString());
        // The script presses Escape on the main menu and then asks for a listing of the scene,
        // which must no longer name ScreenManager.
        Player.Run(new StringReader("key escape\nshow\n"));
        Assert.DoesNotContain("ScreenManager", Play.Output.ToString());
    }

    [Fact]
    public void PlayWithoutASaveOpensTheModeChoiceAndBackReturns()
    {
        Play.Start();
        Play.Press("Play");
        Assert.True(Play.Shown("MenuPlayScreen"));
        Play.Press("Back");
        Assert.True(Play.Shown("MenuScreen"));
        Assert.False(Play.Shown("MenuPlayScreen"));
    }

    [Theory]
    [InlineData("Mode1")]
    [InlineData("Mode2")]
    [InlineData("Mode3")]
    public void EachModeDealsANewBoard(string mode)
    {
        GameController game = Play.NewGame(mode);
        Assert.True(Play.Shown("Board"));
        Assert.Equal(mode, game.mode.ToString());
        // A deal puts 1 + 2 + … + 7 = 28 cards in the columns, so 52 − 28 = 24 stay face down in
        // the closed deck.
        Assert.Equal(24, game.dockClosed.transform.childCount);
        Assert.DoesNotContain(true, Play.Faces(game.dockClosed));
        for (int i = 0; i < 7; i++)
        {
            // Column i holds i + 1 cards with only the last face up; for i = 2 the expected faces
            // are false, false, true.
            Assert.Equal(Enumerable.Range(0, i + 1).Select(j => j == i), Play.Faces(game.slots[i]));
        }
        Assert.Equal(Enumerable.Range(0, 52), game.slots.Append(game.dockClosed).SelectMany(Play.Cards).OrderBy(card => card));
        Assert.Equal("0", game.txtScore.text);
        Assert.Equal("00:00", game.txtTime.text);
        Assert.Equal(mode == "Mode3" ? "closed deck, no second pass" : "closed deck", game.dockClosedBg.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void DrawingTurnsOneCardInMode1AndThreeOrWhatIsLeftInMode2()
    {
        GameController game = Play.NewGame("Mode1");
        Play.Click(game.dockClosed.transform.position);
        Assert.Equal(23, game.dockClosed.transform.childCount);
        Assert.Equal(new[] { true }, Play.Faces(game.dock));
        Assert.Contains("♪ card flip", Play.Output.ToString());

        game = Play.NewGame("Mode2");
        Play.Click(game.dockClosed.transform.position);
        Assert.Equal(new[] { true, true, true }, Play.Faces(game.dock));
        Play.SetBoard(game, new int[0][], dockClosed: new[] { 1, 2 }, mode: GameController.GameMode.Mode2);
        // With two cards left, 1 and 2 with 2 on top, a three-card draw takes both: 2 lands first
        // and 1 over it, so the dock reads 2, 1.
        Play.Click(game.dockClosed.transform.position);
        Assert.Equal(new[] { 2, 1 }, Play.Cards(game.dock));
        Assert.Equal(0, game.dockClosed.transform.childCount);
    }

    [Theory]
    [InlineData(GameController.GameMode.Mode1, true)]
    [InlineData(GameController.GameMode.Mode3, false)]
    public void ClickingTheEmptyClosedDeckTurnsTheDockBackExceptInMode3(GameController.GameMode mode, bool turnsBack)
    {
        GameController game = Play.NewGame();
        // One card, 5: the first click moves it to the dock, the second hits the empty closed
        // deck, which Mode1 answers by turning the dock back face down and Mode3 by doing nothing.
        Play.SetBoard(game, new int[0][], dockClosed: new[] { 5 }, mode: mode);
        Play.Click(game.dockClosed.transform.position);
        Play.Click(game.dockClosed.transform.position);
        Assert.Equal(turnsBack ? new[] { 5 } : new int[0], Play.Cards(game.dockClosed));
        Assert.Equal(turnsBack ? new int[0] : new[] { 5 }, Play.Cards(game.dock));
        Assert.DoesNotContain(true, Play.Faces(game.dockClosed));
    }

    [Fact]
    public void UndoOfADrawPutsTheCardsBackFaceDownInTheirOrder()
    {
        GameController game = Play.NewGame("Mode2");
        Play.SetBoard(game, new int[0][], dockClosed: new[] { 1, 2, 3 }, mode: GameController.GameMode.Mode2);
        // Mode2 draws all three, so the dock holds 3, 2, 1; undo must return them as 1, 2, 3, face
        // down, and leave the dock empty.
        Play.Click(game.dockClosed.transform.position);
        Play.Press("Undo");
        Play.Frames(20);
        Assert.Equal(new[] { 1, 2, 3 }, Play.Cards(game.dockClosed));
        Assert.Equal(new[] { false, false, false }, Play.Faces(game.dockClosed));
        Assert.Equal(0, game.dock.transform.childCount);
    }

    [Fact]
    public void OnlyTheFaceDownCardAtTheEndOfAColumnTurnsForFivePoints()
    {
        GameController game = Play.NewGame();
        Play.SetBoard(game, new[] { new[] { ~5 }, new[] { ~6, 20 } });
        // The lone face-down 5 is the last card of its column, so clicking it turns it and gives 5
        // points.
        Play.Click(Play.Top(game.slots[0]));
        Vector3 covered = game.slots[1].transform.GetChild(0).position;
        // Half a unit above its position aims at the face-down 6 rather than the 20 lying over it;
        // that card must stay down, and a score of 5 shows no second turn was counted.
        Play.Click(new Vector3(covered.x, covered.y + 0.5f, 0f));
        Assert.Equal(new[] { true }, Play.Faces(game.slots[0]));
        Assert.Equal(new[] { false, true }, Play.Faces(game.slots[1]));
        Assert.Equal("5", game.txtScore.text);
    }

    [Fact]
    public void AColumnTakesOneRankLowerOfTheOtherColourAndTintsItWhileDragging()
    {
        GameController game = Play.NewGame();
        Play.SetBoard(game, new[] { new[] { 25 }, new[] { 11 }, new[] { 12 }, new[] { 37 } });
        // 25 is K♦, 11 Q♣, 12 K♣ and 37 Q♠; Q♠ on K♣ is one rank lower but the same black colour,
        // so both stay where they were.
        Play.Drag(Play.Top(game.slots[3]), Play.Top(game.slots[2]));
        Assert.Equal(new[] { 37 }, Play.Cards(game.slots[3]));
        Assert.Equal(new[] { 12 }, Play.Cards(game.slots[2]));

        Vector3 target = Play.Top(game.slots[0]);
        // The drag is done by hand so the target can be read between move and release: K♦ is
        // tinted to a red of 0.8 while Q♣ hovers over it, and back to 1 once Q♣ has landed.
        Player.MouseDown(Play.Top(game.slots[1]).x, Play.Top(game.slots[1]).y);
        Player.MouseMove(target.x, target.y);
        Play.Frames(1);
        Assert.Equal(0.8f, game.slots[0].transform.GetChild(0).GetComponent<SpriteRenderer>().color.r);
        Player.MouseUp();
        Play.Frames(1);
        Assert.Equal(new[] { 25, 11 }, Play.Cards(game.slots[0]));
        Assert.Equal(1f, game.slots[0].transform.GetChild(0).GetComponent<SpriteRenderer>().color.r);
    }

    [Fact]
    public void AKingTakesAnEmptyColumnWithTheCardsOnIt()
    {
        GameController game = Play.NewGame();
        // 12 is K♣ with Q♦ (24) on it, over a face-down 3; the first column is empty.
        Play.SetBoard(game, new[] { new int[0], new[] { ~3, 12, 24 } });
        Vector3 king = game.slots[1].transform.GetChild(1).position;
        // Grabbing above the king's position takes K♣ and the Q♦ on it together; both move and
        // only the 3 is left behind.
        Play.Drag(new Vector3(king.x, king.y + 0.5f, 0f), game.slots[0].transform.position);
        Assert.Equal(new[] { 12, 24 }, Play.Cards(game.slots[0]));
        Assert.Equal(new[] { 3 }, Play.Cards(game.slots[1]));
    }

    [Fact]
    public void AFoundationTakesAnAceThenSingleCardsOfItsSuitOneRankHigher()
    {
        GameController game = Play.NewGame();
        // 0 is A♣, 14 is 2♦, and the third column has 2♣ (1) with A♦ (13) on it over a face-down
        // 7.
        Play.SetBoard(game, new[] { new[] { 0 }, new[] { 14 }, new[] { ~7, 1, 13 } });
        // The four drags: 2♦ to an empty foundation is refused, being no ace; A♣ is taken for 10
        // points; 2♦ on A♣ is refused, wrong suit; the 2♣-and-A♦ pair is refused as more than one
        // card.
        Play.Drag(Play.Top(game.slots[1]), game.saves[0].transform.position);
        Play.Drag(Play.Top(game.slots[0]), game.saves[0].transform.position);
        Play.Drag(Play.Top(game.slots[1]), game.saves[0].transform.position);
        Vector3 run = game.slots[2].transform.GetChild(1).position;
        Play.Drag(new Vector3(run.x, run.y + 0.5f, 0f), game.saves[0].transform.position);
        Assert.Equal(new[] { 0 }, Play.Cards(game.saves[0]));
        Assert.Equal(new[] { 14 }, Play.Cards(game.slots[1]));
        Assert.Equal(new[] { 7, 1, 13 }, Play.Cards(game.slots[2]));
        Assert.Equal("10", game.txtScore.text);
        Assert.Contains("♪ undo", Play.Output.ToString());
    }

    [Fact]
    public void AQuickClickSendsAFittingCardToItsFoundationAndPutsBackOneThatFitsNowhere()
    {
        GameController game = Play.NewGame();
        Play.SetBoard(game, new[] { new[] { 0 }, new[] { 14 } });
        // A click with no drag on A♣ sends it to a foundation for 10 points; 2♦ has no foundation
        // to go to, clubs holding only the ace, so it comes back to its column.
        Play.Click(Play.Top(game.slots[0]));
        Play.Click(Play.Top(game.slots[1]));
        Assert.Equal(new[] { 0 }, game.saves.SelectMany(Play.Cards));
        Assert.Equal(new[] { 14 }, Play.Cards(game.slots[1]));
        Assert.Equal("10", game.txtScore.text);
    }

    [Fact]
    public void UndoTakesBackAMoveIntoAFoundationWithItsPoints()
    {
        GameController game = Play.NewGame();
        Play.SetBoard(game, new[] { new[] { 0 } });
        Play.Drag(Play.Top(game.slots[0]), game.saves[0].transform.position);
        // The undo button's sprite reads active after a move and goes back to inactive once the
        // only move is undone.
        Assert.Equal("undo active", game.btnUndo.GetComponent<UnityEngine.UI.Image>().sprite.name);
        Play.Press("Undo");
        Assert.Equal(new[] { 0 }, Play.Cards(game.slots[0]));
        Assert.Equal(0, game.saves[0].transform.childCount);
        Assert.Equal("0", game.txtScore.text);
        Assert.Equal("undo inactive", game.btnUndo.GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void TheTimeReadsMinutesAndSeconds()
    {
        GameController game = Play.NewGame();
        // 3771 frames of 1/30 s are 125.7 s; with the few frames of the start's presses it stays
        // under 126, so the clock shows 2 minutes 5 seconds.
        Play.Frames(3771);
        Assert.Equal("02:05", game.txtTime.text);
    }

    [Fact]
    public void PlacingTheLastCardWinsAndOkReturnsToTheMenu()
    {
        GameController game = Play.NewGame();
        // Foundations 0 to 2 get their whole suit, 13 cards each; the fourth gets 39 to 50, A♥ to
        // Q♥, so K♥ (51) is the last card out.
        int[][] saves = Enumerable.Range(0, 4).Select(s => Enumerable.Range(13 * s, s < 3 ? 13 : 12).ToArray()).ToArray();
        Play.SetBoard(game, new[] { new[] { 51 } }, saves, score: 500);
        Play.Drag(Play.Top(game.slots[0]), game.saves[3].transform.position);
        Play.Frames(15);
        Assert.True(Play.Shown("winDialog"));
        // The win text takes the score, 500 + 10 = 510, and the clock as shown.
        Assert.Equal(string.Format(LanguageManager.Instance.GetTextValue("you_win"), 510, game.txtTime.text), Play.Text("winDialogText"));
        Assert.False(DataController.ExistPlayer());
        Assert.True(Play.Shown("WinOk"));
        Assert.False(Play.Shown("Undo") || Play.Shown("Pause"));
        Assert.Contains("♪ game win", Play.Output.ToString());
        Play.Press("WinOk");
        Assert.True(Play.Shown("MenuScreen"));
    }

    [Fact]
    public void MainMenuSavesTheGameAndYesResumesIt()
    {
        GameController game = Play.NewGame();
        string board = Snapshot(game);
        Play.Press("Pause");
        Assert.True(Play.Shown("GameMenuScreen"));
        Play.Press("MainMenu");
        Assert.True(Play.Shown("MenuScreen"));
        Assert.True(DataController.ExistPlayer());
        Play.Press("Play");
        Assert.Equal(LanguageManager.Instance.GetTextValue("save_continue"), Play.Text("ContinueText"));
        Play.Press("Yes");
        Assert.True(Play.Shown("Board"));
        Assert.Equal(board, Snapshot(game));
    }

    [Fact]
    public void NoDeletesTheSaveAndOpensTheModeChoice()
    {
        Play.NewGame();
        Play.Press("Pause");
        Play.Press("MainMenu");
        Play.Press("Play");
        Play.Press("No");
        Assert.True(Play.Shown("MenuPlayScreen"));
        Assert.False(DataController.ExistPlayer());
    }

    [Fact]
    public void EscapeOpensTheGameMenuWhoseRestartDealsAnewAndWhoseBackLeaves()
    {
        GameController game = Play.NewGame();
        // A score of 30 and one foundation move make 40 before the restart, which must bring it
        // back to 0.
        Play.SetBoard(game, new[] { new[] { 0 } }, score: 30);
        Play.Drag(Play.Top(game.slots[0]), game.saves[0].transform.position);
        Player.Key(KeyCode.Escape);
        Play.Frames(2);
        Assert.True(Play.Shown("GameMenuScreen"));
        Play.Press("Restart");
        Assert.False(DataController.ExistPlayer());
        Assert.True(Play.Shown("Board"));
        Assert.Equal(24, game.dockClosed.transform.childCount);
        Assert.Equal("0", game.txtScore.text);
        Assert.Equal("undo inactive", game.btnUndo.GetComponent<UnityEngine.UI.Image>().sprite.name);
        // The first Escape opens the game menu, the second leaves it for the main menu, and
        // leaving keeps a save.
        Player.Key(KeyCode.Escape);
        Play.Frames(2);
        Player.Key(KeyCode.Escape);
        Play.Frames(2);
        Assert.True(Play.Shown("MenuScreen"));
        Assert.True(DataController.ExistPlayer());
    }

    [Fact]
    public void ANewStartRestoresTheSavedGame()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // Both starts share this folder, so the second one plays the game reopened.
        GameController game = Play.Start(folder);
        Play.Press("Play");
        Play.Press("Mode1");
        // Mode3 with 35 points and 70 s played; the third column is a lone face-down 9.
        Play.SetBoard(game, new[] { new[] { ~5, 20 }, new[] { 12 }, new[] { ~9 } }, new[] { new[] { 0 } }, new[] { 1, 2 }, new[] { 3 },
            GameController.GameMode.Mode3, 35, 70f);
        Play.Click(game.dockClosed.transform.position);
        // After one draw from the closed deck, the 9 is turned for 5 points.
        Play.Click(Play.Top(game.slots[2]));
        Play.Frames(900);
        string board = Snapshot(game);
        Play.Press("Pause");
        Play.Press("MainMenu");

        game = Play.Start(folder);
        Play.Press("Play");
        Play.Press("Yes");
        Assert.Equal(board, Snapshot(game));
        // 35 + 5 for the turned 9 is 40.
        Assert.Equal("40", game.txtScore.text);
        // 70 s plus 941 frames of 1/30 s (1 after SetBoard, 20 for each click, 900) make 101.4 s,
        // shown as 01:41.
        Assert.Equal("01:41", game.txtTime.text);
        Assert.Equal(GameController.GameMode.Mode3, game.mode);
        Assert.Equal("closed deck, no second pass", game.dockClosedBg.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void PausingTheApplicationSavesAndOpensTheGameMenu()
    {
        Play.NewGame();
        Player.Pause();
        Play.Frames(2);
        Assert.True(DataController.ExistPlayer());
        Assert.True(Play.Shown("GameMenuScreen"));
    }

    [Fact]
    public void TheSoundsToggleStopsMusicAndEffectsAndIsKeptAcrossStarts()
    {
        string folder = Directory.CreateTempSubdirectory().FullName;
        Play.Start(folder);
        Play.Press("Sounds");
        // The toggle is written at once to sound.gd in the data folder.
        Assert.True(File.Exists(Path.Combine(folder, "sound.gd")));
        Assert.False(Music.isPlaying);
        Assert.Equal("sound off", GameObject.Find("Sounds").GetComponent<UnityEngine.UI.Image>().sprite.name);
        // The log is emptied so only what the Instructions press plays is checked: nothing, with
        // sound off.
        Play.Output.GetStringBuilder().Clear();
        Play.Press("Instructions");
        Assert.DoesNotContain("♪", Play.Output.ToString());

        Play.Start(folder);
        Assert.False(Music.isPlaying);
        Play.Press("Sounds");
        Assert.True(Music.isPlaying);
        Assert.Equal("sound on", GameObject.Find("Sounds").GetComponent<UnityEngine.UI.Image>().sprite.name);
    }

    [Fact]
    public void InstructionsAndAboutShowTheirTextsAndMenuReturns()
    {
        Play.Start();
        Play.Press("Instructions");
        Assert.StartsWith("Build the four foundations", Play.Text("InstructionsText"));
        Play.Press("Menu");
        Play.Press("About");
        Assert.Equal("Solitaire\nver: 1.0", Play.Text("AboutText"));
        Play.Press("Menu");
        Assert.True(Play.Shown("MenuScreen"));
    }

    [Fact]
    public void TheSystemLanguageChoosesTheTexts()
    {
        CultureInfo language = CultureInfo.CurrentUICulture;
        // The texts follow the UI culture at start; the old culture is put back in finally so
        // later tests get their usual language.
        CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
        try
        {
            Play.Start();
            Play.Press("Instructions");
            Assert.StartsWith("Lege die vier Ablagestapel", Play.Text("InstructionsText"));
        }
        finally
        {
            CultureInfo.CurrentUICulture = language;
        }
    }
}
