/*
 * Shows the game's name and version, filled in from the application settings just before the
 * screen appears; back or the menu button plays the undo sound and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Used to display information about the game,  This class inherits the script of Screen.cs
/// </summary>
public class ScreenAbout : Screen
{

    [SerializeField]
    private Text textAbout = null;

    protected override void BeforeAnimationShow()
    {
        // This runs on every Show, so the text reflects the current build settings.
        textAbout.text = Application.productName + "\nver: " + Application.version;
    }

    protected override IEnumerator AnimationShow()
    {
        yield return null;
    }

    protected override IEnumerator AnimationHide()
    {
        yield return null;
    }

    protected override void AfterAnimationHide()
    {

    }

    protected override void OnBackPressed()
    {
        OnMenuButtonPressed();
    }

    public void OnMenuButtonPressed()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundUndo);
        manager.changeScreen(ScreenManager.ScreenType.Menu);
    }
}
