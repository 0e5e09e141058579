/*
 * Slides a top bar between a shown and a hidden vertical anchor while keeping its horizontal
 * position. It also holds tween durations that the bar subclasses use.
 */
using DG.Tweening;
using UnityEngine;

public class MenuBar : MonoBehaviour {

    protected static float ANIMATION_TIME_SCALE = 0.3f;
    protected static float ANIMATION_TIME_SHOW = 0.4f;
    protected static float ANIMATION_TIME_HIDE = 0.3f;
    /// <summary>
    /// Anchored Y targets: -60 when on screen, 100 when off it.
    /// </summary>
    static int POSITION_Y_SHOW = -60; 
    static int POSITION_Y_HIDE = 100;

    public void Show()
    {
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(GetComponent<RectTransform>().anchoredPosition.x, POSITION_Y_SHOW), ANIMATION_TIME_SHOW);

    }

    public void Hide()
    {
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(GetComponent<RectTransform>().anchoredPosition.x, POSITION_Y_HIDE), ANIMATION_TIME_HIDE);

    }
}
