/*
 * Runs the main menu page: it wires the play, shop, settings, contact and sound buttons and
 * switches between the menu and other pages. The sound setting is stored in PlayerPrefs under
 * "sound" and applied to the master volume. Start applies the saved value, and Init shows the page
 * and rebinds its buttons.
 */
using LantaLin.Client.Sound;
using LantaLin.Helper;
using LantaLin.Helper.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour, UiManager.Page
{
    public Button play_btn, shop_btn, setting_btn,contactUs, soundOn_btn, soundOff_btn;

    [Header("-> Setting")]
    public GameObject setting_Panel;
    public void Show()
    {
        this.gameObject.SetActive(true);
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    internal void Init()
    {
        Show();
        play_btn.onClick.RemoveAllListeners();
        play_btn.onClick.AddListener(Play);

        shop_btn.onClick.RemoveAllListeners();
        shop_btn.onClick.AddListener(OpenShop);

        setting_btn.onClick.RemoveAllListeners();
        setting_btn.onClick.AddListener(ShowSetting);

        soundOff_btn.onClick.RemoveAllListeners();
        // The off button is the one shown while sound is muted, so pressing it turns sound back
        // on; the on button does the reverse.
        soundOff_btn.onClick.AddListener(() =>SetSound(true));

        soundOn_btn.onClick.RemoveAllListeners();
        soundOn_btn.onClick.AddListener(() =>SetSound(false));

        contactUs.onClick.RemoveAllListeners();
        contactUs.onClick.AddListener(ContactUs);
    }

    private void Start()
    {
        // With nothing saved, the default of 1 starts the game with sound on.
        SetSound(PlayerPrefs.GetInt("sound", 1) == 1);
    }

    public void Play()
    {
      
        Hide();
        GameManager.UI.selectLevel.Show();

    }

    public void OpenShop()
    {
        GameManager.shop.Show();
    }

    public void ShowSetting()
    {
        setting_Panel.SetActive(true);
    }

    public void SetSound(bool _value)
    {
        // Only one of the two sound buttons is visible at a time, and it shows the current state.
        if (_value)
        {
            soundOn_btn.gameObject.SetActive(true);
            soundOff_btn.gameObject.SetActive(false);
        }
        else
        {
            soundOn_btn.gameObject.SetActive(false);
            soundOff_btn.gameObject.SetActive(true);
        }
        PlayerPrefs.SetInt("sound", (_value ? 1 : 0));
        // On sets the master volume to 2 and off sets it to 0. The choice is saved first so that
        // the next Start restores it.
        Singleton<SoundController>.Instance.SetVolumeMaster( _value ? 2 : 0);
    }

    public void ContactUs()
    {
        // Opens a fixed contact address through the platform's URL handler.
        Application.OpenURL("links.example/contact" );
    }
}
