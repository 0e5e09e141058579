/*
 * Lets the player trade coins for a single life from a popup window. Show disables the buy button
 * when coins fall short of the price. ClickedBuy refuses at the life cap; otherwise it deducts the
 * coins, grants a life, plays sound and heart effects and logs an analytics event.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuyLifeWindow : MenuWindow
{
    public Button buttonBuy;
    public Button buttonClose;
    public Text textMessage;

    private static readonly int COINS_PER_LIFE = 100;

    // Use this for initialization
    private void Start()
    {
        posY = 40;
    }

    public void ClickedBuy()
    {
        SoundManager.getInstance().PlayPop();

        // When lives are already at the cap, the tap only plays the pop sound and stops here.
        if (PlayerProfile.getInstance().getLives() >= PlayerProfile.INITIAL_LIVES)
            return;

        // Everything below depends on DeductCoins succeeding; with too few coins, no life is
        // awarded and no event is logged.
        if (PlayerProfile.getInstance().DeductCoins(COINS_PER_LIFE))
        {
            SoundManager.getInstance().PlayPickItem();
            PlayerProfile.getInstance().AwardLife();
            CameraBackground.getInstance().PlayHearts();

            var parameters = new Dictionary<string, object>();
            parameters.Add("countries", PlayerProfile.getInstance().GetMyCountries().Count);
            UnityEngine.Analytics.Analytics.CustomEvent("buyLife", parameters);
        }
    }

    /// <summary>
    /// This is declared with new, so it runs only when called through a BuyLifeWindow reference, as
    /// PageMainMenu does with its field.
    /// </summary>
    public new void Show()
    {

        base.Show();

        // Example: 99 coins against the 100 price greys the button out; 100 or more makes it
        // active again.
        if (PlayerProfile.getInstance().getCoins() < COINS_PER_LIFE)
        {
            buttonBuy.interactable = false;
            buttonBuy.image.color = Util.GetColorDisabled();

        }
        else
        {

            buttonBuy.interactable = true;
            buttonBuy.image.color = Color.white;
        }

    }
}
