/*
 * Scene-wide singleton that sets up the game in Awake: it finds each manager, inactive ones
 * included, initializes them in a fixed order and exposes them through static fields. It chooses
 * between two gameplay controllers by the season's easy flag. It saves on quit, on pause and on
 * losing focus by invoking whatever handlers are registered on saveAction.
 */
using LantaLin;
using LantaLin.Client.Sound;
using LantaLin.Helper.Singleton;
using UnityEngine;
using UnityEngine.Events;

public class GameManager : Singleton<GameManager>
{

    [SerializeField]
    GamePlayController GamePlay5;
    [SerializeField]
    GamePlayController GamePlay10;

    public static SeasonManager Season;

    public static UiManager UI;
    public static CameraController Camera;

    public static ThemeManager theme;
    public static ShopManager shop;

    public static UnityAction saveAction;
    public UnityAction<bool> shopMenuActive;
    public AdsHandler ads;

    public bool showLogs;

    void Awake()
    {
        // Set before Init so that log output from manager setup obeys the flag.
        Debug.unityLogger.logEnabled = showLogs;
        base.Awake();
        Init();
       
    }
    [ContextMenu("Play sound")]
    void Start() 
    {
        Singleton<SoundController>.Instance.Play((int)SpecialData.Sound.Matn.Main);

    }
    private void OnApplicationQuit()
    {
        Save();
    }
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Save();
        }
    }
    private void OnApplicationFocus(bool focus)
    {
        if (!focus)
            Save();
    }
    void Init()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // If any of these lookups finds nothing, the Init call that follows throws and the rest of
        // setup is skipped.
        Camera = FindObjectOfType<CameraController>(true);
        Camera.Init();
        theme = FindObjectOfType<ThemeManager>(true);
        theme.Init();
        shop = FindObjectOfType<ShopManager>(true);
        shop.Init();
        UI=FindObjectOfType<UiManager>(true);
        UI.Init();

        ads = FindObjectOfType<AdsHandler>(true);
        ads.Init();

        GamePlay5.hp.Init();
        GamePlay5.Init();
        GamePlay10.Init();
        // Season is assigned only here, so GamePlay() works only after Init has run.
        Season = FindObjectOfType<SeasonManager>(true);
        Season.Init();

        GameAnalytic.Init();
        Application.targetFrameRate = 60;
    }

    public GamePlayController GamePlay()
    {
        if (Season.easy)
            return GamePlay5;
        else
            return GamePlay10;
    }
    public void Save()
    {
        // saveAction stays null until something subscribes, so this check avoids invoking it when
        // empty.
        if (saveAction != null)
            saveAction();
        print("Save");
    }

    
    [ContextMenu("Delete Data")]
    public void DeleteData()
    {
        PlayerPrefs.DeleteAll();
    }
}
