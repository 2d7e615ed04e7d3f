/*
 * Drives the in-game heads-up display: it wires the hint and back buttons, shows hearts, a refill
 * timer, hint count, level difficulty and combo counters, and passes button presses to
 * GameManager. Other code pushes values in through the Show, Set and Update methods. The page
 * holds no game state of its own; each call only rewrites text or drives an Animator. Init must
 * run before the buttons respond, and it leaves the page hidden until Show is called.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LantaLin.Client.Sound;
using LantaLin.Helper.Singleton;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static SeasonManager;

public class HUDController : MonoBehaviour, UiManager.Page
{
    public Button hintBtn,back_btn;
    public Animator hintAni, showStateAni;

    [Header("-> Heart")]
    public Animator[] hearts;
    public TextMeshProUGUI timerHeartTxt,extraLifeTxt;
    [Header("-> Header")]
    public RTLTMPro.RTLTextMeshPro countHintTxt, typeLevel_txt,combo_txt, bestRecord_txt;
    public Animator comboAni,bestComboAni;
    [Header("-> Booster")]
    public Image leageImage_img;
    public RTLTMPro.RTLTextMeshPro multiplie_txt;

    internal void Init()
    {
        // Listeners are cleared before adding, so calling Init again does not make one click fire
        // twice.
        hintBtn.onClick.RemoveAllListeners();
        hintBtn.onClick.AddListener(UseHint);

        back_btn.onClick.RemoveAllListeners();
        back_btn.onClick.AddListener(BackToMainMenu);


        // Init ends hidden; the page appears only through Show.
        Hide();
    }

    public void Show()
    {
        // The page is activated after HideAllPage, so it ends up active whatever that call turns
        // off.
        GameManager.UI.HideAllPage();
        this.gameObject.SetActive(true);
        // Refreshes the heart display as soon as the page opens, through the gameplay hp object.
        Singleton<GameManager>.Instance.GamePlay().hp.UpdateShower();
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    public void UseHint()
    {
        Singleton<GameManager>.Instance.GamePlay().SelectHint();
    }
    public void SetHintState(bool _state)
    {
        hintAni.SetBool("Show", _state);
    }

    public void ShowHeart(uint _count)
    {
        // Heart i fills when i is below the count, so a count of 3 fills hearts 0 to 2 and empties
        // the rest.
        for (int i = 0; i < hearts.Length; i++)
        {
            hearts[i].SetBool("Fill",(i< _count));
        }

        // Lives above five are shown as text, because the heart array covers only the first ones;
        // a count of 7 shows "+2".
        if (_count > 5)
        {
            extraLifeTxt.text = "+" + (_count - 5).ToString();
        }
        else
        {
            extraLifeTxt.text = string.Empty;
        }
    }

    public void ShowTimer(float _time)
    {
        timerHeartTxt.text = TimeHelper.ConvertIntToTime(_time);
    }
    public void ShowTimer(string _time)
    {
        timerHeartTxt.text = _time;
    }

    internal void ShowTypeLevel(TypeLevel _type)
    {
        string text = string.Empty;

        // Each difficulty maps to a fixed label ending in its multiplier (1x, 3x, 5x, 10x); any
        // other value leaves the label empty.
        switch (_type)
        {
            case TypeLevel.Easy:
                text = "آسان1x";
                break;
            case TypeLevel.Normal:
                text = "متوسط3x";
                break;
            case TypeLevel.Hard:
                text = "سخت5x";
                break;
            case TypeLevel.Expert:
                text = "خیلی سخت10x";
                break;
            default:
                break;
        }

        typeLevel_txt.text = text;
        print(text);
    }


    public void UpdateValueHint(uint _value)
    {
        countHintTxt.text = _value.ToString();
    }

    public void SetCombo(int _value,bool _type)
    {
        combo_txt.text = _value.ToString();

        // A value of zero always plays False, whatever _type is; otherwise _type chooses Best over
        // Add.
        if (_value == 0)
        {
            comboAni.Play("False");
        } else if (_type)
        {
            comboAni.Play("Best");
        }
        else 
        {
            comboAni.Play("Add");
        }
    }

    public void SetBestCombo(int _value,bool _type)
    {
        bestRecord_txt.text = _value.ToString();

        // Follows the same rule as SetCombo, but for the best-record text and animator.
        if (_value == 0)
        {
            bestComboAni.Play("False");
        } else if (_type)
        {
            bestComboAni.Play("Best");
        }
        else
        {
            bestComboAni.Play("Add");
        }
    }

    public void BackToMainMenu()
    {
        GameManager.Season.BackToMainMenu();
    }
}
