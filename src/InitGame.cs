/*
 * Drives the switch from scene editing to play. StartGame checks the edited scene for required
 * items, resets timing and loads any recorded input for replay. It then either starts physics and
 * the control window or spawns players. A coroutine from TickTiming writes the elapsed time as
 * mm:ss while the static isGameing flag stays true, and PauseTime and StartTime freeze that
 * display. GameOver clears the flag, stores the input frames in GameCenter for the next StartGame,
 * stops the timer and raises onGameOver.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;

public class InitGame : MonoBehaviour
{
    public delegate void OnGameRestart();
    public event OnGameRestart onGameRestart;

    public delegate void OnGameOver();
    public event OnGameOver onGameOver;

    public GameObject[] character;
	public Transform EditRoot;
	public Transform backgound;

    /// <summary>
    /// Shared by the whole scene; Awake resets it to Edit and StartGame sets Gaming.
    /// </summary>
    public static GameStatus status;

    public float gameTime;
    public float gameTimeOffset;
    public float originFrameCount;
    public Text txt_gameTime;

    /// <summary>
    /// Static, so the timer predicate and pause flag are shared by all InitGame instances.
    /// </summary>
    private static bool isGameing = false;
    private static bool isTimePause = false;
    public static InitGame Instance;
    public Action OnRestart;
    public Action OnOver;
    private string strTime;

    Coroutine timeCoroutine;

    private void Awake()
    {
        status = GameStatus.Edit;
        Instance = this;
    }

    // Use this for initialization
    void Start () {
        // Awake already set status to Edit, so the edit-mode track plays unless status changes
        // before Start runs.
        if (status == GameStatus.Edit)
        {
            AudioManager.Instance.ChangeBgm("Audio_battle1");
        }
        else
        {
            AudioManager.Instance.ChangeBgm("Audio_battle");
        }
        
    }
    
    // Update is called once per frame
    void Update ()
    {
		if(backgound != null)
        {
            
        }
	}

    /// <summary>
    /// 初始化Game界面
    /// </summary>
    public void InitUI()
    {
        HWindowManager.Instance.GetWindow<UIControlWindow>().Display();
    }

    public void StartGame()
    {
        UITipsWindow.Instance.Shut();
        // Play needs an item with ID "1025" and a birth-point item; if either is missing, a tip
        // text is shown and nothing starts.
        if (!EditMesh.Instance.HasItemByID("1025"))
        {
            (HWindowManager.Instance.GetWindow("Canvas_EditMain") as UIEditMainWindow).SetTextTips(ChartManager.Instance.GetTextInfoByID("300308").content);
            return;
        }
        if (!EditMesh.Instance.HasItemByType(SceneItemType.BrithPoint))
        {
            (HWindowManager.Instance.GetWindow("Canvas_EditMain") as UIEditMainWindow).SetTextTips(ChartManager.Instance.GetTextInfoByID("300307").content);
            return;
        }

        gameTime = 0f;
        gameTimeOffset = 0f;
        originFrameCount = Time.frameCount;

        isGameing = true;
        // Frames saved by a previous GameOver are fed back to the input controller for replay.
        if (GameCenter.Instance.frameRecords.Count > 0)
        {
            InputController.Instance.SetRecord(GameCenter.Instance.frameRecords);
            InputController.Instance.isRecoverMode = true;
        }
        TickTiming();
        status = GameStatus.Gaming;

        if(onGameRestart != null)
        {
            onGameRestart();
        }
        HWindowManager.Instance.GetWindow<UIControlWindow>().ClearToggleItems();
        // With no players the edit root is hidden and physics starts; the control window shows
        // after HTimer's delay of 1.
        if (CharacterManager.Instance.GetPlayerCount() <= 0)
        {
            EditRoot.gameObject.SetActive(false);
            UIEditController.Instance.editMesh.StartUpPhysics();
            HWindowManager.Instance.GetWindow("Canvas_EditMain").Shut();
            StartCoroutine(HTimer.Timing(1, () => 
            {
                HWindowManager.Instance.GetWindow<UIControlWindow>().Display();
            }));
        }else
        {
            CharacterManager.Instance.InitPlayer();
        }

        SceneEditController.Instance.CancleSelectItem();
    }

    /// <summary>
    /// 暂停时间计时
    /// </summary>
    public void PauseTime()
    {
        isTimePause = true;
    }

    /// <summary>
    /// 开始时间计时
    /// </summary>
    public void StartTime()
    {
        isTimePause = false;
    }

    public void TickTiming()
    {
        Text txt_time = HWindowManager.Instance.GetWindow<UIControlWindow>().text_time;
        txt_time.text = "";
        timeCoroutine = StartCoroutine(HTimer.FrameTiming(t => 
        {
            if(!isTimePause)
            {
                gameTime = gameTimeOffset + t;
                // The cast binds first: 125.7 gives second 5, minute 2 and text "02:05"; minutes
                // are not capped, so 3725 gives "62:05".
                int second = (int)gameTime % 60;
                int minute = (int)gameTime / 60;
                txt_time.text = (minute < 10 ? "0" + minute : "" + minute) + ":" + (second < 10 ? "0" + second : "" + second);
                strTime = txt_time.text;
            }
        }, () => isGameing));
    }

    public void GameOver()
    {
        isGameing = false;
        GameCenter.Instance.frameRecords = InputController.Instance.GetFrameRecords();
        // timeCoroutine is set by TickTiming, so this expects StartGame to have run first.
        StopCoroutine(timeCoroutine);
        if(onGameOver != null)
        {
            onGameOver();
        }
    }

    private void OnDestroy()
    {
    }
}
