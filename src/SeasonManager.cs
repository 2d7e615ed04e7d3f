/*
 * Runs the season map: which season and level the player is on, starting a level, and advancing
 * after a win. Progress is three stored integers: season, overall level and level within the
 * season. LoadLevel either plays the current level or, after a finished season, pans to the next
 * one. EndAction, given to gameplay as its end callback, flies the photo back to its tile, and
 * CompleteEnd then advances the counters. Seasons sit distanceX apart on the x axis.
 */
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using LantaLin.Helper.Singleton;
using RTLTMPro;
using UnityEngine;
using UnityEngine.Events;

public class SeasonManager : MonoBehaviour
{
    public Move camera;
    public GameObject end;
    /// <summary>
    /// Set by CompleteEnd when a season's last level is won, so the next LoadLevel changes season
    /// instead of starting a level.
    /// </summary>
    public bool changeSeason;
    public float distanceX=4.5f;
    public enum TypeLevel { Easy, Normal, Hard, Expert }
    /// <summary>
    /// True only when the current level is Easy; Init and LoadLevel refresh it from the level type.
    /// </summary>
    public bool easy;

    public SeasonController[] seasons;
    int length;
    public int levelShower;
    /// <summary>
    /// Reads fall back to the PlayerPrefs value under the same key when ObscuredPrefs has none,
    /// while writes go to ObscuredPrefs only.
    /// </summary>
    public int season { get => ObscuredPrefs.GetInt("Season", PlayerPrefs.GetInt("Season", 0)); set =>
        ObscuredPrefs.SetInt("Season", value); }

    /// <summary>
    /// Indexes seasons directly, so it is valid only while season is below seasons.Length.
    /// </summary>
    public SeasonController nowSeason => seasons[season];

    public int level
    {
        get => ObscuredPrefs.GetInt("level", PlayerPrefs.GetInt("level", 0));
        set => ObscuredPrefs.SetInt("level", value);
    }
    public int levelSeason
    {
        get => ObscuredPrefs.GetInt("levelSeason", PlayerPrefs.GetInt("levelSeason", 0));
        set => ObscuredPrefs.SetInt("levelSeason", value);
    }


    internal void Init()
    {
        camera.SetPos(new Vector3(season * distanceX, camera.transform.position.y, camera.transform.position.z));

        // A season index past the last one means every season is done, so only the end object is
        // shown.
        if (season >= seasons.Length)
        {
            end.SetActive(true);
        }
        else
        {
            gameObject.SetActive(true);
            print(level+"______"+ levelSeason);
            // Every season is hidden before the current one is shown, leaving only that one
            // active.
            for (int i = seasons.Length-1; i >-1; i--)
            {
                seasons[i].Hide();
            }
            seasons[season].Show(level, levelSeason);
            GameManager.UI.selectLevel.SetEvent(LoadLevel);

            switch (seasons[season].levels[levelSeason].type)
            {
                case TypeLevel.Easy:
                    easy = true;
                    break;
                case TypeLevel.Normal:
                    easy = false;
                    break;
                case TypeLevel.Hard:
                    easy = false;
                    break;
                case TypeLevel.Expert:
                    easy = false;
                    break;
                default:
                    break;
            }
            ShowName(seasons[season].levels[levelSeason]);
        }
    }

    public void LoadLevel()
    {
        // Season-change path: it hides the photo, starts the camera pan and shows the reward page,
        // and clearing the flag makes the next call play a level.
        if (changeSeason)
        {
            GameManager.Instance.GamePlay().photo.Hide();
            StartCoroutine(nextSeason());
            changeSeason = false;
            GameManager.UI.rewardPage.Show();
        }
        else
        {
            camera.SetPos(new Vector3(0, camera.transform.position.y, camera.transform.position.z));
            switch (seasons[season].levels[levelSeason].type)
            {
                case TypeLevel.Easy:
                    easy = true;
                    break;
                case TypeLevel.Normal:
                    easy = false;
                    break;
                case TypeLevel.Hard:
                    easy = false;
                    break;
                case TypeLevel.Expert:
                    easy = false;
                    break;
                default:
                    break;
            }
            print("LoadLevel " + season+"_"+ levelShower);
            GameManager.Instance.GamePlay().Play(seasons[season].levels[levelSeason], EndAction);
            gameObject.SetActive(false);
            GameManager.UI.selectLevel.play_btn.interactable = false;
        }

        // A PlayerPrefs flag per season sends the start-season analytics event once for each
        // season index.
        if (PlayerPrefs.GetInt("SeasonSend" + season.ToString(), 0) == 0)
        {
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Start Season" + season.ToString());
            PlayerPrefs.SetInt("SeasonSend" + season.ToString(), 1);
        }
    }

    /// <summary>
    /// Shows the map again and flies the finished photo from its play position, offset by the
    /// current season's position, to its tile at 0.37 scale. CompleteEnd runs when it lands, so the
    /// counters advance only after Init has redrawn the map.
    /// </summary>
    public void EndAction()
    {
        GameManager.UI.selectLevel.Show();

        GameManager.Instance.GamePlay().photo.SetParent(transform);
        gameObject.SetActive(true);
        GameManager.Instance.GamePlay().gameObject.SetActive(false);

        Vector2 photoScale = Vector2.one * 0.37f;

        GameManager.Instance.GamePlay().photo.JustSetPos(
            (Vector2)GameManager.Season.nowSeason.transform.position +
            (Vector2)GameManager.Instance.GamePlay().photo.transform.position);

        GameManager.Instance.GamePlay().photo.Born(seasons[season].levels[levelSeason].transform.position,
            photoScale, CompleteEnd);
        Init();
    }


    /// <summary>
    /// Saves gameplay and returns to the map without changing progress.
    /// </summary>
    public void BackToMainMenu()
    {
        GameManager.Instance.GamePlay().Save();
        camera.SetPos(new Vector3(season * distanceX, camera.transform.position.y, camera.transform.position.z));
        GameManager.UI.selectLevel.Show();
        GameManager.UI.hud.Hide();
        gameObject.SetActive(true);
        GameManager.Instance.GamePlay().gameObject.SetActive(false);
        seasons[season].Show(level, levelSeason);
        
        GameManager.UI.selectLevel.play_btn.interactable = true;
    }

    void CompleteEnd()
    {
        GameManager.Instance.GamePlay().photo.SetAnimation("MoveEnd");
        // Uses level before the increment, so the won tile keeps its own number.
        seasons[season].levels[levelSeason].Show(true, false, level);
        level++;
        levelSeason++;

        // Passing the last tile finishes the season: the reward label is set, the bar fills,
        // levelSeason goes back to 0 and season moves on, possibly past the last one. For example,
        // with 10 tiles, winning index 9 makes levelSeason 10.
        if (levelSeason >= seasons[season].levels.Length)
        {
            changeSeason = true;
            GameManager.UI.selectLevel.SetName("دریافت جایزه", "",0);
            seasons[season].ShowCompleted();
            levelSeason = 0;
            season++;
        }
        else
        {ShowName(seasons[season].levels[levelSeason]);
            seasons[season].Show(level, levelSeason);
        }

        GameManager.UI.selectLevel.play_btn.interactable = true;
    }

    /// <summary>
    /// After one second it pans the camera to the new season, or shows the end object if none is
    /// left. After two more seconds it hides the finished season, which is season − 1 because
    /// CompleteEnd has already moved season on.
    /// </summary>
    IEnumerator nextSeason()
    {
        yield return new WaitForSeconds(1);

        camera.SetTarget((new Vector3(0, camera.transform.position.y, camera.transform.position.z)));
        GameManager.UI.selectLevel.play_btn.interactable = true;
        if (season >= seasons.Length)
        {
            end.SetActive(true);
        }
        else
        {
            seasons[season].Show(level, 0);
            ShowName(seasons[season].levels[0]);
            camera.SetTarget(new Vector3(season * distanceX, camera.transform.position.y, camera.transform.position.z));
        }

        yield return new WaitForSeconds(2);
        seasons[season - 1].Hide();
    }


    /// <summary>
    /// Sets the level-select title to the one-based overall level with a difficulty label and an id
    /// from 0 for Easy to 3 for Expert; an unknown type keeps the defaults.
    /// </summary>
    void ShowName(LevelController _level)
    {
        string s = "آسان";
        int id = 0;
        switch (_level.type)
        {
            case TypeLevel.Easy:
                id = 0;
                s = " آسان";
                break;
            case TypeLevel.Normal:
                id = 1;
                s = "متوسط";
                break;
            case TypeLevel.Hard:
                id = 2;
                s = "سخت";
                break;
            case TypeLevel.Expert:
                id = 3;
                s = "پیشرفته";
                break;
            default:
                break;
        }
        GameManager.UI.selectLevel.SetName("مرحله" + (level + 1), s,id);

    }



    /// <summary>
    /// Editor tool that prints the total number of level tiles across all seasons.
    /// </summary>
    [ContextMenu("Count Level")]
    public void CountLevel()
    {
        int all = 0;
        for (int i = 0; i < seasons.Length; i++)
        {
            for (int j = 0; j < seasons[i].levels.Length; j++)
            {
                all++;
            }
        }
        print("Total Level = " + all);
    }

}
