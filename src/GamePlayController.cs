/*
 * Runs a picture-logic grid puzzle: a random solution grid is built per difficulty, and the player
 * taps or drags along one row or column to uncover cells in the selected mode. A wrong guess costs
 * HP and resets the combo. Clue numbers for each line come from runs of true cells, and a line
 * whose true cells are all uncovered is opened completely and scored. Combo and best combo persist
 * in ObscuredPrefs; the best combo picks the league multiplier and is sent to the leaderboard.
 * Init must run once before Play, and Save stores the board as JSON, which Play restores while
 * isPlaying is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using LantaLin;
using LantaLin.Helper;
using Newtonsoft.Json;
using UnityEngine.Events;
using LantaLin.Client.Sound;
using LantaLin.Currency;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;
using GameAnalyticsSDK;

public class GamePlayController : MonoBehaviour
{
    /// <summary>
    /// Overwritten with the current league's multiplier each time UpdateLeage runs.
    /// </summary>
    [SerializeField] [Header("-> Booster")] ObscuredInt multiplie = 1;
    /// <summary>
    /// Stored in PlayerPrefs under "Hs" as 1 or 0. A mistake sets it, so the next rise of the best
    /// combo plays the high-score effect once and then clears it.
    /// </summary>
    public bool showEffectHS
    {
        get
        {
            return PlayerPrefs.GetInt("Hs") == 1;
        }
        set
        {
            PlayerPrefs.SetInt("Hs", value ? 1 : 0);
        }
    }
    public bool allowClick = true;
    public Vector2 sizePlace = new Vector2(0.5f,0.5f);
    public float speedMove = 5;
    LevelController level;
    /// <summary>
    /// Current combo, persisted in ObscuredPrefs. Example: a best of 10 and a combo rising to 12
    /// raises the best to 12 and sets newHs. A later mistake sets this to 0, which sends 12 to the
    /// leaderboard and clears newHs.
    /// </summary>
    int countTrue
    {
        get
        {
            return ObscuredPrefs.GetInt("dlwqfonoiwqnfhqu");
        }
        set
        {
            print(value);
            ObscuredPrefs.SetInt("dlwqfonoiwqnfhqu",value);
            if (value > maxCountTrue)
            {
                // Assigning maxCountTrue runs its setter, which may play the high-score effect and
                // recompute the league.
                maxCountTrue = value;
                GameManager.UI.hud.SetCombo(value,true);
                newHs = true;
            }
            else
            {
                GameManager.UI.hud.SetCombo(value,false);
            }

            // The score is submitted only when the combo drops to zero after a new best, not each
            // time the best rises.
            if (value == 0 && newHs)
            {
                Dalsaza.system.Server.GameCenter.instance.leaderBord.SendScore(maxCountTrue, Dalsaza.system.Server.LeaderBord.ScoreType.score_1);
                newHs = false;
            }
        }
    }

    /// <summary>
    /// Best combo, persisted in ObscuredPrefs. Its setter updates the HUD, stores the value and
    /// refreshes the league once the value reaches nextTarget.
    /// </summary>
    int maxCountTrue
    {
        get
        {
            return ObscuredPrefs.GetInt("dwadawdawd212123as");
        }
        set
        {
            if (showEffectHS)
            {
                // Turning the object off and then on re-enables it, so its effect starts again
                // even if it was already showing.
                highScoreEffect.SetActive(false);
                highScoreEffect.SetActive(true);
                showEffectHS = false;
                SoundController.Instance.Play((int)SpecialData.Sound.SFX.EndLevel_Dast);
                SoundController.Instance.Play((int)SpecialData.Sound.SFX.EndLevel_speak);
                GameManager.UI.hud.SetBestCombo(value, true);
            }
            else
            {
                GameManager.UI.hud.SetBestCombo(value, false);
            }

            ObscuredPrefs.SetInt("dwadawdawd212123as", value);
            // nextTarget is int.MaxValue in the top league, so no value reaches it there.
            if (value >= nextTarget)
            {
                UpdateLeage();
            }
        }
    }

    /// <summary>
    /// Persisted flag for a board in progress. Play restores the saved board while it is true, and
    /// End clears it.
    /// </summary>
    public bool isPlaying
    {
        get
        {
            return ObscuredPrefs.GetBool("IsPlaying");
        }
        set
        {
            ObscuredPrefs.SetBool("IsPlaying", value);
        }
    }

    /// <summary>
    /// Written by Shuffle for each difficulty: 5, 6, 7 or 10.
    /// </summary>
    public uint countReward
    {
        get
        {
            return ObscuredPrefs.GetUInt("countReward");
        }
        set
        {
            ObscuredPrefs.SetUInt("countReward", value);
        }
    }

    /// <summary>
    /// One saved cell: the solution value and the cell's shown state. Save writes a size.x by
    /// size.y array of these, and Play reads it back.
    /// </summary>
    public class DataSave
    {
        public bool main;
        public PlaceController.Type state;
    }

    bool onMenuOpen = false;

    /// <summary>
    /// Tracks whether the shop menu is open, so Update can ignore all input while it is.
    /// </summary>
    void Start()
    {
        GameManager.Instance.shopMenuActive += (bool menuStatus) =>
        {
            onMenuOpen = menuStatus;
        };
    }

    /// <summary>
    /// Routes pointer input by phase: a new press goes to OnMousePressed, a held button to
    /// OnMouseDowned, and any other frame to OnMouseUp. nowPos then eases toward targePos at
    /// speedMove units per second. FoundClick hit-tests nowPos, so during a drag the hit point
    /// trails the pointer.
    /// </summary>
    void Update()
    {
        if (onMenuOpen)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // allowClick is false after a mistake; only OnMouseUp restores it, so the player must
            // release before tapping again.
            if (allowClick)
                OnMousePressed();
            

        }
        else if (Input.GetMouseButton(0))
        {
            if (allowClick)
                OnMouseDowned();
        }
        else
        {
            OnMouseUp();

        }
        nowPos = Vector2.MoveTowards(nowPos, targePos, speedMove * Time.deltaTime);


    }

    /// <summary>
    /// Grid layout in world units: pivot is the origin of cell (0,0), space is the step between
    /// cells, and pivotPlace is the step used to place the clue views.
    /// </summary>
    [Serializable]
    public class Config
    {
        public Vector2 pivot;
        public Vector2 space;
        public Vector2 size;
        public Vector2 pivotPlace;
    }

    public Animator cameraAni;
    public Animator stateShower;
    public UnityAction endAction;
    public Vector2Int size;
    /// <summary>
    /// Solution grid indexed [x, y]. True cells are the ones to hit in State.True mode.
    /// </summary>
    public bool[,] matris;
    public Config configPlace;
    /// <summary>
    /// Cell views kept parallel to matris. Their state field is the live board that every check and
    /// Save reads.
    /// </summary>
    public PlaceController[,] showers;
    public SpriteRenderer tableSprite;
    public SpriteRenderer backTableSprite;
    public Vector2 offsetTable;
    public CurrencyManager.CurrencyNeeded priceHint;

    /// <summary>
    /// targePos is where the pointer points, clamped to the drag line. nowPos follows it and is the
    /// point used for hit tests.
    /// </summary>
    public Vector2 targePos;
    public Vector2 nowPos;
    public int countClick;
    bool newHs;

    public GameObject highScoreEffect;

    /// <summary>
    /// One-time setup before any Play. It wires the mode button to ChangeState and HP depletion to
    /// GameOver, initialises and hides every pool, and binds the hint count display to the hint
    /// currency. It also hooks Save to GameManager.saveAction. The object stays inactive until
    /// Play.
    /// </summary>
    public void Init()
    {
        changeType.action = ChangeState;
        hp.endAction = GameOver;
        gameObject.SetActive(false);
        poolShower.Init();
        poolShower.HideAll();
        poolShowerColum.Init();
        poolShowerColum.HideAll();
        poolShowerRow.Init();
        poolShowerRow.HideAll();
        for (int i = 0; i < poolShowerRow.Items.Length; i++)
        {
            poolShowerRow.Items[i].Init();
        }
        for (int i = 0; i < poolShowerColum.Items.Length; i++)
        {
            poolShowerColum.Items[i].Init();
        }
        photo.Init();
		CurrencyManager.Instance.SetEvent(priceHint, GameManager.UI.hud.UpdateValueHint);
		// Shows the current hint count right away instead of waiting for a currency change.
		GameManager.UI.hud.UpdateValueHint(CountHint());
        GameManager.saveAction += Save;
        coin.Init();
        addCountShower.Init();
        poolDestoryEffect.Init();
        poolHintEffect.Init();
        poolRowEffect.Init();
    }

    [Header("-> Shower")]
    public Config configShower;
    /// <summary>
    /// Start cell of the current drag and the second cell that fixes its direction.
    /// Vector2Int.left, whose x is -1, marks either one as unset.
    /// </summary>
    public Vector2Int firstPosClick;
    public Vector2Int secondPosClick;
    public Vector2Int cashPos;
    /// <summary>
    /// True when the drag is locked to a column (same x as the first cell), false when locked to a
    /// row.
    /// </summary>
    bool typeMove;
    public ObjectPool<PlaceController> poolShower;
    [Header("-> Shower True Count")]
    public ShowCountTrueController[] showersRow;
    [Header("-> Shower True Count")]
    public ShowCountTrueController[] showersColum;
    public ObjectPool<ShowCountTrueController> poolShowerRow;
    public ObjectPool<ShowCountTrueController> poolShowerColum;
    public ObjectPool<ShowAddCount> addCountShower;


    [Header("-> Select State")]
    public State state;
    public ClickerItemController changeType;
    public Animator selectState;
    /// <summary>
    /// True uncovers a cell expected to be in the picture, False uncovers one expected to be blank,
    /// and Hint1 uncovers one cell for hint currency with no penalty.
    /// </summary>
    public enum State
    {
        True,
        False,
        Hint1
    }

    [Header("-> HP")]
    public HPController hp;

    [Header("-> Photo")]
    public PhotoController photo;

    [Header("-> Coin")]
    public CoinManager coin;
    public CurrencyManager.CurrencyNeeded reward;

    /// <summary>
    /// Combo the best must reach before UpdateLeage is called again.
    /// </summary>
    [SerializeField]
    private int nextTarget;

    [Header("-> Effect")]
    public ObjectPool<EffectShower> poolDestoryEffect;
    public ObjectPool<EffectShower> poolHintEffect;
    public ObjectPool<EffectShower> poolRowEffect;
    EffectShower cashShowerEffect;

    /// <summary>
    /// Result of the current Show: true for a correct guess or a paid hint.
    /// </summary>
    bool showtrue = false;

    /// <summary>
    /// Starts or resumes a level. It refreshes the HUD, builds a fresh random board, and then
    /// overwrites it with saved data if a game was in progress. Next it lays out the clue views and
    /// auto-opens lines that are already complete.
    /// </summary>
    public void Play(LevelController _level, UnityAction _endAction)
    {
        level = _level;
        gameObject.SetActive(true);
        // With showEffectHS cleared, assigning each combo value to itself runs the setters only to
        // refresh the HUD, so no high-score effect plays. The flag is then restored.
        bool _hs = showEffectHS;
        showEffectHS = false;
        countTrue = countTrue;
        maxCountTrue = maxCountTrue;
        showEffectHS = _hs;
        GameManager.UI.hud.ShowTypeLevel(_level.type);
        photo.SetPhoto(_level.sr.sprite);
        poolShower.HideAll();
        poolShowerColum.HideAll();
        poolShowerRow.HideAll();
        endAction = _endAction;
        // showers must exist before Shuffle, which fills it with pooled cell views while
        // generating matris.
        showers = new PlaceController[size.x, size.y];
        matris = Shuffle(size.x, size.y, _level.type);
        int emptySpace = 0;
        // Restores the saved board. Any exception, such as missing or malformed data, drops back
        // to a new board by clearing isPlaying.
        if (isPlaying)
        {
            try
            {
                var data = JsonConvert.DeserializeObject<DataSave[,]>(ObscuredPrefs.Get<string>("Data"));
                for (int i = 0; i < size.x; i++)
                {
                    for (int j = 0; j < size.y; j++)
                    {
                        matris[i, j] = data[i, j].main;
                        showers[i, j].SetSprite(data[i, j].state);
                        if (data[i, j].state == PlaceController.Type.Fill)
                            emptySpace++;
                    }
                }
                // The counter holds cells still covered; zero means the saved board was already
                // fully opened, so the end sequence starts at once.
                if (emptySpace == 0)
                    ChekEnd();
            }
            catch
            {
                isPlaying = false;
            }
        }
        // New board: clears any drag left over and covers every cell before resetting them.
        if (!isPlaying)
        {
            int flagSize = 0;
            OnMouseUp();
            for (int j = 0; j < size.x; j++)
            {
                for (int i = 0; i < size.y; i++)
                {
                    showers[i, j].SetSprite(PlaceController.Type.Fill);
                }
            }
            ResetPlaces();
            int _index = 0;
            int _i = 0;
            int _j = 0;
            for (; _index < flagSize; _index++)
            {
                _i = UnityEngine.Random.RandomRange(0, size.x);
                _j = UnityEngine.Random.RandomRange(0, size.y);
                if (!matris[_i, _j])
                {
                    showers[_i, _j].SetSprite(PlaceController.Type.Flag);
                }
                else
                {
                    _index--;
                }
            }
        }
        tableSprite.sprite = ThemeManager.theme.tableSprite;
        backTableSprite.sprite = ThemeManager.theme.tableBackSprite;
        isPlaying = true;
        // One clue view for each row, at x = -1 to the left of the grid, and one for each column,
        // at y = size.y + 1.
        showersRow = new ShowCountTrueController[size.x];
        showersColum = new ShowCountTrueController[size.y];
        for (int i = 0; i < size.x; i++)
        {
            showersRow[i] = poolShowerRow.EmptyObject;
            showersRow[i].Show(ResultRow(i));
            showersRow[i].transform.position = PosShower(-1,i);
            showersColum[i] = poolShowerColum.EmptyObject;
            showersColum[i].Show(ResultColum(i));
            showersColum[i].transform.position = PosShower( i,size.y+1);
        }
        // Passing false opens lines that are already complete without scoring them, such as lines
        // with no true cells or lines solved on a restored board. Their clue blocks are then
        // updated.
        for (int i = 0; i < size.x; i++)
        {
            ChekAutoFillRow(new Vector2Int(0, i),false);
            ChekAutoFillShowerNumberRow(i);
            ChekAutoFillColum(new Vector2Int(i, 0), false);
            ChekAutoFillShowerNumberColum(i);
        }
        GameManager.UI.hud.Show();
        selectState.ResetTrigger("Hide");
        SetState(State.True);
        selectState.Play("True");
        UpdateLeage();

        // Reports the start of a level, named by its difficulty, to GameAnalytics.
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, level.type.ToString());
    }

    /// <summary>
    /// Shows the league of the best combo and its multiplier, and sets nextTarget to where the
    /// next league starts.
    /// </summary>
    private void UpdateLeage()
    {
        Dalsaza.system.Server.LeaderBord leaderBord = Dalsaza.system.Server.GameCenter.instance.leaderBord;
        Dalsaza.system.Server.LeaderBord.Leage _leage = leaderBord.FindLeage(maxCountTrue);
        multiplie = _leage.multyplie;
        GameManager.UI.hud.leageImage_img.sprite = _leage.icon;
        GameManager.UI.hud.multiplie_txt.text = _leage.multyplie.ToString() + "x";
        Dalsaza.system.Server.LeaderBord.Leage _next = leaderBord.FindNextLeage(_leage);
        nextTarget = _next == null ? int.MaxValue : _next.score.x;
    }

    /// <summary>
    /// Builds the solution grid. Random.Range(0,100) returns 0 to 99, so a cell is true with
    /// probability (t+1)/100. Easy (t=80) gives 81% and Expert (t=40) gives 41%; any other type
    /// keeps t=50. It also sets countReward and takes a cell view from the pool for each cell,
    /// naming it "x_y" and placing it with Pos.
    /// </summary>
    bool[,] Shuffle(int _x,int _y, SeasonManager.TypeLevel _type)
    {
        int t = 50;
        switch (_type)
        {
            case SeasonManager.TypeLevel.Easy:
                t = 80;
                countReward = 5;
                break;
            case SeasonManager.TypeLevel.Normal:
                t = 75;
                countReward = 6;
                break;
            case SeasonManager.TypeLevel.Hard:
                t = 50;
                countReward = 7;
                break;
            case SeasonManager.TypeLevel.Expert:
                t = 40;
                countReward = 10;
                break;
        }
        bool[,] _mat = new bool[_x,_y];
        for (int j = 0; j < _y; j++)
        {
            for (int i = 0; i < _x; i++)
            {
                if(UnityEngine.Random.Range(0,100) <= t)
                {
                    _mat[i,j] = true;
                }
                else
                {
                    _mat[i, j] = false;
                }
                showers[i, j] = poolShower.EmptyObject;
				showers[i, j].name = i.ToString() + "_" + j.ToString();
                showers[i, j].Make(i, j, Pos(i, j), sizePlace);
            }
        }

        return _mat;
    }

    /// <summary>
    /// World position of a cell, with an extra 0.05 gap after every five cells. Example: x=7 gives
    /// pivot.x + 7*space.x + 1*0.05.
    /// </summary>
    Vector2 Pos(float _x,float _y)
    {
        return new Vector2(
            configPlace.pivot.x + configPlace.space.x * (_x) + ((int)(_x/5)) * 0.05f,
            configPlace.pivot.y + configPlace.space.y * (_y) + ((int)(_y / 5)) * 0.05f);
    }

    /// <summary>
    /// Same formula with the pivotPlace step, used for clue views. An index of -1 truncates -0.2 to
    /// 0, so it adds no gap.
    /// </summary>
    Vector2 PosShower(float _x, float _y)
    {
        return new Vector2(
            configPlace.pivot.x + configPlace.pivotPlace.x * (_x)  + ((int)(_x / 5)) * 0.05f,
            configPlace.pivot.y + configPlace.pivotPlace.y * (_y)  + ((int)(_y / 5)) * 0.05f);
    }

    

    /// <summary>
    /// Uncovers one cell and scores it. The cell is correct when matris matches the mode: true in
    /// State.True, false in State.False. A hint always counts as correct. A wrong guess costs HP,
    /// blocks input until release and resets the combo. Afterwards the row and column are checked
    /// for auto-completion, and the clues and end condition are refreshed.
    /// </summary>
    public void Show(Vector2Int _pos)
    {
        // With no HP left, only a hint can uncover cells; otherwise the player is shown the
        // no-currency prompt.
        if (hp.allow == false && state!=State.Hint1)
        {
            CurrencyManager.Instance.ShowNoCurrencyEvent(hp.type.type);
            GameAnalytics.NewDesignEvent("Zero Heart", GameManager.Season.season);
            print("Not Enouf HP");
            return;
        }
        print(_pos);
        showtrue = true;
        switch (state)
        {
            case State.True:
                
                poolDestoryEffect.EmptyObject.Show(showers[_pos.x, _pos.y].transform.position, true);
                if (!matris[_pos.x, _pos.y])
                {
                    UseHP();
                    // Set after UseHP, whose OnMouseUp had set it true, so the rest of this drag
                    // is ignored.
                    allowClick = false;
                    print("Mistake");
                    showtrue = false;
                }
                break;
            case State.False:
                
                poolDestoryEffect.EmptyObject.Show(showers[_pos.x, _pos.y].transform.position, false);
                if (matris[_pos.x, _pos.y])
                {
                    UseHP();
                    allowClick = false;
                    print("Mistake");
                    showtrue = false;
                }
                break;
            case State.Hint1:
                if (CurrencyManager.Instance.ChekCount(priceHint))
                {
                    poolHintEffect.EmptyObject.Show(showers[_pos.x, _pos.y].transform.position, false);
                    CurrencyManager.Instance.UseCurrency(priceHint, "Level", level.type.ToString());
                    SoundController.Instance.Play((int)SpecialData.Sound.SFX.Hint);
                    // A hint is single-use: the mode returns to True after one cell.
                    SetState(State.True);
                }
                else
                {
                    CurrencyManager.Instance.ShowNoCurrencyEvent(priceHint.type);
                    print("Not Hint");
                    return;
                }
                break;
        }

        // Uncovered true cells become Empety and uncovered false cells become Flag. A wrong guess
        // on a false cell shows Explotion instead.
        if (matris[_pos.x, _pos.y])
        {
            if (showtrue)
            {
                showers[_pos.x, _pos.y].SetSprite(PlaceController.Type.Empety, PlaceController.TypeEffect.True);

            }
            else
            {
                countTrue = 0;
                showEffectHS = true;
                showers[_pos.x, _pos.y].SetSprite(PlaceController.Type.Empety , PlaceController.TypeEffect.False);

                SoundController.Instance.Play((int)SpecialData.Sound.SFX.False);
            }
        }
        else
        {
            if (showtrue)
            {
                showers[_pos.x, _pos.y].SetSprite(PlaceController.Type.Flag, PlaceController.TypeEffect.True);

            }
            else
            {
                countTrue = 0;
                showEffectHS = true;
                showers[_pos.x, _pos.y].SetSprite(PlaceController.Type.Explotion, PlaceController.TypeEffect.False);
                SoundController.Instance.Play((int)SpecialData.Sound.SFX.False);
            }
            
        }

        if (showtrue)
        {
            Coin(showers[_pos.x, _pos.y].transform.position);
        }

        // The cell counts as 1, plus any covered cells that auto-completion opened in its row and
        // column. They are scored together in one ShowCountTrueCount call, only when the guess was
        // right.
        int _newCount = 1;
        _newCount += ChekAutoFillRow(_pos,false);
        _newCount += ChekAutoFillColum(_pos, false);

        if (showtrue)
        {
            ShowCountTrueCount(showers[_pos.x, _pos.y].transform.position, _newCount);
        }
        ChekAutoFillShowerNumberRow(_pos.y);
        ChekAutoFillShowerNumberColum(_pos.x);
        ChekEnd();
    }

    void ResetPlaces()
    {
        for (int i = 0; i < size.x; i++)
        {
            for (int j = 0; j < size.y; j++)
            {
                ResetPlace(i, j);
            }
        }
    }

    private void ResetPlace(int i, int j)
    {
        showers[i, j].ResetPlace();
	}

    /// <summary>
    /// Snaps both points to the pointer so the hit test uses the exact spot. The start cell is
    /// recorded even if it is already open, but only a covered cell is revealed.
    /// </summary>
    void OnMousePressed()
    {
        nowPos = targePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        cashPos = FoundClick();
        if (cashPos.x != -1)
        {
            firstPosClick = cashPos;
            if (showers[cashPos.x, cashPos.y].state == PlaceController.Type.Fill)
            {
                Show(firstPosClick);
            }
        }
    }

    /// <summary>
    /// Drag handling. After the second cell fixes the direction, targePos is pinned on the other
    /// axis to the first cell, so nowPos slides along that row or column. The second cell must
    /// share a row or column with the first, and later cells off that line are ignored.
    /// </summary>
    void OnMouseDowned()
    {
        cashPos = FoundClick();
        targePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (secondPosClick.x != -1)
        {
            if (typeMove)
            {
                targePos.x = showers[firstPosClick.x, firstPosClick.y].transform.position.x;
            }
            else
            {
                targePos.y = showers[firstPosClick.x, firstPosClick.y].transform.position.y;
            }
        }
        if (cashPos.x != -1)
        {
            if (showers[cashPos.x, cashPos.y].state == PlaceController.Type.Fill)
            {
                if (secondPosClick.x == -1)
                {
                    if ((cashPos.x == firstPosClick.x && cashPos.y != firstPosClick.y) || (cashPos.x != firstPosClick.x && cashPos.y == firstPosClick.y))
                    {
                        secondPosClick = cashPos;
                        Show(secondPosClick);
                        typeMove = firstPosClick.x == secondPosClick.x;
                    }
                }
                else
                {
                    if (typeMove)
                    {
                        if (cashPos.x != firstPosClick.x)
                        {
                            return;
                        }
                        Show(cashPos);
                    }
                    else
                    {
                        if (cashPos.y != firstPosClick.y)
                        {
                            return;
                        }
                        Show(cashPos);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Ends the gesture: clears both drag cells, re-enables clicks and restarts the pitch ramp of
    /// the scoring sound.
    /// </summary>
    void OnMouseUp()
    {
        firstPosClick = secondPosClick = Vector2Int.left;
        allowClick = true;
        countClick = 0;
    }

    /// <summary>
    /// Linear scan over all cells. It returns (-1,-1) when nowPos hits none, so callers test x ==
    /// -1.
    /// </summary>
    Vector2Int FoundClick()
    {
        for (int i = 0; i < size.x; i++)
        {
            for (int j = 0; j < size.y; j++)
            {
                if(showers[i, j].ChekClick(nowPos))
                {
                    return showers[i, j].pos;
                }
            }
        }
        return Vector2Int.down + Vector2Int.left;
    }

    /// <summary>
    /// Clue numbers for row _index: lengths of runs of true cells, scanning x from high to low.
    /// Example: cells x0..x4 = T,T,F,T,F scanned from x4 give [1, 2].
    /// </summary>
    public List<int> ResultRow(int _index)
    {
        List<int> result = new List<int>();
        int num = 0;
        for (int i = size.x-1; i >-1; i--)
        {
            if (matris[i, _index])
            {
                num++;
            }
            else
            {
                if (num > 0)
                {
                    result.Add(num);
                    num = 0;
                }
            }
        }
        if (num > 0)
        {
            result.Add(num);
        }

        return result;
    }

    /// <summary>
    /// Clue numbers for column _index: run lengths scanning upward from index 0. Example: T,F,T,T
    /// gives [1, 2].
    /// </summary>
    public List<int> ResultColum(int _index)
    {
        List<int> result = new List<int>();
        int num = 0;
        for (int i = 0; i < size.x; i++)
        {
            if (matris[_index, i])
            {
                num++;
            }
            else
            {
                if (num > 0)
                {
                    result.Add(num);
                    num = 0;
                }
            }
        }
        if (num > 0)
        {
            result.Add(num);
        }

        return result;
    }

    /// <summary>
    /// Adds to the combo. The count is multiplied by difficulty: 1, 3, 5 or 10. Sound pitch is 1 +
    /// countClick/10, clamped to 1..3. Example: the fifth scored action in a gesture has countClick
    /// 4 and plays at 1.4; from the twentieth on it stays at 3.
    /// </summary>
    void ShowCountTrueCount(Vector2 _pos, int _count)
    {
        if (_count == 0)
        {
            return;
        }

        switch (level.type)
        {
            case SeasonManager.TypeLevel.Easy:
                _count *= 1;
                break;
            case SeasonManager.TypeLevel.Normal:
                _count *= 3;
                break;
            case SeasonManager.TypeLevel.Hard:
                _count *= 5;
                break;
            case SeasonManager.TypeLevel.Expert:
                _count *= 10;
                break;
        }

        SoundController.Instance.Play((int)SpecialData.Sound.SFX.True,Mathf.Clamp(1f+(countClick/10f),1f,3f));
        countTrue = countTrue + _count;
        countClick++;
        addCountShower.EmptyObject.Born(_pos,_count);
    }

    /// <summary>
    /// Auto-completes row _index.y. While any true cell in the row is covered, it returns 0 and
    /// changes nothing. Otherwise it counts the cells still covered and opens the whole row. True
    /// cells end as Flag, false cells as Empety, and false cells already showing another state end
    /// as Explotion. Then the row effect plays at the middle cell. Scoring happens here only when
    /// _add is true; the count is always returned.
    /// </summary>
    int ChekAutoFillRow(Vector2Int _index, bool _add = true)
    {
        int _num = 0;
        for (int i = 0; i < size.x; i++)
        {
            if (matris[i, _index.y] && showers[i, _index.y].state == PlaceController.Type.Fill)
            {
                return _num;
            }
        }
        for (int i = 0; i < size.x; i++)
        {
            if (showers[i, _index.y].state == PlaceController.Type.Fill)
            {
                _num++;
            }
            if (showers[i, _index.y].state == PlaceController.Type.Flag || showers[i, _index.y].state == PlaceController.Type.Fill || showers[i, _index.y].state == PlaceController.Type.Empety)
            {
                showers[i, _index.y].SetSprite(matris[i, _index.y] ? PlaceController.Type.Flag : PlaceController.Type.Empety, PlaceController.TypeEffect.Fill);
            }
            else
            {
                showers[i, _index.y].SetSprite(matris[i, _index.y] ? PlaceController.Type.Flag : PlaceController.Type.Explotion, PlaceController.TypeEffect.Fill);
            }
        }

        cashShowerEffect = poolRowEffect.EmptyObject;
        cashShowerEffect.transform.eulerAngles = new Vector3(90.0f,0,0);
        cashShowerEffect.Show(showers[(size.x/2), _index.y].transform.position, false);

        SoundController.Instance.Play((int)SpecialData.Sound.SFX.True_Row);

        if (_add)
            ShowCountTrueCount(showers[_index.x, _index.y].transform.position, _num);
        return _num;
    }

    /// <summary>
    /// Column form of ChekAutoFillRow, with the effect rotated to lie along the column. A column
    /// still holding a covered true cell returns 0 untouched.
    /// </summary>
    int ChekAutoFillColum(Vector2Int _index, bool _add = true)
    {
        int _num = 0;
        for (int i = 0; i < size.y; i++)
        {
            if (matris[_index.x, i] && showers[_index.x, i].state == PlaceController.Type.Fill)
            {
                return 0;
            }
        }
        for (int i = 0; i < size.x; i++)
        {
            if (showers[_index.x, i].state == PlaceController.Type.Fill)
            {
                _num++;
            }
            if (showers[_index.x, i].state == PlaceController.Type.Flag || showers[_index.x, i].state == PlaceController.Type.Fill || showers[_index.x, i].state == PlaceController.Type.Empety)
            {
                showers[_index.x, i].SetSprite(matris[_index.x, i] ? PlaceController.Type.Flag : PlaceController.Type.Empety, PlaceController.TypeEffect.Fill);
            }
            else
            {
                showers[_index.x, i].SetSprite(matris[_index.x, i] ? PlaceController.Type.Flag : PlaceController.Type.Explotion, PlaceController.TypeEffect.Fill);
            }
        }
        cashShowerEffect = poolRowEffect.EmptyObject;
        cashShowerEffect.transform.eulerAngles = new Vector3(0,90.0f, 0);
        cashShowerEffect.Show(showers[_index.x, (size.y / 2)].transform.position, false);
        SoundController.Instance.Play((int)SpecialData.Sound.SFX.True_Row);
        if (_add)
            ShowCountTrueCount(showers[_index.x, _index.y].transform.position, _num);
        return _num;
    }

    /// <summary>
    /// Builds one entry per clue block in the same order as ResultRow. An entry is true while any
    /// cell of that block is still covered; a cell opened by a tap (Empety) or by auto-complete
    /// (Flag) counts as done.
    /// </summary>
    void ChekAutoFillShowerNumberRow(int _index)
    {
        int count = 0;
		bool info = true;
        List<bool> showerCount = new List<bool>();
        for (int i = size.x-1; i >-1; i--)
        {
            if (matris[i, _index])
            {
                count++;
                if (showers[i, _index].state == PlaceController.Type.Fill)
                {
                    info = false;
                }
            }
            else
            {
                if (count > 0)
                {
                    showerCount.Add(!info);
                    count = 0;
					info = true;
				}
            }
        }
        if (count > 0)
        {
            showerCount.Add(!info);
        }

        print(JsonConvert.SerializeObject(showerCount));

        showersRow[_index].HideShower(showerCount);


    }

    /// <summary>
    /// Column form of ChekAutoFillShowerNumberRow. Entry k refers to the k-th number from
    /// ResultColum for the same column, so both scan in the same direction.
    /// </summary>
    void ChekAutoFillShowerNumberColum(int _index)
    {
        int count = 0;
		bool info = true;
        List<bool> showerCount = new List<bool>();
        for (int i = 0; i < size.y; i++)
        {
            if (matris[_index, i])
            {
                count++;
                if (showers[_index, i].state == PlaceController.Type.Fill)
                {
                    info = false;
                }
            }
            else
            {
                if (count > 0)
                {
                    showerCount.Add(!info);
                    count = 0;
					info = true;
				}
            }
        }
        if (count > 0)
        {
            showerCount.Add(!info);
        }

        print(JsonConvert.SerializeObject(showerCount));

        showersColum[_index].HideShower(showerCount);


    }

    /// <summary>
    /// Toggles between True and False. From Hint1 it goes back to True.
    /// </summary>
    public void ChangeState()
    {

        switch (state)
        {
            case State.True:
                SetState(State.False);
                break;
            case State.False:
                SetState(State.True);
                break;
            case State.Hint1:
                SetState(State.True);
                break;
        }
    }

    /// <summary>
    /// Pressing again cancels hint mode. Entering hint mode needs enough hint currency; without it
    /// the mode is unchanged and SetState only reapplies the visuals.
    /// </summary>
    public void SelectHint()
    {
        if (state == State.Hint1)
            state = State.True;
        else if (CurrencyManager.Instance.ChekCount(priceHint))
            state = State.Hint1;
        SetState(state);
    }

    public uint CountHint()
    {
        return CurrencyManager.Instance.GetCurrency(priceHint).GetValue();
    }

    /// <summary>
    /// Stores the mode and drives the selector and state animators. Hint1 sets only Hide and leaves
    /// Fill as it was, so the selector keeps showing the previous mode.
    /// </summary>
    public void SetState(State _state)
    {
		state = _state;
        switch (_state)
        {
            case State.True:
                selectState.SetBool("Fill", true);
                GameManager.UI.hud.SetHintState(false);
				stateShower.SetBool("Hide", false);
				stateShower.SetBool("Show", false);
                break;
            case State.False:
                selectState.SetBool("Fill", false);
				stateShower.SetBool("Hide", false);
				stateShower.SetBool("Show", true);
				GameManager.UI.hud.SetHintState(false);
                break;
            case State.Hint1:
                GameManager.UI.hud.SetHintState(true);
				stateShower.SetBool("Hide", true);
				break;
        }
    }

    /// <summary>
    /// Spends HP, triggers the camera's "False" animation and ends the current gesture.
    /// </summary>
    public void UseHP()
    {
        hp.Use();
        cameraAni.SetTrigger("False");
        OnMouseUp();
    }


    /// <summary>
    /// Assigned to hp.endAction in Init; it only logs.
    /// </summary>
    public void GameOver()
    {
        print("Game Over");
    }

    /// <summary>
    /// Count from the end-of-level tally, shown on the result page and granted again by ShowEnd.
    /// </summary>
    ObscuredUInt cReward = 0;

    /// <summary>
    /// Spawns a coin animation at the cell and passes AddCoin, which adds one reward amount, as its
    /// callback.
    /// </summary>
    void Coin(Vector2 _pos)
    {
        coin.Born(_pos, AddCoin);
    }

    void AddCoin()
    {
        CurrencyManager.Instance.AddCurrency(reward,"Level","");
    }

    /// <summary>
    /// The level is solved once no true cell is covered; false cells may still be covered. Solving
    /// starts the reward coroutine.
    /// </summary>
    void ChekEnd()
    {
        for (int i = 0; i < size.x; i++)
        {
            for (int j = 0; j < size.y; j++)
            {
                if (matris[i, j] && showers[i, j].state == PlaceController.Type.Fill)
                {
                    return;
                }
            }
        }
        StartCoroutine(GiveReward());
    }

    /// <summary>
    /// Counts every cell in Flag state and grants one reward amount from each cell's position. It
    /// then waits three seconds before the end animation.
    /// </summary>
    IEnumerator GiveReward()
    {
        cReward = 0;
        for (int i = 0; i < size.x; i++)
        {
            for (int j = 0; j < size.y; j++)
            {
                if (showers[i, j].state == PlaceController.Type.Flag)
                {
                    cReward += 1;
                    CurrencyManager.Instance.AddCurrency(reward, showers[i, j].transform.position, "Reward", "EndLevel",false);
                }
            }
        }

        yield return new WaitForSeconds(3);
        End();
    }

    /// <summary>
    /// Moves the photo over the grid and scales it to the grid width: grid width in units times
    /// pixelsPerUnit divided by the texture width. Example: space 0.5 and 10 columns span 5 units;
    /// a 500 px sprite at 100 ppu is also 5 units wide, giving scale 1. It also clears isPlaying
    /// and the saved data, so the next Play starts fresh.
    /// </summary>
    void End()
    {
        photo.SetParent(transform);
        photo.transform.parent = transform;
        Vector2 _space = (configPlace.space * size.x) * photo.sr.sprite.pixelsPerUnit / photo.sr.sprite.textureRect.width;
        photo.SetPos(new Vector2(.4f, -.28f), _space, () => {
            // The result page opens only after the photo reaches its place, and reports its choice
            // to ShowEnd.
            GameManager.UI.resultPage.Show(cReward, ShowEnd);

        });
        photo.SetAnimation("Show");
        GameManager.UI.hud.Hide();
        isPlaying = false;
        ObscuredPrefs.Set("Data", string.Empty);
        SoundController.Instance.Play((int)SpecialData.Sound.SFX.EndLevel_Dast);
        SoundController.Instance.Play((int)SpecialData.Sound.SFX.EndLevel_speak);
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, level.type.ToString());
    }

    /// <summary>
    /// When _type is true, adds cReward units of the reward currency from the continue button's
    /// position. In both cases the final photo sequence runs.
    /// </summary>
    public void ShowEnd(bool _type)
    {
        if (_type)
        {
            CurrencyManager.CurrencyNeeded _cReward = new CurrencyManager.CurrencyNeeded();
            _cReward.count = cReward;
            _cReward.type = reward.type;
            CurrencyManager.Instance.AddCurrency(_cReward, GameManager.UI.resultPage.continue_btn.transform.position," Ads","X2", true);
        }

        StartCoroutine(EndGame());
    }

    /// <summary>
    /// Editor context-menu entry that plays only the photo end sequence, with no reward or result
    /// page.
    /// </summary>
    [ContextMenu("TestEnd")]
    void TestEndGame()
    {
        photo.transform.parent = transform;
        Vector2 _space = (configPlace.space * size.x) * photo.sr.sprite.pixelsPerUnit / photo.sr.sprite.textureRect.width;
        photo.SetPos(Pos(size.x / 2 - configPlace.space.x, size.y / 2 - configPlace.space.y), _space, () => {
            StartCoroutine(EndGame());
        });
        photo.SetAnimation("Show");
    }

    /// <summary>
    /// Spawns the final photo, which switches to "Shining" when ready. After two seconds it calls
    /// the endAction given to Play and turns the shine off.
    /// </summary>
    IEnumerator EndGame()
    {
        yield return new WaitForSeconds(0.1f);
        Vector2 _space = (configPlace.space * size.x) * photo.sr.sprite.pixelsPerUnit / photo.sr.sprite.textureRect.width;
        photo.Born(Vector2.zero, _space, ShowAnimation);
        yield return new WaitForSeconds(2);
        endAction();
        photo.SetAnimation("ShiningOff");
    }

    void ShowAnimation()
    {
        photo.SetAnimation("Shining");
    }
    

    public bool IsLoad()
    {
        return isPlaying;
    }

    /// <summary>
    /// Skipped while the object is inactive, since there is no board in play then. It writes each
    /// cell's solution value and shown state as JSON under "Data", which Play reads back.
    /// </summary>
    public void Save()
    {
        if (!gameObject.activeSelf)
            return;
        DataSave[,] _dataSave = new DataSave[size.x, size.y];
        for (int i = 0; i < size.x; i++)
        {
            for (int j = 0; j < size.y; j++)
            {
                _dataSave[i, j] = new DataSave();
                _dataSave[i, j].main = matris[i, j];
                _dataSave[i, j].state = showers[i, j].state;
            }
        }

        ObscuredPrefs.Set("Data", JsonConvert.SerializeObject(_dataSave));
    }
}
