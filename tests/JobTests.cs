/*
 * Drives the example through xUnit. Each test loads a scene, types commands through Program.Run
 * and checks the lines printed to a captured console. The constructor, which xUnit runs before
 * every test, wipes PlayerPrefs and the language variable and points Console at a fresh
 * StringWriter. Play loads and then runs commands, and Run returns and empties what was printed.
 * Has, Count and Find read that text and the live objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Each test types commands into the example's scenes and reads the printed lines. The engine
/// stand-in's state is static, so the tests stay in this one class, which runs them one at a time.</summary>
public class JobTests
{
    StringWriter output = new StringWriter();

    public JobTests()
    {
        // Both last for the whole process, so a volume or language stored by an earlier test would
        // otherwise change the next test's output.
        PlayerPrefs.DeleteAll();
        Environment.SetEnvironmentVariable("STEAM_LANGUAGE", null);
        Console.SetOut(output);
    }

    string Play(int scene, params string[] commands)
    {
        Program.Load(scene);
        return Run(commands);
    }

    /// <summary>Returns what was printed since the last call.</summary>
    string Run(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    static void Has(string text, params string[] parts) => Assert.All(parts, part => Assert.Contains(part, text));
    /// <summary>
    /// Only whole lines match, so a longer line that merely contains the text is not counted.
    /// </summary>
    static int Count(string text, string line) => text.Split('\n').Count(l => l == line);
    static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    static Player Player => Find("Player").GetComponent<Player>();

    [Fact]
    public void SettingsShowTheScreenAndStoredValues()
    {
        // SetResolution 2 picks the third stub resolution, 2560 x 1440. The second Play(0) builds
        // the menu afresh, so the dropdown and slider show the values stored by the calls before.
        Has(Play(0, "call Menu SetFullscreen false", "call Menu SetResolution 2", "call Menu SetVolume 5"),
            "ResolutionDropdown: shows 1920 x 1080 of 1280 x 720, 1920 x 1080, 2560 x 1440", "VolumeSlider: set to 3",
            "SensitivitySlider: set to 300", "FullscreenToggle: set to True", "Screen: resolution 2560 x 1440, fullscreen False", "Mixer: Volume = 5");
        Has(Play(0), "ResolutionDropdown: shows 2560", "VolumeSlider: set to 5");
    }

    [Fact]
    public void BrazilianSteamLanguageTranslatesTheLevel()
    {
        Environment.SetEnvironmentVariable("STEAM_LANGUAGE", "brazilian");
        // Look finds objects by their current name, so looking up Chave works only because the
        // item took its Portuguese name when it woke.
        Has(Play(1, "look Chave", "look Hatch", "look Note", "press Fire1", "call LockpickUI GenerateNewKey"), "AimText: text \"Chave\"",
            "AimText: text \"Alçapão\"", "NoteView: sprite NotePortuguese", "Poster: material PosterPortuguese", "DirectionText: text \"Clique");
    }

    [Fact]
    public void MenuButtonsPlayAboutAndQuit()
    {
        // The fader waits fadeSeconds, 1 by default, so 0.9 seconds of frames end before the load
        // and the next 0.2 cross it.
        Assert.EndsWith("opens https://gamestudio.example/about\nFader: animator trigger FadeOut\n", Play(0, "call Menu About", "call Menu Play", "wait 0.9"));
        Has(Run("wait 0.2", "call Menu Quit"), "Scene: loads 1", "Application: quits");
        Assert.True(Player != null && Application.quit);
    }

    [Fact]
    public void MouseTurnsBySensitivityAndNothingMovesWhilePaused()
    {
        // Turning is mouse × sensitivity × 0.02. So 1 × 300 × 0.02 gives 6 degrees, and with 150
        // another 3, reaching 9. The closing click opens the briefcase, which unlocks the cursor
        // and pauses.
        string text = Play(1, "mouse 1 0", "call Menu SetSens 150", "mouse 1 0", "look Crowbar", "look Briefcase", "press Fire1");
        Has(text, "Cursor: lock Locked", "Player: turns to (0, 6, 0)", "Player: turns to (0, 9, 0)", "AimText: text \"Crowbar\"");
        Assert.EndsWith("Cursor: lock None\nCursor: visible True\n", text);
        // While paused, Player.Update returns at once, so neither mouse nor click prints anything.
        Assert.Empty(Run("mouse 1 0", "press Fire1"));
        Has(Run("press Escape"), "BriefcaseUI: hidden\nCursor: lock Locked");
    }

    [Fact]
    public void DoorMovesAtMostOnceASecondAndScaresOnce()
    {
        // The player starts facing the jumpscare door, so no look is needed before each click.
        string text = Play(1, "press Fire1", "wait 1", "press Fire1", "press Fire1", "wait 1", "press Fire1", "wait 1", "press Fire1");
        Assert.Equal(2, Count(text, "JumpscareDoor: plays DoorOpen"));
        Assert.Equal(1, Count(text, "JumpscareDoor: plays DoorClose"));
        Assert.Equal(1, Count(text, "Monster: plays Scream"));
    }

    [Fact]
    public void GasDoorLocksBehindThePlayerAndItsKeyStopsTheLeak()
    {
        string text = Play(1, "wait 1", "enter GasTrap", "wait 1", "look GasDoor", "press Fire1");
        Has(text, "GasDoor: animator open = False", "GasCloud: particles play", "GasTrap: plays GasHiss");
        Assert.Equal(1, Count(text, "GasDoor: plays DoorLock"));
        // GasKey has id 3, the gas door's key id.
        text = Run("look GasKey", "press Fire1", "look GasDoor", "press Fire1", "wait 25");
        Has(text, "GasDoor: animator open = True", "Blood: shown", "GasCloud: particles stop", "GasTrap: volume 0", "Steam: achievement ESCAPE stored");
        // Scene 6 is what the gas loads when it kills, as the next test shows.
        Assert.DoesNotContain("Scene: loads 6", text);
    }

    [Fact]
    public void GasKillsOnceItsTimeRunsOut()
    {
        // The enter frame plus 19.9 seconds stays under howLong of 20. Two more seconds cross it,
        // and the fader's flag limits the repeated calls to one fade and one load.
        Assert.DoesNotContain("Fader", Play(1, "enter GasTrap", "wait 19.9"));
        Assert.Equal("Fader: animator trigger FadeOut\nScene: loads 6\n", Run("wait 2"));
    }

    [Fact]
    public void LockpickTakesRightAnswersAndMissesTheRest()
    {
        Assert.DoesNotContain("LockedDoor: plays", Play(1, "wait 1", "look LockedDoor", "press Fire1"));
        Run("look Lockpick", "press Fire1", "look LockedDoor", "press Fire1", "call LockpickUI StartNew");
        Assert.True(Player.paused);
        Text prompt = Find("DirectionText").GetComponent<Text>();
        // Generates a key, then presses Fire1 or Fire2 so that the press matches the prompt when
        // right is true and goes against it when false.
        Func<bool, string> answer = right => Run("call LockpickUI GenerateNewKey") + Run((prompt.text == "Left click!") == right ? "press Fire1" : "press Fire2");
        Assert.DoesNotContain("Missed", answer(true));
        string misses = answer(false) + Run("call LockpickUI StartNew", "call LockpickUI GenerateNewKey", "wait 0.7");
        Assert.Equal(2, Count(misses, "DirectionText: text \"Missed!\""));
        Has(Run("press Escape", "press Fire1", "call LockpickUI Unlock", "call LockpickUI Finish"),
            "LockpickUI: hidden\nLockpickUI: shown", "Steam: achievement LOCKPICK stored");
        Assert.False(Find("LockedDoor").GetComponent<Door>().locked || Player.paused);
    }

    [Fact]
    public void BriefcaseOpensOnceWithItsCode()
    {
        Play(1, "look Briefcase", "press Fire1");
        Assert.True(Player.paused);
        // There are fourteen presses of 1, then seven of 3. Only the first four come before the
        // first Done, which must leave the case shut.
        string[] presses = Enumerable.Repeat("call Briefcase InputNumber 1", 14).Concat(Enumerable.Repeat("call Briefcase InputNumber 3", 7)).ToArray();
        Assert.DoesNotContain("Briefcase:", Run(presses.Take(4).Append("call Briefcase Done").ToArray()));
        Run(presses.Skip(4).ToArray());
        string text = Run("call Briefcase Done", "press Fire1");
        Has(text, "Briefcase: animator trigger open\nBriefcase: plays BriefcaseOpen\nBriefcaseUI: hidden");
        // Once opened, clicking the briefcase must not bring its panel back.
        Assert.DoesNotContain("BriefcaseUI: shown", text);
    }

    [Fact]
    public void ToolIsPickedUpAndObjectIsUsedOnlyWithIt()
    {
        string text = Play(1, "look Hatch", "press Fire1", "look Crowbar", "press Fire1");
        Assert.DoesNotContain("Hatch:", text);
        // The hatch does nothing without its tool. Picking up the crowbar sets off its jumpscare
        // before the crowbar is destroyed.
        Has(text, "Monster: animator trigger trigger\nFlashlight: animator trigger flash\nMonster: plays Scream\nCrowbar: destroyed");
        Has(Run("look Hatch", "press Fire1", "wait 2.5"), "Hatch: animator trigger use\nHatch: plays HatchCreak",
            "BlackScreen: animator black = True\nPlayer: moves to (0, -3, 0)", "BlackScreen: animator black = False\nHatch: Object destroyed");
        Assert.False(Player.paused);
    }

    [Fact]
    public void InventoryShowsASlotForEachItemHeldAlsoAfterLaterPickups()
    {
        Play(1, "look Lockpick", "press Fire1", "press Tab", "press Tab", "look GasKey", "press Fire1", "press Tab");
        // Slot k stands for item id k. The crowbar (1) was not taken, while the lockpick (2) and
        // gas key (3) were, and the key picked up after the panel first opened still gets its
        // slot.
        Assert.Equal(new[] { false, true, true }, Player.slots.Select(s => s.gameObject.activeInHierarchy));
    }

    [Fact]
    public void NoteShowsUntilTheNextKeyAndPlaysItsMusicOnce()
    {
        Has(Play(1, "look Note", "press Fire1", "press Fire2"),
            "NoteView: sprite NoteEnglish\nNoteView: shown\nPlayer: plays PaperRustle\nNote: plays NoteMusic\nNoteView: hidden");
        // Reading the note a second time plays no music.
        Assert.DoesNotContain("Note: plays", Run("press Fire1"));
    }

    [Fact]
    public void AchievementIsStoredAtStart()
    {
        // The achievement is stored within the first frames, since 0.1 seconds is about five.
        Has(Play(1, "wait 0.1"), "Steam: achievement CHAPTER_1 stored");
    }
}
