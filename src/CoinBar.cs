/*
 * Keeps an on-screen coin counter in step with the profile by polling it every frame. Any change
 * after the first pulses the text larger, swaps in the new number at the peak and shrinks it back.
 * A cash sound plays only on gains. Separately, a star shakes at random intervals.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CoinBar : MenuBar {

    public Image imageStar;
    public Text textCoins;

    Sequence sequenceZoom;

    /// <summary>
    /// -1 means nothing has been read yet, so the first poll always counts as a change.
    /// </summary>
    int coins = -1;

    static float ANIMATION_TIME_ROTATE = 0.8f;
    private bool init = true;

    // Use this for initialization
    void Start () {

        Animate();

    }

    void Update()
    {

        if (textCoins == null)
            return;

        if (PlayerProfile.getInstance().getCoins() != coins)
        {

            // The sentinel check stops the first read from sounding like a coin gain.
            if (coins != -1 && PlayerProfile.getInstance().getCoins() > coins)
            {
                SoundManager.getInstance().PlayCashGain();
            }

            coins = PlayerProfile.getInstance().getCoins();
            if (init)
            {
                init = false;
                textCoins.text = coins.ToString();

            }
            else
            {

                // UpdateText runs when this 1.4x scale-up finishes, so the new number appears at
                // the peak of the pulse.
                textCoins.transform.DOScale(Vector3.one * 1.4f, ANIMATION_TIME_SCALE).SetEase(Ease.Linear).OnComplete(UpdateText);
            }
        }
    }

    private void UpdateText()
    {
        textCoins.text = coins.ToString();

        textCoins.transform.DOScale(Vector3.one, ANIMATION_TIME_SCALE).SetEase(Ease.Linear);
    }

    void Animate()
    {

        imageStar.gameObject.SetActive(true);

        imageStar.transform.DOShakeRotation(ANIMATION_TIME_ROTATE, 90f, 10, 90f, true).OnComplete(HideStar);

        // Animate reschedules itself 2 to 5 seconds ahead, so the star shake keeps repeating at
        // random gaps.
        Invoke("Animate", Random.Range(2f,5f));        

    }

    void HideStar()
    {
        imageStar.gameObject.SetActive(false);
    }

}
