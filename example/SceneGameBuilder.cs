using UnityEngine;
using UnityEngine.UI;

namespace Example
{
	public static partial class Scenes
	{
		/// <summary>The battle: SceneController with its windows, SoldierController, HomeController and their prefabs.</summary>
		public static void BuildGame()
		{
		}
	}
}
