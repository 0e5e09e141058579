// Stand-in for World Political Map Globe Edition's WorldMapGlobe: country data from countries.txt, remembered
// country colours, OnCountryEnter raised when the host points at a country; flying, blinking, lines and markers only log.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace WPM
{
	public class WorldMapGlobe : MonoBehaviour
	{
		private static Country[] loadedCountries;

		// Colour of each country whose surface is shown, by country index.
		private Dictionary<int, Color> surfaceColors = new Dictionary<int, Color>();
		private List<City> cityList = new List<City>();

		// Raised with (countryIndex, regionIndex) when the pointer enters a country.
		public event Action<int, int> OnCountryEnter;

		public bool showCountryNames { get; set; }

		// The 177 countries listed in countries.txt beside the program, loaded on first use.
		public Country[] countries
		{
			get
			{
				if (loadedCountries == null)
				{
					string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "countries.txt"));
					List<Country> list = new List<Country>();
					foreach (string line in lines)
					{
						string name = line.Trim();
						if (name.Length > 0)
						{
							list.Add(new Country(name));
						}
					}
					loadedCountries = list.ToArray();
				}
				return loadedCountries;
			}
		}

		public List<City> cities
		{
			get { return cityList; }
		}

		// -1 if no country has that name.
		public int GetCountryIndex(string countryName)
		{
			Country[] all = countries;
			for (int i = 0; i < all.Length; i++)
			{
				if (all[i].name == countryName)
				{
					return i;
				}
			}
			return -1;
		}

		public void ToggleCountrySurface(int countryIndex, bool visible, Color color)
		{
			if (countryIndex < 0 || countryIndex >= countries.Length)
			{
				Debug.Log("WorldMapGlobe: no country with index " + countryIndex);
				return;
			}
			if (visible)
			{
				surfaceColors[countryIndex] = color;
			}
			else
			{
				surfaceColors.Remove(countryIndex);
			}
		}

		public void ToggleCountrySurface(string countryName, bool visible, Color color)
		{
			int index = GetCountryIndex(countryName);
			if (index < 0)
			{
				Debug.Log("WorldMapGlobe: no country named " + countryName);
				return;
			}
			ToggleCountrySurface(index, visible, color);
		}

		// Host: the colour of a country's shown surface, or null when it is not shown.
		public Color? GetCountryColor(int index)
		{
			Color color;
			if (surfaceColors.TryGetValue(index, out color))
			{
				return color;
			}
			return null;
		}

		// Host: points at a country as a finger on the globe would; false if no country has that name.
		public bool PointAtCountry(string name)
		{
			int index = GetCountryIndex(name);
			if (index < 0)
			{
				return false;
			}
			if (OnCountryEnter != null)
			{
				OnCountryEnter(index, 0);
			}
			return true;
		}

		public void FlyToCountry(int countryIndex)
		{
			Debug.Log("WorldMapGlobe: fly to country " + countryIndex);
		}

		public void FlyToCity(string cityName)
		{
			Debug.Log("WorldMapGlobe: fly to city " + cityName);
		}

		public void FlyToLocation(Vector3 destination, float duration)
		{
			Debug.Log("WorldMapGlobe: fly to a location in " + duration + " s");
		}

		public void BlinkCountry(int countryIndex, Color color1, Color color2, float duration, float blinkingSpeed)
		{
			Debug.Log("WorldMapGlobe: blink country " + countryIndex);
		}

		public void AddLine(Vector3 start, Vector3 end, Color color, float arcElevation, float duration, float lineWidth, float fadeOutAfter)
		{
			Debug.Log("WorldMapGlobe: line added");
		}

		public void AddMarker(GameObject marker, Vector3 sphereLocation, float markerScale, bool isBillboard, float surfaceSeparation, bool baselineAtBottom)
		{
			Debug.Log("WorldMapGlobe: marker added");
		}

		public Vector3 GetCurrentMapLocation()
		{
			return Vector3.zero;
		}
	}
}
