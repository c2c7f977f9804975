using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SmartLocalization;
/// <summary>
/// To manage the Screen functions for switching Screen or for all the Screen game object
/// </summary>
public class ScreenManager : MonoBehaviour
{
    public enum ScreenType //To list down all the screen type
    {
        Menu,
        Game,
        GameMenu,
        Instructions,
        MenuPlay,
        SaveContinue,   
        About
    }

    [SerializeField]
    private Screen[] screens = null; //To list down all the screen
    private Screen activeScreenObject = null; //To record the current screen and aply for switching screen

    private void Awake()
    {
        // Data is loaded only when nothing is in memory yet, so state that is already loaded is
        // kept.
        if (DataController.SoundData == null)
        {
            DataController.LoadSound();
        }
        if (DataController.PlayerData == null)
        {
            DataController.LoadPlayer();
        }

        // The language is set in Awake, before Start shows the first screen, whose setup may read
        // localized text.
        LanguageManager.Instance.ChangeLanguage(Util.GetSystemLanguage());
        
    }

    private void Start()
    { 
        // All screens are deactivated so that only the active one receives Update and reacts to
        // Escape.
        foreach(Screen s in screens) //Check every screen
        {
            s.gameObject.SetActive(false); //and deactivate it
        }
        activeScreenObject = GetScreenByType(ScreenType.Menu);
        StartCoroutine(activeScreenObject.Show());
    }

    public void changeScreen(ScreenType newScreen) //Function for switching screen
    {
        StartCoroutine(ChangeScreenAnimation(newScreen));
    }

    private IEnumerator ChangeScreenAnimation(ScreenType type) //Nessessary for Screen Switching Animation
    {
        // The current screen finishes hiding before the next one is looked up and shown.
        yield return StartCoroutine(activeScreenObject.Hide());

        activeScreenObject = GetScreenByType(type);
        // Show is not awaited, so the switch finishes as soon as the new screen starts showing.
        StartCoroutine(activeScreenObject.Show());
    }

    /// <summary>
    /// The first screen with a matching type wins. If a type is not listed, this logs an error and
    /// returns null.
    /// </summary>
    private Screen GetScreenByType(ScreenType type) //Get the current screen state and match it with the list of screen type 
    {
        foreach (Screen screen in screens)
        {
            if (screen.getScreenType() == type)
            {
                return screen;
            }
        }
        Debug.LogError("ScreenManager.GetScreenType :: Unknown screen type");
        return null;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
        }
    }
}
