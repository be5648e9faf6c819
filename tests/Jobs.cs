/*
 * Plays each job of the game through the Session helpers. Each test starts the program and feeds
 * it key, mouse and wait steps. It then checks the summary string a step returns, or the state of
 * scene objects found by name. The summary starts with the loaded level's name, so a scene change
 * shows in its prefix. A new level appears one step after the key that asks for it, so several
 * checks step once more with an empty line.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// One test for each job of the game, played as the player runs it.
/// </summary>
public class Jobs : Session
{
    [Fact]
    public void InitHandsOverToTitleAndTheManagerLivesOn()
    {
        // Start lands on the title on its own and the Init object is already gone; the _Manager
        // kept here is compared after each later load.
        Assert.Equal("Title: Title Screen | hand_icon_1", Program.Start(false));
        Manager manager = Find<Manager>("_Manager");
        Assert.Null(GameObject.Find("Init"));

        // Assert.Same shows the manager outlived the load into Gameplay rather than being rebuilt,
        // and the game track is playing there.
        Step("p 2");
        Assert.Same(manager, Find<Manager>("_Manager"));
        Assert.True(manager.gameMusic.isPlaying);
        Application.LoadLevel("GameOver");
        Step("");
        Assert.Same(manager, Find<Manager>("_Manager"));
    }

    [Fact]
    public void ToggleMusicSwapsTheTracks()
    {
        Program.Start(false);
        Manager manager = Find<Manager>("_Manager");
        // Stopping the game track first leaves both tracks off, so the first toggle is seen to
        // start the menu track and the second to swap back to the game track.
        manager.gameMusic.Stop();

        manager.ToggleMusic();
        Assert.True(manager.menuMusic.isPlaying);
        manager.ToggleMusic();
        Assert.True(manager.gameMusic.isPlaying);
        Assert.False(manager.menuMusic.isPlaying);
    }

    [Fact]
    public void TitleKeysOpenEachScreen()
    {
        Program.Start(false);
        // f opens Instructions, e opens Credits and c opens Sources; space moves Credits on to
        // Sources and returns Sources and Instructions to the title.
        Assert.StartsWith("Title: Instructions", Step("f"));
        Assert.StartsWith("Title: Title Screen", Step("space"));
        Assert.StartsWith("Title: Credits", Step("e"));
        Assert.StartsWith("Title: Sources", Step("space"));
        Assert.StartsWith("Title: Title Screen", Step("space"));
        Assert.StartsWith("Title: Sources", Step("c"));
        Assert.StartsWith("Title: Title Screen", Step("space"));
        // p alone leaves the summary unchanged; Gameplay shows on the following empty step.
        Step("p");
        Assert.StartsWith("Gameplay:", Step(""));
        Program.Start(false);
        Step("q");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void HoveringAButtonForASecondPressesIt()
    {
        Program.Start(true);
        Manager manager = Find<Manager>("_Manager");
        // Each mouse step parks the cursor for 55 steps, long enough to press the button under it;
        // Credits starts the menu track and leaving it starts the game track again.
        Assert.StartsWith("Title: Credits", Step("mouse=450,288 55"));
        Assert.True(manager.menuMusic.isPlaying);
        Assert.StartsWith("Title: Title Screen", Step("mouse=10,758 55"));
        Assert.True(manager.gameMusic.isPlaying);
        Assert.StartsWith("Title: Sources", Step("mouse=450,218 55"));
        Step("mouse=10,758 55");
        // The corner point 10,758 returns to the title from Credits and Sources, but from
        // Instructions it leads into Gameplay one step later.
        Assert.StartsWith("Title: Instructions", Step("mouse=450,358 55"));
        Step("mouse=10,758 55");
        Assert.StartsWith("Gameplay:", Step(""));

        Program.Start(true);
        Step("mouse=450,148 55");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void TheKeySequenceShowsTheEasterEgg()
    {
        Program.Start(false);
        // Only the final a, after the nine keys fed one per step, adds the quoted line between the
        // title text and the hand icon.
        foreach (string key in "up up down down left right left right b".Split(' ')) Step(key);
        Assert.Equal("Title: Title Screen | \"Haha, really?\" | hand_icon_1", Step("a"));
    }

    [Fact]
    public void TheTrackerRigMovesTheHolders()
    {
        Play(false);
        Transform tracker = GameObject.Find("Tracker").transform;
        float handY = GameObject.Find("Hand").transform.position.y;

        // Play(false) runs without the mouse; 10 steps of up plus one more lift the tracker and
        // the left holder to 0.6 and the hand by about 1.5.
        Step("up 10");
        Step("");
        Assert.Equal(0.6f, tracker.position.y, 3);
        Assert.Equal(0.6f, GameObject.Find("HandHolderL").transform.position.y, 3);
        Assert.Equal(handY + 1.5f, GameObject.Find("Hand").transform.position.y, 1);
    }

    [Fact]
    public void FuelDrainsAndRunningOutLosesTenSecondsLater()
    {
        Gameplay gameplay = Play(true);
        Assert.Equal("Gameplay: box 3,75,20,225 | box 3,300,20,0 | Gauge | box 1000,75,20,225 | box 1000,75,20,225 | Gauge | \"0:00\" | \"0\"", Step("0"));
        // After 3000 steps the level is 2 and 40 fuel is left; 2000 more empty the tank, show the
        // warning and start the alarm.
        Step("3000");
        Assert.Equal(2, gameplay.level);
        Assert.Equal(40, gameplay.fuel, 0);

        Assert.EndsWith("\"Out of Fuel!\"", Step("2000"));
        Assert.True(Find<AudioSource>("SoundEffect_FuelAlarm").isPlaying);
        // The game still runs 490 steps after the warning and is lost 15 steps later, with won
        // left false.
        Assert.StartsWith("Gameplay:", Step("490"));
        Assert.StartsWith("GameOver: You Lose", Step("15"));
        Assert.False(Find<Manager>("_Manager").won);
    }

    [Fact]
    public void Surviving210SecondsWins()
    {
        Gameplay gameplay = Play(true);
        // Refilling before each stretch keeps the fuel from running out; 4 x 2600 + 110 = 10510
        // steps, which the name equates with 210 seconds, 0.02 seconds a step.
        for (int i = 0; i < 4; i++)
        {
            gameplay.fuel = 100;
            Assert.StartsWith("Gameplay:", Step("2600"));
        }
        Assert.Equal(4, gameplay.level);
        Assert.StartsWith("GameOver: You Win", Step("110"));
        Assert.True(Find<Manager>("_Manager").won);
    }

    [Fact]
    public void ArrowKeysOrTheHeadSwitchStationsAndLights()
    {
        Play(true);
        Light conveyer = Find<Light>("Light_Conveyer"), hammer = Find<Light>("Light_Hammer");
        // The starting light colours are read first so the checks can see them swap when the right
        // station turns on.
        Color yellow = conveyer.color, blue = hammer.color;
        Step("right");
        Assert.Equal(blue, conveyer.color);
        Assert.Equal(yellow, hammer.color);

        // Without the mouse, holding right for 30 steps sets rightActive and swaps the lights;
        // holding left for 30 clears it.
        Gameplay gameplay = Play(false);
        Step("right 30");
        Assert.True(gameplay.rightActive);
        Assert.Equal(blue, conveyer.color);
        Step("left 30");
        Assert.False(gameplay.rightActive);
    }

    [Fact]
    public void TheConveyorSpawnsAWaveAtEverySpawnPointAndCarriesIt()
    {
        Play(true);
        var wave = Flakes();
        Assert.Equal(2, wave.Count);
        Assert.All(wave, f => Assert.Matches(@"^([012]|Junk)\(Clone\)$", f.name));
        float[] x = wave.Select(f => f.transform.localPosition.x).ToArray();

        // After 50 steps the two flakes have moved 1 unit in opposite directions along local x; 60
        // steps later two flakes exist that were not in the first wave.
        Step("50");
        Assert.Equal(x[0] + 1, wave[0].transform.localPosition.x, 2);
        Assert.Equal(x[1] - 1, wave[1].transform.localPosition.x, 2);
        Step("60");
        Assert.Equal(2, Flakes().Except(wave).Count());
    }

    [Fact]
    public void TheHandDeliversFlakesOfTheWantedTypeAndTrashesTheRest()
    {
        Gameplay gameplay = Play(true);
        FlakeReceiverScript receiver = Find<FlakeReceiverScript>("FlakeReceiver");
        Renderer wheel = Find<Renderer>("TimeWheel");
        HandScript hand = Find<HandScript>("Hand");
        // Each try hovers until a flake is taken, gathering the wheel image every frame; images 1
        // and 2 must appear and the wheel ends on 0. It fails after 60 tries without a score.
        for (int tries = 0; gameplay.manager.score == 0; tries++)
        {
            Assert.True(tries < 60);
            var wheelImages = new HashSet<string>();
            GameObject flake = Grab(() => wheelImages.Add(wheel.material.mainTexture?.name));
            Assert.Superset(new HashSet<string> { "TimeWheel 1", "TimeWheel 2" }, wheelImages);
            Assert.Equal("TimeWheel 0", wheel.material.mainTexture.name);
            GameObject icon = receiver.childIcon;
            string wanted = receiver.currentType + "(Clone)";

            // The hand at (-12, -13) hands the flake to the receiver; a flake of the wrong type
            // stays held until (-16, -13) takes it out of the scene.
            Step(Hand(-12, -13));
            if (flake.name != wanted)
            {
                Assert.True(hand.holdingFlake);
                Step(Hand(-16, -13));
                Assert.False(hand.holdingFlake);
                Assert.DoesNotContain(flake, Flakes());
                continue;
            }
            Assert.False(hand.holdingFlake);
            Assert.DoesNotContain(flake, Flakes());
            Assert.Equal(20, gameplay.material);
            // A right flake brings material to 20 and score to 10, and the receiver swaps in a new
            // icon object.
            Assert.Equal(10, gameplay.manager.score);
            Assert.NotSame(icon, receiver.childIcon);
        }
    }

    [Fact]
    public void TheHammerFollowsTheHandAndPressesMaterialIntoFuel()
    {
        Gameplay gameplay = Play(true);
        Transform hammer = GameObject.Find("Hammer").transform, pad = GameObject.Find("Pad").transform;
        gameplay.material = 40;
        gameplay.fuel = 50;
        Step("right " + Hammer(-4) + " 150");
        Assert.Equal(-4, hammer.position.y, 2);
        Assert.Equal(45, hammer.localEulerAngles.x, 1);
        // With the hammer at -4 and fuel 50 the pad rests at -7 + 4 * (1 - 50 / 100) = -5.
        Assert.Equal(-7 + 4 * (1 - gameplay.fuel / 100), pad.position.y, 2);

        // At -5.2 the hammer reaches past the pad and presses: fuel goes from 50 to 80 and
        // material from 40 to about 6.67.
        Step(Hammer(-5.2f));
        Assert.Equal(80, gameplay.fuel, 0);
        Assert.Equal(40 - 100 / 3.0, gameplay.material, 3);
        Assert.Equal("PadHurt", Find<Animation>("Pad").playing);
        Step(Hammer(-2) + " 100");
        // After 100 steps the pad follows the fuel level through the same formula, about -6.2
        // while fuel is near 80.
        Assert.Equal(-7 + 4 * (1 - gameplay.fuel / 100), pad.position.y, 2);
    }

    [Fact]
    public void TooMuchMaterialSinksTheCraftUntilItIsLost()
    {
        Gameplay gameplay = Play(true);
        gameplay.material = 100;
        // Full material shows the warning within 50 steps and sinks the craft to about -5; the
        // game is still on after 590 steps and lost by 610.
        Assert.EndsWith("\"Too Much Material!\"", Step("50"));
        Assert.Equal(-5, gameplay.transform.position.y, 1);
        Assert.StartsWith("Gameplay:", Step("540"));
        Assert.StartsWith("GameOver: You Lose", Step("20"));
    }

    [Fact]
    public void GearsTurnFasterWithLevelAndMaterial()
    {
        Gameplay gameplay = Play(true);
        Transform gear = GameObject.Find("GearCounterclockwise").transform;
        float Turn()
        {
            float before = gear.localEulerAngles.z;
            Step("");
            // The decrease in z, wrapped through 360: 1 before and 359.2 after gives (1 - 359.2 +
            // 360) % 360 = 1.8.
            return (before - gear.localEulerAngles.z + 360) % 360;
        }
        // 1.8 degrees a step at the start, 2.7 with 50 material, 3.6 with level 3 on top of that.
        Assert.Equal(1.8f, Turn(), 2);
        gameplay.material = 50;
        Assert.Equal(2.7f, Turn(), 2);
        gameplay.level = 3;
        Assert.Equal(3.6f, Turn(), 2);
    }

    [Fact]
    public void GameOverSavesThreeInitialsIntoTheHighScoreTable()
    {
        Program.Start(false);
        Find<Manager>("_Manager").score = 30;
        Application.LoadLevel("GameOver");
        Step("");
        Assert.EndsWith("\"ab\"", Step("a b"));
        // Return with only two letters does not save; the third letter lets return save "acd -
        // 30".
        Assert.EndsWith("\"ab\"", Step("return"));
        Assert.EndsWith("\"a\"", Step("backspace"));
        Step("c d");
        Assert.Equal("GameOver: You Win | \"acd - 30\"", Step("return"));
        Assert.StartsWith("Title:", Step("space 2"));

        // Restarting brings the score back to 0 but keeps the table, because every start in one
        // test shares its PlayerPrefs file.
        Program.Start(false);
        Application.LoadLevel("GameOver");
        Step("x y z");
        Assert.Equal("GameOver: You Win | \"acd - 30\" | \"xyz - 0\"", Step("return"));
    }
}
