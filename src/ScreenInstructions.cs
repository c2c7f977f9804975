/*
 * Shows the instructions text, looked up under the key "instructions_text" from the localization
 * manager each time the screen is about to appear; back or the menu button plays the undo sound
 * and returns to the main menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SmartLocalization;
/// <summary>
/// Display the Instruction to player, This class inherits the script of Screen.cs
/// </summary>
public class ScreenInstructions : Screen
{

    [SerializeField]
    private Text textInstr = null;


    protected override void BeforeAnimationShow()
    {
        textInstr.text = LanguageManager.Instance.GetTextValue("instructions_text");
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
        // Back goes through the button handler, so both share the same sound and target.
        OnMenuButtonPressed();
    }

    public void OnMenuButtonPressed()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundUndo);
        manager.changeScreen(ScreenManager.ScreenType.Menu);
    }
}
