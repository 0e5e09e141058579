/*
 * Shows the life count and a countdown to the next free life, polling the profile every frame.
 * Lives refill one per 1800-unit interval, measured from the stored loss time. When an interval
 * expires, a life is awarded and the stored time either moves forward one interval or is deleted
 * once lives reach the cap.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LifeBar : MenuBar {

    public Text textTimer;
    public Text textLife;

    Sequence sequenceZoom;

    private static int LIFE_RECOVERY_TIME = 1800;
    /// <summary>
    /// -1 forces the first frame to read the count and show it without animating.
    /// </summary>
    int lives = -1;
    private bool init = true;

    void Update()
    {

        if (PlayerProfile.getInstance().getLives() != lives)
        {
            lives = PlayerProfile.getInstance().getLives();
            if (init) {
                init = false;
                textLife.text = lives.ToString();
            }
            else
            {
                textLife.transform.DOScale(Vector3.one * 1.4f, ANIMATION_TIME_SCALE).SetEase(Ease.Linear).OnComplete(UpdateText);
            }
        }

        long lifeLostTime = PlayerProfile.getInstance().getLifeLostTime();

        if (lifeLostTime > 0 && PlayerProfile.getInstance().getLives() < PlayerProfile.INITIAL_LIVES)
        {
            // Remaining time, e.g. loss time T and current time T+1000 gives 800, shown as 13:20.
            long timer = LIFE_RECOVERY_TIME - (Util.CurrentTime() - lifeLostTime);
            if (timer <= 0)
            {
                PlayerProfile.getInstance().AwardLife();

                if (PlayerProfile.getInstance().getLives() < PlayerProfile.INITIAL_LIVES)
                {
                    // Stepping forward from the old loss time, not from now, keeps any leftover
                    // time. After a long gap, each frame awards one more life until the count
                    // catches up.
                    long newLostTime = lifeLostTime + LIFE_RECOVERY_TIME;
                    PlayerPrefs.SetString("LifeLostTime", newLostTime.ToString());
                }
                else
                {
                    // At the cap no countdown runs, so the stored key is removed.
                    PlayerPrefs.DeleteKey("LifeLostTime");
                }
            }
            else
            {
                // Treats timer as seconds and zero-pads both parts into mm:ss.
                int minutes = (int)(timer / 60);
                int seconds = (int)(timer % 60);
                textTimer.text = string.Empty;
                if (minutes < 10)
                    textTimer.text += "0";
                textTimer.text += minutes + ":";
                if (seconds < 10)
                    textTimer.text += "0";
                textTimer.text += seconds;
            }
        }
        else
        {
            textTimer.text = "Full";
        }

    }

    void UpdateText()
    {
        textLife.text = lives.ToString();

        textLife.transform.DOScale(Vector3.one, ANIMATION_TIME_SCALE).SetEase(Ease.Linear);
    }

    public void Enable(bool enable)
    {
        GetComponent<Button>().interactable = enable;
    }

}
