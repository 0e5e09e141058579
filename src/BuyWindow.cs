/*
 * Shows the coin packs for sale and passes each tap on to AppManager's purchase flow. Start fills
 * the four reward labels. Each ClickedBuyN plays a pop and requests the matching pack; what
 * happens after the purchase request is up to AppManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyWindow : MenuWindow {

    public Text textReward1;
    public Text textReward2;
    public Text textReward3;
    public Text textReward4;

    // Use this for initialization
    void Start () {

        // This is the vertical rest position that MenuWindow.Show slides the window to.
        posY = -70;
        
        // Each label shows the coins that AppManager awards for its pack.
        textReward1.text = AppManager.PACKAGE_1_REWARD.ToString();
        textReward2.text = AppManager.PACKAGE_2_REWARD.ToString();
        textReward3.text = AppManager.PACKAGE_3_REWARD.ToString();
        textReward4.text = AppManager.PACKAGE_4_REWARD.ToString();

    }
    
    public void ClickedBuy1()
    {
        SoundManager.getInstance().PlayPop();

        // Buttons 2 to 4 below follow the same pattern, each with its own pack id.
        AppManager.getInstance().BuyItem(AppManager.PACKAGE_1);
        
    }

    public void ClickedBuy2()
    {
        SoundManager.getInstance().PlayPop();

        AppManager.getInstance().BuyItem(AppManager.PACKAGE_2);

    }

    public void ClickedBuy3()
    {
        SoundManager.getInstance().PlayPop();

        AppManager.getInstance().BuyItem(AppManager.PACKAGE_3);
 
    }

    public void ClickedBuy4()
    {
        SoundManager.getInstance().PlayPop();

        AppManager.getInstance().BuyItem(AppManager.PACKAGE_4);

    }

}
