/*
 * Upgrade screen for walls, soldiers and cannons. Each button asks PlayerProfile to perform the
 * upgrade. On success it plays a matching sound and Refresh redraws levels, stats and prices; on
 * failure a dialog offers the coin store through SceneWorld. Refresh also runs from
 * MenuWindow.Show, so the screen is current whenever it opens.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrainingWindow : MenuWindow
{

    public SceneWorld sceneWorld;

    public Text textUpgradeWall;
    public Text textUpgradeSoldier;
    public Text textUpgradeCannon;

    public StatsIcon statsWallHP;
    public StatsIcon statsSoldierHP;
    public StatsIcon statsSoldierDamage;
    public StatsIcon statsCannonHP;
    public StatsIcon statsCannonSpeed;

    public Text textLevelWall;
    public Text textLevelSoldier;
    public Text textLevelCannon;

    Upgrade upgradeSelected;

    // Use this for initialization
    void Start()
    {
        // This is the rest height MenuWindow.Show slides the window to.
        posY = -70;

    }

    public void ClickedUpgradeWall()
    {
        SoundManager.getInstance().PlayPop();

        // Upgrade returns false when the upgrade did not happen, and the dialog text treats that
        // as a coin shortfall.
        bool success = PlayerProfile.getInstance().Upgrade(Upgrade.WALL);
        if (success)
        {
            SoundManager.getInstance().PlayHammer();
            // Redraws only on success, since nothing has changed otherwise.
            Refresh();
        }
        else
        {
            // The first button answers YesOk, which OnDialogClose turns into opening the coin
            // store.
            IOSDialog dialog = IOSDialog.Create("Oops", "You don't have enough coins!", "Get Coins", "Ok");
            dialog.OnComplete += OnDialogClose;
        }

    }

    public void ClickedUpgradeSoldier()
    {
        SoundManager.getInstance().PlayPop();

        bool success = PlayerProfile.getInstance().Upgrade(Upgrade.SOLDIER);
        if (success)
        {
            SoundManager.getInstance().PlayGunCocking();
            Refresh();
        }
        else
        {
            IOSDialog dialog = IOSDialog.Create("Oops", "You don't have enough coins!", "Get Coins", "Ok");
            // Uses the same dialog and the same OnDialogClose handler as the wall upgrade.
            dialog.OnComplete += OnDialogClose;
        }


    }

    public void ClickedUpgradeCannon()
    {
        SoundManager.getInstance().PlayPop();

        bool success = PlayerProfile.getInstance().Upgrade(Upgrade.CANNON);
        if (success)
        {
            SoundManager.getInstance().PlayDrill();
            Refresh();
        }
        else
        {
            IOSDialog dialog = IOSDialog.Create("Oops", "You don't have enough coins!", "Get Coins", "Ok");
            dialog.OnComplete += OnDialogClose;
        }

    }


    /// <summary>
    /// Maps the dialog answer: YesOk opens the store through SceneWorld.ClickedBuy, NoCancel only
    /// logs, and any other result is ignored.
    /// </summary>
    void OnDialogClose(IOSDialogResult result)
    {

        switch (result)
        {

            case IOSDialogResult.YesOk:

                Debug.Log("Yes Pressed");
                sceneWorld.ClickedBuy();
                break;

            case IOSDialogResult.NoCancel:

                Debug.Log("No Pressed");
                break;
        }
    }

    protected override void Refresh()
    {

        // Levels are read as zero-based, so a stored level of 0 is shown as Level 1.
        textLevelWall.text = "Level " + (PlayerProfile.getInstance().GetUpgradeLevel(Upgrade.WALL) + 1);
        statsWallHP.Init(PlayerProfile.getInstance().getWallHP().ToString());

        textLevelSoldier.text = "Level " + (PlayerProfile.getInstance().GetUpgradeLevel(Upgrade.SOLDIER) + 1);
        statsSoldierHP.Init(PlayerProfile.getInstance().getSoldierHP().ToString());
        statsSoldierDamage.Init(PlayerProfile.getInstance().getSoldierDamage().ToString());

        textLevelCannon.text = "Level " + (PlayerProfile.getInstance().GetUpgradeLevel(Upgrade.CANNON) + 1);
        statsCannonHP.Init(PlayerProfile.getInstance().getCannonHP().ToString());
        // Speed is shown as a whole percentage, truncated: 0.755 gives 75.
        statsCannonSpeed.Init(((int)(PlayerProfile.getInstance().getCannonSpeed() * 100)).ToString());

        // Price labels come from getUpgradePrice for each type and update with every Refresh.
        textUpgradeWall.text = PlayerProfile.getInstance().getUpgradePrice(Upgrade.WALL).ToString();
        textUpgradeSoldier.text = PlayerProfile.getInstance().getUpgradePrice(Upgrade.SOLDIER).ToString();
        textUpgradeCannon.text = PlayerProfile.getInstance().getUpgradePrice(Upgrade.CANNON).ToString();

    }

}
