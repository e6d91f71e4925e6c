// Does the engine's part: loads the launcher's "scene" (cLauncher with its two dropdowns and its
// toggle), calls Start, then sets the controls and presses the buttons as typed on standard input.
// Arguments: the game's file name inside GameBin, and the display's current mode as WIDTHxHEIGHT.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// Splits the WIDTHxHEIGHT argument, so "1920x1080" gives width 1920 and height 1080. A missing or
// non-numeric part throws before any launcher exists.
string[] mode = args[1].Split('x');
Screen.currentResolution = new Resolution { width = int.Parse(mode[0]), height = int.Parse(mode[1]) };

// Start reads these fields and the display mode set above, so they must all be set before it is
// invoked.
cLauncher launcher = new cLauncher
{
    mTargetEXEName = args[0],
    mDropdown_ScreenResoltuion = new TMP_Dropdown(),
    mDropdown_FPS = new TMP_Dropdown(),
    mToggle_Fullscreen = new Toggle(),
};
bool quit = false;
// Application.Quit only raises this event and returns, so this flag is how the read loop learns
// that play or exit asked to close.
Application.quitting += () => quit = true;
// Start is private, so reflection finds it and calls it the way the engine would.
typeof(cLauncher).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(launcher, null);

// Prints each option with its index and marks the chosen one with an asterisk.
void show(string name, TMP_Dropdown dropdown)
{
    Console.WriteLine(name + ":");
    for (int i = 0; i < dropdown.options.Count; i++)
    {
        Console.WriteLine((i == dropdown.value ? "  * " : "    ") + i + ": " + dropdown.options[i].text);
    }
}
show("Resolution", launcher.mDropdown_ScreenResoltuion);
show("Frame rate", launcher.mDropdown_FPS);
Console.WriteLine("Fullscreen: " + launcher.mToggle_Fullscreen.isOn);

const string commands = "Commands: resolution N, fps N, fullscreen true|false, play, exit, discord";
Console.WriteLine(commands);
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    // A blank line yields no words, so words[0] throws IndexOutOfRangeException, and the handler
    // below prints the command list.
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // A missing argument or a bad number or bool prints the commands and keeps the loop going
    // instead of ending the program.
    try
    {
        switch (words[0])
        {
            case "resolution":
                // The dropdown clamps the index, so with 13 options "resolution 99" chooses 12.
                launcher.mDropdown_ScreenResoltuion.value = int.Parse(words[1]);
                show("Resolution", launcher.mDropdown_ScreenResoltuion);
                break;
            case "fps":
                launcher.mDropdown_FPS.value = int.Parse(words[1]);
                show("Frame rate", launcher.mDropdown_FPS);
                break;
            case "fullscreen":
                launcher.mToggle_Fullscreen.isOn = bool.Parse(words[1]);
                Console.WriteLine("Fullscreen: " + launcher.mToggle_Fullscreen.isOn);
                break;
            case "play": launcher.button_Play(); break;
            case "exit": launcher.button_Exit(); break;
            case "discord": launcher.button_Discord(); break;
            default: Console.WriteLine(commands); break;
        }
    }
    catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine(commands);
    }
}
