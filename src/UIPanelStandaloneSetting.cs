/*
 * Desktop settings panel with tabbed views for key bindings, screen size and full screen, and
 * audio. OnPanelCreate loads stored values from ChartManager, using defaults when a value is
 * empty, fills the resolution list and wires the callbacks. The button labels themselves hold the
 * key bindings: choosing a button clears its label, and OnGUI writes the next key pressed into it.
 * Bindings and screen settings are stored only by SaveControlSetting and ApplyScreenSetting, while
 * volume is saved on each slider change.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPanelStandaloneSetting : UIPanelExtension {
    /// <summary>
    /// These defaults fill any empty label or stored value.
    /// </summary>
    KeyCode defaultLeftKeyCode = KeyCode.A;
    KeyCode defaultRightKeyCode = KeyCode.D;
    KeyCode defaultThrowBombCode = KeyCode.I;
    KeyCode defaultJumpKeyCode = KeyCode.J;
    float defaultVolume = 0.3f;

    public UIToggleRoot toggleRootLeftSide;
    public GameObject[] Views;



    public UIListView screenView;
    public Text currenSelectScreenInfo;

    public UIToggleRoot toggleRootFullScreen;

    int screenHeight;
    int screenWidth;

    bool isFullScreen;

    public Button buttonLeft;
    public Button buttonRight;
    public Button buttonThrowBombCode;
    public Button buttonJump;

    private Button currentSelectButton;

    public Slider slider;

    public UIToggleRoot toggleRootAudio;



    public override void OnPanelCreate() {
        base.OnPanelCreate();

        // Restores defaults into any empty label and moves the highlight. It then makes this
        // button the rebinding target and clears its label so the next key press fills it.
        buttonLeft.onClick.AddListener(() => {
            UpdateButtonStatus(buttonLeft);
            this.currentSelectButton = buttonLeft;
            buttonLeft.GetComponentInChildren<Text>().text = "";
        });
        buttonRight.onClick.AddListener(() => {
            UpdateButtonStatus(buttonRight);
            this.currentSelectButton = buttonRight;
            buttonRight.GetComponentInChildren<Text>().text = "";
        });
        buttonThrowBombCode.onClick.AddListener(() => {
            UpdateButtonStatus(buttonThrowBombCode);
            this.currentSelectButton = buttonThrowBombCode;
            buttonThrowBombCode.GetComponentInChildren<Text>().text = "";
        });
        buttonJump.onClick.AddListener(() => {
            UpdateButtonStatus(buttonJump);
            this.currentSelectButton = buttonJump;
            buttonJump.GetComponentInChildren<Text>().text = "";
        });



        var key_left = ChartManager.Instance.GetSetingValue("set_key_Left");
        var key_right = ChartManager.Instance.GetSetingValue("set_key_Right");
        var key_bomb = ChartManager.Instance.GetSetingValue("set_key_Bomb");
        var key_jump = ChartManager.Instance.GetSetingValue("set_key_Jump");

        buttonLeft.GetComponentInChildren<Text>().text = (key_left == "" ? defaultLeftKeyCode.ToString() : key_left);
        buttonRight.GetComponentInChildren<Text>().text = (key_right == "" ? defaultRightKeyCode.ToString() : key_right);
        buttonThrowBombCode.GetComponentInChildren<Text>().text = (key_bomb == "" ? defaultThrowBombCode.ToString() : key_bomb);
        buttonJump.GetComponentInChildren<Text>().text = (key_jump == "" ? defaultJumpKeyCode.ToString() : key_jump);



        var screen = ChartManager.Instance.GetSetingValue("set_screen");
        // The stored size has the form 'W x H' and is split on 'x' and trimmed. For example, '1920
        // x 1080' gives 1920 and 1080. An empty value falls back to that size.
        var size = (screen == "" ? "1920 x 1080" : screen).Split('x');

        screenWidth = int.Parse(size[0].Trim());
        screenHeight = int.Parse(size[1].Trim());

        currenSelectScreenInfo.text = screenWidth + " x " + screenHeight;

        string screen_full = ChartManager.Instance.GetSetingValue("set_isFullScreen");

        // Full screen is on when the value is empty or parses as true. ApplyScreenSetting writes
        // the bool's own text, so it parses back.
        isFullScreen = (screen_full == "" || bool.Parse(screen_full) ? true : false);

        var index = 0;
        var resolutions = Screen.resolutions;

        foreach (Resolution resolution in resolutions) {
            // Only resolutions at least 1.76 wide per unit of height are listed. For example,
            // 1920x1080 (1.777) is kept and 1280x1024 (1.25) is dropped.
            if (resolution.width / ((float)resolution.height) >= 1.76f) {
                var button = screenView.AddItem(-1, false).GetComponent<Button>();
                button.GetComponentInChildren<Text>().text = resolution.ToString();
                SetSelectScreenButtonEvent(resolution, button, index++);
            }
        }

        // The resolution list's container starts hidden.
        screenView.transform.parent.gameObject.SetActive(false);
        // Toggle 1 means full screen and toggle 0 windowed. The choice stays in isFullScreen until
        // ApplyScreenSetting.
        toggleRootFullScreen.SetToggleIndex(isFullScreen ? 1 : 0);
        toggleRootFullScreen.SetToggleSelect((index) => {
            isFullScreen = index == 1;
        });


        // Slider changes apply the volume at once and store it under set_volume.
        slider.onValueChanged.AddListener((v) => {
            AudioManager.Instance.SetAudioVolume(v);
            ChartManager.Instance.PutAndSaveSetingValue("set_volume", v + "");
        });
        toggleRootAudio.SetToggleSelect((index) => {
            // Toggle 0 turns audio on; this handler does not store the choice.
            AudioManager.Instance.SetAudioStatus(index == 0);
        });

        var resValue = ChartManager.Instance.GetSetingValue("set_volume");
        // An empty stored volume falls back to 0.3.
        var volume = resValue == "" ? defaultVolume : float.Parse(resValue);
        AudioManager.Instance.asource.volume = volume;
        // The toggle shows the audio status from before the stored audio_set value is applied
        // below.
        toggleRootAudio.SetToggleIndex(AudioManager.audioStauts ? 0 : 1);


        // Set after the listener is attached, so a changed value fires it and applies and stores
        // the same volume again.
        slider.value = volume;
        var resValue2 = ChartManager.Instance.GetSetingValue("audio_set");
        if (resValue2 != "") {
            AudioManager.Instance.SetAudioStatus(bool.Parse(resValue2));
        }


        // Hides every view except the last. The toggle callback then activates only the view whose
        // index matches the selection.
        for (int i = 0; i < Views.Length - 1; i++) {
            Views[i].SetActive(false);
        }

        toggleRootLeftSide.SetToggleSelect((index) => {
            for (int i = 0; i < Views.Length; i++) {
                Views[i].SetActive(i == index);
            }
        });
        toggleRootLeftSide.SelectToggle(0);

        // Setup runs once and the panel then starts hidden.
        gameObject.SetActive(false);
    }

    public void SetSelectScreenButtonEvent(Resolution resolution, Button button, int index) {

        // Each button captures its own resolution. The chosen size is held until
        // ApplyScreenSetting and the list closes.
        button.onClick.AddListener(() => {
            screenView.transform.parent.gameObject.SetActive(false);
            currenSelectScreenInfo.text = resolution.width + " x " + resolution.height;
            screenWidth = resolution.width;
            screenHeight = resolution.height;
        });

    }

    /// <summary>
    /// Swaps the highlight by setting the alpha of the child named Image: 0 on the old button, 1 on
    /// the new one. With no earlier selection it changes nothing, so the first click highlights
    /// nothing.
    /// </summary>
    public void UpdateButtonStatus(Button button) {
        if (currentSelectButton != null) {
            CheckAndSetDefaultKey();
            currentSelectButton.transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 0);
            button.transform.Find("Image").GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }
    }

    #region Panel 事件
    public override void OnPanelDisplay() {
        base.OnPanelDisplay();

        // Each display returns to the first tab and refills any label left empty by a selection
        // that got no key press.
        toggleRootLeftSide.SelectToggle(0);
        CheckAndSetDefaultKey();
    }
    public override void OnPanelShut() {
        base.OnPanelShut();
    }
    #endregion


    void OnGUI() {
        // Only key events with a real key code are passed on. Mouse buttons also raise anyKeyDown
        // but fail isKey.
        if (Input.anyKeyDown) {
            Event e = Event.current;
            if (e.isKey && e.keyCode != KeyCode.None) {
                OnKeyClick(e.keyCode);
            }
        }
    }

    private void OnKeyClick(KeyCode key) {  //Enter , Esc
        // Escape and Return are never bound, and neither is a key already shown on one of the four
        // buttons. The selected label was cleared when it was chosen, so its own previous key can
        // be picked again, while another button's key leaves the label unchanged.
        if (currentSelectButton != null && key != KeyCode.Escape && key != KeyCode.Return && !CheckKeyExsit(key)) {
            currentSelectButton.GetComponentInChildren<Text>().text = key.ToString();
        }
    }

    /// <summary>
    /// Compares the key's name with each of the four labels; any match counts.
    /// </summary>
    private bool CheckKeyExsit(KeyCode key) {
        var exists = false;
        if (key.ToString() == buttonLeft.GetComponentInChildren<Text>().text) {
            exists = true;
        }
        if (key.ToString() == buttonRight.GetComponentInChildren<Text>().text) {
            exists = true;
        }
        if (key.ToString() == buttonThrowBombCode.GetComponentInChildren<Text>().text) {
            exists = true;
        }
        if (key.ToString() == buttonJump.GetComponentInChildren<Text>().text) {
            exists = true;
        }
        return exists;
    }



    /// <summary>
    /// Puts the default key into any label that is still empty.
    /// </summary>
    private void CheckAndSetDefaultKey() {
        if ("" == buttonLeft.GetComponentInChildren<Text>().text) {
            buttonLeft.GetComponentInChildren<Text>().text = defaultLeftKeyCode.ToString();
        }
        if ("" == buttonRight.GetComponentInChildren<Text>().text) {
            buttonRight.GetComponentInChildren<Text>().text = defaultRightKeyCode.ToString();
        }
        if ("" == buttonThrowBombCode.GetComponentInChildren<Text>().text) {
            buttonThrowBombCode.GetComponentInChildren<Text>().text = defaultThrowBombCode.ToString();
        }
        if ("" == buttonJump.GetComponentInChildren<Text>().text) {
            buttonJump.GetComponentInChildren<Text>().text = defaultJumpKeyCode.ToString();
        }
    }

    /// <summary>
    /// Resets only the labels; nothing is stored until SaveControlSetting.
    /// </summary>
    public void ReStoreDefaultControlSetting() {
        buttonLeft.GetComponentInChildren<Text>().text = defaultLeftKeyCode.ToString();
        buttonRight.GetComponentInChildren<Text>().text = defaultRightKeyCode.ToString();
        buttonThrowBombCode.GetComponentInChildren<Text>().text = defaultThrowBombCode.ToString();
        buttonJump.GetComponentInChildren<Text>().text = defaultJumpKeyCode.ToString();
    }


    /** 按键交互设置
     */
    public void SaveControlSetting() {
        // Refills empty labels, writes the four bindings, saves the local settings and then
        // confirms with a dialog.
        CheckAndSetDefaultKey();
        ChartManager.Instance.PutSetingValue("set_key_Left", buttonLeft.GetComponentInChildren<Text>().text == "" ? defaultLeftKeyCode.ToString() : buttonLeft.GetComponentInChildren<Text>().text);
        ChartManager.Instance.PutSetingValue("set_key_Right", buttonRight.GetComponentInChildren<Text>().text == "" ? defaultRightKeyCode.ToString() : buttonRight.GetComponentInChildren<Text>().text);
        ChartManager.Instance.PutSetingValue("set_key_Bomb", buttonThrowBombCode.GetComponentInChildren<Text>().text == "" ? defaultThrowBombCode.ToString() : buttonThrowBombCode.GetComponentInChildren<Text>().text);
        ChartManager.Instance.PutSetingValue("set_key_Jump", buttonJump.GetComponentInChildren<Text>().text == "" ? defaultJumpKeyCode.ToString() : buttonJump.GetComponentInChildren<Text>().text);

        ChartManager.Instance.SaveUserLoaclSet();

        UITipsWindow.Instance.ShowDialog("保存成功", true);

    }
    /**
     * 应用画面设置
     */
    public void ApplyScreenSetting() {
        // Applies the chosen size and full-screen mode, then stores both values in the format
        // OnPanelCreate reads back.
        Screen.SetResolution(screenWidth, screenHeight, isFullScreen);
        ChartManager.Instance.PutSetingValue("set_screen", screenWidth + " x " + screenHeight);
        ChartManager.Instance.PutSetingValue("set_isFullScreen", isFullScreen + "");
        ChartManager.Instance.SaveUserLoaclSet();
    }



    /** 退出游戏
     */
    public void ExitGame() {
        Application.Quit();
    }






}
