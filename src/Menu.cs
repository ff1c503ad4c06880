/*
 * Sets up the options menu on Awake. It fills the resolution dropdown from Screen.resolutions and
 * selects the entry that matches the current resolution, loads saved volume and sensitivity into
 * the sliders, copies the fullscreen state into the toggle, and sets the PT preference from the
 * Steam game language. The public methods are UI callbacks that save settings to PlayerPrefs and
 * apply them, and Play fades to scene 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using Steamworks;

public class Menu : MonoBehaviour
{
    public bool unlockMouse;
    public SceneFader fader;
    Resolution[] resolutions;
    public Dropdown ResolutionDropdown;
    public Slider volSlider, sensSlider;
    public Toggle fullScreenToggle;
    public AudioMixer mixer;

    private string steamUILanguage;

    void Awake()
    {
        if(unlockMouse)
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }

        //Screen things
        int currentResolution = 0;
        resolutions = Screen.resolutions;
        ResolutionDropdown.ClearOptions();
        List<string> options = new List<string>();
        for(int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + " x " + resolutions[i].height;
            options.Add(option);
            // When several entries share the current width and height, for example at different
            // refresh rates, the last one is selected; when none match, index 0 stays selected.
            if(resolutions[i].width == Screen.currentResolution.width)
            {
                if(resolutions[i].height == Screen.currentResolution.height)
                {
                    currentResolution = i;
                }
            }
        }
        ResolutionDropdown.AddOptions(options);
        ResolutionDropdown.value = currentResolution;
        ResolutionDropdown.RefreshShownValue();

        // Defaults of 3 for volume and 300 for sensitivity apply when nothing has been saved.
        volSlider.value = PlayerPrefs.GetFloat("volume", 3f);
        sensSlider.value = PlayerPrefs.GetFloat("sens", 300f);
        if(Screen.fullScreen)
        {
            fullScreenToggle.isOn = true;
        }
        else
        {
            fullScreenToggle.isOn = false;
        }

        steamUILanguage = SteamApps.GetCurrentGameLanguage();

        // PT is 1 only for the Steam language "brazilian" and is written again every time a menu
        // wakes.
        if(steamUILanguage == "brazilian")
        {
            PlayerPrefs.SetInt("PT", 1);
        }
        else
        {
            PlayerPrefs.SetInt("PT", 0);
        }

    }


    public void SetSens(float sens)
    {
        PlayerPrefs.SetFloat("sens", sens);
        // A scene may have no Player, so the live sensitivity update is made only when one is
        // found.
        if (FindObjectOfType<Player>() != null)
            FindObjectOfType<Player>().sensitivity = sens;
    }

    public void SetVolume(float volume)
    {
        PlayerPrefs.SetFloat("volume", volume);
        mixer.SetFloat("Volume", volume);
    }

    public void SetResolution(int ResolutionIndex)
    {
        // The index matches the dropdown, since the options were added in the same order as the
        // resolutions array built in Awake.
        Resolution resolution = resolutions[ResolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
    }

    public void SetFullscreen(bool isFullscreen)
    {
        Screen.fullScreen = isFullscreen;
    }

    public void Play()
    {
        fader.FadeToLevel(1);
    }

    public void About()
    {
        Application.OpenURL("https://gamestudio.example/about");
    }

    public void Quit()
    {
        Application.Quit();
    }

}
