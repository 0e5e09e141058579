/*
 * A truck drives 1.5 units left or right over 4–6 s with spinning wheels and shows a speech bubble
 * after 1–3 s. Tapping it shrinks it away and raises OnClick. Touching a living SoldierEnemy makes
 * it lurch back, then dash 2 units onward with a dust effect. Each of these ends in Destroy. Walk
 * must run before a tap or collision, because both kill the sequences Walk creates.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class Truck : MonoBehaviour
{
	private static readonly float ANIMATION_TIME_WALK = 4f;
	private static readonly float ANIMATION_DISTANCE_WALK = 1.5f;
	private static readonly float ANIMATION_TIME_FADE_OUT = 0.3f;

	public delegate void OnClickEvent();
	public event OnClickEvent OnClick;

	public tk2dSprite sprite;
	public tk2dSprite spriteWheelFront;
	public tk2dSprite spriteWheelBack;
	public GameObject dialog;
	public ParticleSystem particleDashLeft;
	public ParticleSystem particleDashRight;

	private Sequence sequenceWheel;
	private Sequence sequenceMove;
	private Direction direction;

	void Start()
	{
		dialog.transform.localScale = Vector3.zero;
		Invoke("ShowDialog", Random.Range(1f, 3f));
	}

	public void Walk(Direction direction)
	{
		this.direction = direction;
		// Wheel spin per loop, in degrees. It is negated when moving right so the wheels turn the
		// other way.
		float rot = 1500;

		if (direction == Direction.LEFT)
		{
			sequenceMove = DOTween.Sequence()
				.OnComplete(() => Destroy());
			sequenceMove.Append(transform.DOLocalMoveX(transform.localPosition.x - ANIMATION_DISTANCE_WALK, Random.Range(ANIMATION_TIME_WALK, ANIMATION_TIME_WALK * 1.5f))
				.SetEase(Ease.Linear));
		}
		else
		{
			// Facing right mirrors the wheels' x offsets and flips the body sprite.
			rot = -rot;
			spriteWheelFront.transform.localPosition = 
				new Vector3(-spriteWheelFront.transform.localPosition.x, 
							spriteWheelFront.transform.localPosition.y, 
							spriteWheelFront.transform.localPosition.z);
			spriteWheelBack.transform.localPosition = 
				new Vector3(-spriteWheelBack.transform.localPosition.x, 
							spriteWheelBack.transform.localPosition.y, 
							spriteWheelBack.transform.localPosition.z);
			sprite.FlipX = true;

			sequenceMove = DOTween.Sequence()
				.OnComplete(() => Destroy());
			sequenceMove.Append(transform.DOLocalMoveX(transform.localPosition.x + ANIMATION_DISTANCE_WALK, Random.Range(ANIMATION_TIME_WALK, ANIMATION_TIME_WALK * 1.5f))
				.SetEase(Ease.Linear));
		}

		// The wheel sequence loops forever, 10 s per loop. Incremental loops keep adding rotation
		// each cycle instead of resetting.
		sequenceWheel = DOTween.Sequence()
			.SetLoops(-1, LoopType.Incremental);
		sequenceWheel.Insert(0, spriteWheelFront.transform.DORotate(new Vector3(0, 0, spriteWheelFront.transform.rotation.z + rot), 10, RotateMode.FastBeyond360))
			.SetEase(Ease.Linear);
		sequenceWheel.Insert(0, spriteWheelBack.transform.DORotate(new Vector3(0, 0, spriteWheelBack.transform.rotation.z + rot), 10, RotateMode.FastBeyond360))
			.SetEase(Ease.Linear);
	}

	void OnTriggerEnter(Collider col)
	{
		SoldierEnemy enemy = col.gameObject.GetComponent<SoldierEnemy>();

		if (enemy != null && !enemy.IsKilled())
		{
			// Disabling the collider stops further triggers, so this reaction runs only once.
			GetComponent<Collider>().enabled = false;

			sequenceMove.Kill();
			sequenceWheel.Kill();

			// The truck shifts 0.08 against its direction of travel. When moving left, x becomes
			// -0.08, so the position rises by 0.08.
			float x = 0.08f;

			if (direction == Direction.LEFT)
			{
				x = -x;
			}

			transform.DOMoveX(transform.position.x - x, 0.3f)
				.OnComplete(() => RunAway());
		}
	}

	void OnMouseDown()
	{
		// Cancelling the pending bubble keeps it from popping up while the truck shrinks away.
		CancelInvoke("ShowDialog");
		FadeOut();

		if (OnClick != null)
		{
			OnClick();
		}
	}

	private void ShowDialog()
	{
		dialog.transform.DOScale(Vector3.one, 0.5f)
			.SetEase(Ease.OutBack);
	}

	private void RunAway()
	{
		SoundManager.getInstance().PlayBananaPeelSlip();

		float x = 2;

		if (direction == Direction.LEFT)
		{
			x = -x;
			// Moving the dust effect onto the truck's parent means it is not destroyed along with
			// the truck. A left-moving truck uses the right-side dust.
			particleDashRight.transform.parent = transform.parent;
			particleDashRight.Play();
		}
		else
		{
			particleDashLeft.transform.parent = transform.parent;
			particleDashLeft.Play();
		}

		// The truck dashes 2 units in its direction of travel over 2 s, then destroys itself.
		transform.DOMoveX(transform.position.x + x, 2)
			.SetEase(Ease.OutExpo)
			.OnComplete(() => Destroy());
	}

	private void FadeOut()
	{
		GetComponent<Collider>().enabled = false;

		sequenceMove.Kill();
		sequenceWheel.Kill();

		transform.DOScale(Vector3.zero, ANIMATION_TIME_FADE_OUT)
			.SetEase(Ease.InBack)
			.OnComplete(() => Destroy());
	}

	public void Destroy()
	{
		if (gameObject != null)
		{
			Destroy(gameObject);
		}
	}
}
