/*
 * A launcher screen that lists screen resolutions and framerates in dropdowns, restores the last
 * saved choice, and on Play saves the choice and starts a separate executable. Start builds both
 * lists, appending the display's current resolution when it isn't already listed, sets defaults,
 * and then calls loadSettings to override them from a text file. Dropdown indexes map straight
 * back into mScreenResolutions and mFramerates, so each array must keep the same order as its
 * dropdown options. Settings are written as four lines (width, height, fps, fullscreen) to the
 * working directory and to the target folder before the executable starts and the launcher quits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class cLauncher : MonoBehaviour
{
    public const string LAUNCHER_SETTINGS_FILENAME = "launcherSettings.txt";

    /// <summary>
    /// Relative folder, resolved against the working directory, that holds the executable and
    /// receives a second copy of the settings file.
    /// </summary>
    public string mTargetEXEPath = "GameBin";
    public string mTargetEXEName;
    public TMP_Dropdown mDropdown_ScreenResoltuion;
    public TMP_Dropdown mDropdown_FPS;
    public Toggle mToggle_Fullscreen;

    /// <summary>
    /// Built in Start rather than set in the inspector; positions match dropdown option indexes.
    /// </summary>
    [NonSerialized]
    public cScreenResolution[] mScreenResolutions;
    [NonSerialized]
    public int[] mFramerates;

    void Start()
    {
        mScreenResolutions = new cScreenResolution[] {
            new cScreenResolution(800,  600),
            new cScreenResolution(1366, 768),
            new cScreenResolution(1280, 800),
            new cScreenResolution(1440, 900),
            new cScreenResolution(1280, 1024),
            new cScreenResolution(1280, 720),
            new cScreenResolution(1024, 768),
            new cScreenResolution(1600, 900),
            new cScreenResolution(1600, 1024),
            new cScreenResolution(1680, 1050),
            new cScreenResolution(1920, 1080),
            new cScreenResolution(2048, 1152),
            new cScreenResolution(2560, 1440),
        };

        Resolution currentResolution = Screen.currentResolution;
        int startResolutionIndex = -1;
        bool foundResolution = false;

        // Linear search; the first entry matching both width and height wins.
        for (int i = 0; i < mScreenResolutions.Length; i++)
        {
            if (currentResolution.width == mScreenResolutions[i].mX && currentResolution.height == mScreenResolutions[i].mY)
            {
                startResolutionIndex = i;
                foundResolution = true;
                break;
            }
        }

        // An unlisted current resolution is appended as the last entry so it can still be
        // preselected; for example, 3440x1440 becomes index 13 of a 14-entry array.
        if (!foundResolution)
        {
            Array.Resize(ref mScreenResolutions, mScreenResolutions.Length + 1);
            mScreenResolutions[mScreenResolutions.Length - 1] = new cScreenResolution(currentResolution.width, currentResolution.height);

            startResolutionIndex = mScreenResolutions.Length - 1;
        }

        List<string> newOptions = new List<string>();
        for (int j = 0; j < mScreenResolutions.Length; j++)
        {
            newOptions.Add(mScreenResolutions[j].getString());
        }

        // Unity's implicit bool test skips the dropdown when none is assigned.
        if (mDropdown_ScreenResoltuion)
        {
            mDropdown_ScreenResoltuion.ClearOptions();
            mDropdown_ScreenResoltuion.AddOptions(newOptions);
        }

        mFramerates = new int[] {
            30, 60, 100, 120, 144
        };

        newOptions = new List<string>();
        for (int k = 0; k < mFramerates.Length; k++)
        {
            newOptions.Add(mFramerates[k] + " FPS");
        }

        if (mDropdown_FPS)
        {
            mDropdown_FPS.ClearOptions();
            mDropdown_FPS.AddOptions(newOptions);
        }

        if (mDropdown_FPS)
        {
            // Index 1 preselects 60 FPS.
            mDropdown_FPS.SetValueWithoutNotify(1);
        }

        if (mDropdown_ScreenResoltuion)
        {
            mDropdown_ScreenResoltuion.SetValueWithoutNotify(startResolutionIndex >= 0 ? startResolutionIndex : mScreenResolutions.Length - 1);
        }
        // Fullscreen defaults to on until loadSettings replaces it.
        mToggle_Fullscreen.SetIsOnWithoutNotify(true);

        // Must run after both arrays are built, because the setters search them.
        loadSettings();
    }

    public void button_Exit()
    {
        UnityEngine.Debug.Log("Button press - Exit");
        Application.Quit();
    }

    public void button_Discord()
    {
        Application.OpenURL("https://discord.gg/exampleinvite");
    }

    public void button_Play()
    {
        UnityEngine.Debug.Log("Button press - Play");

        // Reads each dropdown's selected index straight into its array, which relies on the order
        // set in Start.
        saveSettings(mScreenResolutions[mDropdown_ScreenResoltuion.value], mFramerates[mDropdown_FPS.value], mToggle_Fullscreen.isOn);

        try
        {
            var process = new Process();
            process.StartInfo.FileName = Path.Combine(mTargetEXEPath, mTargetEXEName);
            process.Start();
            // Quit is reached only if the process starts; on an exception the error is printed and
            // the launcher stays open.
            Application.Quit();
        }
        catch (Exception e)
        {
            print(e);
        }
    }

    /// <summary>
    /// If no entry matches, the selection made in Start is kept; a saved 1000x500 changes nothing.
    /// </summary>
    public void setDropdown_ScreenRes_IfHave(int xIn, int yIn)
    {
        for( int i = 0; i < mScreenResolutions.Length; i++ )
        {
            if(xIn == mScreenResolutions[i].mX && yIn == mScreenResolutions[i].mY)
            {
                mDropdown_ScreenResoltuion.SetValueWithoutNotify(i);
                return;
            }
        }
    }
    public void setDropdown_Framerate_IfHave(int fps)
    {
        for (int i = 0; i < mFramerates.Length; i++)
        {
            if (fps == mFramerates[i])
            {
                mDropdown_FPS.SetValueWithoutNotify(i);
                return;
            }
        }
    }

    public void saveSettings(cScreenResolution sr, int fps, bool fullscreen)
    {
        // The folder must exist before the second StreamWriter opens a file inside it.
        cFile.path_EnsureExists(mTargetEXEPath);
        saveSettings_Sub(LAUNCHER_SETTINGS_FILENAME, sr, fps, fullscreen);
        saveSettings_Sub(Path.Combine(mTargetEXEPath, LAUNCHER_SETTINGS_FILENAME), sr, fps, fullscreen);
    }
    private void saveSettings_Sub(string path, cScreenResolution sr, int fps, bool fullscreen)
    {
        // The false argument overwrites any previous file instead of appending.
        using (StreamWriter sw = new StreamWriter(path, false, System.Text.Encoding.UTF8))
        {
            if (sw != null)
            {
                sw.WriteLine(sr.mX.ToString());
                sw.WriteLine(sr.mY.ToString());
                sw.WriteLine(fps.ToString());
                // bool.ToString writes "True" or "False", which bool.Parse in loadSettings
                // accepts.
                sw.WriteLine(fullscreen.ToString());
            }
            sw.Close();
        }
    }

    public void loadSettings()
    {
        try
        {
            // Only the working-directory copy is read back.
            using (StreamReader sr = new StreamReader(LAUNCHER_SETTINGS_FILENAME, System.Text.Encoding.UTF8))
            {
                if (sr != null)
                {
                    // All four lines are parsed before any control changes, so a missing line or a
                    // non-numeric value throws and leaves every default in place.
                    int x = int.Parse(sr.ReadLine());
                    int y = int.Parse(sr.ReadLine());
                    int fps = int.Parse(sr.ReadLine());
                    bool fullscreen = bool.Parse(sr.ReadLine());

                    setDropdown_ScreenRes_IfHave(x, y);
                    setDropdown_Framerate_IfHave(fps);
                    mToggle_Fullscreen.SetIsOnWithoutNotify(fullscreen);
                }
                sr.Close();
            }
        }
        catch (Exception)
        {

        }
    }
}
