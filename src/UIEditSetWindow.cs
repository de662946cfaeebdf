/*
 * Pause and settings window for play or editing. When opened, it closes the tips window, matches
 * the audio toggle's knob to AudioManager.audioStauts, and after a 0.3 timer sets Time.timeScale
 * to 0; disabling it sets the time scale back to 1. The exit button's label and action both follow
 * GameCenter's GameStatus: Test, Story and Gaming go to the Main scene, and any other status
 * returns to the level editor.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIEditSetWindow : HWindowBase
{
    public Button btn_audio;
    public Button btn_exit;
    public Sprite[] audioSprites;
    protected override void OnCreate()
    {
        base.OnCreate();
        btn_audio.onClick.AddListener(OnBtnAudio);
        btn_exit.onClick.AddListener(OnBtnExit);
        // The label is chosen once, at creation, from the same three statuses that OnBtnExit
        // tests.
        if (GameCenter.Instance.GameStatus == GameStatus.Test || GameCenter.Instance.GameStatus == GameStatus.Story || GameCenter.Instance.GameStatus == GameStatus.Gaming)
        {
            btn_exit.GetComponentInChildren<Text>().text = "放弃本关";
        }
        else
        {
            btn_exit.GetComponentInChildren<Text>().text = "返回编辑";
        }
    }

    protected override void OnWindowDisable()
    {
        base.OnWindowDisable();
        Time.timeScale = 1;
    }
    protected override void OnWindowEnable()
    {
        base.OnWindowEnable();
        UITipsWindow.Instance.Shut();
        StartCoroutine(HTimer.Timing(0.3f, () =>
        {
            Time.timeScale = 0;
        }));

        if (AudioManager.audioStauts)
        {
            // The knob sits at x = -115.8 when audioStauts is true and at 115.8 otherwise;
            // OnBtnAudio applies the same rule after toggling.
            btn_audio.transform.Find("Image").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-115.8f, 0, 0);
        }
        else
        {
            btn_audio.transform.Find("Image").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(115.8f, 0, 0);
        }
    }
    protected override void OnWindowCloseActionEnd()
    {
        base.OnWindowCloseActionEnd();
    }
    protected override void OnWindowShowActionEnd()
    {
        base.OnWindowShowActionEnd();
    }
    void OnBtnAudio()
    {
        AudioManager.Instance.SetAudioStatus(!AudioManager.audioStauts);
        if (AudioManager.audioStauts)
        {
            btn_audio.transform.Find("Image").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-115.8f, 0, 0);
        }
        else
        {
            btn_audio.transform.Find("Image").GetComponent<RectTransform>().anchoredPosition3D = new Vector3(115.8f, 0, 0);
        }
    }
    void OnBtnExit()
    {
        ///游戏状态是通关试玩，或者正常游戏则进入主界面  否则进入地图编辑界面
        if (GameCenter.Instance.GameStatus == GameStatus.Gaming || GameCenter.Instance.GameStatus == GameStatus.Test || GameCenter.Instance.GameStatus == GameStatus.Story )
        {
            // Time.timeScale is global and survives scene loads, so it is reset to 1 here;
            // otherwise the Main scene would start frozen.
            Time.timeScale = 1;
            GameCenter.Instance.LoadSceneAsync("Main");
        }
        else
        {
            Debug.Log(">>>>>>>>>>>>>>>>>>>>???????????????");
            // The editor path shows the edit window and shuts the control window, the level-finish
            // window and this one.
            SceneEditController.Instance.ShowEditWindow();
            HWindowManager.Instance.GetWindow<UIControlWindow>().Shut();
            HWindowManager.Instance.GetWindow("Canvas_LevelFinish").Shut();
            Shut();
            
        }

    }

}
