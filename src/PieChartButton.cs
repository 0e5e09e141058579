/*
 * Fills a green circle image with the fraction of globe countries the player owns, computed once
 * at Start.
 */
using UnityEngine;

using WPM;

public class PieChartButton : MonoBehaviour {

	public UnityEngine.UI.Image imageCircleGreen;
	public WorldMapGlobe worldMap;

	void Start () {
		float ownedShare = (float)PlayerProfile.getInstance().GetMyCountries().Count / worldMap.countries.Length; 
		imageCircleGreen.fillAmount = ownedShare;
	}
}
