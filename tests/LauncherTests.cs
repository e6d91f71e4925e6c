/*
 * Tests drive cLauncher as the engine would: open sets the display mode and the scene's fields,
 * then invokes the private Start, and each test checks the dropdowns, toggle, settings files,
 * console output or quit event. The constructor gives every test a fresh temporary folder as the
 * current directory, sends Console output to a buffer and listens for Application.quitting.
 * Dispose undoes each of these. These are all process-wide, so the tests rely on one class's tests
 * running one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Versioning;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One class, so the tests run one at a time: each in a folder of its own, with the console and the
// engine's quit event caught.
public class LauncherTests : IDisposable
{
    /// <summary>
    /// Field initializers run before the constructor body, so this captures the folder and writer
    /// that Dispose restores.
    /// </summary>
    private readonly string mOldFolder = Environment.CurrentDirectory;
    private readonly TextWriter mOldOutput = Console.Out;
    private readonly StringWriter mOutput = new StringWriter();
    private bool mQuit;

    public LauncherTests()
    {
        // The settings file and GameBin are relative paths, so they land here and no test sees
        // another's files.
        Environment.CurrentDirectory = Directory.CreateTempSubdirectory().FullName;
        Console.SetOut(mOutput);
        Application.quitting += onQuit;
    }

    public void Dispose()
    {
        Application.quitting -= onQuit;
        Console.SetOut(mOldOutput);
        // The folder is left before it is deleted, since the current directory can't be removed
        // while in use.
        string folder = Environment.CurrentDirectory;
        Environment.CurrentDirectory = mOldFolder;
        Directory.Delete(folder, true);
    }

    private void onQuit()
    {
        mQuit = true;
    }

    // As the engine joins the scene: the fields set, then the private Start called.
    private static cLauncher open(int width = 1920, int height = 1080)
    {
        // Start reads the display mode, so it is set before the launcher is built.
        Screen.currentResolution = new Resolution { width = width, height = height };
        cLauncher launcher = new cLauncher
        {
            mTargetEXEName = "game.sh",
            mDropdown_ScreenResoltuion = new TMP_Dropdown(),
            mDropdown_FPS = new TMP_Dropdown(),
            mToggle_Fullscreen = new Toggle(),
        };
        typeof(cLauncher).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(launcher, null);
        return launcher;
    }

    private static void assertChoices(cLauncher launcher, int resolution, int fps, bool fullscreen)
    {
        Assert.Equal(resolution, launcher.mDropdown_ScreenResoltuion.value);
        Assert.Equal(fps, launcher.mDropdown_FPS.value);
        Assert.Equal(fullscreen, launcher.mToggle_Fullscreen.isOn);
    }

    [Fact]
    public void Start_ListsModesAndFrameRates_ChoosesDisplayMode60FpsFullscreen()
    {
        cLauncher launcher = open();

        Assert.Equal(new[] { "800 x 600", "1366 x 768", "1280 x 800", "1440 x 900", "1280 x 1024", "1280 x 720", "1024 x 768",
            "1600 x 900", "1600 x 1024", "1680 x 1050", "1920 x 1080", "2048 x 1152", "2560 x 1440" },
            launcher.mDropdown_ScreenResoltuion.options.Select(o => o.text));
        Assert.Equal(new[] { "30 FPS", "60 FPS", "100 FPS", "120 FPS", "144 FPS" }, launcher.mDropdown_FPS.options.Select(o => o.text));
        // 1920 x 1080 is entry 10 of the list and 60 FPS is entry 1.
        assertChoices(launcher, 10, 1, true);
    }

    [Fact]
    public void Start_AppendsAndChoosesDisplayModeNotInList()
    {
        cLauncher launcher = open(3440, 1440);

        // 3440 x 1440 is not among the 13 listed modes, so it is appended as index 13 and chosen.
        Assert.Equal(14, launcher.mDropdown_ScreenResoltuion.options.Count);
        Assert.Equal("3440 x 1440", launcher.mDropdown_ScreenResoltuion.options[13].text);
        Assert.Equal(13, launcher.mDropdown_ScreenResoltuion.value);
    }

    [Fact]
    public void Start_RestoresSavedChoices()
    {
        // Lines are width, height, frame rate and fullscreen, so 1280 x 720 is index 5 and 144 FPS
        // is index 4.
        File.WriteAllLines(cLauncher.LAUNCHER_SETTINGS_FILENAME, new[] { "1280", "720", "144", "False" });

        assertChoices(open(), 5, 4, false);
    }

    [Fact]
    public void Start_KeepsDefaultsForSavedModeAndFrameRateNotInLists()
    {
        File.WriteAllLines(cLauncher.LAUNCHER_SETTINGS_FILENAME, new[] { "1234", "567", "75", "False" });

        // An unknown mode and rate keep the defaults 10 and 1, while the fullscreen line still
        // applies.
        assertChoices(open(), 10, 1, false);
    }

    [Theory]
    [InlineData("1280\n720\n")]
    [InlineData("1280\n720\n144\nyes\n")]
    public void Start_KeepsEveryDefaultForShortOrUnreadableSettings(string settings)
    {
        File.WriteAllText(cLauncher.LAUNCHER_SETTINGS_FILENAME, settings);

        // A two-line file, or "yes" where a bool is expected, leaves every default in place,
        // fullscreen included.
        assertChoices(open(), 10, 1, true);
    }

    [Fact]
    [UnsupportedOSPlatform("windows")]
    public void Play_WritesBothSettingsFiles_StartsGame_Quits()
    {
        cLauncher launcher = open();
        Directory.CreateDirectory("GameBin");
        File.WriteAllText("GameBin/game.sh", "#!/bin/sh\n");
        // Unix file modes are unavailable on Windows, hence the attribute. The script is made
        // executable so that starting the game succeeds and the launcher quits.
        File.SetUnixFileMode("GameBin/game.sh", UnixFileMode.UserRead | UnixFileMode.UserExecute);
        launcher.mDropdown_ScreenResoltuion.value = 5;
        launcher.mDropdown_FPS.value = 4;
        launcher.mToggle_Fullscreen.isOn = false;

        launcher.button_Play();

        string[] expected = { "1280", "720", "144", "False" };
        Assert.Equal(expected, File.ReadAllLines(cLauncher.LAUNCHER_SETTINGS_FILENAME));
        // The same four lines are written both beside the launcher and inside GameBin.
        Assert.Equal(expected, File.ReadAllLines("GameBin/" + cLauncher.LAUNCHER_SETTINGS_FILENAME));
        Assert.True(mQuit);
    }

    [Fact]
    public void Play_WithGameMissing_PrintsErrorStaysOpen_StillWritesSettings()
    {
        // No GameBin/game.sh exists, so starting fails. The error naming the file is printed,
        // nothing quits, and both settings files still get their four lines.
        open().button_Play();

        Assert.Contains("game.sh", mOutput.ToString());
        Assert.False(mQuit);
        Assert.Equal(4, File.ReadAllLines(cLauncher.LAUNCHER_SETTINGS_FILENAME).Length);
        Assert.Equal(4, File.ReadAllLines("GameBin/" + cLauncher.LAUNCHER_SETTINGS_FILENAME).Length);
    }

    [Fact]
    public void Exit_Quits()
    {
        open().button_Exit();

        Assert.True(mQuit);
    }

    [Fact]
    public void Discord_AsksEngineToOpenInvite()
    {
        open().button_Discord();

        // Application.OpenURL writes the address to the console, which the redirect captures.
        Assert.Contains("OpenURL: https://discord.gg/exampleinvite", mOutput.ToString());
    }

    [Fact]
    public void FileHelpers_CreateFolderOnlyWhenAbsent_TellWhetherFileIsThere()
    {
        cFile.path_EnsureExists("folder");
        File.WriteAllText("folder/file", "kept");
        // A second call on an existing folder must leave the file inside it untouched.
        cFile.path_EnsureExists("folder");

        Assert.True(cFile.path_DoesPathExist("folder/file"));
        Assert.Equal("kept", File.ReadAllText("folder/file"));
        Assert.False(cFile.path_DoesPathExist("folder/other"));
    }
}
