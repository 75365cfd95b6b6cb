/*
 * Plays the game end to end through Player.Play, feeding scripted keystrokes and collecting every
 * printed screen, and checks room text, choices, doors, losing on sanity, backspace, how
 * readE.readText picks a level, and saving and loading. Screen 0 is the one drawn after Start, and
 * screen n is the one drawn after the nth Return. The tests share the working directory, the error
 * writer, the player's static state and the save file that Sleep writes and returnCharacter reads,
 * so the assembly attribute runs them one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The path is relative to the working directory set in the constructor, so a test that sleeps
    /// and then reads it sees what that run wrote.
    /// </summary>
    const string Save = "Assets/createEntryCode/save.txt";

    // Each screen the player loop prints is one WriteLine.
    class Screens : StringWriter
    {
        public readonly List<string> All = new List<string>();
        public override void WriteLine(string value) => All.Add(value);
    }

    public GameTests()
    {
        // The game's Assets paths are relative, so this makes them resolve against the test output
        // folder.
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        // Exceptions thrown by the game's callbacks go to Debug.Log, which writes to the error
        // stream, so this discards them.
        Console.SetError(TextWriter.Null);
    }

    static List<string> Play(string keys) => Play(new StringReader(keys));

    /// <summary>
    /// Takes the reader itself so a caller can check how much input the game left unread after
    /// quitting.
    /// </summary>
    static List<string> Play(StringReader input)
    {
        Screens screens = new Screens();
        Player.Play(input, screens);
        return screens.All;
    }

    static int LevelLinesShown(string screen, string file)
    {
        string[] lines = File.ReadAllLines(file);
        // Counts file lines that directly follow a line starting with "lvl " and also appear in
        // the screen, so a room showing just one level's text gives 1.
        return Enumerable.Range(1, lines.Length - 1).Count(i => lines[i - 1].StartsWith("lvl ") && screen.Contains(lines[i]));
    }

    [Fact]
    public void StartShowsLobbyRoom1AtOneLevel()
    {
        string first = Play("")[0];
        Assert.Contains("The lobby is quiet", first);
        Assert.Contains("You can: Look Around, Sit Down, Open Break Door", first);
        Assert.Equal(1, LevelLinesShown(first, "Assets/createEntryCode/Lobby.txt"));
    }

    [Fact]
    public void ChoiceShowsItsSceneUnderTheRoomAndOtherTextShowsNothingNew()
    {
        List<string> screens = Play("Look Around\nDance\n");
        Assert.True(screens[1].IndexOf("You can:") < screens[1].IndexOf("Old magazines"));
        Assert.Equal(screens[1], screens[2]);
    }

    [Fact]
    public void DoorsOpenTheOtherRoomAndBack()
    {
        List<string> screens = Play("Open Break Door\nOpen Lobby Door\n");
        Assert.Contains("You push the door to the break room open.", screens[1]);
        Assert.Contains("A narrow break room", screens[1]);
        Assert.DoesNotContain("The lobby is quiet", screens[1]);
        Assert.Equal(1, LevelLinesShown(screens[1], "Assets/createEntryCode/BreakRoom.txt"));
        Assert.Contains("You step back into the lobby.", screens[2]);
        Assert.Contains("The lobby is quiet", screens[2]);
        Assert.DoesNotContain("A narrow break room", screens[2]);
    }

    [Fact]
    public void LosingEndsThePlayOnTheCommandThatEmptiesSanity()
    {
        // 10 sanity + 2 from Look Around, counted once; nine commands spend the choices, then
        // each costs one sanity: the 21st command loses and the rest of the input is never read.
        StringReader input = new StringReader("Look Around\nLook Around\n" + new string('\n', 40));
        List<string> screens = Play(input);
        Assert.Equal("\nAll has been lost.\n", screens.Last());
        // The two Look Around lines (24 characters) and 19 Returns are read before the 21st
        // command ends play, which leaves 21 of the 40 newlines unread.
        Assert.Equal(21, input.ReadToEnd().Length);
    }

    [Fact]
    public void BackspaceMendsTheTypedChoice()
    {
        // The leading backspace meets empty text and changes nothing, and the one after z removes
        // it, leaving Look Around.
        List<string> screens = Play("\bLook Arz\bound\n");
        Assert.Contains("Old magazines", screens[1]);
    }

    [Theory]
    [InlineData(1, "one")]
    [InlineData(5, "five")]
    public void ReadTextKeepsTheLevelsBlockAndTakesTheLevelOffSanity(int level, string line)
    {
        string scene = "-> A\n* 6\nlvl 1\none\n==\nlvl 2\ntwo\n==\nlvl 3\nthree\n==\nlvl 4\nfour\n==\nlvl 5\nfive\n===\nend\nBREAK\n";
        Room room = readE.readText(new StreamReader(new MemoryStream(Encoding.UTF8.GetBytes(scene))), level)["A"];
        // Only the chosen level's line and the line after the blocks are counted, and the level is
        // taken off the starred value: 6 - 5 = 1 at level 5.
        Assert.Equal(new[] { line, "end" }, room.desc.Take(room.descCounter));
        Assert.Equal(6 - level, room.amSanity);
    }

    [Fact]
    public void SleepPutsThePeakInEverySlotWithLevelsFallingByOneAroundIt()
    {
        HashSet<int> peaks = new HashSet<int>();
        for (int run = 0; run < 200 && peaks.Count < 5; run++)
        {
            Play("Sleep\n");
            int[] levels = readE.returnCharacter(Save).threatLvl;
            int peak = Array.IndexOf(levels, 5);
            // Each Sleep saves new levels, so a peak at index 1 must give 4, 5, 4, 3, 2.
            Assert.Equal(Enumerable.Range(0, 5).Select(i => 5 - Math.Abs(i - peak)), levels);
            peaks.Add(peak);
        }
        Assert.Equal(5, peaks.Count);
    }

    [Fact]
    public void SleepSavesTheRoomThePlayerIsIn()
    {
        Play("Open Break Door\nSleep\n");
        PlayerCharacter saved = readE.returnCharacter(Save);
        Assert.Equal("Assets/createEntryCode/BreakRoom.txt", saved.currRoom);
        Assert.Equal(8, saved.choicesLeft);
        Assert.Equal(1, saved.prevRoomC);
        Assert.Equal("Assets/createEntryCode/Lobby.txt", saved.prevRooms[0]);
    }

    [Fact]
    public void LoadReturnsToTheSavedRoomWithItsSanityAndRoomCount()
    {
        Play("Open Break Door\nSleep\n");
        PlayerCharacter saved = readE.returnCharacter(Save);
        List<string> screens = Play("Look Around\nLoad\nSleep\n");
        // Screen 2 is drawn after Load and shows only the saved room, without the lobby or the
        // earlier Look Around scene.
        Assert.Contains("A narrow break room", screens[2]);
        Assert.DoesNotContain("The lobby is quiet", screens[2]);
        Assert.DoesNotContain("Old magazines", screens[2]);
        // Sleeping in the Break Room's Room1 ("* 5") gives 1 + 5 less the room's loaded level.
        PlayerCharacter resaved = readE.returnCharacter(Save);
        Assert.Equal(saved.Sanity + 1 + 5 - saved.threatLvl[1], resaved.Sanity);
        Assert.Equal(1, resaved.prevRoomC);
    }
}
