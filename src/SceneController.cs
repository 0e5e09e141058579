/*
 * Runs one battle scene. At start it picks a random background, wires up the three-step tutorial
 * and starts the mode-specific timer. Update then counts game seconds, down to a win in campaign
 * mode or up with rising difficulty in challenge mode. The end of the battle is routed to the
 * level-complete, game-over or challenge-result windows. The pause flag is shared by the tutorial,
 * menu and tip handlers, and Update reads it. The GameStatus.OVER check stops the counter and lets
 * each ending run only once until Continue sets the status back to STARTED. Awake must build the
 * tweens before Start calls StartGame, which restarts them.
 */
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SceneController : MonoBehaviour
{

    /// <summary>
    /// These are static fields, and Awake changes them per platform, so the new value stays for the
    /// rest of the process, not just this scene.
    /// </summary>
    public static float WIDTH = 0.5f, HEIGHT = 1.15f;

    /// <summary>
    /// Durations in seconds of the message tween: the zoom-in step and the fade-out step.
    /// </summary>
    private static readonly float ANIMATION_TIME_INTRO_SCALE = 0.5f, ANIMATION_TIME_INTRO_FADE = 0.5f;

    /// <summary>
    /// Cached by getInstance on its first call.
    /// </summary>
    private static SceneController instance;

    public ImageGrey imageGrey;
    public DialogBox dialogBox;
    public LevelCompleteWindow levelCompleteWindow;
    public ChallengeResultWindow challengeResultWindow;
    public GameoverWindow gameoverWindow;
    public PauseWindow pauseWindow;
    public InfoWindow infoWindow;
    public Button buttonPause;
    public Button buttonInfo;
    public Text textTimer;
    public HomeController homeController;
    public SoldierController soldierController;
    public Text textIntro;
    public PanelAbility panelAbility;
    public GameObject backgrounds;
    public tk2dSprite spriteHome;
    public PanelLoading panelLoading;
    public TutorialFinger tutorialFinger;
    public GameCloud cloudPrefab;

    /// <summary>
    /// Built once in Awake with auto-kill off, so that Restart can replay them any number of times.
    /// </summary>
    private Sequence sequenceTimer, sequenceKillCounter, sequenceMessage;

    /// <summary>
    /// Number of continues taken so far; ShowGameOverWindow uses it to choose the price of the next
    /// one.
    /// </summary>
    private int continueCounter;

    /// <summary>
    /// Collects real frame time until it reaches one GameManager.GAME_SECOND.
    /// </summary>
    private float timeDelta;

    /// <summary>
    /// In campaign mode this holds the seconds left; in challenge mode it holds the seconds
    /// survived, which is also the score passed to the challenge result window.
    /// </summary>
    private int timeCounter;

    /// <summary>
    /// While true, Update stops counting time. Tutorial steps, the pause and info windows and tips
    /// set it.
    /// </summary>
    private bool pause;

    /// <summary>
    /// Awake fills this with five offsets; with enemy width w it holds -2w, -w, 0, w, 2w.
    /// </summary>
    private List<float> positions = new List<float>();

    private int wave = 1;

    /// <summary>
    /// Challenge level label. It starts at 1 and grows by 2, so the labels read "Level 1", "Level
    /// 3", "Level 5" and so on.
    /// </summary>
    private int difficulty = 1;

    /// <summary>
    /// Searches the scene on the first call and caches the first match; it logs when more than one
    /// is found but still uses the first.
    /// </summary>
    public static SceneController getInstance()
    {

        if (instance == null)
        {
            Object[] objs = FindObjectsOfType(typeof(SceneController));
            if (objs.Length > 1)
            {
                Debug.Log("More than one instance of SceneController was created");
            }
            instance = (SceneController)objs[0];
        }

        return instance;
    }

    /// <summary>
    /// Hides the loading panel and the message, adjusts the static sizes for the platform, and
    /// builds the paused tweens. It also hides buttons that the current mode does not offer.
    /// </summary>
    void Awake()
    {
        panelLoading.Dismiss();

        HideMessage();

        if (AppManager.PLATFORM == Platform.IPHONE_4)
        {
            HEIGHT = 0.9f;
        }
        else if (AppManager.PLATFORM == Platform.IPAD)
        {
            WIDTH = 0.6f;
        }

        for (int i = -2; i < 3; i++)
        {
            positions.Add(i * SoldierEnemy.WIDTH);
        }

        // Plays a 0.5 s zoom to normal size, a 1 s hold and a 0.5 s fade to transparent, then
        // OnComplete sets alpha to 0 again. ResetMessage must set scale 10 first so the zoom has
        // somewhere to start from.
        sequenceMessage = DOTween.Sequence().SetAutoKill(false).OnComplete(HideMessage);
        sequenceMessage.Append(textIntro.transform.DOScale(Vector3.one, ANIMATION_TIME_INTRO_SCALE).SetEase(Ease.OutExpo));
        sequenceMessage.AppendInterval(1.0f);
        sequenceMessage.Append(DOTween.ToAlpha(() => textIntro.color, x => textIntro.color = x, 0.0f, ANIMATION_TIME_INTRO_FADE));
        sequenceMessage.Pause();

        sequenceTimer = DOTween.Sequence().SetAutoKill(false);
        // The timer pulse grows to 1.5 times and returns, 0.3 s each way. Both targets come from
        // the scale at Awake time, so every restart ends at the original size.
        sequenceTimer.Append(textTimer.transform.DOScale(new Vector3(textTimer.transform.localScale.x * 1.5f, textTimer.transform.localScale.y * 1.5f, textTimer.transform.localScale.z), 0.3f));
        sequenceTimer.Append(textTimer.transform.DOScale(new Vector3(textTimer.transform.localScale.x, textTimer.transform.localScale.y, textTimer.transform.localScale.z), 0.3f));
        sequenceTimer.Pause();

        switch (GameManager.getInstance().getMode())
        {
            case GameMode.CAMPAIGN:

                // With no countries owned, the pause and info buttons are hidden for the whole
                // battle.
                if (PlayerProfile.getInstance().GetMyCountries().Count == 0)
                {
                    buttonInfo.gameObject.SetActive(false);
                    buttonPause.gameObject.SetActive(false);
                }

                break;

            case GameMode.CHALLENGE:
                buttonInfo.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// The background is chosen by matching a child SpriteRenderer's name to one of seven names.
    /// Only that child stays active, and the home sprite is named after it with " Home" added.
    /// </summary>
    void Start()
    {
        List<string> backgroundsList = new List<string> { "Snowland", "Desert", "Grass", "Dryland", "Brick", "Water", "Beach" };

        var background = backgroundsList[Random.Range(0, backgroundsList.Count)];

        foreach (var child in backgrounds.GetComponentsInChildren<SpriteRenderer>())
        {
            child.gameObject.SetActive(child.name.Equals(background));
        }

        spriteHome.SetSprite(background + " Home");

        // Each handler is declared as null first so the lambda can unsubscribe itself, which makes
        // every tutorial step fire at most once. The flow runs: soldier event, then pause and
        // dialog, then on dismiss the finger demo, and on the finger animation's end the pause
        // flag is cleared.
        SoldierController.OnTutorialOneEvent handler1 = null;

        handler1 = () =>
        {

            soldierController.OnTutorialOne -= handler1;

            DialogBox.OnDismissEvent handler = null;

            pause = true;

            soldierController.Pause(true);

            handler = () =>
            {

                dialogBox.OnDismiss -= handler;

                TutorialFinger.OnAnimationCompleteEvent handlerFinger = null;

                handlerFinger = () =>
                {
                    tutorialFinger.OnAnimationComplete -= handlerFinger;
                    // Only the scene's pause flag is cleared here; this handler does not call
                    // soldierController.Pause(false).
                    pause = false;
                };

                tutorialFinger.OnAnimationComplete += handlerFinger;

                soldierController.ShowTutorialStep1();

            };

            dialogBox.OnDismiss += handler;

            var messages = new List<string> {

                "Here they come! We must hold them off until reinforcement arrive.",
                "Swipe and connect enemies wearing the same flag."

            };

            // Each message goes to Show in turn, but the single OnDismiss handler removes itself
            // on its first call.
            foreach (var message in messages)
            {
                dialogBox.Show(message);
            }

        };

        SoldierController.OnTutorialTwoEvent handler2 = null;

        handler2 = () =>
        {
            soldierController.OnTutorialTwo -= handler2;

            DialogBox.OnDismissEvent handler = null;

            pause = true;
            soldierController.Pause(true);

            handler = () =>
            {

                dialogBox.OnDismiss -= handler;

                TutorialFinger.OnAnimationCompleteEvent handlerFinger = null;

                handlerFinger = () =>
                {
                    tutorialFinger.OnAnimationComplete -= handlerFinger;
                    pause = false;
                };

                tutorialFinger.OnAnimationComplete += handlerFinger;

                soldierController.ShowTutorialStep2();

            };

            dialogBox.OnDismiss += handler;

            dialogBox.Show("Great! Try another one.");

        };

        SoldierController.OnTutorialThreeEvent handler3 = null;

        handler3 = () =>
        {

            soldierController.OnTutorialThree -= handler3;


            DialogBox.OnDismissEvent handler = null;

            pause = true;
            soldierController.Pause(true);

            handler = () =>
            {

                dialogBox.OnDismiss -= handler;

                TutorialFinger.OnAnimationCompleteEvent handlerFinger = null;

                handlerFinger = () =>
                {
                    tutorialFinger.OnAnimationComplete -= handlerFinger;
                    pause = false;
                    // After the third step, the closing message appears 2 seconds later through
                    // ShowTutorialCompleteMessage, which also unpauses the soldiers.
                    StartCoroutine(ShowTutorialCompleteMessage("That's it! You are ready to Army Crush.", 2.0f));
                };

                tutorialFinger.OnAnimationComplete += handlerFinger;

                soldierController.ShowTutorialStep3();

            };

            dialogBox.OnDismiss += handler;

            dialogBox.Show("Connect 4 or more for a powerful combo effect.");


        };

        soldierController.OnTutorialOne += handler1;
        soldierController.OnTutorialTwo += handler2;
        soldierController.OnTutorialThree += handler3;

        StartGame();
    }

    /// <summary>
    /// Counts at most one game second per frame. The surplus is subtracted instead of reset, so a
    /// long frame catches up over the next frames. For example, with a game second of 1.0, a total
    /// of 1.02 leaves 0.02.
    /// </summary>
    void Update()
    {

        if (GameManager.getInstance().getStatus() == GameStatus.OVER || pause)
        {
            return;
        }

        timeDelta += Time.deltaTime;

        if (timeDelta >= GameManager.GAME_SECOND)
        {

            timeDelta -= GameManager.GAME_SECOND;

            switch (GameManager.getInstance().getMode())
            {
                case GameMode.CAMPAIGN:

                    timeCounter--;

                    if (timeCounter >= 0)
                    {

                        textTimer.text = Util.ConvertSecondsToText(timeCounter);

                        // Each time the timer text ends in "00", the soldiers speed up and the
                        // timer pulses. If the text also starts with "1", it turns red and "Final
                        // Minute" is shown.
                        if (textTimer.text.EndsWith("00"))
                        {

                            soldierController.IncrementSpeedLevel();

                            if (textTimer.text.StartsWith("1"))
                            {

                                textTimer.color = Color.red;

                                StartCoroutine(ShowGameMessage("Final Minute", true));

                            }

                            sequenceTimer.Restart(true);

                        }

                    }
                    else
                    {

                        // Reached once the countdown goes below zero. ShowGameWon sets status
                        // OVER, so Update returns early after this and it is not called again.
                        ShowGameWon("Awesome!");

                    }

                    break;

                case GameMode.CHALLENGE:

                    timeCounter++;

                    if (timeCounter >= 0)
                    {

                        textTimer.text = Util.ConvertSecondsToText(timeCounter);

                        if (textTimer.text.EndsWith("00"))
                        {

                            // Raises the level by 2 together with the soldier speed at every "00"
                            // mark of the rising timer.
                            difficulty += 2;

                            sequenceTimer.Restart(true);

                            soldierController.IncrementSpeedLevel();

                            StartCoroutine(ShowGameMessage("Level " + difficulty));

                        }
                    }

                    break;
            }
        }

    }

    private void UpdateGameState()
    {
        homeController.SimulateBattle();
    }

    /// <summary>
    /// Runs only while the status is not yet OVER. It stops spawning, plays the victory effects and
    /// shows the level-complete window 8 seconds later.
    /// </summary>
    private void ShowGameWon(string msg)
    {

        if (GameManager.getInstance().getStatus() != GameStatus.OVER)
        {

            GameManager.getInstance().SetStatus(GameStatus.OVER);

            HideGUI();

            StartCoroutine(ShowGameMessage(msg));

            homeController.Pause(true);

            soldierController.setSpawn(false);

            // The try block keeps a failure in the sound or effects from skipping the delayed
            // window and the achievement checks after it.
            try
            {

                SoundManager.getInstance().PlayVoiceVictory();

                soldierController.SpawnRandomExplosions(2.0f);

                soldierController.FleeAll(6);

            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }

            Invoke("ShowLevelComplete", 8);

            AchievementManager.CheckMatch(soldierController.matchCount);
            AchievementManager.CheckLongMatch(soldierController.longMatchCount);
        }

    }

    /// <summary>
    /// Awards 1 star plus 1 if every wall is still alive plus 1 if every soldier is. For example, a
    /// lost wall but no lost soldiers gives 2.
    /// </summary>
    private void ShowLevelComplete()
    {

        textTimer.gameObject.SetActive(false);

        HideGUI();

        int numOfStars = 1;

        if (homeController.getAliveWallCount() == homeController.getWallCount())
        {
            numOfStars++;
        }

        if (homeController.getAliveSoldierCount() == homeController.getSoldierCount())
        {
            numOfStars++;

        }

        levelCompleteWindow.Show(numOfStars);

        imageGrey.Show();

    }

    /// <summary>
    /// Reached through homeController.OnBattleLost. The status check makes repeated loss events do
    /// nothing. The mode's window opens 2 seconds later.
    /// </summary>
    private void ShowGameOver()
    {

        if (GameManager.getInstance().getStatus() != GameStatus.OVER)
        {

            SoundManager.getInstance().PlayGameLost();

            GameManager.getInstance().SetStatus(GameStatus.OVER);

            HideGUI();

            homeController.Pause(true);

            soldierController.Pause(true);

            switch (GameManager.getInstance().getMode())
            {
                case GameMode.CAMPAIGN:
                    Invoke("ShowGameOverWindow", 2.0f);
                    break;

                case GameMode.CHALLENGE:
                    Invoke("ShowChallengeResultWindow", 2.0f);
                    break;
            }

            AchievementManager.CheckMatch(soldierController.matchCount);

            AchievementManager.CheckLongMatch(soldierController.longMatchCount);
        }
    }

    private void ShowChallengeResultWindow()
    {
        challengeResultWindow.Show(timeCounter, GameManager.getInstance().getKillCount());
        imageGrey.Show();
    }

    /// <summary>
    /// The continue price grows with continueCounter: 0 gives free, 1 gives the base cost, 2 gives
    /// 2.5 times truncated, and 3 gives 5 times. Any higher count leaves -1. With a base of 30, the
    /// second step would cost 75.
    /// </summary>
    private void ShowGameOverWindow()
    {

        int coins = -1;

        if (continueCounter == 0)
        {
            coins = 0;
        }
        else if (continueCounter == 1)
        {
            coins = GameManager.CONTINUE_COST_BASE;
        }
        else if (continueCounter == 2)
        {
            coins = (int)(GameManager.CONTINUE_COST_BASE * 2.5f);
        }
        else if (continueCounter == 3)
        {
            coins = GameManager.CONTINUE_COST_BASE * 5;
        }

        gameoverWindow.Show(coins);

        imageGrey.Show();
    }

    /// <summary>
    /// Fully hides the controls at the end of a battle, while PauseAll only disables the buttons.
    /// </summary>
    private void HideGUI()
    {

        buttonPause.gameObject.SetActive(false);

        buttonInfo.gameObject.SetActive(false);

        panelAbility.gameObject.SetActive(false);

    }

    /// <summary>
    /// Calls imageGrey.Clicked before bringing the controls back after a continue.
    /// </summary>
    private void ShowGUI()
    {

        imageGrey.Clicked();

        buttonPause.gameObject.SetActive(true);

        buttonInfo.gameObject.SetActive(true);

        panelAbility.gameObject.SetActive(true);

    }

    public void ClickedReturnToLevel()
    {
        SoundManager.getInstance().PlayPop();
        GameManager.getInstance().ReturnToLevels();
    }

    public void ClickedReturnToMainMenu()
    {
        SoundManager.getInstance().PlayPop();
        GameManager.getInstance().ReturnToMainMenu();
    }

    /// <summary>
    /// Pauses everything and resumes once the pause window is dismissed; the handler removes itself
    /// so a later pause does not resume twice.
    /// </summary>
    public void ClickedPause()
    {
        SoundManager.getInstance().PlayPop();

        PauseAll();

        GameMenuWindow.OnDismissEvent handler = null;

        handler = () =>
        {
            pauseWindow.OnDismiss -= handler;
            ResumeAll();
        };

        pauseWindow.OnDismiss += handler;

        pauseWindow.Show();

        imageGrey.Show(pauseWindow);
    }

    public void ClickedInfo()
    {
        SoundManager.getInstance().PlayPop();

        PauseAll();

        GameMenuWindow.OnDismissEvent handler = null;

        handler = () =>
        {
            infoWindow.OnDismiss -= handler;
            ResumeAll();
        };

        infoWindow.OnDismiss += handler;

        infoWindow.Show();

        imageGrey.Show(infoWindow);

    }

    private void PauseAll()
    {

        pause = true;
        homeController.Pause(true);
        soldierController.Pause(true);
        buttonInfo.interactable = false;
        buttonPause.interactable = false;
        panelAbility.gameObject.SetActive(false);

    }

    private void ResumeAll()
    {
        pause = false;
        homeController.Pause(false);
        soldierController.Pause(false);
        buttonPause.interactable = true;
        buttonInfo.interactable = true;
        panelAbility.gameObject.SetActive(true);

    }

    /// <summary>
    /// Resets the time buffer and starts the mode's timer: campaign counts down from GetGameTime,
    /// and challenge counts up from 0. It then schedules the battle simulation every 0.5 s and
    /// clouds every 60 s unless the cloud-removal upgrade is owned.
    /// </summary>
    public void StartGame()
    {
        timeDelta = 0.0f;

        switch (GameManager.getInstance().getMode())
        {

            case GameMode.CAMPAIGN:

                StartCoroutine(ShowGameMessage("Enemies Coming", true));

                IntroComplete();

                timeCounter = GameManager.getInstance().GetGameTime();

                textTimer.text = Util.ConvertSecondsToText(timeCounter);

                textTimer.gameObject.SetActive(true);

                break;

            case GameMode.CHALLENGE:

                StartCoroutine(ShowGameMessage("Level " + difficulty));

                timeCounter = 0;

                textTimer.text = Util.ConvertSecondsToText(timeCounter);

                textTimer.gameObject.SetActive(true);

                break;

        }

        InvokeRepeating("UpdateGameState", 0.5f, 0.5f);

        if (!GameManager.getInstance().getAbilityUpgrades().Contains(AbilityUpgrade.CLOUD_REMOVE))
        {

            InvokeRepeating("SpawnClouds", 0, 60);

        }

        // This subscription is added on every call. Extra calls to ShowGameOver do nothing once
        // the status is OVER.
        homeController.OnBattleLost += () =>
            {

                ShowGameOver();

            };

    }

    /// <summary>
    /// Restores play after a game over. Setting STARTED lets Update count again and lets the ending
    /// methods run again. Incrementing continueCounter raises the next price.
    /// </summary>
    public void Continue()
    {
        imageGrey.Clicked();
        continueCounter++;
        GameManager.getInstance().SetStatus(GameStatus.STARTED);
        homeController.Reinforce();
        homeController.Pause(false);
        soldierController.Pause(false);
        soldierController.SpawnJeeps();
        ShowGUI();
    }


	/// <summary>
	/// Only in campaign mode with exactly one owned country, this queues two hint messages 5
	/// seconds into the battle.
	/// </summary>
	private void IntroComplete() {

		var messages = new List<string>();

		if (GameManager.getInstance().getMode() == GameMode.CAMPAIGN) {

			if (PlayerProfile.getInstance().GetMyCountries().Count == 1) {

				messages.Add("Enemy soldiers are stronger and a bit faster than before.");
				messages.Add("Be sure to upgrade your troops over time.");
				StartCoroutine (ShowTutorialMessage (messages, 5f));

			}

		}
	}

    /// <summary>
    /// Waits, then pauses the scene and the soldiers until the dialog is dismissed.
    /// </summary>
    private IEnumerator ShowTutorialCompleteMessage(string message, float waitTime)
    {

        yield return new WaitForSeconds(waitTime);

        DialogBox.OnDismissEvent handler = null;

        pause = true;

        soldierController.Pause(true);

        handler = () =>
        {

            dialogBox.OnDismiss -= handler;

            pause = false;

            soldierController.Pause(false);

        };

        dialogBox.OnDismiss += handler;

        dialogBox.Show(message);

    }

    /// <summary>
    /// Like ShowTutorialCompleteMessage, but it passes several messages to the dialog under one
    /// dismiss handler.
    /// </summary>
    private IEnumerator ShowTutorialMessage(List<string> messages, float waitTime)
    {

        yield return new WaitForSeconds(waitTime);

        pause = true;

        soldierController.Pause(true);

        DialogBox.OnDismissEvent handler = null;

        handler = () =>
        {

            dialogBox.OnDismiss -= handler;

            pause = false;

            soldierController.Pause(false);

        };

        dialogBox.OnDismiss += handler;

        foreach (string message in messages)
        {
            dialogBox.Show(message);
        }

    }

    /// <summary>
    /// Pauses for a tip. When a transform is given, it is moved to z -9 while the dialog shows, and
    /// its original z, kept in zAxis, is restored on dismiss.
    /// </summary>
    public void PauseAndShowTip(string message, Transform transform = null)
    {

        pause = true;

        soldierController.Pause(true);

        var zAxis = 0.0f;

        if (transform != null)
        {
            zAxis = transform.position.z;
            transform.position = new Vector3(transform.position.x, transform.position.y, -9);
        }

        DialogBox.OnDismissEvent handler = null;

        handler = () =>
        {

            dialogBox.OnDismiss -= handler;

            pause = false;

            if (transform != null)
            {
                transform.position = new Vector3(transform.position.x, transform.position.y, zAxis);
            }

            soldierController.Pause(false);

        };

        dialogBox.OnDismiss += handler;

        dialogBox.Show(message);

    }

    /// <summary>
    /// Waits 1 second, resets the text to full size and opacity, and replays the message tween,
    /// with an optional voice line.
    /// </summary>
    private IEnumerator ShowGameMessage(string msg, bool playVoice = false)
    {

        yield return new WaitForSeconds(1.0f);

        ResetMessage();

        textIntro.text = msg;

        sequenceMessage.Restart(true);

        if (playVoice)
        {
            SoundManager.getInstance().PlayVoiceGetReady();
        }
    }

    private void ResetMessage()
    {

        textIntro.transform.localScale = new Vector3(10.0f, 10.0f, 1.0f);

        textIntro.color = new Color(textIntro.color.r, textIntro.color.g, textIntro.color.b, 1.0f);
    }

    private void HideMessage()
    {
        textIntro.color = new Color(textIntro.color.r, textIntro.color.g, textIntro.color.b, 0.0f);
    }

    /// <summary>
    /// True whenever the dialog box is on screen, whatever it was opened for.
    /// </summary>
    public bool IsTutorialOn()
    {
        return dialogBox.IsOnScreen();
    }

    /// <summary>
    /// The local difficulty comes from GameManager, not the challenge field. When it is above 0, 2
    /// to 5 clouds are spawned, since the integer Random.Range excludes 6.
    /// </summary>
    private void SpawnClouds()
    {

        int difficulty = GameManager.getInstance().getDifficulty();

        if (difficulty > 0)
        {

            int cloudCount = Random.Range(2, 6);

            for (int i = 0; i < cloudCount; i++)
            {
                // Each cloud starts after its own random 0 to 15 s delay and gets z 0.00, 0.01,
                // 0.02 and so on, so no two in one batch share a depth.
                StartCoroutine(SpawnCloud(Random.Range(0f, 15f), i * 0.01f));
            }
        }

    }

    /// <summary>
    /// Places the cloud at x = 1 or, with even chance, x = -1 with moveRight off, at a random
    /// height from 0 to 0.8. It then moves it by -2x, so a cloud starting at 1 moves by -2 and one
    /// at -1 moves by 2.
    /// </summary>
    private IEnumerator SpawnCloud(float delay, float z)
    {


        yield return new WaitForSeconds(delay);

        var cloud = Instantiate<GameCloud>(cloudPrefab);

        float x = +1f;

        if (Random.Range(0, 2) == 0)
        {
            x = -x;
            cloud.moveRight = false;
        }

        float y = Random.Range(0f, 0.8f);

        cloud.transform.position = new Vector3(x, y, z);

        cloud.Move(-2f*x);
    }

}
