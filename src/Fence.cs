/*
 * Gives a fence a short vertical jitter and a timed electricity effect. Other code can read that
 * effect's state through isElectricityOn.
 */
using UnityEngine;
using DG.Tweening;

public class Fence : MonoBehaviour {

	public tk2dSprite spriteElectricity;
	public tk2dSpriteAnimator animator;

	private Sequence sequenceFence;
	private bool electricity = false;

	void Awake() {
		// Targets are absolute offsets from the y captured here: y-0.01, y+0.02, y-0.01, y+0.02,
		// then back to y. Each step takes 0.1 s, so one shake lasts 0.5 s.
		sequenceFence = DOTween.Sequence().SetAutoKill(false);
		sequenceFence.Append(transform.DOLocalMoveY(transform.localPosition.y - 0.01f, 0.1f).SetEase(Ease.Linear));
		sequenceFence.Append(transform.DOLocalMoveY(transform.localPosition.y + 0.02f, 0.1f).SetEase(Ease.Linear));
		sequenceFence.Append(transform.DOLocalMoveY(transform.localPosition.y - 0.01f, 0.1f).SetEase(Ease.Linear));
		sequenceFence.Append(transform.DOLocalMoveY(transform.localPosition.y + 0.02f, 0.1f).SetEase(Ease.Linear));
		sequenceFence.Append(transform.DOLocalMoveY(transform.localPosition.y, 0.1f).SetEase(Ease.Linear));
		sequenceFence.Pause();
	}

	public void Shake () {
		// A shake requested mid-animation is dropped rather than restarting from the middle.
		if (! sequenceFence.IsPlaying()) {
			sequenceFence.Restart();
		}
	}

	public void ElectricityOn(float time) {
		electricity = true;
		animator.Play();
		spriteElectricity.gameObject.SetActive(true);
		// The effect turns off by itself after time seconds.
		Invoke("ElectricityOff", time);
	}

	void ElectricityOff() {
		electricity = false;
		animator.Stop();
		spriteElectricity.gameObject.SetActive(false);
	}

	public bool isElectricityOn() {
		return electricity;
	}
}
