using UnityEngine;
using UnityEngine.UI;

public class GameInfoWindow : MenuWindow
{
    // Use this for initialization
    private void Start()
    {
        posY = -40;
        // Hides at 1500 rather than the default 1200.
        posY_hide = 1500;

    }
}
