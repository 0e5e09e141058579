using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The world map: the globe, its windows and bars.</summary>
		public static void BuildWorld()
		{
		}
	}
}
