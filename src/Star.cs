/*
 * Shows one rating star. Init shows or hides the filled image at once, while Fill pops it in from
 * zero after a delay and plays a sound at that same delay.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Star : MonoBehaviour
{

	private static float ANIMATION_TIME = 0.75f;

	public Image imageStar;
	public Image imageEmpty;

	public void Init( bool filled )
	{
		imageStar.gameObject.SetActive( filled );
	}

	public void Fill( float delay )
	{
		imageStar.gameObject.SetActive( true );
		imageStar.transform.DOScale( Vector3.zero, ANIMATION_TIME )
			.SetEase( Ease.OutBack )
				.From()
				.SetDelay( delay );
		this.Invoke( "PlaySound", delay );
	}

	private void PlaySound()
	{
		SoundManager.getInstance().PlayWaterDrop();
	}
}
