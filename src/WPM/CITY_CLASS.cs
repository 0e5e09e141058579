/*
 * Ranks a city as plain city, region capital or country capital.
 */
using UnityEngine;

namespace WPM
{
    public enum CITY_CLASS
    {
        CITY = 1, REGION_CAPITAL = 2, COUNTRY_CAPITAL = 4
    }
}
