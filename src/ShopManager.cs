using LantaLin.Money.Shop;
using UnityEngine;

/// <summary>
/// Opens and closes the shop, telling GameManager.shopMenuActive so the board ignores input
/// while it is open.
/// </summary>
public class ShopManager : MonoBehaviour, UiManager.Page
{
    public ShopController shop;

    public void Init()
    {
        for (int i = 0; i < shop.packagesShow.Length; i++)
        {
            shop.packagesShow[i].index = i;
            shop.packagesShow[i].shop = shop;
        }
        Hide();
    }

    /// <summary>
    /// Titles are read once shown: ShopController loads its data in its Awake, which runs then.
    /// </summary>
    public void Show()
    {
        this.gameObject.SetActive(true);
        for (int i = 0; i < shop.packagesShow.Length; i++)
            shop.packagesShow[i].title_txt.text = shop.data.packages[i].packageName;
        GameManager.Instance.shopMenuActive?.Invoke(true);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        GameManager.Instance.shopMenuActive?.Invoke(false);
    }
}
