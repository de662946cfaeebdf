/*
 * Turns pointer events on a UI element into click, down and up callbacks plus press visuals. A
 * press sets isStay and isPress together, and while isStay holds, Update calls OnPointerClick
 * every frame, so click listeners fire once per frame until release or exit rather than once per
 * tap. Release and exit clear both flags, fire up listeners and restore normalColor and
 * normalSprite on targetSprite. With triggerType DRAG, entering while the left mouse button is
 * held acts like a press. UpdateBG separately drives backgroundSprite's fill from a timer
 * coroutine.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// UI按钮
/// </summary>
public class HUIButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{
    public bool isShowTriggerEffect = true;//是否点击出现触发效果
    public bool usable = true;//是否可用

    public Image targetSprite;//目标UI
    public bool autoSelectBack = true;//自动取目标物体为背景
    public Sprite normalSprite;//初始图片
    public Sprite lightSprite;//高亮图片

    public Image backgroundSprite;//背景
    public Color normalColor;//初始背景颜色
    public Color pressColor;//高亮背景颜色

    public TriggerType triggerType;//触发方式

    public bool isSpriteEffect = false;//是否触发图片

    /// <summary>
    /// Set by a press or a drag-enter and cleared by release, exit and disable; it drives the
    /// per-frame click repeat in Update.
    /// </summary>
    private bool isStay = false;

    /// <summary>
    /// Records that a press began on this button, so exit fires up listeners only after a press.
    /// </summary>
    private bool isPress = false;

    public delegate void OnHButtonClick();
    public delegate void OnHButtonDown();
    public delegate void OnHButtonUp();

    private event OnHButtonClick onHButtonClick;
    private event OnHButtonDown onHButtonDown;
    private event OnHButtonUp onHButtonUp;
    /// <summary>
    /// 添加click事件
    /// </summary>
    /// <param name="onClick"></param>
    public void AddOnClickListener(OnHButtonClick onClick)
    {
        onHButtonClick += onClick;
    }
    /// <summary>
    /// 添加按下事件
    /// </summary>
    /// <param name="onDown"></param>
    public void AddOnDownListener(OnHButtonDown onDown)
    {
        onHButtonDown += onDown;
    }
    /// <summary>
    /// 添加抬起事件
    /// </summary>
    /// <param name="onUp"></param>
    public void AddOnUpListener(OnHButtonUp onUp)
    {
        onHButtonUp += onUp;
    }
    /// <summary>
    /// 删除Click事件
    /// </summary>
    public void RemoveClickListener()
    {
        if (onHButtonClick == null)
        {
            return;
        }
        // Unsubscribes each delegate in the invocation list one by one, so the event is null when
        // the loop ends.
        Delegate[] dels = onHButtonClick.GetInvocationList();
        for (int i = 0; i < dels.Length; i++)
        {
            onHButtonClick -= (OnHButtonClick)dels[i];
        }
    }
    /// <summary>
    /// 删除Down事件
    /// </summary>
    private void RemoveDownListener()
    {
        Delegate[] dels = onHButtonDown.GetInvocationList();
        for (int i = 0; i < dels.Length; i++)
        {
            onHButtonDown -= (OnHButtonDown)dels[i];
        }
    }
    /// <summary>
    /// 删除Up事件
    /// </summary>
    private void RemoveUpListener()
    {
        Delegate[] dels = onHButtonUp.GetInvocationList();
        for (int i = 0; i < dels.Length; i++)
        {
            onHButtonUp -= (OnHButtonUp)dels[i];
        }
    }
    /// <summary>
    /// 点击
    /// </summary>
    public void OnPointerClick()
    {
        // In the per-frame calls from Update isStay is true, so this branch is skipped and only
        // the click listeners run.
        if (isPress && !isStay)//按住时每帧点击，抬起只在松开时触发
        {
            if (onHButtonUp != null)
            {
                onHButtonUp();
            }
        }
        if (onHButtonClick != null)
        {
            onHButtonClick();
        }

    }
    /// <summary>
    /// 按下
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerDown(PointerEventData eventData)
    {
        isStay = true;

        isPress = true;

        if (onHButtonDown != null)
        {
            onHButtonDown();
        }
        // targetSprite must be set, either by autoSelectBack in Start or in the Inspector,
        // whenever either effect flag is on.
        if (isShowTriggerEffect)
        {
            targetSprite.color = pressColor;
        }

        if (isSpriteEffect)
        {
            targetSprite.sprite = lightSprite;
        }
    }
    /// <summary>
    /// 抬起
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointerUp(PointerEventData eventData)
    {
        isStay = false;

        isPress = false;

        // Fires on every release, without the isPress check that OnPointerExit uses.
        if (onHButtonUp != null)
        {
            onHButtonUp();
        }

        if (isShowTriggerEffect)
        {
            targetSprite.color = normalColor;
        }
        if (isSpriteEffect)
        {
            targetSprite.sprite = normalSprite;
        }
    }

    void Start()
    {
        // Replaces any Inspector-assigned targetSprite with this object's own Image.
        if (autoSelectBack)
        {
            targetSprite = GetComponent<Image>();
        }
    }

    private void Update()
    {
        if (isStay)
        {
            OnPointerClick();
        }
    }
    private void OnDisable()
    {
        // Clearing both flags stops the per-frame clicks from Update; only the color is reset
        // here, and the sprite is left as it was.
        this.isStay = false;
        this.isPress = false;
        if (targetSprite != null)
        {
            targetSprite.color = normalColor;
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Lets a held drag that slides onto the button start pressing: down listeners are not
        // fired on this path, but one click fires at once and Update repeats it every frame.
        if (Input.GetMouseButton(0) && triggerType == TriggerType.DRAG)
        {
            this.isStay = true;
            this.isPress = true;
            OnPointerClick();
            if (isShowTriggerEffect)
            {
                targetSprite.color = pressColor;
            }

            if (isSpriteEffect)
            {
                targetSprite.sprite = lightSprite;
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isStay = false;
        if (isPress && onHButtonUp != null)//按下过才触发抬起
        {
            onHButtonUp();
        }
        isPress = false;

        if (isShowTriggerEffect)
        {
            targetSprite.color = normalColor;
        }
        if (isSpriteEffect)
        {
            targetSprite.sprite = normalSprite;
        }
    }
    /// <summary>
    /// 进度展示
    /// </summary>
    public void UpdateBG(float time)
    {
        // The fill restarts at zero, and each timer callback value t then sets it to t / time;
        // with time 2, t 0.5 gives 0.25 and t 2 gives a full bar.
        backgroundSprite.fillAmount = 0;
        StartCoroutine(HTimer.InTimingPa(time, (t) =>
        {
            backgroundSprite.fillAmount = t / time;
        }));
    }
}
