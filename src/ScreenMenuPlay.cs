using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
///To manage or handle the event buttons or functions in menu Play section. The right hand side of the UI
/// </summary>
public class ScreenMenuPlay : Screen
{

    /// <summary>
    /// This object must carry a GameController, because every mode button fetches it with
    /// GetComponent.
    /// </summary>
    [SerializeField] //To assign the game object in the inspector panel of the script
    private GameObject game;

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

    /// <summary>
    /// Both the back key and OnBackBtnPress come here. They play the undo sound and return to the
    /// main menu.
    /// </summary>
    protected override void OnBackPressed()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundUndo);
        manager.changeScreen(ScreenManager.ScreenType.Menu);
    }

    /// <summary>
    /// The mode is set before Restart so the new game starts in the chosen mode. The Mode2 and
    /// Mode3 buttons follow the same order.
    /// </summary>
    public void OnPlayMode1Clicked() //When the user clicked on for example, easy or first button, it will detect all the method inside the brackets to start
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        game.GetComponent<GameController>().SetGameMode(GameController.GameMode.Mode1);
        game.GetComponent<GameController>().Restart();
        manager.changeScreen(ScreenManager.ScreenType.Game);
    }

    public void OnPlayMode2Clicked()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        game.GetComponent<GameController>().SetGameMode(GameController.GameMode.Mode2);
        game.GetComponent<GameController>().Restart();
        manager.changeScreen(ScreenManager.ScreenType.Game);
    }

    public void OnPlayMode3Clicked()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        game.GetComponent<GameController>().SetGameMode(GameController.GameMode.Mode3);
        game.GetComponent<GameController>().Restart();
        manager.changeScreen(ScreenManager.ScreenType.Game);
    }

    public void OnBackBtnPress()
    {
        OnBackPressed();
    }
}
