using RTLTMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shows a finished level's reward. Continue ends with false; the double button ends with true
/// after a rewarded video.
/// </summary>
public class ResultPage : MonoBehaviour, UiManager.Page
{
    public Button continue_btn, double_btn;
    public RTLTextMeshPro count_txt;
    UnityAction<bool> endAction;

    public void Show(uint _count, UnityAction<bool> _endAction)
    {
        endAction = _endAction;
        count_txt.text = "+" + _count.ToString();
        continue_btn.onClick.RemoveAllListeners();
        continue_btn.onClick.AddListener(() => End(false));
        double_btn.onClick.RemoveAllListeners();
        double_btn.onClick.AddListener(() => GameManager.Instance.ads.ShowVideo(() => End(true), null, null));
        Show();
    }

    public void Show()
    {
        this.gameObject.SetActive(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    void End(bool _double)
    {
        Hide();
        endAction(_double);
    }
}
