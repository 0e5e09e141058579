/*
 * Level-complete panel. Show pays the coin award at once, records the level and logs analytics. It
 * then runs timed effects: star fills, per-star bonus labels, 15 fireworks and sometimes an ad.
 * The Star children gathered in Start must number at least numOfStars.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Analytics;

public class LevelCompleteWindow : ResultWindow 
{
	private static readonly int REWARD_BASE = 5;
	private static readonly float ANIMATION_TIME_SHOW = 0.8f;

	public Image imageCoin;
	public Text textAward;
	public ParticleSystem firework;

	private int awardLevel;
	private List<Star> stars = new List<Star>();
	private int numOfStars;
	/// <summary>
	/// This counts the bonus labels shown so far, starting at 1.
	/// </summary>
	private int starCounter = 1;

	public void Start()
	{
		foreach (Star star in GetComponentsInChildren<Star>())
		{
			stars.Add(star);
		}

		imageCoin.gameObject.SetActive(false);
		textAward.gameObject.SetActive(false);
	}

	protected override string getShareMessage()
	{
		return "I just took over " + GameManager.getInstance().GetCurrentCountry() + " in #ArmyCrush 2! Try to top me " + AppManager.APP_URL;
	}

	public void Show(int numOfStars)
	{
		SoundManager.getInstance().PlayGameWon();
		SoundManager.getInstance().PlayFireworks();
		awardLevel = GameManager.getInstance().getDifficulty() + 1;
		// The award is stars × 5 × (difficulty + 1). For example, 3 stars at difficulty 1 gives 3
		// × 5 × 2 = 30.
		int award = numOfStars * REWARD_BASE * awardLevel;
		PlayerProfile.getInstance().AwardCoins(award);
		PlayerProfile.getInstance().CompleteLevel(GameManager.getInstance().GetCurrentCountry(), numOfStars);
		
		Analytics.CustomEvent("levelComplete", new Dictionary<string, object>
		{
			{ "countries", PlayerProfile.getInstance().GetMyCountries().Count },
			{ "stars", numOfStars },
			{ "coins", award },
		});
		
		float delay = 0.3f;

		for (int i=0; i<numOfStars; i++)
		{
			// Stars fill 0.75 s apart, starting at 1.05 s, and each bonus label is timed to its
			// star.
			delay += 0.75f;
			stars[i].Fill(delay);
			Invoke("AwardCoinsBonus", delay);
		}

		transform.DOLocalMoveY(0, ANIMATION_TIME_SHOW)
				 .SetEase(Ease.OutElastic);

		// Show a few fireworks
		for (int i=0; i<15; i++)
		{
			// Each firework gets its own random delay within the first 8 seconds.
			Invoke("SpawnFirework", Random.Range(0f, 8f));
		}

		// Display an ad for some of the wins
		if (PlayerProfile.getInstance().GetMyCountries().Count > 5)
		{
			// Integer Random.Range excludes its max, so this is a 50% chance; it applies only once
			// the player holds more than five countries.
			if (Random.Range(0, 2) == 0)
			{
				Invoke("PlayAd", 3);
			}
		}
	}

	private void AwardCoinsBonus()
	{
		SoundManager.getInstance().PlayCashGain();
		// The label shows a running total. At awardLevel 2, three stars show +10, +20 and then
		// +30, which matches the amount awarded in Show.
		textAward.text = "+" + (awardLevel * starCounter * REWARD_BASE);
		starCounter++;
		textAward.gameObject.SetActive(true);
		textAward.transform.DOScale(new Vector3(0, 0, 1), 0.5f)
			.SetEase(Ease.OutBack)
			.From();

		imageCoin.gameObject.SetActive(true);
	}

	private void SpawnFirework()
	{
		SoundManager.getInstance().PlayFirework();
		// The spawn point is random within x -0.4 to 0.4 and y 0 to 0.8, at z 0.
		float x = Random.Range(-0.4f, 0.4f);
		float y = Random.Range(0f, 0.8f);
		ParticleSystem fw = Instantiate(firework, new Vector3(x, y, 0), Quaternion.identity);
		fw.Play();
	}

	private void PlayAd()
	{
		if (UnityEngine.Advertisements.Advertisement.IsReady())
		{
			UnityEngine.Advertisements.Advertisement.Show();
		}
	}
}
