/*
 * Shows challenge-mode results. The panel slides in with an elastic ease, then time, kills and
 * their sum as the score appear one after another, each with a woosh and a pop-in scale. The share
 * message uses the same sum.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Analytics;

public class ChallengeResultWindow : ResultWindow 
{

	private static readonly float ANIMATION_TIME_SHOW = 0.8f;
	private static readonly float ANIMATION_TIME_SHOW_TEXT = 0.4f;

	public Text textTime;
	public Text textKills;
	public Text textScore;

	private int time;
	private int kills;

	/// <summary>
	/// The labels start hidden so the timed reveals in Show can turn them on one at a time.
	/// </summary>
	public void Start()
	{
		textTime.gameObject.SetActive(false);
		textKills.gameObject.SetActive(false);
		textScore.gameObject.SetActive(false);
	}

	protected override string getShareMessage()
	{
		// The score is time plus kills. For example, time 40 and kills 12 share a score of 52.
		return "I scored " + (time + kills) + " in #ArmyCrush 2! Try to top me " + AppManager.APP_URL;
	}
	
	public void Show(int time, int kills)
	{
		SoundManager.getInstance().PlayGameWon();
		transform.DOLocalMoveY(0, ANIMATION_TIME_SHOW)
			.SetEase(Ease.OutElastic);

		this.time = time;
		this.kills = kills;

		// The reveals fire at 0.8, 1.6 and 2.4 s after Show, so the first one lands just as the
		// slide-in ends.
		Invoke("ShowTime", ANIMATION_TIME_SHOW);
		Invoke("ShowKills", ANIMATION_TIME_SHOW * 2);
		Invoke("ShowScore", ANIMATION_TIME_SHOW * 3);
	}

	private void ShowTime()
	{
		SoundManager.getInstance().PlayWoosh();
		textTime.text = time.ToString();
		textTime.gameObject.SetActive(true);
		textTime.transform.DOScale(Vector3.zero, ANIMATION_TIME_SHOW_TEXT)
			.SetEase(Ease.OutBack)
			.From();
	}

	private void ShowKills()
	{
		SoundManager.getInstance().PlayWoosh();
		textKills.text = kills.ToString();
		textKills.gameObject.SetActive(true);
		textKills.transform.DOScale(Vector3.zero, ANIMATION_TIME_SHOW_TEXT)
			.SetEase(Ease.OutBack)
			.From();
	}

	private void ShowScore()
	{
		SoundManager.getInstance().PlayWoosh();
		int score = time + kills;
		textScore.text = score.ToString();
		textScore.gameObject.SetActive(true);
		textScore.transform.DOScale(Vector3.zero, ANIMATION_TIME_SHOW_TEXT)
			.SetEase(Ease.OutBack)
			.From();
	}
}
