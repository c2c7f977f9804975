/*
 * Ties the game controller's object to this screen's visibility: it is switched off in Awake, on
 * just before the screen shows, and off again after it hides. The in-game menu button and back
 * both open the game menu, and the win dialog's OK returns to the main menu.
 */
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
/// <summary>
/// Switch game scene controller
/// </summary>
public class ScreenGame : Screen
{
    [SerializeField]
    private GameController game;

    private void Awake()
    {
        // Hidden here so the game only runs while this screen is shown.
        game.gameObject.SetActive(false);
    }

    protected override void BeforeAnimationShow()
    {
        game.gameObject.SetActive(true);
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
        game.gameObject.SetActive(false);
    }

    public void OnGameMenuClicked()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        manager.changeScreen(ScreenManager.ScreenType.GameMenu);
    }

    protected override void OnBackPressed()
    {
        // Unlike the menu button, back plays no click sound.
        manager.changeScreen(ScreenManager.ScreenType.GameMenu);
    }

    public void OnGameWinOkClicked()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        manager.changeScreen(ScreenManager.ScreenType.Menu);
    }
}
