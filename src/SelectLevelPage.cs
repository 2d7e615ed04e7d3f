/*
 * Shows or hides the level-select page, binds its play button to one action, and labels the level
 * with a title and a difficulty type coloured from the current theme.
 */
using RTLTMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The level map's page: names the next level and starts it with play_btn.
/// </summary>
public class SelectLevelPage : MonoBehaviour, UiManager.Page
{
    public Button play_btn;
    public RTLTextMeshPro title_txt, type_txt;
    public Image type_img;

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void SetEvent(UnityAction _action)
    {
        // Clearing listeners first stops repeated SetEvent calls from stacking, so a press runs
        // only the latest action.
        play_btn.onClick.RemoveAllListeners();
        play_btn.onClick.AddListener(_action);
    }

    /// <summary>
    /// _id is the difficulty, 0 to 3 for Easy to Expert, and picks the theme's colours.
    /// </summary>
    public void SetName(string _title, string _type, int _id)
    {
        title_txt.text = _title;
        type_txt.text = _type;
        // The colours come from the static ThemeManager.theme, so ThemeManager.Init must have run
        // first. An _id outside 0 to 3 matches no case and keeps the previous colours.
        switch (_id)
        {
            // Each case sets the badge image to the difficulty's back colour and the type text to
            // its lock colour.
            case 0:
                type_img.color = ThemeManager.theme.easyLevelBackColor;
                type_txt.color = ThemeManager.theme.easyLevelLockColor;
                break;
            case 1:
                type_img.color = ThemeManager.theme.normalLevelBackColor;
                type_txt.color = ThemeManager.theme.normalLevelLockColor;
                break;
            case 2:
                type_img.color = ThemeManager.theme.hardLevelBackColor;
                type_txt.color = ThemeManager.theme.hardLevelLockColor;
                break;
            case 3:
                type_img.color = ThemeManager.theme.expertLevelBackColor;
                type_txt.color = ThemeManager.theme.expertLevelLockColor;
                break;
        }
    }
}
