/*
 * Makes a cloud that shrinks to a random 75–100% of its size at Start. Move then drifts it
 * horizontally by x, with a small random vertical change, over 15–30 s before it removes itself.
 */
using UnityEngine;
using DG.Tweening;

public class GameCloud : MonoBehaviour {

	private static readonly float ANIMATION_TIME_MIN = 15f;
	private static readonly float ANIMATION_TIME_MAX = 30f;

	public bool moveRight = true;

	void Start () {
		transform.localScale = transform.localScale * Random.Range(0.75f, 1f);
	}

	public void Move (float x) {
		transform.DOMove(new Vector3(transform.position.x + x, transform.position.y + Random.Range(-0.2f, 0.2f), transform.position.z), Random.Range(ANIMATION_TIME_MIN, ANIMATION_TIME_MAX)).SetEase(Ease.Linear).OnComplete(Destroy);
	}

	/// <summary>
	/// The inner Destroy(gameObject) call takes one argument, so it resolves to Object.Destroy
	/// rather than to this method.
	/// </summary>
	void Destroy() {
		if (gameObject != null) {
			Destroy(gameObject);
		}
	}
}
