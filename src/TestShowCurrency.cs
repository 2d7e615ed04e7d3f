/*
 * Shows the count of one chosen currency in a Text each frame, after all Update calls.
 */
using UnityEngine;
using UnityEngine.UI;
using LantaLin;
using LantaLin.Currency;
using static LantaLin.SpecialData;
public class TestShowCurrency : MonoBehaviour
{
    public NameCurrency type;
    public Text text;
    public void LateUpdate()
    {
        text.text = CurrencyManager.Instance.CountCurrency((int)type).ToString();
    }
}
