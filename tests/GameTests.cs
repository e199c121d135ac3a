/*
 * Plays level 0 through Example.Command as a player would, then checks scene objects by name and
 * the static counters on rays. Each test starts from a fresh level, and helpers can open a round,
 * enter a guess through star and pad taps, read the hidden code from where the numbered objects
 * stand, or force a known code. Parallel runs are turned off because the scene, its frames and the
 * counters are all static.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test runs level 0 as the example builds it, through the stand-in's frames.</summary>
public class GameTests
{
    /// <summary>
    /// In digit order, so words[d] is the name of the pad button for digit d.
    /// </summary>
    static readonly string[] words = { "zero", "one", "two", "three", "four", "five", "six", "seven", "eight", "nine" };
    /// <summary>
    /// The first report, which holds what the level asked for while loading.
    /// </summary>
    readonly string start;

    public GameTests()
    {
        // xUnit makes a new instance for each test, so every test begins at level 0.
        start = Open();
    }

    /// <summary>Starts the example with the counts that a fresh start of the program has.</summary>
    static string Open()
    {
        // The counters are static and outlive reloads and earlier tests, so each Open sets them
        // back before building.
        rays.diffusekit = 200;
        rays.bombnumber = 0;
        // Scene.Open clears objects, events and coroutines, so Open can also restart in the middle
        // of a test.
        return Example.Start();
    }

    /// <summary>
    /// Unlike Example's Find, this also returns hidden objects and throws when none has the name.
    /// </summary>
    static GameObject Get(string name) => Scene.Objects.First(o => o.name == name);

    static string Text(string name) => Get(name).GetComponent<TextMesh>().text;

    /// <summary>The classic round, past its countdown.</summary>
    static void Round()
    {
        // Forty frames, past the one-second menu delay and the countdown that
        // RoundCountsDownThenTimesOut traces.
        Example.Command("click classic");
        Example.Command("wait 4");
    }

    static string Guess(params int[] digits)
    {
        foreach (var d in digits)
        {
            // Find returns the first active star in creation order, so slots fill in that order.
            Example.Command("tap star");
            Example.Command("tap " + words[d]);
        }
        // The report of the defuse click is returned for the caller to inspect.
        return Example.Command("click defuse");
    }

    /// <summary>The hidden digits that stand on pos1..pos4.</summary>
    static int[] Code() => Enumerable.Range(1, 4).Select(i => int.Parse(Scene.Objects.First(o =>
        o.name.StartsWith("number") && o.transform.position.ToString() == Get("pos" + i).transform.position.ToString()).tag)).ToArray();

    /// <summary>Puts the hidden digits 1, 2, 3, 4 on pos1..pos4.</summary>
    static void SetCode1234()
    {
        // Digits 1 to 4 go onto pos1 to pos4 and the rest to originalposition, so the code is 1234
        // whatever the shuffle gave.
        for (int d = 1; d <= 9; d++)
            Get("number" + d).transform.position = d <= 4 ? Get("pos" + d).transform.position : Get("originalposition").transform.position;
    }

    [Fact]
    public void ClassicHidesTheMenuAfterOneSecondAndStartsTheRun()
    {
        Assert.True(Get("mm").activeSelf);
        Assert.False(Get("game").activeSelf);
        // Non-fresh values, to show that starting classic sets them back to 200 and 0.
        rays.diffusekit = 5;
        rays.bombnumber = 3;
        Example.Command("click classic");
        // The click's own frame leaves the menu up; a second later it is gone.
        Assert.True(Get("mm").activeSelf);
        Example.Command("wait 1");
        Assert.False(Get("mm").activeSelf);
        Assert.False(Get("classic").activeSelf);
        Assert.True(Get("game").activeSelf);
        Assert.Equal(200, rays.diffusekit);
        Assert.Equal(0, rays.bombnumber);
    }

    [Fact]
    public void EscapeInTheMenuQuits()
    {
        // Escape in the menu quits, recorded once.
        Assert.Contains("> quit x1", Example.Command("escape"));
        Assert.True(Scene.QuitRequested);
    }

    [Fact]
    public void InstructionsOpenAndClose()
    {
        Example.Command("click instructions");
        Assert.True(Get("panel").activeSelf);
        Example.Command("click close");
        Assert.False(Get("panel").activeSelf);
    }

    [Fact]
    public void RateMeOpensTheStore()
    {
        // The store link is recorded as an open event.
        Assert.Contains("> open market://details?id=com.calnorexgames.defusethebombs x1", Example.Command("click rateme"));
    }

    [Fact]
    public void RoundCountsDownThenTimesOut()
    {
        Example.Command("click classic");
        Example.Command("wait 1");
        var shown = new List<string>();
        // Collects each new wait text, frame by frame, until it turns blank.
        while (shown.LastOrDefault() != "")
        {
            Example.Command("wait 0.1");
            if (shown.LastOrDefault() != Text("wait")) shown.Add(Text("wait"));
        }
        Assert.Equal(new[] { "3", "2", "1", "DEFUSE!", "" }, shown);
        Example.Command("wait 0.1");
        // The run timer starts at 90.
        Assert.Equal("90", Text("timber"));
        // A pair of ticks every 2 s at first, every 0.6 s under 15 s, then the final tick alone.
        Assert.Contains("> sound blip2 x5", Example.Command("wait 10"));
        // From 80 left to 14, then 6 more seconds bring it to 8, inside the under-15 rate.
        Example.Command("wait 66");
        Assert.Contains("> sound blip1 x9", Example.Command("wait 6"));
        Assert.Equal("8", Text("timber"));
        // At 6 left the final tick plays once and blip1 is hidden.
        var underSeven = Example.Command("wait 2");
        Assert.Contains("> sound finaltick x1", underSeven);
        Assert.False(Get("blip1").activeSelf);
        Assert.False(Get("GameOver").activeSelf);
        // Seven more seconds pass zero: one explosion, no blips, and the end screens shown.
        var end = Example.Command("wait 7");
        Assert.Contains("> sound explosion x1", end);
        Assert.DoesNotContain("blip", end);
        Assert.Equal("0", Text("timber"));
        Assert.True(Get("GameOver").activeSelf && Get("timesup").activeSelf && Get("restart").activeSelf);
    }

    [Fact]
    public void TapsFillASlotFromThePad()
    {
        Round();
        // The first star, on spawn1 at (0, -10, 0).
        var slot = Get("star").transform.position;
        var opened = Example.Command("tap star");
        Assert.True(Get("pad").activeSelf);
        // Opening the pad plays the star's own sound and the pad's animation.
        Assert.Contains("> sound star x1", opened);
        Assert.Contains("> animation pad x1", opened);
        Example.Command("tap three");
        Assert.False(Get("pad").activeSelf);
        Assert.Equal(slot.ToString(), Get("3").transform.position.ToString());
        // The tapped star is gone, leaving three of the four.
        Assert.Equal(3, Scene.Objects.Count(o => o.name == "star"));
        // Tapping the placed digit reopens the pad, and five then replaces the 3.
        Example.Command("tap 3");
        Assert.True(Get("pad").activeSelf);
        Example.Command("tap five");
        Assert.Equal(slot.ToString(), Get("5").transform.position.ToString());
        Assert.DoesNotContain(Scene.Objects, o => o.name == "3");
        int count = Scene.Objects.Count;
        // A tap off the pad closes it without creating or destroying objects.
        Example.Command("tap bomb");
        Assert.False(Get("pad").activeSelf);
        Assert.Equal(count, Scene.Objects.Count);
    }

    [Fact]
    public void RightGuessDefusesTheBomb()
    {
        Round();
        var code = Code();
        Assert.Equal(4, code.Distinct().Count());
        Guess(code);
        // Kits go from 200 to 199 and the bomb count to 1 of 20.
        Assert.Equal("199", Text("diffusekits"));
        Assert.Equal("1/20", Text("bombnumbers"));
        Assert.Equal("BOMB DEFUSED", Text("bombdiffused"));
        // The stars are back on the four spawn slots, in order.
        Assert.Equal(Enumerable.Range(1, 4).Select(i => Get("spawn" + i).transform.position.ToString()),
            Scene.Objects.Where(o => o.name == "star").Select(o => o.transform.position.ToString()));
        Assert.Equal(4, Code().Length);
        // After 5 s the wait text is blank and the timer is back at 90.
        Example.Command("wait 5");
        Assert.Equal("", Text("wait"));
        Assert.Equal("90", Text("timber"));
    }

    [Fact]
    public void RepeatedDigitOrStarLeftEndsTheGame()
    {
        Round();
        // 5 is repeated, which ends the game without using a kit.
        Guess(5, 6, 5, 7);
        Assert.True(Get("GameOver").activeSelf && Get("repeat").activeSelf && Get("restart").activeSelf);
        Assert.Equal(200, rays.diffusekit);

        Open();
        Round();
        // Three digits leave the fourth star in place, which also shows repeat.
        Guess(5, 6, 7);
        Assert.True(Get("repeat").activeSelf);
        Assert.Equal(200, rays.diffusekit);
    }

    [Fact]
    public void GuessShowsRightAndMisplacedCounts()
    {
        Round();
        SetCode1234();
        // Against 1234, guessing 2134 has 3 and 4 in place (gre 2) and 1 and 2 misplaced (red 2).
        Guess(2, 1, 3, 4);
        Assert.Equal("2", Text("gre"));
        Assert.Equal("2", Text("red"));

        Open();
        Round();
        SetCode1234();
        // 3412 has every digit in the code but none in place, giving 0 and 4.
        Guess(3, 4, 1, 2);
        Assert.Equal("0", Text("gre"));
        Assert.Equal("4", Text("red"));
    }

    [Fact]
    public void TwentiethBombWinsAndNoKitsLeftLoses()
    {
        Round();
        // Set mid-round so the right guess is the twentieth bomb, made with the last kit.
        rays.bombnumber = 19;
        rays.diffusekit = 1;
        Guess(Code());
        Assert.True(Get("bd").activeSelf);
        Assert.False(Get("dknomore").activeSelf);
        Assert.Equal("20/20", Text("bombnumbers"));

        Open();
        Round();
        rays.diffusekit = 1;
        var code = Code();
        // Swapping the first two digits makes a wrong guess with the last kit.
        Guess(code[1], code[0], code[2], code[3]);
        Assert.True(Get("dknomore").activeSelf && Get("GameOver").activeSelf);
        Assert.False(Get("bd").activeSelf);
    }

    [Fact]
    public void EscapeInARunReloadsAtTheSameCounts()
    {
        Round();
        Guess(Code());
        // Escape during a run rebuilds the level, which here starts straight in the game with a
        // fresh countdown.
        var reload = Example.Command("escape");
        Assert.Contains("> load level 0 x1", reload);
        Assert.False(Get("mm").activeSelf);
        Assert.False(Get("classic").activeSelf);
        Assert.True(Get("game").activeSelf);
        Assert.Equal("3", Text("wait"));
        // The counters are static, so they keep 199 and 1/20 across the reload.
        Assert.Equal("199", Text("diffusekits"));
        Assert.Equal("1/20", Text("bombnumbers"));
    }

    [Fact]
    public void RestartResetsTheCountsAndReloads()
    {
        Round();
        // A repeated digit ends the game so the restart button shows.
        Guess(1, 1, 1, 1);
        rays.bombnumber = 4;
        rays.diffusekit = 50;
        Assert.Contains("> load level 0 x1", Example.Command("click restart"));
        Assert.Equal(200, rays.diffusekit);
        Assert.Equal(0, rays.bombnumber);
        Assert.True(Get("mm").activeSelf);
        Assert.False(Get("game").activeSelf);
    }

    [Fact]
    public void BannerIsAskedForAtLoad()
    {
        // The banner is asked for within Start's first frame.
        Assert.Contains("> banner phone320x50 BottomCenter x1", start);
    }

    [Fact]
    public void SelectReplacesTheBombWithTheDigit()
    {
        var place = Get("bomb").transform.position.ToString();
        // A word that is not a digit name leaves the bomb in place; three puts the 3 prefab where
        // the bomb stood.
        Example.Command("select bomb fifty");
        Assert.Contains(Scene.Objects, o => o.name == "bomb");
        Example.Command("select bomb three");
        Assert.DoesNotContain(Scene.Objects, o => o.name == "bomb");
        Assert.Equal(place, Get("3").transform.position.ToString());
    }

    [Fact]
    public void LightTogglesEveryWaitingTime()
    {
        var light = Get("light").light;
        bool on = light.enabled;
        // Two frames (0.2 s) flip the light, and two more flip it back.
        Example.Command("wait 0.2");
        Assert.NotEqual(on, light.enabled);
        Example.Command("wait 0.2");
        Assert.Equal(on, light.enabled);
    }

    [Fact]
    public void ShufflePutsTheFirstFourDigitsOnPos()
    {
        // Sets the code script's static fields directly, with four slots at x = 0 to 3 and nine
        // objects named 1 to 9.
        code.pos = Enumerable.Range(0, 4).Select(i => new GameObject("p") { transform = { position = new Vector3(i, 1, 0) } }.transform).ToArray();
        code.numbers = Enumerable.Range(1, 9).Select(d => new GameObject("" + d)).ToArray();
        var all = code.numbers.ToList();
        code.shuffle(code.numbers);
        // The same nine objects remain, only reordered, and the first four stand on the slots at x
        // = 0 to 3.
        Assert.Equal(all.OrderBy(o => o.name), code.numbers.OrderBy(o => o.name));
        for (int i = 0; i < 4; i++) Assert.Equal(i, code.numbers[i].transform.position.x);
    }
}
