/*
 * A lazily created single registry. It maps window names to windows and to the scene active at
 * registration, and keeps a stack of shown windows. A separate list of opened windows and panels
 * puts the most recent last. Pushing a window moves it to the end of both lists, and Escape gives
 * the back key to the newest entry still visible. Destroyed Unity objects are pruned only when the
 * stack or the open list is read, and ClearAllWindow drops every window registered under a given
 * scene name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 窗口管理：窗口在Awake时按名字注册（记下所在场景），显示时入栈，Shut时出栈；返回键关闭最近打开的窗口或Panel
/// </summary>
public class HWindowManager
{
    private static HWindowManager instance;

    private Dictionary<string, HWindowBase> windows = new Dictionary<string, HWindowBase>();
    private Dictionary<string, string> windowScenes = new Dictionary<string, string>();//窗口名->注册时的场景
    private List<HWindowBase> windowStack = new List<HWindowBase>();//窗口栈，栈顶在最后
    private List<MonoBehaviour> openOrder = new List<MonoBehaviour>();//打开过的窗口和Panel，最近打开的在最后

    public static HWindowManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new HWindowManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// 注册窗口，同名的新窗口替换旧窗口
    /// </summary>
    public void RegistWindow(string windowName, HWindowBase window)
    {
        windows[windowName] = window;
        windowScenes[windowName] = SceneManager.GetActiveScene().name;
    }

    public void PushWindow(HWindowBase window)
    {
        // Removing first keeps each window in the stack at most once, so showing an open window
        // moves it to the top.
        PopWindow(window);
        windowStack.Add(window);
        Opened(window);
    }

    /// <summary>
    /// 记下打开的窗口或Panel：返回键先关闭最近打开的
    /// </summary>
    public void Opened(MonoBehaviour ui)
    {
        // Remove then Add moves an entry already listed to the end instead of duplicating it.
        openOrder.Remove(ui);
        openOrder.Add(ui);
    }

    /// <summary>
    /// 返回键：显示着的窗口和它们打开着的Panel里，最近打开的那个响应Escape
    /// </summary>
    public void Escape()
    {
        // The null test uses Unity's overloaded equality, so destroyed windows and panels drop
        // out.
        openOrder.RemoveAll(o => o == null);
        // A panel qualifies only while it is shown and its parent window is displayed; any other
        // entry is treated as a window and must be displayed. If nothing qualifies, last is null
        // and the key does nothing.
        MonoBehaviour last = openOrder.FindLast(o => o is UIPanel panel ? panel.panelStatus == PanelStatus.Show && panel.windowParent.windowStatus == WindowStatus.Display : ((HWindowBase)o).windowStatus == WindowStatus.Display);
        if (last is UIPanel)
        {
            ((UIPanel)last).Escape();
        }
        else if (last != null)
        {
            ((HWindowBase)last).Escape();
        }
    }

    public void PopWindow(HWindowBase window)
    {
        // ReferenceEquals compares identity without Unity's null overload, so a destroyed window
        // still matches its own entry.
        windowStack.RemoveAll(w => ReferenceEquals(w, window));
    }

    public HWindowBase GetWindow(string windowName)
    {
        HWindowBase window;
        windows.TryGetValue(windowName, out window);
        return window;
    }

    /// <summary>
    /// Returns the first live registered window of type T in dictionary enumeration order, which is
    /// not defined when several windows share the type.
    /// </summary>
    public T GetWindow<T>() where T : HWindowBase
    {
        foreach (HWindowBase window in windows.Values)
        {
            if (window is T && window != null)
            {
                return (T)window;
            }
        }
        return null;
    }

    /// <summary>
    /// 栈顶的窗口
    /// </summary>
    public HWindowBase GetActiveSingleWindow()
    {
        windowStack.RemoveAll(w => w == null);
        return windowStack.Count > 0 ? windowStack[windowStack.Count - 1] : null;
    }

    /// <summary>
    /// 移除在这个场景里创建的窗口（场景切换时它们随场景销毁）
    /// </summary>
    public void ClearAllWindow(string sceneName)
    {
        // Loops over a copy of the keys because entries are removed during the loop.
        foreach (string windowName in new List<string>(windowScenes.Keys))
        {
            if (windowScenes[windowName] == sceneName)
            {
                PopWindow(windows[windowName]);
                windows.Remove(windowName);
                windowScenes.Remove(windowName);
            }
        }
    }

    /// <summary>
    /// 刷新栈中正在显示的窗口
    /// </summary>
    public void RefirshActiveWindow()
    {
        windowStack.RemoveAll(w => w == null);
        // Loops over a copy so that DoRefresh can push or pop windows without breaking the
        // enumeration.
        foreach (HWindowBase window in windowStack.ToArray())
        {
            if (window.windowStatus == WindowStatus.Display)
            {
                window.DoRefresh();
            }
        }
    }
}
