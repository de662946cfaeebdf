/*
 * On-screen control window whose buttons turn presses and releases into key states on
 * InputController: 1 for the press, 0 while held and -1 when released. It also shows the skill
 * counter and a timed tip text, and builds the character-switch toggles. Before starting or
 * restarting a level through InitGame it plays a curtain transition. Start must run after
 * CharacterManager exists, because it refreshes the counter from the current player.
 */
using UnityEngine;
using UnityEngine.UI;

//控制组件的UI组件
public class UIControlWindow : HWindowBase {
    #region UI组件
    public HUIButton button_left;//左移动
    public HUIButton button_right;//右移动
    public HUIButton button_jump;//跳
    public HUIButton button_skill;//切换皮肤
    public Sprite[] skillbuttonsprites;//切换皮肤按钮状态图片
    public UIToggleRoot toggles_Content;//人物切换Toggle父节点
    public Text text_time;//时间
    public Text text_skillCount;//技能数量
    public Text txt_tips;//Time文本的提示

    public GameObject toggleItem;//人物切换Toggle

    #region 人物任务模块UI
    public GameObject Curtain;//转场对象
    #endregion
    #endregion
    #region  角色保持运动状态额UI修正
    private int[] selfui;//角色保持运动状态额UI修正
    #endregion
    #region  判断两个数组是否相等
    /// <summary>
    /// Checks the lengths first, then compares element by element and stops at the first mismatch.
    /// For example, {1,2} and {1,3} give false at index 1, and two empty arrays give true.
    /// </summary>
    public bool arrayEquals(int[] a1, int[] a2) {
        bool flag = true;
        //是否等于一样的长度
        if (a1.Length != a2.Length) { flag = false; }//不等于 - flag 设置为false
        else {
            //相等----便利 --每个数组值
            for (int i = 0; i < a1.Length; i++) {
                if (a1[i] != a2[i]) {
                    //如果不相等 
                    flag = false;//flag =  false
                    break;//结束循环
                }
            }
        }
        return flag;
    }
    #endregion
    #region 按钮遮罩
    //0人物移动 1人物跳跃 2  3  
    public void MaskUI(int[] ui) {
        for (int i = 0; i < ui.Length; i++) {
            switch (ui[i]) {
                case 0: break;//left  right  interaction move
                case 1: break;//jumpButton
                case 2: break;//colUi 01
                case 3: break;//colUi 02
            }
        }
    }
    #endregion
    #region 生命周期
    void Start() {
        // 设置 事件监听
        button_left.AddOnClickListener(OnButtonLeftClick);
        button_right.AddOnClickListener(OnButtonRightClick);
        button_jump.AddOnClickListener(OnButtonJumpClick);
        button_skill.AddOnClickListener(OnButtonSkillClick);
        button_left.AddOnUpListener(OnButtonLeftUp);
        button_right.AddOnUpListener(OnButtonRightUp);
        button_jump.AddOnUpListener(OnButtonJumpUp);
        button_skill.AddOnUpListener(OnButtonSkillUp);
        toggles_Content.SetToggleSelect(OnToggleSelect);
        Refresh_text_skillCount();
    }

    /// <summary>
    /// Seconds left before the tip is cleared. SetTextTips resets it to 3, Update subtracts frame
    /// time, and the text is emptied on every frame while it stays below zero.
    /// </summary>
    private float cleartime = 3;

    void Update() {
        if (cleartime >= 0) {
            cleartime -= Time.deltaTime;
        }
        else {
            txt_tips.text = "";
        }
    }
    public void SetTextTips(string txt) {
        this.txt_tips.text = txt;
        cleartime = 3;
    }
    /// <summary>
    /// 当前窗口被激活时调用
    /// </summary>
    protected override void OnWindowEnable() {
        base.OnWindowEnable();
        // Only these three states play the curtain and start the game 0.55 s later. The timer is
        // started after ShowMaskCurtain because that call stops every coroutine on this window.
        if (GameCenter.Instance.GameStatus == GameStatus.Gaming || GameCenter.Instance.GameStatus == GameStatus.Test || GameCenter.Instance.GameStatus == GameStatus.Story) {
            //转场动画
            ShowMaskCurtain();
            StartCoroutine(HTimer.Timing(0.55f, () => {
                InitGame.Instance.StartGame();//游戏开始
            }));
        }
    }
    #endregion

    #region 控制逻辑
    /// <summary>
    /// 刷新技能数量
    /// </summary>
    public void Refresh_text_skillCount() {
        // Shows empty text with no current player, '-' when the use count is above 100, and the
        // count otherwise. For example, 101 shows '-' and 100 shows '100'.
        text_skillCount.text = CharacterManager.Instance.currentPlayer == null ? "" : (CharacterManager.Instance.currentPlayer.mSkillUseCount > 100 ? "-" : (CharacterManager.Instance.currentPlayer.mSkillUseCount + ""));
        if (CharacterManager.Instance.currentPlayer == null) return;
        // Sprite 0 marks the skill as switched off and sprite 1 covers every other status, so
        // skillbuttonsprites needs at least two entries. SetNativeSize resizes the image to the
        // new sprite.
        if (CharacterManager.Instance.currentPlayer.skillStatus == SkillStatus.SwitchOFF) {
            button_skill.targetSprite.sprite = skillbuttonsprites[0];
            button_skill.targetSprite.SetNativeSize();
        }
        else {
            button_skill.targetSprite.sprite = skillbuttonsprites[1];
            button_skill.targetSprite.SetNativeSize();
        }
    }
    /// <summary>
    /// 选择人物 
    /// </summary>
    /// <param name="index">人物下标</param>
    private void OnToggleSelect(int index) {
        // The player is switched first so that the refreshed counter and sprite describe the newly
        // selected character.
        CharacterManager.Instance.ChangePlayer(index);
        Refresh_text_skillCount();
    }
    private void OnButtonLeftClick() {
        InputController.Instance.KeyMoveLeft = 0;

    }
    private void OnButtonRightClick() {
        InputController.Instance.KeyMoveRight = 0;
    }
    private bool isjumptrue = true;
    private void OnButtonJumpClick() {
        if (isjumptrue == true) {
            isjumptrue = false;
            // A press from the released state (-1) sets 1. A zero-delay timer then lowers it to 0
            // (held), unless OnButtonJumpUp has already written -1. A click in any other state
            // just sets held. The timer runs on InputController, so it is tied to that object
            // rather than to this window.
            if (InputController.Instance.KeyJump == -1) {
                InputController.Instance.KeyJump = 1;

                InputController.Instance.StartCoroutine(HTimer.Timing(0, () => {
                    if (InputController.Instance.KeyJump == 1) {//一帧后转为按住；已抬起(-1)的不再改
                        InputController.Instance.KeyJump = 0;
                    }
                }));
            }
            else {
                InputController.Instance.KeyJump = 0;
            }
            isjumptrue = true;
        }
    }
    private void OnButtonSkillClick() {
        // Uses the same press/held scheme as jump, for KeySkill0. The counter and sprite are
        // refreshed only when a press starts from the released state.
        if (InputController.Instance.KeySkill0 == -1) {
            Refresh_text_skillCount();
            InputController.Instance.KeySkill0 = 1;
            InputController.Instance.StartCoroutine(HTimer.Timing(0, () => {
                if (InputController.Instance.KeySkill0 == 1) {//一帧后转为按住；已抬起(-1)的不再改
                    InputController.Instance.KeySkill0 = 0;
                }
            }));
        }
        else {
            InputController.Instance.KeySkill0 = 0;
        }
    }
    /// <summary>
    /// 添加一个人物切换的按钮
    /// </summary>
    public void AddToggleItem(RoleInfo info) {
        // The prefab is instantiated without a parent and its toggle is handed to the toggle root.
        // The counter is then refreshed.
        var item = Instantiate(toggleItem).GetComponent<UISelectPlayerItem>();

        item.SetImage(info);
        toggles_Content.AddToggleItem(item.GetComponent<HUIToggle>());

        Refresh_text_skillCount();
    }
    /// <summary>
    /// 清除 人物切换的按钮
    /// </summary>
    public void ClearToggleItems() {
        // Destroys each toggle object, then empties the list so no references to destroyed toggles
        // remain. Unity completes Destroy at the end of the frame.
        toggles_Content.m_Toggles.ForEach(t => Destroy(t.gameObject));
        toggles_Content.m_Toggles.Clear();
    }

    /// <summary>
    /// 左侧按钮弹起时调用
    /// </summary>
    private void OnButtonLeftUp() {
        // The release handlers write -1, which the press timers check so they do not overwrite a
        // release with held.
        InputController.Instance.KeyMoveLeft = -1;
    }
    /// <summary>
    /// 右侧按钮弹起时调用
    /// </summary>
    private void OnButtonRightUp() {
        InputController.Instance.KeyMoveRight = -1;
    }
    private void OnButtonJumpUp() {
        InputController.Instance.KeyJump = -1;
    }
    private void OnButtonSkillUp() {
        InputController.Instance.KeySkill0 = -1;
    }
    /// <summary>
    /// 设置时间
    /// </summary>
    public void SetTimeText(string time) {
        text_time.text = time;
    }

    /// <summary>
    /// 重新开始当前关卡
    /// </summary>
    private bool canRestart = true;
    /// <summary>
    /// canRestart blocks repeated restarts until the 1 s timer has started the game again. Players
    /// are destroyed and physics shut down before GameOver. The timer is started after
    /// ShowMaskCurtain, whose StopAllCoroutines would otherwise cancel it.
    /// </summary>
    public void RestartGame() {
        if (canRestart == true) {
            canRestart = false;
            CharacterManager.Instance.DestroyPlayers();
            EditMesh.Instance.ShutDownPhysics();
            InitGame.Instance.GameOver();
            //显示转场动画
            ShowMaskCurtain();
            StartCoroutine(HTimer.Timing(1, () => {
                InitGame.Instance.StartGame();
                canRestart = true;
            }));
            //刷新技能数量显示
            Refresh_text_skillCount();
        }
    }

    public UIPanelLevelIntro panel_levelIntro;//关卡引导面板

    /// <summary>
    /// 播放转场动画
    /// </summary>
    public void ShowMaskCurtain() {
        Curtain.SetActive(true);
        // Cancels an earlier curtain animation and also every other coroutine running on this
        // window, including a pending start timer.
        StopAllCoroutines();
        // Needs a child named Mask under Curtain. Its scale starts at zero so the reveal grows
        // from nothing.
        Transform cmask = Curtain.transform.Find("Mask");
        cmask.localScale = Vector3.zero;
        // After 0.6 s, each lerp call moves the scale a fraction deltaTime*0.5 of the remaining
        // way toward 800 (about 0.0083 at 60 fps). The curtain is switched off in the completion
        // callback.
        StartCoroutine(HTimer.Timing(0.6f, () => {
            StartCoroutine(HTimer.InTiming(1.7f, () => {
                cmask.localScale = Vector3.Lerp(cmask.localScale, new Vector3(800, 800), Time.deltaTime * .5f);
            }, () => {
                Curtain.SetActive(false);
            }));
        }));
    }
    #endregion
}
