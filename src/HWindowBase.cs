/*
 * A Canvas-based window that registers with HWindowManager in Awake and then opens or closes
 * itself according to windowType. Display and Finish are the show and hide entry points: both
 * refuse while an animation is running or when windowStatus already matches, and when UIAnimation
 * components are present the real Show or Close runs as the animation callback. Child UIPanels are
 * looked up by name in childPanel. panelStack holds open panels in opening order, while
 * panelDisStack keeps the panels a SingleBack push hid so that a later pop can redisplay them.
 * Observers and an optional event listener receive refresh and lifecycle calls.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 窗口基本类
/// 继承MonoBehaviour可通过组件动态操作
/// </summary>
public class HWindowBase : MonoBehaviour, IUISubject, IWindow
{
    public WindowType windowType;//窗口类型
    public DisplayMode displayType;//UI显示类型
    public WindowStatus windowStatus;//窗口状态
    /// <summary>
    /// UI观察者
    /// </summary>
    private Dictionary<string, IUIObserver> observers = new Dictionary<string, IUIObserver>();
    //动画处理
    private UIAnimationPlayer animationPlayer = new UIAnimationPlayer();
    private Canvas canvas;
    /// <summary>
    /// Filled from GetComponents in Awake, so it is non-null afterwards but may be empty; when it
    /// is empty, Display and Finish switch without animation.
    /// </summary>
    private UIAnimation[] uiAnimation;//UI动画
    //动画播放标记
    private bool isAnimPlay = false;

    //子界面处理
    private Dictionary<string, UIPanel> childPanel = new Dictionary<string, UIPanel>();//子项
    /// <summary>
    /// Holds open non-Base panels with the most recent on top; its count is the depth given to a
    /// pushed panel and the clamp bound used by HUIWidget.SetDepth.
    /// </summary>
    private Stack<UIPanel> panelStack = new Stack<UIPanel>();//后退栈
    /// <summary>
    /// Holds panels shut by a SingleBack push, so that popping a SingleBack panel can display them
    /// again.
    /// </summary>
    private Stack<UIPanel> panelDisStack = new Stack<UIPanel>();//子项缓存栈

    //UI窗口事件监听
    private OnWindowEventListener windowEventListener;

    /// <summary>
    /// Assigned by Display(object) before showing and not cleared on close.
    /// </summary>
    public object data;//共享数据

    /// <summary>
    /// 添加Panel到子项
    /// </summary>
    /// <param name="panelName"></param>
    public void AddPanel(string panelName, UIPanel panel)
    {
        // A duplicate name logs an error and keeps the panel already registered.
        if (childPanel.ContainsKey(panelName))
        {
            Debug.LogError("这个Panel已经存在！");
            return;
        }
        childPanel.Add(panelName, panel);
    }

    /// <summary>
    /// 显示的时候添加Panel
    /// </summary>
    /// <param name="panel"></param>
    public void PushPanel(UIPanel panel)
    {
        // Base panels are never placed on panelStack and skip the manager's Opened call.
        if (panel.panelType == PanelType.Base)
        {
            return;
        }
        HWindowManager.Instance.Opened(panel);
        switch (panel.panelType)
        {
            case PanelType.Default:
                break;
            case PanelType.SingleTop://压栈最大的那个,除基础Panel
                SinglePushMode(panel);
                break;
            // Empties the whole stack: non-Base panels are shut and saved on panelDisStack, while
            // Base ones are dropped from the stack without being shut.
            case PanelType.SingleBack://不影响Panel,退出到最后一个中断
                while (panelStack.Count > 0)
                {
                    UIPanel tempPanel = panelStack.Pop();
                    if (tempPanel.panelType != PanelType.Base)
                    {
                        tempPanel.Shut();
                        panelDisStack.Push(tempPanel);
                    }
                }
                break;
            case PanelType.Base:
                break;
            default:
                break;
        }
        // SinglePushMode has already pushed a SingleTop panel, and a panel that is already open is
        // not pushed twice.
        if (!panelStack.Contains(panel))
        {
            panelStack.Push(panel);
        }
        // Depth is the stack size after the push: with A and B open, pushing Default C gives a
        // count of 3 and C.SetDepth(3); re-pushing an open panel uses the current count.
        panel.SetDepth(panelStack.Count);
    }
    /// <summary>
    /// 关闭的时候退出Panel
    /// </summary>
    /// <param name="panel"></param>
    public void PopPanel(UIPanel panel)
    {
        Stack<UIPanel> tempStack = new Stack<UIPanel>();//临时存储

        // The Contains check also guarantees that the Peek loops below reach the panel instead of
        // emptying the stack.
        if (!panelStack.Contains(panel) || panel.panelType == PanelType.Base)
        {
            return;
        }
        if (panel.panelStatus == PanelStatus.Shut)
        {
            return;
        }
        switch (panel.panelType)
        {
            case PanelType.Default:
                // Default: panels above the target move to tempStack, the target is popped, and
                // the rest are pushed back in their original order with their depths reset;
                // popping B from A, B, C leaves A, C with C at depth 2.
                while (panelStack.Peek() != panel)
                {
                    tempStack.Push(panelStack.Pop());
                }
                panelStack.Pop();
                while (tempStack.Count > 0)
                {
                    panelStack.Push(tempStack.Pop());
                    panelStack.Peek().SetDepth(panelStack.Count);
                }
                tempStack.Clear();
                break;
            case PanelType.SingleBack:
                while (panelStack.Peek() != panel)
                {
                    tempStack.Push(panelStack.Pop());
                }
                panelStack.Pop();
                while (tempStack.Count > 0)
                {
                    panelStack.Push(tempStack.Pop());
                }
                tempStack.Clear();
                // Redisplays cached panels starting from the most recently saved one; the first
                // SingleBack panel reached is displayed and ends the method, leaving older cached
                // panels in place.
                while (panelDisStack.Count > 0)
                {
                    UIPanel tempPanel = panelDisStack.Pop();
                    if (tempPanel.panelType == PanelType.SingleBack)
                    {
                        tempPanel.Display();
                        return;
                    }
                    else
                    {
                        tempPanel.Display();
                    }
                }
                panelDisStack.Clear();
                break;
            case PanelType.SingleTop:
                // SingleTop: every panel above the target is shut and discarded before the target
                // itself is popped.
                while (panelStack.Peek() != panel)
                {
                    panelStack.Pop().Shut();
                }
                panelStack.Pop();
                break;
            case PanelType.Base:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 获取到当前显示的Panel
    /// </summary>
    public UIPanel PeekPanel()
    {
        UIPanel panel = null;
        if (panelStack.Count > 0)
        {
            panel = panelStack.Peek();
        }
        return panel;
    }
    /// <summary>
    /// 活动子项
    /// </summary>
    /// <returns></returns>
    public int GetActiveChildCount()
    {
        return panelStack.Count;
    }
    /// <summary>
    /// 总数
    /// </summary>
    /// <returns></returns>
    public int GetExistChildCount()
    {
        // Counts open panels plus the panels cached on panelDisStack.
        return panelStack.Count + panelDisStack.Count;
    }
    /// <summary>
    /// 单一模式
    /// </summary>
    /// <param name="panel"></param>
    private void SinglePushMode(UIPanel panel)
    {
        while (panelStack.Count > 0)
        {
            if (panelStack.Peek().panelType != PanelType.Base)
            {
                panelStack.Pop().Shut();
            }
        }
        panelStack.Push(panel);
    }
    /// <summary>
    /// 打开子UI
    /// </summary>
    /// <param name="name"></param>
    public void OpenChildPanel(string name)
    {
        OpenPanel(name);
    }
    /// <summary>
    /// 打开子UI
    /// <returns>打开的UIPanel</returns>
    /// </summary>
    public UIPanel OpenPanel(string name)
    {
        // An unknown name throws KeyNotFoundException from the dictionary indexer.
        childPanel[name].Display();
        return childPanel[name];
    }
    /// <summary>
    /// 打开子UI
    /// </summary>
    /// <param name="name"></param>
    /// <param name="data"></param>
    public void OpenPanel(string name ,object data)
    {
        childPanel[name].Display(data);
    }
    /// <summary>
    /// 关闭子UI
    /// </summary>
    /// <param name="name"></param>
    public void ClosePanel(string name)
    {
        childPanel[name].Shut();
    }
    /// <summary>
    /// 获取子项
    /// </summary>
    public UIPanel GetChildPanel(string name)
    {
        return childPanel[name];
    }
    /// <summary>
    /// 获取子项
    /// </summary>
    [System.Obsolete("推荐使用GetChildPanelExtension")]
    public T GetChildPanel<T>()
    {
        // Looks the panel up by the type's simple name, so the panel must be registered under that
        // name and be of type T.
        return (T)(object)childPanel[typeof(T).Name];
    }
    /// <summary>
    /// 获取子项,利用扩展解决申明对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <returns></returns>
    public T GetChildPanelExtension<T>()
    {
        // Returns the component from the first panel that has a T, so at least one panel must
        // carry T.
        return childPanel.Values.ToList().Find(panel => panel.GetComponent<T>() != null).GetComponent<T>();
    }

    protected virtual void Awake()
    {
        //创建
        canvas = GetComponent<Canvas>();
        // Canvas and animations are cached first because SetDepth, Display and Finish read them.
        uiAnimation = GetComponents<UIAnimation>();
        animationPlayer.InitAnimations(uiAnimation.ToList());
        SetDepth(0);
        //********初始化加载完成后赋值
        string windowName = this.name.Replace("(Clone)", "");
        HWindowManager.Instance.RegistWindow(windowName, this);
        // The initial show or hide happens before OnCreate, so for DefaultDisplay and
        // DefaultBlank, OnCreate runs with windowStatus already set.
        WindowDisplay();
        OnCreate();
    }
    /// <summary>
    /// 窗口的摆放样式
    /// </summary>
    private void WindowDisplay()
    {
        switch (windowType)
        {
            case WindowType.DefaultDisplay:
                Display();
                break;
            case WindowType.DefaultBlank:
                Finish();
                break;
            // DisplayTop leaves the window as it was loaded until something calls Display.
            case WindowType.DisplayTop:
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// 当窗口创建时调用，相当于构造方法
    /// </summary>
    protected virtual void OnCreate()
    {
        if (windowEventListener != null)
        {
            windowEventListener.OnCreateEvent();
        }
    }
    /// <summary>
    /// 当窗口显示时调用 在显示第一帧前调用
    /// </summary>
    protected virtual void OnWindowEnable()
    {
        if (windowEventListener != null)
        {
            windowEventListener.OnWindowEanbleEvent();
        }
    }
    /// <summary>
    /// 当窗口退出显示时调用 可重复无限调用
    /// </summary>
    protected virtual void OnWindowDisable()
    {
        if (windowEventListener != null)
        {
            windowEventListener.OnWindowDisableEvent();
        }
    }
    /// <summary>
    /// 返回键时调用 自己编写请重写 默认直接关闭
    /// </summary>
    public virtual void Escape()
    {
        // The default back handling calls Shut, which closes the window and calls PopWindow.
        Shut();
    }
    /// <summary>
    /// 刷新页面（内含的所有Panel都响应）
    /// </summary>
    public void RefreshActivePanel()
    {
        foreach (string key in childPanel.Keys)
        {
            if (childPanel[key].panelStatus == PanelStatus.Show)
            {
                childPanel[key].OnRefersh();
            }
        }
    }
    /// <summary>
    /// 刷新(含静态页面刷新) 刷新窗体内所有的panel
    /// </summary>
    public void DoRefresh()
    {
        // Unlike RefreshActivePanel, this also runs the window-level OnRefresh and logs the panel
        // count first.
        OnRefresh();
        Debug.Log("检查刷新-" + name + " = " + childPanel.Count);
        foreach (var key in childPanel.Keys)
        {
            if (childPanel[key].panelStatus == PanelStatus.Show)
            {
                childPanel[key].OnRefersh();
            }
        }
    }
    /// <summary>
    /// 强制刷新全部
    /// </summary>
    public void DoRefreshForce()
    {
        OnRefresh();
        // Refreshes every panel, whether shown or not.
        foreach (var key in childPanel.Keys)
        {
            childPanel[key].OnRefersh();
        }
    }
    /// <summary>
    /// 为刷新静态页面准备的
    /// </summary>
    public virtual void OnRefresh()
    {
        //监听这个事件
        if (windowEventListener != null)
        {
            windowEventListener.OnRefershEvent();
        }
    }

    /// <summary>
    /// UI窗口显示动画后调用
    /// </summary>
    protected virtual void OnWindowShowActionEnd()
    {

    }
    /// <summary>
    /// UI窗口隐藏动画后调用
    /// </summary>
    protected virtual void OnWindowCloseActionEnd()
    {

    }
    /// <summary>
    /// 激活Window
    /// </summary>
    private void Show()
    {
        // Uses the Canvas when one is present; without one, the GameObject is activated instead.
        if (GetComponent<Canvas>() != null)
        {
            GetComponent<Canvas>().enabled = true;
        }
        else
        {
            gameObject.SetActive(true);
        }
        // Show is reached either directly or as the animation callback, so clearing the flag here
        // lets Display and Finish run again.
        isAnimPlay = false;
        foreach (string key in childPanel.Keys)
        {
            // Only panels marked DefaultDisplay open with the window; the others wait for
            // OpenPanel.
            if (childPanel[key].displayType == PanelDisplayType.DefaultDisplay)//遍历Panel
            {
                childPanel[key].Display();
            }
        }
        OnWindowShowActionEnd();
    }
    /// <summary>
    /// 关闭Window
    /// </summary>
    private void Close()
    {
        if (GetComponent<Canvas>() != null)
        {
            GetComponent<Canvas>().enabled = false;
        }
        else
        {
            gameObject.SetActive(false);
        }
        isAnimPlay = false;
        // Every child panel is shut, whatever its display type.
        foreach (string key in childPanel.Keys)
        {
            childPanel[key].Shut();
        }
        OnWindowCloseActionEnd();
    }
    /// <summary>
    /// 仅隐藏Window
    /// </summary>
    public void HideWindow()
    {
        // Only the canvas is disabled: windowStatus, child panels and callbacks are left
        // untouched, and without a Canvas nothing happens.
        if (GetComponent<Canvas>() != null)
        {
            GetComponent<Canvas>().enabled = false;//使用canvas隐藏
        }
    }
    /// <summary>
    /// 显示窗口
    /// </summary> 
    public void Display()
    {
        if (isAnimPlay) return;
        if (windowStatus == WindowStatus.Display) return;
        HWindowManager.Instance.PushWindow(this);
        // The animation runs only if the canvas is currently off; enabling the canvas makes the
        // animation visible while Show waits for it to end.
        if (uiAnimation != null && uiAnimation.Length > 0 && !canvas.enabled)
        {
            isAnimPlay = true;
            canvas.enabled = true;//动画期间可见，Show在动画结束时执行
            animationPlayer.PlayUIAnimation(Show, 0);
        }
        else
        {
            Show();
        }
        // Status and OnWindowEnable update at once, before the animation finishes, so a second
        // Display during the animation is rejected by both guards.
        OnWindowEnable();
        windowStatus = WindowStatus.Display;
    }
    /// <summary>
    /// 显示窗口-传参数
    /// </summary>
    public virtual void Display(object data)
    {
        this.data = data;
        Display();
    }
    /// <summary>
    /// 关闭窗口，不从窗口栈移除
    /// </summary>
    public void Finish()
    {
        if (isAnimPlay) return;
        if (windowStatus == WindowStatus.Close) return;
        // The close animation plays only while the canvas is visible; otherwise Close runs
        // immediately.
        if (uiAnimation != null && uiAnimation.Length > 0 && canvas.enabled)
        {
            isAnimPlay = true;
            animationPlayer.PlayUIAnimation(Close, 1);
        }
        else
        {
            Close();
        }
        windowStatus = WindowStatus.Close;
        OnWindowDisable();
        // A closed window drops to sorting order 1, while Awake starts windows at 0.
        SetDepth(1);
    }
    /// <summary>
    /// 关闭窗口，并从窗口栈移除
    /// </summary>
    public void Shut()
    {
        // Repeating Finish's guards here keeps PopWindow from running in cases where Finish would
        // return without closing.
        if (isAnimPlay) return;
        if (windowStatus == WindowStatus.Close) return;
        Finish();
        HWindowManager.Instance.PopWindow(this);
    }
    /// <summary>
    /// 设置窗口层级
    /// </summary>
    /// <param name="depth"></param>
    public void SetDepth(int depth)
    {
        // Sets the sorting order on the window's Canvas; with no Canvas, nothing changes.
        if (canvas != null)
            canvas.sortingOrder = depth;
    }
    /// <summary>
    /// 启动另外一个Window
    /// <param name="windowname"></param>
    /// </summary>
    public void StartUpWindow(string windowname)
    {
        // Looks the window up in the manager by its registered name and shows it.
        HWindowManager.Instance.GetWindow(windowname).Display();
    }
    /// <summary>
    /// 启动另外一个Window
    /// <param name="windowname"></param>
    /// <param name="data"></param>
    /// </summary>
    public void StartUpWindow(string windowname, object data)
    {
        HWindowManager.Instance.GetWindow(windowname).Display(data);
    }
    /// <summary>
    /// 注册观众
    /// <param name="name">key名</param>
    /// <param name="uiobserver"></param>
    /// </summary>
    public void RegisterUIObserver(string name, IUIObserver uiobserver)
    {
        // Dictionary.Add throws ArgumentException when the name is already registered.
        this.observers.Add(name, uiobserver);
    }
    /// <summary>
    /// 移除观众
    /// <param name="name">key名</param>
    /// </summary>
    public void RemoveUIObserver(string name)
    {
        if (observers.ContainsKey(name))
            this.observers.Remove(name);
    }
    public void NotifayUIObserver()
    {
        // Observers must not register or remove themselves inside Refresh, because changing the
        // dictionary during this foreach throws.
        foreach (string key in observers.Keys)
        {
            observers[key].Refresh();
        }
    }
    /// <summary>
    /// 设置用户事件监听
    /// </summary>
    public void SetOnWindowEventListener(OnWindowEventListener listener)
    {
        // Only one listener is kept, so setting a new one replaces the old one, and null turns the
        // lifecycle callbacks off.
        this.windowEventListener = listener;
    }
    private void OnDestroy()
    {
    }
}
