/*
 * Base class for popup windows that slide vertically between posY and posY_hide. Show calls
 * Refresh before sliding the window in. Hide raises OnClose at once and OnCloseComplete when the
 * slide-out ends. CloseOnly slides the window out without raising OnClose.
 */
using DG.Tweening;
using UnityEngine;

public class MenuWindow : MonoBehaviour
{

    protected static readonly float ANIMATION_TIME_SHOW = 0.5f;
    protected static readonly float ANIMATION_TIME_HIDE = 0.3f;

    public delegate void OnCloseEvent();
    public event OnCloseEvent OnClose;
    public delegate void OnCloseCompleteEvent();
    public event OnCloseCompleteEvent OnCloseComplete;

    /// <summary>
    /// Each subclass sets this in its Start; until then it stays 0.
    /// </summary>
    protected float posY;
    /// <summary>
    /// This stays true until the hide tween finishes, so Show does nothing while a window is still
    /// leaving.
    /// </summary>
    protected bool onScreen = false;
    protected Ease easeShow = Ease.OutExpo;
    protected float posY_hide = 1200;

    public void Show()
    {

        if (onScreen)
            return;

        onScreen = true;
        Refresh();
        transform.DOLocalMoveY(posY, ANIMATION_TIME_SHOW).SetEase(easeShow);

    }

    public void Hide()
    {
        if (!onScreen)
            return;

        SoundManager.getInstance().PlayWoosh();

        transform.DOLocalMoveY(posY_hide, ANIMATION_TIME_HIDE).SetEase(Ease.OutExpo).OnComplete(OnCloseCompleted);
        // OnClose fires before the slide-out ends, so listeners react while the window is still
        // moving.
        if (OnClose != null)
            OnClose();
    }

    public void CloseOnly()
    {
        if (!onScreen)
            return;

        SoundManager.getInstance().PlayWoosh();

        transform.DOLocalMoveY(posY_hide, ANIMATION_TIME_HIDE).SetEase(Ease.OutExpo).OnComplete(OnCloseCompleted);
    }

    protected virtual void Refresh()
    {
    }

    void OnCloseCompleted()
    {
        if (OnCloseComplete != null)
            OnCloseComplete();

        onScreen = false;
    }

    public bool IsOnScreen()
    {
        return onScreen;
    }

}
