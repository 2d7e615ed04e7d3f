/*
 * Keeps a refilling stock of lives, stored as a currency in CurrencyManager, and adds one life
 * every timeFillHeart seconds until hpCapecity is reached. Init must run first. It credits lives
 * earned while the app was closed, using the saved time and the leftover countdown, then
 * subscribes to currency changes and to the game-wide save action. After that, FixedUpdate runs
 * the countdown whenever the stock is not full. Use spends a life and calls endAction when none
 * remain.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using LantaLin.Currency;
using UnityEngine;

using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Linq;
using CodeStage.AntiCheat.Storage;

public class HPController : MonoBehaviour
{
    [Header("-> HP")]
    public CurrencyManager.CurrencyName type;
    public ObscuredUInt hpCapecity = 5;
    public float timeFillHeart = 20;
    public UnityEngine.Events.UnityAction endAction;

    /// <summary>
    /// Read from CurrencyManager on every access, so it reflects gains and spends made anywhere.
    /// </summary>
    public ObscuredUInt nowHp => CurrencyManager.Instance.GetCurrency(type).GetValue();

    public bool full;

    /// <summary>
    /// Seconds left until the next life; ChekFill counts it down and Save stores it as TimeCash.
    /// </summary>
    public float timeCash;

    public bool allow
    {
        get
        {
            if (nowHp > 0)
                return true;
            return false;
        }
    }


    private void FixedUpdate()
    {
        if (!full)
            ChekFill();
    }
    private void OnEnable()
    {
        UpdateShower();
    }

    public void Init()
    {
        UpdateShower();
        full = nowHp >= hpCapecity;

        if (!full)
        {
            // With no saved time the default is the current moment, so the elapsed span is about
            // zero and nothing is added.
            string savetime = ObscuredPrefs.GetString("Time",
                JsonConvert.SerializeObject(DateTime.Now));

            DateTime lastTime = JsonConvert.DeserializeObject<DateTime>(savetime);
            print(lastTime);
            TimeSpan nowSpan = DateTime.Now - lastTime;
            // Whole refill periods passed, capped at the room left; e.g. 75 s away at 20 s per life
            // gives 3 lives.
            ObscuredUInt heartAdd = Math.Clamp(
                (uint)(nowSpan.TotalSeconds / timeFillHeart), 0, hpCapecity - nowHp);

            AddHp(heartAdd);
            print(nowSpan.TotalSeconds + "s _ " + heartAdd);
            // Leftover countdown is the saved remainder minus the part of the absence that whole
            // periods did not use. For example, with 12 s saved, 75 s away and a 20 s period, 12 −
            // (75 % 20 = 15) gives −3.
            timeCash = ObscuredPrefs.GetFloat("TimeCash", timeFillHeart) - (float)nowSpan.TotalSeconds % timeFillHeart;

            // A negative remainder means the saved countdown also ran out while away, so one more
            // life is given if there is room and the countdown restarts.
            if (timeCash < 0)
            {
                if (nowHp < hpCapecity)
                    AddHp(1);
                timeCash = timeFillHeart;
            }
        }

        CurrencyManager.Instance.dataDesing.Currencyies[(int)type.type].changeValueEvents += UpdateValue;
        GameManager.saveAction += Save;
    }


    private void UpdateValue(uint _value)
    {
        UpdateShower();
    }
    /// <summary>
    /// Counts down by the fixed timestep, so refilling follows game time and pauses whenever
    /// FixedUpdate is not called.
    /// </summary>
    private void ChekFill()
    {
        timeCash -= Time.fixedDeltaTime;
        GameManager.UI.hud.ShowTimer(timeCash);

        if (timeCash <= 0)
        {
            AddHp(1);
            timeCash = timeFillHeart;
            full = nowHp == hpCapecity;
            UpdateShower();
        }
    }
    /// <summary>
    /// Returns false without spending when no life is left; otherwise spends one, returns true and
    /// calls endAction if that was the last.
    /// </summary>
    public bool Use()
    {
        if (nowHp <= 0)
        {
            endAction.Invoke();
            return false;
        }

        UseHp(1);

        full = nowHp >= hpCapecity;
        // The countdown starts afresh when the stock was full before this spend.
        if (nowHp + 1 >= hpCapecity)
        {
            timeCash = timeFillHeart;
        }

        UpdateShower();
        if (nowHp == 0)
            endAction.Invoke();
        return true;
    }

    public void AddHp(ObscuredUInt _value)
    {
        CurrencyManager.Instance.AddCurrency(type, _value, "Level", "");

    }

    public void UseHp(ObscuredUInt _value)
    {
        CurrencyManager.Instance.UseCurrency(type, _value, "Level", "");
    }

    public void UpdateShower()
    {
        GameManager.UI.hud.ShowHeart(nowHp);
        full = nowHp >= hpCapecity;
        if (full)
        {
            GameManager.UI.hud.ShowTimer("پر");

        }
    }
    /// <summary>
    /// Stores the current time and the countdown so that the next Init can work out how long the
    /// app was away.
    /// </summary>
    private void Save()
    {
        ObscuredPrefs.SetString("Time", JsonConvert.SerializeObject(DateTime.Now));
        ObscuredPrefs.SetFloat("TimeCash", timeCash);
    }

}
