// Stand-in for World Political Map Globe Edition's Country, City and Region: plain data holders.
using UnityEngine;

namespace WPM
{
	public class Country
	{
		public string name;

		public Country(string name)
		{
			this.name = name;
		}
	}

	public class City
	{
		public Vector3 unitySphereLocation;
	}

	public class Region
	{
	}
}
