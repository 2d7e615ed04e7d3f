/*
 * Shows a reusable message box with a text, a submit button with a custom label and an optional
 * cancel button. Each Show replaces the stored submit action and rebinds both buttons, so only the
 * latest caller's action runs.
 */
using LantaLin.Helper;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MessageBoxController : MonoBehaviour
{
    public GameObject panel;
    public RTLTMPro.RTLTextMeshPro messageTxt,buttonTxt;
    public Button submit_Btn,Cancel_Btn;

    public UnityAction submitAction;
    public void Show(string _message,UnityAction _submitAction,string _btnText = "Ok",bool _close = true)
    {
        
        this.gameObject.SetActive(true);
        messageTxt.text = _message;
        buttonTxt.text = _btnText;
        submitAction = _submitAction;
        submit_Btn.onClick.RemoveAllListeners();
        submit_Btn.onClick.AddListener(Submit);
        // When _close is false the cancel button is hidden, and the user can only leave through
        // submit.
        Cancel_Btn.gameObject.SetActive(_close);
        Cancel_Btn.onClick.RemoveAllListeners();
        Cancel_Btn.onClick.AddListener(Hide);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }

    public void Submit()
    {
        // The box hides before the action runs, so an action that opens another message keeps that
        // new box visible.
        Hide();

        submitAction?.Invoke();
    }
}
