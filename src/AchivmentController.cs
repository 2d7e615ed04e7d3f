/*
 * Keeps the list of achievement assets, persists them and shows them in a pooled panel. Init must
 * run before Show, because it builds the row pool and wires the open button. Load refreshes the
 * count and raises the animator "Show" flag when any achievement has a pending reward. Use
 * forwards progress to the asset picked by the enum value, so the enum order must match the
 * achivments array order.
 */
using System.Collections.Generic;
using LantaLin.Currency;
using LantaLin.Helper;
using UnityEngine;
using UnityEngine.UI;
using static LantaLin.SpecialData;

public class AchivmentController : MonoBehaviour
{
    
    [Foldout("UI", true)]public GameObject panel;
    public ObjectPool<AchivmentUiController> poolUi;
    public AchivmentUiController prefbUi;
    public Transform parentUi;
    public Button showAchivment;
    public Animator ani;

    [Foldout("Achvment Data", true)]
    public AchivmentData[] achivments;
    public int countAchivment;

    public void Init()
    {
        countAchivment = achivments.Length;
        poolUi = new ObjectPool<AchivmentUiController>(prefbUi, parentUi, 50);
        poolUi.HideAll();
        showAchivment.onClick.RemoveAllListeners();
        showAchivment.onClick.AddListener(Show);
    }

    public void Save()
    {
        for (int i = 0; i < countAchivment; i++)
            achivments[i].Save();
    }

    public void Load()
    {
        countAchivment = achivments.Length;
        for (int i = 0; i < countAchivment; i++)
        {
            achivments[i].Load();
            if (achivments[i].giveReward > 0)
                ani.SetBool("Show", true);
        }
    }

    public void Show()
    {
        panel.SetActive(true);
        poolUi.HideAll();
        // order holds the plain indices 0 to count-1, so the reversed loop below takes a pool row
        // for each achievement, last achievement first.
        List<int> order = new List<int>();
        for (int i = 0; i < countAchivment; i++)
            order.Add(i);

        for (int i = order.Count - 1; i > -1; i--)
        {
            int index = order[i];
            achivments[order[i]].shower = poolUi.EmptyObject;
            achivments[order[i]].shower.Show(index, achivments[i]);
        }

        ani.SetBool("Show", false);
    }

    public void GiveReward(int _index)
    {
        if (achivments[_index].giveReward > 0)
        {
            // Reward(true) returns the pending amount, zeroes it and saves, so a second click pays
            // nothing; Show then rebuilds the rows so the claim button is disabled.
            CurrencyManager.Instance.AddCurrency(achivments[_index].Reward(true), "Achivment","");
            Show();
        }
    }

    public void Use(Achivment _type)
    {
        if (achivments[(int)_type].Use())
        {
            ani.Play("Show");
            ani.SetBool("Show", true);
        }
    }

    public void Use(Achivment _type, uint _value)
    {
        if (achivments[(int)_type].Use(_value))
        {
            ani.Play("Show");
            ani.SetBool("Show", true);
        }
    }
}
