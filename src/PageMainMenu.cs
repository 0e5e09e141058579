/*
 * Runs the main menu. It opens the settings, info, coin-shop and life-shop windows over a grey
 * backdrop, moving the menu buttons and top bars out of the way and bringing them back when a
 * window's OnClose fires. Switching from one window to another waits on OnCloseComplete through
 * one-shot handlers that remove themselves. It also starts play, shows a leaderboard and watches
 * for a tap sequence that starts challenge mode.
 */
using DG.Tweening;
using UnityEngine;

public class PageMainMenu : MonoBehaviour
{

    public static float ANIMATION_BUTTON_TIME = 0.3f;
    public static float ANIMATION_BUTTON_DISTANCE = 200;
    public static float ANIMATION_PANEL_DISTANCE = 1000;

    public ImageGrey imageGrey;
    public SettingsWindow settingsWindow;
    public BuyWindow buyWindow;
    public BuyLifeWindow buyLifeWindow;
    public GameInfoWindow gameInfoWindow;
    public CoinBar coinsBar;
    public LifeBar lifeBar;
    public GameObject buttonSettings;
    public GameObject buttonLeaderboard;
    public GameObject panelButtons;

    public Canvas canvas;

    public PanelLoading panelLoading;

    public string secretCode = string.Empty;

    private float posInitialPanelButtons;
    private float posInitialButtonSettings;
    private float posInitialButtonLeaderboard;

    // Use this for initialization
    void Awake()
    {
        // These are recorded in Awake so ShowButtons can return the buttons to these exact heights
        // after any number of hides.
        posInitialPanelButtons = panelButtons.transform.localPosition.y;
        posInitialButtonSettings = buttonSettings.transform.localPosition.y;
        posInitialButtonLeaderboard = buttonLeaderboard.transform.localPosition.y;
    }

    // Use this for initialization
    void Start()
    {

        // If AppManager reports that loading is still on, the loading panel is dismissed here.
        if (AppManager.getInstance().IsLoadingOn())
        {
            panelLoading.Dismiss();
        }

        // Settings and game info also hide the top bars, so their close handlers bring the bars
        // back; the two shop windows leave the bars in place.
        settingsWindow.OnClose += () => {
            ShowButtons();
            coinsBar.Show();
            lifeBar.Show();
        };

        buyWindow.OnClose += () =>
        {
            ShowButtons();
        };

        buyLifeWindow.OnClose += () =>
        {
            ShowButtons();
        };

        gameInfoWindow.OnClose += () =>
        {
            ShowButtons();
            coinsBar.Show();
            lifeBar.Show();
        };

    }

    void ShowButtons()
    {

        panelButtons.transform.DOLocalMoveY(posInitialPanelButtons, ANIMATION_BUTTON_TIME);
        buttonSettings.transform.DOLocalMoveY(posInitialButtonSettings, ANIMATION_BUTTON_TIME);
        buttonLeaderboard.transform.DOLocalMoveY(posInitialButtonLeaderboard, ANIMATION_BUTTON_TIME);

    }

    void HideButtons(bool hideBars = false)
    {

        // These targets are offsets from the current position, whereas ShowButtons uses the
        // recorded starting heights.
        panelButtons.transform.DOLocalMoveY(panelButtons.transform.localPosition.y - ANIMATION_PANEL_DISTANCE, ANIMATION_BUTTON_TIME);
        buttonSettings.transform.DOLocalMoveY(buttonSettings.transform.localPosition.y - ANIMATION_BUTTON_DISTANCE, ANIMATION_BUTTON_TIME);
        buttonLeaderboard.transform.DOLocalMoveY(buttonLeaderboard.transform.localPosition.y - ANIMATION_BUTTON_DISTANCE, ANIMATION_BUTTON_TIME);

        if (hideBars)
        {
            coinsBar.Hide();
            lifeBar.Hide();
        }

    }

    public void ClickedPlay()
    {

        SoundManager.getInstance().PlayPop();

        // Loads the scene by name, so "SceneWorld" must be in the build's scene list.
        UnityEngine.SceneManagement.SceneManager.LoadScene("SceneWorld");

    }

    public void ClickedGameInfo()
    {

        SoundManager.getInstance().PlayPop();

        // The handler is declared before it is assigned so the delegate can remove itself after
        // its first call.
        MenuWindow.OnCloseCompleteEvent handler = null;
        handler = delegate {

            settingsWindow.OnCloseComplete -= handler;

            HideButtons(true);
            // The info window opens only after the settings window has fully slid away.
            gameInfoWindow.Show();

            imageGrey.Show(gameInfoWindow);
        };
        settingsWindow.OnCloseComplete += handler;

        settingsWindow.Hide();

    }

    public void ClickedBuy()
    {

        // A second tap while the coin window is open does nothing, not even the sound.
        if (buyWindow.IsOnScreen())
            return;

        SoundManager.getInstance().PlayPop();

        // With the life window open, the coin window waits for it to finish leaving.
        if (buyLifeWindow.IsOnScreen())
        {

            buyLifeWindow.Hide();

            MenuWindow.OnCloseCompleteEvent handler = null;
            handler = delegate {

                buyLifeWindow.OnCloseComplete -= handler;

                HideButtons(false);
                buyWindow.Show();
            };
            buyLifeWindow.OnCloseComplete += handler;

        }
        else
        {
            HideButtons(false);
            buyWindow.Show();
        }

        // The backdrop appears at once, even when the window itself is still waiting for the life
        // window to leave.
        imageGrey.Show(buyWindow);

    }

    public void ClickedBuyLife()
    {

        // The life window is not offered when lives are already at the cap.
        if (buyLifeWindow.IsOnScreen() || PlayerProfile.getInstance().getLives() >= PlayerProfile.INITIAL_LIVES)
            return;

        SoundManager.getInstance().PlayPop();

        // Works like ClickedBuy: an open coin window must finish closing before the life window
        // shows.
        if (buyWindow.IsOnScreen())
        {

            buyWindow.Hide();

            MenuWindow.OnCloseCompleteEvent handler = null;
            handler = delegate {

                buyWindow.OnCloseComplete -= handler;

                HideButtons(false);
                buyLifeWindow.Show();
            };
            buyWindow.OnCloseComplete += handler;

        }
        else
        {
            HideButtons(false);
            buyLifeWindow.Show();
        }

        imageGrey.Show(buyLifeWindow);

    }

    public void ClickedSettings()
    {

        SoundManager.getInstance().PlayPop();

        imageGrey.Show(settingsWindow);

        HideButtons(true);
        settingsWindow.Show();



    }

    public void ClickCode(string s)
    {
        // Taps accumulate; the exact sequence starts challenge mode, and a tap off it starts over.
        secretCode += s;
        // Example: taps l, l, r build a valid prefix; a further l makes "llrl", which is not a
        // prefix, so the code resets and that tap is discarded too.
        if (!"llrrlr".StartsWith(secretCode))
            secretCode = string.Empty;

        // After a match the code is not cleared, so the next tap makes it too long and it resets.
        if (secretCode.Equals("llrrlr"))
        {
            GameManager.getInstance().StartGame(GameMode.CHALLENGE);
        }

    }

    public void ClickedGameCenter()
    {
        SoundManager.getInstance().PlayPop();

        // Opens the campaign leaderboard through the Google Play manager singleton.
        SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.ShowLeaderBoardById(GameManager.LEADERBOARD_CAMPAIGN_GOOGLE);
    }

}
