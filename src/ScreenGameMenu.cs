using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Used to control the in-game menu button with MainMenu, Continue and Restart function
/// This class inherit the function from Screen.cs
/// </summary>
public class ScreenGameMenu : Screen
{
    [SerializeField]
    private GameController game = null;

    protected override void BeforeAnimationShow()
    {
        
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

    public void OnMainMenuClicked()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        // The game is stored into the serialized object before SavePlayer, so the save holds the
        // current state.
        game.GetComponent<GameController>().storeGameToSerializedObject();
        DataController.SavePlayer();
        manager.changeScreen(ScreenManager.ScreenType.Menu);
    }


    public void OnContinueClicked()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        manager.changeScreen(ScreenManager.ScreenType.Game);
    }

    public void OnRestartClicked()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        // The saved player is deleted first, so the main menu's Play goes to mode selection
        // instead of the continue prompt.
        DataController.DeletePlayer();
        game.GetComponent<GameController>().Restart();
        manager.changeScreen(ScreenManager.ScreenType.Game);
        
    }

    /// <summary>
    /// Back stores and saves the game as OnMainMenuClicked does, then goes to the main menu.
    /// </summary>
    protected override void OnBackPressed()
    {
          game.GetComponent<GameController>().storeGameToSerializedObject();
          DataController.SavePlayer();
          manager.changeScreen(ScreenManager.ScreenType.Menu);
    }

}
