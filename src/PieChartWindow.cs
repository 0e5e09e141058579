/*
 * Pie chart popup comparing owned countries with the rest of the globe. Start writes both
 * percentages and the circle fill. Show pops the window in from zero scale and from a given y
 * position, and Hide shrinks it back to zero.
 */
using UnityEngine;

using DG.Tweening;
using WPM;

public class PieChartWindow : MonoBehaviour {
	
	private static readonly float ANIMATION_ZOOM_IN = 0.5f;
	private static readonly float ANIMATION_ZOOM_OUT = 0.3f;
	
	public WorldMapGlobe worldMap;
	public UnityEngine.UI.Image imageCircleGreen;
	public UnityEngine.UI.Text textHome;
	public UnityEngine.UI.Text textEnemy;
	
	void Start () {
		float ownedShare = (float)PlayerProfile.getInstance().GetMyCountries().Count / worldMap.countries.Length; 
		// Both labels truncate the same value, so they always sum to 100. For example, a share of
		// 0.456 gives "45%" and "55%".
		textHome.text = ((int)(ownedShare * 100)) + "%";
		textEnemy.text = (100 - (int)(ownedShare * 100)) + "%";
		imageCircleGreen.fillAmount = ownedShare;
	}
	
	public void Show(float y) {
		gameObject.SetActive(true);
		transform.localScale = Vector3.one;
		// With From, the tween runs from zero scale to the scale of one set just before.
		transform.DOScale(Vector3.zero, ANIMATION_ZOOM_IN).From()
			.SetEase (Ease.OutBack);
		transform.DOLocalMoveY(y, ANIMATION_ZOOM_IN).From ();
	}
	
	public void Hide() {
		transform.DOScale(Vector3.zero, ANIMATION_ZOOM_OUT);
	}
	
}
