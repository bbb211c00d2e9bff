/*
 * Plays the example game end to end as a separate process. Each test pipes a list of player
 * commands to the program's standard input and splits everything it prints into screens. Screen
 * indexes count one screen for the start and one for each command, except that a command answered
 * by an error adds no screen. Intro and ToDayOne are shared command prefixes. Only the save test
 * reuses a folder, so only there does one run see what another saved.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NUnit.Framework;

/// <summary>
/// One test for each thing the game does: the example program is started in a folder, given a
/// player's commands, and what it prints is read.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Waits out the night intro, then steps through the coyote's forced talk.
    /// </summary>
    static readonly string[] Intro = { "wait 6", "next", "next", "next" };
    /// <summary>
    /// Puts out the fire and confirms. The day loads after more than 0.9 s but no more than 1.1 s,
    /// as the fire test's 0.9 and 0.2 waits show.
    /// </summary>
    static readonly string[] ToDayOne = Intro.Concat(new[] { "click Fire", "yes", "wait 1.1" }).ToArray();

    /// <summary>
    /// A fresh temporary folder for each call keeps a save from an earlier run out of the next one.
    /// </summary>
    static string NewFolder() => Directory.CreateTempSubdirectory().FullName;

    /// <summary>
    /// Runs the program and returns each screen it printed, the start first; an error line stays
    /// with the screen before it.
    /// </summary>
    static string[] Play(string folder, params string[] commands)
    {
        ProcessStartInfo start = new("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
        {
            WorkingDirectory = folder,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        using Process process = Process.Start(start);
        // All commands go in at once, each ending in a newline, and closing the input marks its
        // end.
        process.StandardInput.Write(string.Join("\n", commands) + "\n");
        process.StandardInput.Close();
        // Output is read to the end before WaitForExit, the usual order that keeps a full output
        // pipe from stalling both processes.
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        // Splitting on a newline followed by [ strips the [ from every screen but the first, so
        // one is put back; TrimStart keeps the first screen from getting two. A line not starting
        // with [ stays in the screen above it.
        return output.Split("\n[").Select(screen => "[" + screen.TrimStart('[')).ToArray();
    }

    [Test]
    public void NightIntroShowsTheTitleThenForcesTheCoyoteTalk()
    {
        // The title fades in over the first second behind an opaque black screen, and five seconds
        // later the coyote is talking, which is why Intro opens with wait 6.
        string[] screens = Play(NewFolder(), "wait 1", "wait 5");
        Assert.That(screens[0], Does.Contain("title: Primera noche... (alpha 0.05)").And.Contain("black screen (alpha 1)"));
        Assert.That(screens[1], Does.Contain("title: Primera noche... (alpha 1)"));
        Assert.That(screens[2], Does.Not.Contain("title").And.Not.Contain("black screen").And.Contain("Coyote (right): Aquí descansamos"));
    }

    [Test]
    public void TalkAtTheFireGoesThroughPartnersOneConversationAtATime()
    {
        // Screen 1 is a click during the intro and screens 2 to 5 are the intro. Key A on 6 opens
        // Cubano's talk, and clicking Venezolano on 7 leaves that talk on screen. Key A on 10
        // moves on to Venezolano, and the click on 13 shows his later line.
        string[] screens = Play(NewFolder(), new[] { "click Cubano" }.Concat(Intro)
            .Concat(new[] { "key A", "click Venezolano", "next", "next", "key A", "next", "next", "click Venezolano" }).ToArray());
        Assert.That(screens[1], Does.Not.Contain("Cubano (right)"));
        Assert.That(screens[6], Does.Contain("Cubano (right): Primera noche y ya extraño el mar."));
        Assert.That(screens[7], Does.Contain("Cubano (right): Primera noche"));
        Assert.That(screens[10], Does.Contain("Venezolano (right): ¿Tienes miedo, Clara?"));
        Assert.That(screens[13], Does.Contain("Venezolano (right): Duerme un poco."));
    }

    [Test]
    public void ConversationShowsSpeakerPortraitsAndInSceneCharacters()
    {
        // Key Space on screen 3 advances like next, and after the last next on screen 4 neither
        // portraits nor in-scene figures remain.
        string[] screens = Play(NewFolder(), "wait 6", "next", "key Space", "next");
        Assert.That(screens[1], Does.Contain("portraits: Clara_Serious dimmed x0.95 | Coyote_Serious lit x1")
            .And.Contain("in scene: Clara x0.7 calm | partner x0.85 calm"));
        Assert.That(screens[2], Does.Contain("Clara (left): ¿Cuánto falta para la frontera?")
            .And.Contain("portraits: Clara_Sad lit x1 | Coyote_Serious dimmed x0.95").And.Contain("in scene: Clara x0.85 Sad | partner x0.7 calm"));
        Assert.That(screens[3], Does.Contain("Coyote (right): Tres días"));
        Assert.That(screens[4], Does.Not.Contain("portraits").And.Not.Contain("in scene"));
    }

    [Test]
    public void PuttingOutTheFireAsksFirstThenLoadsTheDay()
    {
        // The clicks on screens 1 and 3 fall during the intro and the coyote talk and ask nothing.
        // Screen 7 asks, 8 answers no and 10 answers yes; the scene is still Bonfire on 11 and
        // Level_Day_1 on 12.
        string[] screens = Play(NewFolder(), "click Fire", "wait 6", "click Fire", "next", "next", "next", "click Fire", "no", "click Fire", "yes", "wait 0.9", "wait 0.2");
        Assert.That(screens[1] + screens[3], Does.Not.Contain("¿Apagar la hoguera?"));
        Assert.That(screens[7], Does.Contain("¿Apagar la hoguera?"));
        Assert.That(screens[8], Does.Not.Contain("¿Apagar la hoguera?"));
        Assert.That(screens[10], Does.Contain("the fire goes out"));
        Assert.That(screens[11], Does.StartWith("[Bonfire]"));
        Assert.That(screens[12], Does.StartWith("[Level_Day_1]"));
    }

    [Test]
    public void EndOfLevelKillsTheFollowerLeftBehindAndLoadsTheNight()
    {
        // Cubano is moved far below while Clara reaches the level's end, so he is left behind.
        string[] screens = Play(NewFolder(), ToDayOne.Concat(new[] { "move Cubano 0 -15", "move Clara 0 31" }).ToArray());
        Assert.That(screens[^1], Does.StartWith("[Bonfire]").And.Contain("title: Segunda noche...").And.Contain("Cubano dead, Ecuatoriano 100"));
    }

    [Test]
    public void SnakeBitesTheFirstWalkerOnlyAndIsSwitchedOffByItsAnimation()
    {
        // Counted from the end: Venezolano is bitten and made sick, Clara then touches the snake
        // and stays well, and the two animation events set its sound to idle and remove it.
        string[] screens = Play(NewFolder(), ToDayOne.Concat(new[] { "touch Venezolano", "touch Clara", "event Snake MakeSoundIdleByAnimation", "event Snake DisableSnakeByAnimation" }).ToArray());
        Assert.That(screens[^4], Does.Contain("snake: attacking, sound attack").And.Contain("Venezolano 100 sick"));
        Assert.That(screens[^3], Does.Contain("Clara 100,"));
        Assert.That(screens[^2], Does.Contain("sound idle"));
        Assert.That(screens[^1], Does.Contain("snake: gone"));
    }

    [Test]
    public void DesertIsFilledWithScenery()
    {
        string day = Play(NewFolder(), ToDayOne)[^1];
        // Each group in the scenery line is a name and a count, so scenery: a 3, b 37 sums to 40.
        int count = day.Split("scenery: ")[1].Split('\n')[0].Split(", ").Sum(group => int.Parse(group.Split(' ')[1]));
        Assert.That(count, Is.EqualTo(40));
        Assert.That(day, Does.Not.Contain("Arrange").And.Contain("dust 10, tumbleweeds 5, vultures 0"));
    }

    [Test]
    public void TheGroupIsSavedAndTheNextRunContinuesToTheEnd()
    {
        string folder = NewFolder();
        // Escape ends this first run after day one, with Cubano left behind.
        string[] first = Play(folder, ToDayOne.Concat(new[] { "move Cubano 0 -15", "move Clara 0 31", "key Escape" }).ToArray());
        Assert.That(first[0], Does.Contain("travellers: Clara 100, Cubano 100, Ecuatoriano 100, Venezolano 100, Colombiano 100, Nicaraguense_1 100, Nicaraguense_2 100"));
        Assert.That(Play(folder, "wait 6", "key A")[^1], Does.Contain("Venezolano (right)"), "A passes over the dead Cubano");
        // The third run starts on the second night without Cubano, and its fire is clicked with no
        // next steps. Screen ^5, after Clara reaches the end of day two, is already the third
        // night.
        string[] second = Play(folder, "click Cubano", "wait 6", "click Fire", "yes", "wait 1.1", "move Clara 0 31", "wait 6", "click Fire", "yes", "wait 1.1");
        Assert.That(second[0], Does.Contain("title: Segunda noche...").And.Contain("Cubano dead").And.Contain("error: nothing named Cubano"));
        Assert.That(second[^5], Does.Contain("title: Tercera noche..."));
        Assert.That(second[^1], Does.StartWith("[ThanksForPlaying]").And.Contain("¡Gracias por jugar!"));
    }

    [Test]
    public void EscapeQuitsOnAFullHdScreen()
    {
        string[] screens = Play(NewFolder(), "key Escape", "wait 1");
        // Only the start and the Escape screens appear; the wait after quitting adds none.
        Assert.That(screens, Has.Length.EqualTo(2));
        Assert.That(screens[1], Does.Contain("screen 1920x1080 full screen").And.Contain("the game quits"));
    }
}
