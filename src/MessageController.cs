/*
 * Single-instance modal dialog with a message, a submit button and an optional cancel button;
 * Awake stores the instance and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class MessageController : MonoBehaviour
{
    public static MessageController instance;
    public GameObject panel;
    public Text message_txt;
    public Button submit_btn, cancel_btn;

    private void Awake()
    {
        instance = this;
        Hide();
    }

    public void Show(string _message, UnityAction _submitAction , bool _allowHideSubmit = true ,UnityAction _cancelAction = null)
    {
        panel.SetActive(true);

        message_txt.text = _message;

        submit_btn.onClick.RemoveAllListeners();
        if(_allowHideSubmit)
            submit_btn.onClick.AddListener(Hide);

        submit_btn.onClick.AddListener(_submitAction);

        if (_cancelAction == null)
            cancel_btn.gameObject.SetActive(false);
        else
        {
            cancel_btn.gameObject.SetActive(true);
            cancel_btn.onClick.RemoveAllListeners();
            cancel_btn.onClick.AddListener(_cancelAction);
            cancel_btn.onClick.AddListener(Hide);
        }
    }

    public void Hide()
    {
        panel.SetActive(false);
    }
}
