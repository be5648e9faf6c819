/*
 * Checks the single rules behind those jobs by calling scripts directly or setting their fields,
 * then reading the result. The high-score table is read straight from the PlayerPrefs slots that
 * GameOver writes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the jobs rest on, grouped by the script that holds them.
/// </summary>
public class Rules : Session
{
    private static GameOver ToGameOver()
    {
        Program.Start(false);
        Application.LoadLevel("GameOver");
        Step("");
        return Find<GameOver>("Main Camera");
    }

    private static string Table()
    {
        // Reads nine slots, one more than the table keeps, so a ninth entry would still show; each
        // present slot reads as name then score, e.g. a70.
        return string.Join(" ", Enumerable.Range(0, 9).Where(i => PlayerPrefs.HasKey("High" + i + "_Name"))
            .Select(i => PlayerPrefs.GetString("High" + i + "_Name") + PlayerPrefs.GetInt("High" + i + "_Score")));
    }

    [Fact]
    public void HighScoresKeepTheBestEightInOrderAndReadBack()
    {
        GameOver gameOver = ToGameOver();
        foreach (int points in new[] { 50, 70, 60 }) gameOver.AddHighScore("a", points);
        // An equal score goes after those already in, so b60 follows a60.
        gameOver.AddHighScore("b", 60);
        Assert.Equal("a70 a60 b60 a50", Table());

        foreach (int points in new[] { 10, 20, 30, 40 }) gameOver.AddHighScore("c", points);
        gameOver.AddHighScore("d", 35);
        Assert.Equal("a70 a60 b60 a50 c40 d35 c30 c20", Table());
        // With eight entries kept, 5 is below the lowest, 20, and changes nothing.
        gameOver.AddHighScore("e", 5);
        Assert.Equal("a70 a60 b60 a50 c40 d35 c30 c20", Table());

        // A fresh GameOver reads the saved table back, so 90 goes on top and pushes c20 out.
        ToGameOver().AddHighScore("f", 90);
        Assert.Equal("f90 a70 a60 b60 a50 c40 d35 c30", Table());
    }

    [Fact]
    public void AWrongKeyStartsTheSequenceOver()
    {
        Program.Start(false);
        // The x after up up down drops the progress, so the keys left never complete the sequence.
        foreach (string key in "up up down x down down left right left right b".Split(' ')) Step(key);
        Assert.DoesNotContain("Haha", Step("a"));
    }

    [Fact]
    public void LeavingAButtonRestartsTheHoverCountdown()
    {
        Program.Start(true);
        // 40 steps on the button, one off and 40 more do not press; 15 more, 55 since coming back,
        // do.
        Step("mouse=450,358 40");
        Step("mouse=300,358");
        Assert.StartsWith("Title: Title Screen", Step("mouse=450,358 40"));
        Assert.StartsWith("Title: Instructions", Step("15"));
    }

    [Fact]
    public void RectOverlapNeedsAnXEdgeInsideAndAYEdgeOrTheCenter()
    {
        Program.Start(true);
        SelectorScript selector = Find<SelectorScript>("Cursor");
        var button = new Rect(0, 0, 10, 10);
        // Against a button from 0 to 10: a rect inside counts; a left edge at 10 does not; x edges
        // inside with y spanning -10 to 20 over the centre counts; y edges inside with both x
        // edges outside does not.
        Assert.True(selector.RectOverlap(new Rect(2, 2, 4, 4), button));
        Assert.False(selector.RectOverlap(new Rect(10, 2, 4, 4), button));
        Assert.True(selector.RectOverlap(new Rect(2, -10, 4, 30), button));
        Assert.False(selector.RectOverlap(new Rect(-5, 2, 20, 4), button));
    }

    [Fact]
    public void TheRemoverTakesBeltFlakesButNotAHeldOne()
    {
        Play(true);
        List<GameObject> wave = Flakes();
        // 100 steps clear the whole first wave, yet a held flake at (-14, -16) survives 5 steps.
        Step("100");
        Assert.Empty(wave.Intersect(Flakes()));

        GameObject held = Grab();
        Step(Hand(-14, -16) + " 5");
        Assert.Contains(held, Flakes());
        Assert.True(Find<HandScript>("Hand").holdingFlake);
    }

    [Fact]
    public void NoGrabWhileTheHandIsFullOrOnTheRightStation()
    {
        Play(true);
        Grab();
        Assert.DoesNotContain("TimeWheel 1", WheelImages());

        Play(true);
        // Switching to the right station while hovering the belt stops the countdown, so nothing
        // is taken.
        Step(Hand(-15.5f, -15.4f));
        Step("right");
        Assert.DoesNotContain("TimeWheel 1", WheelImages());
        Assert.False(Find<HandScript>("Hand").holdingFlake);
    }

    private static HashSet<string> WheelImages()
    {
        Renderer wheel = Find<Renderer>("TimeWheel");
        var seen = new HashSet<string>();
        // Over 200 steps every image name seen is kept, null when the wheel has no texture.
        for (int i = 0; i < 200; i++)
        {
            Step("");
            seen.Add(wheel.material.mainTexture?.name);
        }
        return seen;
    }

    [Fact]
    public void APressNeedsAShareOfMaterialAndTheRightStation()
    {
        Gameplay gameplay = Play(true);
        CompressorScript pad = Find<CompressorScript>("Pad");
        gameplay.fuel = 50;
        gameplay.material = 30;
        gameplay.rightActive = true;
        // 30 material is below the 100/3 a press uses, so nothing moves; with 50 material but the
        // right station off, neither material nor fuel changes.
        pad.OnCollisionEnter();
        Assert.Equal(30, gameplay.material);

        gameplay.material = 50;
        gameplay.rightActive = false;
        pad.OnCollisionEnter();
        Assert.Equal(50, gameplay.material);
        Assert.Equal(50, gameplay.fuel);
    }

    [Fact]
    public void TheClockRoundsBeforeItSplitsOffTheMinutes()
    {
        Play(true);
        // 479 and 2979 steps are 9.58 and 59.58 seconds at 0.02 a step; rounding first gives 0:10
        // and 1:00.
        Assert.Contains("| \"0:10\" |", Step("479"));
        Assert.Contains("| \"1:00\" |", Step("2500"));
    }

    [Fact]
    public void FuelBackInsideTenSecondsCancelsTheLoss()
    {
        Gameplay gameplay = Play(true);
        gameplay.fuel = 0.5;
        Assert.EndsWith("\"Out of Fuel!\"", Step("300"));
        // Refilling to 50 stops the alarm on the next step, and 500 steps later Gameplay is still
        // loaded without the warning.
        gameplay.fuel = 50;
        Step("");
        Assert.False(Find<AudioSource>("SoundEffect_FuelAlarm").isPlaying);
        Assert.DoesNotContain("Out of Fuel!", Step("500"));
        Assert.Equal("Gameplay", Application.loadedLevelName);
    }
}
