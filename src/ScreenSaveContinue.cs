using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SmartLocalization;

/// <summary>
/// Prompt the alert dialog to player when player press the play game button, so player can select to continue the previous game and the new game. The Dialog display only exist when player already left a saved game.
/// </summary>
public class ScreenSaveContinue : Screen
{

    [SerializeField]
    private Text textContinue = null;

    [SerializeField]
    private GameObject game = null;
    
    protected override void BeforeAnimationShow()
    {
        textContinue.text = LanguageManager.Instance.GetTextValue("save_continue");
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
        // Back keeps the saved game, so the prompt appears again on the next Play.
        manager.changeScreen(ScreenManager.ScreenType.Menu);
    }

    public void YesButtonPressed()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        // Restart is not called here, so the game resumes whatever state GameController already
        // holds.
        manager.changeScreen(ScreenManager.ScreenType.Game);
    }

    public void NoButtonPressed()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        // The save is deleted before mode selection, so the chosen mode starts fresh and Play will
        // not prompt again.
        DataController.DeletePlayer();
        manager.changeScreen(ScreenManager.ScreenType.MenuPlay);
    }
}
