/*
 * Holds one achievement's settings and progress, stored in PlayerPrefs under keys built from the
 * asset name. Each level has a target count. With hesabi set, the target grows linearly as
 * firstCount + indexLevel*factorCount (100, 105, 110 for 100 and 5); otherwise it grows
 * geometrically as firstCount*factorCount^indexLevel (100, 500, 2500). Use adds progress, moves
 * indexLevel past every crossed target and accumulates giveReward, and Reward hands out and clears
 * that pending amount. Load must run before Use, since it rebuilds nowLevel from the stored level.
 */
using UnityEngine;
using LantaLin.Currency;
using CodeStage.AntiCheat.ObscuredTypes;
using static LantaLin.SpecialData;

[CreateAssetMenu(fileName = "Achivment_", menuName = "ScriptableObjects/GameDesing/Achivment/Data", order = 1)]
public class AchivmentData : ScriptableObject
{
    [Header("Formule Level")]
    public bool hesabi = true;
    public uint firstCount = 100;
    public uint factorCount = 5;

    [Header("Formule Reward")]
    public NameCurrency rewardType;
    public uint factorReward;
    public uint firstReward = 1;

    public AchivmentUiController shower;
    public string detail;
    public bool finish;
    public uint giveReward;
    public Sprite icon;
    public int indexLevel;
    public uint nowLevel;
    public uint extraValue;
    public int maxLevel;
    public uint nowCount;

    public string NextReward
    {
        get
        {
            // Example: firstReward 1, factorReward 2 and indexLevel 3 give "7".
            return (firstReward + (uint)indexLevel * factorReward).ToString();
        }
    }

    public void Load()
    {
        Debug.Log("Load");
        indexLevel = PlayerPrefs.GetInt("LevelAchivment_" + name);
        finish = PlayerPrefs.GetInt("AchivmentFinish_" + name, 0) == 1;
        // The uint values are stored as strings, and a missing key parses as 0.
        giveReward = uint.Parse(PlayerPrefs.GetString("AchivmentReward_" + name, 0.ToString()));
        nowCount = uint.Parse(PlayerPrefs.GetString("Achivment_" + name, 0.ToString()));
        // nowLevel is not saved; it is recomputed here from indexLevel with the same formula Use
        // applies.
        if (hesabi)
            nowLevel = firstCount + (uint)indexLevel * factorCount;
        else
            nowLevel = firstCount * (uint)Mathf.Pow(factorCount, indexLevel);
    }

    public void Save()
    {
        Debug.Log("Save");
        PlayerPrefs.SetString("Achivment_" + name, nowCount.ToString());
        PlayerPrefs.SetInt("LevelAchivment_" + name, indexLevel);
        PlayerPrefs.SetInt("AchivmentFinish_" + name, finish ? 1 : 0);
        PlayerPrefs.SetString("AchivmentReward_" + name, giveReward.ToString());
    }

    /// <summary>
    /// Returns true when at least one level target is crossed. Each level crossed adds firstReward
    /// + newIndex*factorReward to the pending reward. A finished achievement adds nothing.
    /// </summary>
    public bool Use()
    {
        if (finish)
            return false;
        nowCount++;
        if (nowCount >= nowLevel)
        {
            // extraValue is the overshoot past the crossed target, e.g. nowCount 103 against a
            // target of 100 gives 3.
            extraValue = nowCount - nowLevel;
            indexLevel++;

            // The reward is priced on the new level: reaching level 1 with firstReward 1 and
            // factorReward 2 adds 3.
            giveReward += firstReward + (uint)indexLevel * factorReward;

            if (hesabi)
                nowLevel = firstCount + (uint)indexLevel * factorCount;
            else
                nowLevel = firstCount * (uint)Mathf.Pow(factorCount, indexLevel);
            // Reaching maxLevel marks the achievement finished and saves at once; later Use calls
            // return false without counting.
            if (indexLevel >= maxLevel)
            {
                finish = true;
                Save();
            }

            if (!finish)
            {
                while (nowCount >= nowLevel)
                {
                    indexLevel++;
                    if (hesabi)
                        nowLevel = firstCount + (uint)indexLevel * factorCount;
                    else
                        nowLevel = firstCount * (uint)Mathf.Pow(factorCount, indexLevel);
                    giveReward += firstReward + (uint)indexLevel * factorReward;
                }
            }
            return true;
        }
        return false;
    }

    public bool Use(uint _value)
    {
        if (finish)
            return false;
        // Same flow as Use() but adds _value instead of one, so one call can cross several
        // targets.
        nowCount += _value;
        if (nowCount >= nowLevel)
        {
            extraValue = nowCount - nowLevel;
            indexLevel++;
            giveReward += firstReward + (uint)indexLevel * factorReward;
            if (hesabi)
                nowLevel = firstCount + (uint)indexLevel * factorCount;
            else
                nowLevel = firstCount * (uint)Mathf.Pow(factorCount, indexLevel);

            if (indexLevel >= maxLevel)
            {
                finish = true;
                Save();
            }

            if (!finish)
            {
                // With targets 100, 105, 110, 115, adding 12 from 99 reaches 111. The step above
                // moves to level 1 (target 105), and this loop moves to levels 2 and 3 (target
                // 115), for three rewards in all.
                while (nowCount >= nowLevel)
                {
                    indexLevel++;
                    if (hesabi)
                        nowLevel = firstCount + (uint)indexLevel * factorCount;
                    else
                        nowLevel = firstCount * (uint)Mathf.Pow(factorCount, indexLevel);
                    giveReward += firstReward + (uint)indexLevel * factorReward;
                }
            }
            return true;
        }
        return false;
    }

    public CurrencyManager.CurrencyNeeded Reward(bool _useReward)
    {
        CurrencyManager.CurrencyNeeded reward = new CurrencyManager.CurrencyNeeded();
        reward.type = rewardType;
        reward.count = giveReward;
        // With false, the pending amount is only read, and giveReward and its stored value stay
        // unchanged.
        if (_useReward)
        {
            giveReward = 0;
            Save();
        }
        return reward;
    }
}
