/*
 * Callback signatures for globe events on countries, provinces, cities, clicks and rectangle
 * selection; country and province events carry an index plus a region index.
 */
using UnityEngine;

namespace WPM
{
    public delegate void OnCountryEvent(int countryIndex, int regionIndex);
    /// <summary>
    /// The ref flag lets a handler pass a decision back to the invoker.
    /// </summary>
    public delegate void OnCountryBeforeEnter(int countryIndex, int regionIndex, ref bool ignoreCountry);

    public delegate void OnProvinceEvent(int provinceIndex, int regionIndex);
    public delegate void OnProvinceBeforeEnter(int provinceIndex, int regionIndex, ref bool ignoreProvince);

    public delegate void OnGlobeEvent(Vector3 sphereLocation);

    public delegate void OnGlobeClickEvent(Vector3 sphereLocation, int mouseButtonIndex);

    public delegate void OnRectangleSelectionEvent(Vector3 startPosition, Vector3 endPosition, bool finishedSelection);

    public delegate void OnCityEvent(int cityIndex);
}
