/*
 * Starts the game in a data folder of its own and drives it through Player, stepping the clock in
 * frames of 1/30 s after each action so the game can react. Start empties the static save and
 * sound data and silences the last scene's music; NewGame adds the presses for a mode. SetBoard
 * saves a chosen table before restarting. All of this is static, so the assembly runs tests one at
 * a time.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds the scene with the start's own method in a fresh data folder and drives it as the player does.
/// </summary>
internal static class Play
{
    public const float FrameTime = 1f / 30f;

    /// <summary>What the speakers played, one "♪ clip" a line.</summary>
    public static StringWriter Output;

    public static GameController Start(string dataPath = null)
    {
        // A given folder is reused, which lets a test start twice on the same saved files.
        Application.persistentDataPath = dataPath ?? Directory.CreateTempSubdirectory().FullName;
        // Cleared so no data of an earlier test stays in these static fields.
        DataController.SoundData = null;
        DataController.PlayerData = null;
        // The speakers of an earlier scene fall silent, so each test hears its own music start.
        SoundManager.Instance?.StopMusic();
        Player.Output = Output = new StringWriter();
        GameController game = Program.BuildScene();
        Player.Load();
        Frames(1);
        return game;
    }

    public static GameController NewGame(string mode = "Mode1")
    {
        GameController game = Start();
        Press("Play");
        Press(mode);
        return game;
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Player.Frame(FrameTime);
        }
    }

    public static void Press(string name)
    {
        // Fails the test when no active button has that name; two frames then let the press take
        // effect.
        Assert.True(Player.Press(name), "no active button " + name);
        Frames(2);
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    public static void Click(Vector3 at)
    {
        // Down and up with no frame between make a quick click rather than a drag; twenty frames
        // then pass before the result is read.
        Player.MouseDown(at.x, at.y);
        Player.MouseUp();
        Frames(20);
    }

    public static void Drag(Vector3 from, Vector3 to)
    {
        // One frame after press, move and release each, so the game sees them as three separate
        // steps.
        Player.MouseDown(from.x, from.y);
        Frames(1);
        Player.MouseMove(to.x, to.y);
        Frames(1);
        Player.MouseUp();
        Frames(1);
    }

    public static Vector3 Top(GameObject stack)
    {
        // The last child is the card lying on top.
        return stack.transform.GetChild(stack.transform.childCount - 1).position;
    }

    public static List<int> Cards(GameObject stack)
    {
        return stack.transform.Cast<Transform>().Select(card => card.GetComponent<CardModel>().cardIndex).ToList();
    }

    public static List<bool> Faces(GameObject stack)
    {
        return stack.transform.Cast<Transform>().Select(card => card.GetComponent<CardModel>().isCardFaceShowed()).ToList();
    }

    /// <summary>
    /// Lays a board through the game's own restore path. In a column, ~i stands for card i face down.
    /// </summary>
    public static void SetBoard(GameController game, int[][] slots, int[][] saves = null, int[] dockClosed = null, int[] dock = null,
        GameController.GameMode mode = GameController.GameMode.Mode1, int score = 0, float gameTime = 0f)
    {
        PlayerData data = DataController.PlayerData;
        data.setGameMode(mode);
        data.setScore(score);
        data.setGameTime(gameTime);
        data.setDockClosedCards(dockClosed);
        data.setDockCards(dock);
        // Missing foundations and columns are filled with empty ones, four and seven in all.
        data.setSavesCards(Enumerable.Range(0, 4).Select(i => new List<int>(saves != null && i < saves.Length ? saves[i] : new int[0])).ToArray());
        // ~c is used rather than −c so that card 0 can be face down too: ~0 is −1, which decodes
        // back to 0 with its face false.
        data.setSlotsCards(Enumerable.Range(0, 7).Select(i => (i < slots.Length ? slots[i] : new int[0]).Select(c => c < 0 ? ~c : c).ToList()).ToArray());
        data.setSlotsFacesCards(Enumerable.Range(0, 7).Select(i => (i < slots.Length ? slots[i] : new int[0]).Select(c => c >= 0).ToList()).ToArray());
        DataController.SavePlayer();
        game.Restart();
        Frames(1);
    }
}
