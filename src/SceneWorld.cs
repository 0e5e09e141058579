/*
 * Controller for the globe scene. The camera opens at a wide field of view and zooms in. Owned
 * countries are tinted by star count, and entering a country selects it in red. The Buy, Buy Life,
 * Training, Level and pie chart actions open modal windows behind a grey overlay; if another
 * window is open, it is closed first and the new one appears after its OnCloseComplete. The close
 * handlers of each window restore the main buttons and hide the coin and life bars. Helper methods
 * fly to countries or cities and draw random arcs or an animated marker on the globe.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using DG.Tweening;
using WPM;

public class SceneWorld : MonoBehaviour {
	
	public WorldMapGlobe map;
	public ImageGrey imageGrey;
	public CoinBar coinBar;
	public LifeBar lifeBar;
	public LevelWindow levelWindow;
	public TrainingWindow trainingWindow;
	public Button buttonBack;
	public Button buttonTraining;
	public Button buttonCountryNames;
	public Button buttonLevel;
	public Text textTarget;
	public BuyWindow buyWindow;
	public BuyLifeWindow buyLifeWindow;
	public PieChartWindow pieChartWindow;
	public PieChartButton pieChartButton;
	public PanelLoading panelLoading;
	
	private bool animatingField;
	private string selectedCountry = string.Empty;
	// Use this for initialization
	void Awake () {
		if (AppManager.getInstance().IsLoadingOn()) {
			panelLoading.Dismiss();
		}
		// The view starts at 120 degrees; Update lowers it to 60.
		Camera.main.fieldOfView = 120;
		animatingField = true;
	}
	
	void Start () {

		int myCountriesCount = PlayerProfile.getInstance().GetMyCountries().Count;
		// The rate popup appears at every multiple of ten owned countries (10, 20, …), but not
		// with zero and not once the disabling key exists.
		if (!PlayerPrefs.HasKey("RatePopupDisabled") && myCountriesCount > 0 && myCountriesCount % 10 == 0) {
			AppManager.getInstance().ShowRatePopup();
		}
    	
		trainingWindow.OnClose += () =>
		{
			ShowButtons();
			coinBar.Hide();
			lifeBar.Hide();
		};
    	
		buyWindow.OnClose += () =>
		{
			ShowButtons();
			coinBar.Hide();
			lifeBar.Hide();
		};
    	
		buyLifeWindow.OnClose += () =>
		{
			ShowButtons();
			coinBar.Hide();
			lifeBar.Hide();
		};
    	
		levelWindow.OnClose += () =>
		{
			ShowButtons();
			coinBar.Hide();
			lifeBar.Hide();
		};
    	
		// Every country is painted grey first. Owned countries are then repainted: yellow-green
		// with at least 3 stars, yellow otherwise.
		foreach (Country country in map.countries) {
			map.ToggleCountrySurface (map.GetCountryIndex(country.name), true, Color.grey);
		}
		foreach (CountryInfo myCountry in PlayerProfile.getInstance().GetMyCountries()) {
			Color color;
			if (myCountry.stars >= 3) {
				color = new Color32(173, 255, 47, 255);
			} else {
				color = Color.yellow;
			}
			map.ToggleCountrySurface (map.GetCountryIndex(myCountry.name), true, color);
		}
    	
		// Assign a method to be invoked when the user enters a country:
		map.OnCountryEnter += (int index, int regionIndex) =>
		{
			// The previous selection gets its normal colour back before the new country turns red.
			// Level becomes usable once something is selected.
			string countryName = map.countries [index].name;
			textTarget.text = countryName;
			ClearSelectedCountry();
			selectedCountry = countryName;
			map.ToggleCountrySurface (countryName, true, Color.red);
			buttonLevel.interactable = true;
		};
    	
		ShowButtons();
	}
	
	/// <summary>
	/// Restores grey, then the owned colour if the player owns the country. With no selection,
	/// nothing happens.
	/// </summary>
	private void ClearSelectedCountry() {
		if (selectedCountry.Length > 0) {
			map.ToggleCountrySurface (selectedCountry, true, Color.grey);
			foreach (CountryInfo countryInfo in PlayerProfile.getInstance().GetMyCountries()) {
				if (countryInfo.name.Equals (selectedCountry)) {
					Color color;
					if (countryInfo.stars >= 3) {
						color = new Color32 (173, 255, 47, 255);
					} else {
						color = Color.yellow;
					}
					map.ToggleCountrySurface (selectedCountry, true, color);
					break;
				}
			}
		}
	}

	void Update () {
		if (animatingField) {
			// One degree per frame, so 120 reaches 60 after 60 frames, whatever the frame rate.
			if (Camera.main.fieldOfView > 60) {
				Camera.main.fieldOfView --;
			} else {
				Camera.main.fieldOfView = 60;
				animatingField = false;
			}
		}
	}
	
	private void FlyToCountry (string countryName) {
		int countryIndex = map.GetCountryIndex(countryName);
		map.FlyToCountry(countryIndex);
		// The country blinks between black and green 4 times, 0.2 s each.
		map.BlinkCountry (countryIndex, Color.black, Color.green, 4, 0.2f);
	}
	
	private void FlyToCity (string cityName) {
		map.FlyToCity(cityName);
	}
	
	private void AddTrajectories () {
		// Draws five arcs between random pairs of cities in random light colours.
		for (int k=0;k<5;k++) {
			// Choose 2 random cities:
			int cityIndex1 = Random.Range(0, map.cities.Count);
			int cityIndex2 = Random.Range(0, map.cities.Count);
			
			// Get cities position:
			Vector3 startPos = map.cities[cityIndex1].unitySphereLocation;
			Vector3 endPos = map.cities[cityIndex2].unitySphereLocation;
			
			// Draw the line:
			Color color = new Color(Random.Range(0.5f,1f), Random.Range(0.5f, 1f), Random.Range(0.5f, 1f));
			float arc = Random.Range(0f, 0.5f);
			float animationTime = 4;
			float lineWidth = 0.0025f;
			float laziness = 2;
			
			map.AddLine (startPos, endPos, color, arc, animationTime, lineWidth, laziness);
		}
	}
	
	private void FireBullet () {
		GameObject movingObject = GameObject.CreatePrimitive(PrimitiveType.Sphere);
		movingObject.GetComponent<Renderer>().material.color = Color.yellow;
		// Use the current map location as trajectory starting point:
		Vector3 startPos = map.GetCurrentMapLocation();
		// Get a random city as trajectory end point:
		int cityIndex = Random.Range (0, map.cities.Count);
		Vector3 endPos = map.cities [cityIndex].unitySphereLocation;
		// The sphere is animated from the current map location toward a random city.
		StartCoroutine (AnimateBullet (movingObject, 0.01f, startPos, endPos));
	}
	
	IEnumerator AnimateBullet (GameObject sphere, float scale, Vector3 startPos, Vector3 endPos, float duration = 3f, float arc = 0.25f) {
		map.AddLine (startPos, endPos, Color.red, arc, duration, 0.002f, 0.1f);
		map.FlyToLocation(endPos, duration);
		// Progress uses wall-clock Time.time rather than a frame count, so the marker finishes
		// after duration seconds.
		float bulletFireTime = Time.time;
		float elapsed = Time.time - bulletFireTime;
		while (elapsed < duration) {
			float t = elapsed / duration;
			// The interpolated point is renormalized to radius 0.5 to stay on the globe surface.
			// Altitude peaks at mid-flight: with the defaults, t = 0.5 gives 0.25 / 0.01 = 25.
			Vector3 pos = Vector3.Lerp (startPos, endPos, t).normalized * 0.5f;
			float altitude = Mathf.Sin(t * Mathf.PI) * arc / scale;
			
			map.AddMarker(sphere, pos, scale, true, altitude, false);
			yield return new WaitForFixedUpdate();
			elapsed = Time.time - bulletFireTime;
			
		}
		// The sphere is destroyed once the flight time has passed.
		Destroy (sphere);
	}
	
	public void ClickedBack() {
		SoundManager.getInstance().PlayPop();
		AppManager.getInstance().LoadMainMenu();
	}
	
	public void ClickedBuy() {
		// Nothing happens if the coin window is already shown.
		if (buyWindow.IsOnScreen ()) {
			return;
		}
		SoundManager.getInstance().PlayPop();
		// Like ClickedBuyLife: an open training, level or buy-life window closes first.
		MenuWindow openWindow = trainingWindow.IsOnScreen () ? (MenuWindow) trainingWindow : levelWindow.IsOnScreen () ? levelWindow : buyLifeWindow.IsOnScreen () ? buyLifeWindow : null;
		// The open window closes first, and the coin window appears only when that close finishes.
		// The handler removes itself, so it runs once. The grey overlay is shown at once either
		// way.
		if (openWindow != null) {
			openWindow.CloseOnly();
			MenuWindow.OnCloseCompleteEvent handler = null;
			handler += () =>
			{
				openWindow.OnCloseComplete -= handler;
				HideButtons();
				coinBar.Show();
				lifeBar.Show();
				buyWindow.Show();
			};
			openWindow.OnCloseComplete += handler;
		} else {
			HideButtons();
			coinBar.Show();
			lifeBar.Show();
			buyWindow.Show();
		}
		imageGrey.Show(buyWindow);
	}
	
	public void ClickedBuyLife() {
		// Does nothing if the window is already open or lives are already at their initial
		// maximum.
		if (buyLifeWindow.IsOnScreen () || PlayerProfile.getInstance().getLives() >= PlayerProfile.INITIAL_LIVES) {
			return;
		}
		SoundManager.getInstance().PlayPop();
		// Only one of training, coin or level windows is closed before the buy-life window
		// appears, checked in that order.
		if (trainingWindow.IsOnScreen ()) {
			trainingWindow.CloseOnly();
			MenuWindow.OnCloseCompleteEvent handler = null;
			handler += () =>
			{
				trainingWindow.OnCloseComplete -= handler;
				HideButtons();
				coinBar.Show();
				lifeBar.Show();
				buyLifeWindow.Show();
			};
			trainingWindow.OnCloseComplete += handler;
		} else if (buyWindow.IsOnScreen ()) {
			buyWindow.CloseOnly();
			MenuWindow.OnCloseCompleteEvent handler = null;
			handler += () =>
			{
				buyWindow.OnCloseComplete -= handler;
				HideButtons();
				coinBar.Show();
				lifeBar.Show();
				buyLifeWindow.Show();
			};
			buyWindow.OnCloseComplete += handler;
		} else if (levelWindow.IsOnScreen ()) {
			levelWindow.CloseOnly();
			MenuWindow.OnCloseCompleteEvent handler = null;
			handler += () =>
			{
				levelWindow.OnCloseComplete -= handler;
				HideButtons();
				coinBar.Show();
				lifeBar.Show();
				buyLifeWindow.Show();
			};
			levelWindow.OnCloseComplete += handler;
		} else {
			HideButtons();
			coinBar.Show();
			lifeBar.Show();
			buyLifeWindow.Show();
		}
		imageGrey.Show(buyLifeWindow);
	}
	
	public void ClickedTraining() {
		SoundManager.getInstance().PlayPop();
		HideButtons();
		imageGrey.Show(trainingWindow);
		trainingWindow.Show();
		coinBar.Show();
		lifeBar.Show();
	}
	
	public void ClickedPieChart() {
		// The overlay handler removes itself, so a single tap on the grey area hides the chart and
		// restores the buttons.
		ImageGrey.OnClickEvent handler = null;
		handler = () =>
		{
			imageGrey.OnClick -= handler;
			ShowButtons();
			pieChartWindow.Hide ();
		};
		imageGrey.OnClick += handler;
		imageGrey.Show();
		HideButtons();
		// The chart animates out from the pie button's height.
		pieChartWindow.Show (pieChartButton.transform.localPosition.y);
	}
	
	private void ShowButtons () {
		buttonBack.gameObject.SetActive (true);
		buttonLevel.gameObject.SetActive(true);
		// Back and Level are always shown, but Training and the pie chart need at least one owned
		// country.
		if (PlayerProfile.getInstance().GetMyCountries().Count > 0) {
			buttonTraining.gameObject.SetActive (true);
			pieChartButton.gameObject.SetActive (true);
		}
	}
	
	private void HideButtons () {
		buttonBack.gameObject.SetActive (false);
		buttonLevel.gameObject.SetActive(false);
		buttonTraining.gameObject.SetActive (false);
		pieChartButton.gameObject.SetActive (false);
	}
	
	public void ClickedCountryNames () {
		map.showCountryNames = !map.showCountryNames;
	}
	
	public void ClickedLevel() {
		// Without a selected country, tapping Level does nothing.
		if (selectedCountry.Length > 0) {
			HideButtons();
			coinBar.Show();
			lifeBar.Show();
			levelWindow.Show(selectedCountry);
			imageGrey.Show(levelWindow);
		}
	}
}
