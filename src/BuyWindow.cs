using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Store window listing four coin packs.
/// </summary>
public class BuyWindow : MenuWindow {

    public Text textReward1;
    public Text textReward2;
    public Text textReward3;
    public Text textReward4;

    // Use this for initialization
    void Start () {

        posY = -70;
        
        // These labels are not tied to the product ids below; keep both in step when a pack
        // changes.
        textReward1.text = 1000.ToString();
        textReward2.text = 2200.ToString();
        textReward3.text = 6000.ToString();
        textReward4.text = 15000.ToString();

    }
    
    public void ClickedBuy1()
    {
        SoundManager.getInstance().PlayPop();

        // Product ids must match those registered in the store; AppManager runs the purchase.
        AppManager.getInstance().BuyItem("armycrush2.coins.small");
        
    }

    public void ClickedBuy2()
    {
        SoundManager.getInstance().PlayPop();

        AppManager.getInstance().BuyItem("armycrush2.coins.medium");

    }

    public void ClickedBuy3()
    {
        SoundManager.getInstance().PlayPop();

        AppManager.getInstance().BuyItem("armycrush2.coins.large");
 
    }

    public void ClickedBuy4()
    {
        SoundManager.getInstance().PlayPop();

        AppManager.getInstance().BuyItem("armycrush2.coins.deluxe");

    }

}
