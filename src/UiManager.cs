/*
 * Gathers the scene's page components in serialized fields so they can be set up and hidden as a
 * group.
 */
using UnityEngine;

/// <summary>
/// Holds the UI pages; GameManager reaches every page through GameManager.UI.
/// </summary>
public class UiManager : MonoBehaviour
{
    public interface Page
    {
        void Show();
        void Hide();
    }

    public MainMenu mainMenu;
    public HUDController hud;
    public SelectLevelPage selectLevel;
    public RewardPage rewardPage;
    public ResultPage resultPage;
    public MessageBoxController messageBox;

    /// <summary>
    /// Only the main menu and HUD get an Init call here; the other pages are left as they are.
    /// </summary>
    internal void Init()
    {
        mainMenu.Init();
        hud.Init();
    }

    /// <summary>
    /// The message box is left out, so it keeps whatever state it had.
    /// </summary>
    public void HideAllPage()
    {
        mainMenu.Hide();
        hud.Hide();
        selectLevel.Hide();
        rewardPage.Hide();
        resultPage.Hide();
    }
}
