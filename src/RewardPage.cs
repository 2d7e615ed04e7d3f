/*
 * Shows a two-click reward page. The first click rolls a random amount of the configured currency
 * and plays the Open animation. The second click closes the page and grants that amount. Show
 * resets the button to the first step each time the page opens.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LantaLin.Currency;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardPage : MonoBehaviour, UiManager.Page
{
    public Animator ani;
    public Button cliam;

    public RTLTMPro.RTLTextMeshPro countReward_txt;
    [Space]
    public CurrencyManager.CurrencyName typeReward;
    public ObscuredUInt minReward,MaxReward;

    [ContextMenu("Show Test")]
    public void Show()
    {
        cliam.onClick.RemoveAllListeners();
        cliam.onClick.AddListener(Cliam);

        this.gameObject.SetActive(true);
    }


    private void Cliam()
    {
        // Range is called on floats and the result is cast to uint, which drops the fraction; with
        // a min of 10 and a max of 20, a roll of 14.7 gives 14.
        uint _reward = (uint)UnityEngine.Random.Range((float)minReward, (float)MaxReward);
        ani.SetTrigger("Open");
        print("Reward => " + _reward);
        countReward_txt.text = "+" + _reward.ToString();
        // The listener is swapped, so the next click grants the rolled amount instead of rolling
        // again. The currency is added only on that second click, with "Season" as its source.
        cliam.onClick.RemoveAllListeners();
        cliam.onClick.AddListener(()=>{
            Hide();

            CurrencyManager.Instance.AddCurrency(typeReward, _reward, "Season", "");
        });
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
}
