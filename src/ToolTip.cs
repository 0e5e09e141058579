/*
 * Shows a message bubble that rises and fades in, then drops back and fades out five seconds
 * later. Its moves are relative, so a Show followed by its Hide returns the tip to where it
 * started.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ToolTip : MonoBehaviour
{

    private static readonly float ANIMATION_DISTANCE = 330f;
    private static readonly float ANIMATION_TIME_SHOW = 0.8f;
    private static readonly float ANIMATION_TIME_HIDE = 0.5f;

    public Image image;
    public Text text;


    // Use this for initialization
    void Start()
    {

        // Starts fully transparent so nothing is visible until the first Show.
        image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);

    }

    public void Show(string msg)
    {

        text.text = msg;

        transform.DOLocalMoveY(transform.localPosition.y + ANIMATION_DISTANCE, ANIMATION_TIME_SHOW);
        // The image and text both fade to alpha 0.9, in step with the 0.8-second rise.
        DOTween.ToAlpha(() => image.color, x => image.color = x, 0.9f, ANIMATION_TIME_SHOW);
        DOTween.ToAlpha(() => text.color, x => text.color = x, 0.9f, ANIMATION_TIME_SHOW);

        // Hide is scheduled by name to run 5 seconds after this call.
        Invoke("Hide", 5);

    }

    public void Hide()
    {

        transform.DOLocalMoveY(transform.localPosition.y - ANIMATION_DISTANCE, ANIMATION_TIME_HIDE);
        DOTween.ToAlpha(() => image.color, x => image.color = x, 0, ANIMATION_TIME_HIDE);
        DOTween.ToAlpha(() => text.color, x => text.color = x, 0, ANIMATION_TIME_HIDE);

    }

}
