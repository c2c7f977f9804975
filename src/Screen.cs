using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SmartLocalization;

/// <summary>
/// Base class for all screens.
/// </summary>
public abstract class Screen : MonoBehaviour
{
    [SerializeField]
    private ScreenManager.ScreenType Type;  //the screen type, including all the screen types
    [SerializeField]
    protected ScreenManager manager; //to manage the scene or screen

    protected abstract IEnumerator AnimationShow();
    protected abstract IEnumerator AnimationHide();
    protected abstract void BeforeAnimationShow();
    protected abstract void AfterAnimationHide();
    protected abstract void OnBackPressed();

    public ScreenManager.ScreenType getScreenType()
    {
        return Type;
    }
    /// <summary>
    /// Unity only calls Update on active objects, so only the screens currently shown react to
    /// Escape.
    /// </summary>
    private void Update()
    {
        //Listen for back btn or esc key
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackPressed();
        }
    }

    public virtual IEnumerator Show() //To show the screen or the scene and its animation
    {
        // The object is activated first because StartCoroutine needs an active GameObject, and
        // BeforeAnimationShow should run on a live screen.
        gameObject.SetActive(true);
        BeforeAnimationShow();

        yield return StartCoroutine(AnimationShow());
    }

    public virtual IEnumerator Hide()
    {
        yield return StartCoroutine(AnimationHide());

        // Deactivation comes last because it stops coroutines started on this object.
        AfterAnimationHide();
        gameObject.SetActive(false);
    }
}
