using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Manage all the function of the main menu
/// </summary>
public class ScreenMenu : Screen
{

    [SerializeField]
    private GameObject btnSounds;
    [SerializeField]
    private Sprite[] soundSprites;

    protected override void BeforeAnimationShow() //Activate all the function before the animation is show
    {
        // Music and the icon are reapplied on every show, so the main menu always matches the
        // stored sound flag.
        SetSounds();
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

    protected override void OnBackPressed() //To detect the "back" or button Escape from the keyboard
    {
        
        // The back key on the main menu quits the app. Unity ignores Application.Quit in the
        // editor.
        Application.Quit();
    }

    public void OnPlayGameClicked() 
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        // If a game is stored, Play goes through the continue prompt. Otherwise it opens mode
        // selection directly.
        if (DataController.ExistPlayer())
        {
            manager.changeScreen(ScreenManager.ScreenType.SaveContinue);
        }
        else
        {
            manager.changeScreen(ScreenManager.ScreenType.MenuPlay);
        }
    }

    public void OnInstructionClicked()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        manager.changeScreen(ScreenManager.ScreenType.Instructions);
    }

    public void OnAboutClicked()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.soundClick);
        manager.changeScreen(ScreenManager.ScreenType.About);
    }
    public void OnSoundsClicked()
    {
        // The flag is toggled first and then applied. No click sound plays here.
        DataController.SoundData.ToggleSounds();
        SetSounds();
    }

    void SetSounds()
    {
        // soundSprites needs at least two entries: index 0 is the sound-on icon and index 1 is the
        // muted icon.
        if (DataController.SoundData.IsSounds()) //When the flag is on, the music will be played and the icon for musics are also changed to the sound sprite.
        {
            SoundManager.Instance.PlayMusic();
            btnSounds.GetComponent<Image>().sprite = soundSprites[0];
        }
        else
        {
            SoundManager.Instance.StopMusic(); //When the flag is off, the music will stop and the icon for musics are also changed to the mute sprite.
            btnSounds.GetComponent<Image>().sprite = soundSprites[1];
        }
    }
    public void OnBackBtnPress()
    {
        OnBackPressed();
    }

}
