/*
 * Settings popup that toggles sound and music between off and their default volumes, and opens the
 * store page for rating. Refresh runs from MenuWindow.Show and after every toggle, and dims a
 * button to alpha 150 when its volume is 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsWindow : MenuWindow {

    public GameObject buttonSound;
    public GameObject buttonMusic;
    public GameObject buttonRate;
    public GameObject buttonGameInfo;

    // Use this for initialization
    void Start () {
        posY = -20;
    }

    protected override void Refresh()
    {

        if (SoundManager.getInstance().getSoundVolume() == 0)
            buttonSound.GetComponent<Image>().color = new Color32(255, 255, 255, 150);
        else
            buttonSound.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

        if (MusicManager.getInstance().getMusicVolume() == 0)
            buttonMusic.GetComponent<Image>().color = new Color32(255, 255, 255, 150);
        else
            buttonMusic.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

    }

    public void ClickedSound()
    {

        // The pop plays before the toggle, so it uses the old volume.
        SoundManager.getInstance().PlayPop();

        // A volume of zero is set to the default, and any other value is set to 0, so a custom
        // level is not kept.
        if (SoundManager.getInstance().getSoundVolume() == 0)
        {
            SoundManager.getInstance().SetSoundVolume(SoundManager.VOLUMNE_DEFAULT);
        }
        else
        {
            SoundManager.getInstance().SetSoundVolume(0);
        }

        Refresh();

    }

    public void ClickedMusic()
    {

        // The music button's click is also a sound effect, so the sound volume controls it.
        SoundManager.getInstance().PlayPop();

        if (MusicManager.getInstance().getMusicVolume() == 0)
        {
            MusicManager.getInstance().SetMusicVolume(MusicManager.VOLUME_DEFAULT);
        }
        else
        {
            MusicManager.getInstance().SetMusicVolume(0);
        }

        Refresh();

    }

    public void ClickedRate()
    {
        SoundManager.getInstance().PlayPop();

        // Opens the store listing for this package name.
        AndroidNative.OpenAppInStore("com.evdevo.armycrush");
    }

}
