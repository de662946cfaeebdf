/*
 * Runs one tip window that shows either a dialog or a loading line. Every ShowDialog overload goes
 * through Show, which stores the ok and cancel callbacks and clears the input. It shows OK only
 * when hasOk is true and Cancel only when a cancel callback exists. A button press shuts the
 * window and then runs the stored callback. The static Instance is assigned in OnCreate, so it
 * stays null until the window has been created.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 提示窗口 Canvas_Tip：对话框（确定/取消，可带输入框）与加载提示
/// </summary>
public class UITipsWindow : HWindowBase
{
    public static UITipsWindow Instance;

    public GameObject dialog;//对话框
    public Text textTitle;
    public Text textContent;
    public InputField input;//输入框，TipWindowType.Input时显示
    public Button buttonOk;
    public Button buttonCancel;
    public GameObject loading;//加载提示
    public Text textLoading;

    private Action okAction;
    private Action cancelAction;

    protected override void OnCreate()
    {
        Instance = this;
        buttonOk.onClick.AddListener(() => Answer(okAction));
        buttonCancel.onClick.AddListener(() => Answer(cancelAction));
        base.OnCreate();
    }

    /// <summary>
    /// 关闭提示框后执行按钮的事件（事件里可以再打开提示框）
    /// </summary>
    private void Answer(Action action)
    {
        // Shutting first means a callback that opens a new dialog is not closed by this press;
        // Show then overwrites both stored callbacks.
        Shut();
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// 提示信息，确定后关闭
    /// </summary>
    public void ShowDialog(string content)
    {
        ShowDialog(content, true);
    }

    /// <summary>
    /// 提示信息；isClose为真时有关闭提示框的确定按钮，否则由代码关闭
    /// </summary>
    public void ShowDialog(string content, bool isClose)
    {
        Show(content, "", TipWindowType.Dialog, isClose, null, null);
    }

    public void ShowDialog(string content, Action ok)
    {
        Show(content, "", TipWindowType.Dialog, true, ok, null);
    }

    public void ShowDialog(string content, Action ok, string title)
    {
        Show(content, title, TipWindowType.Dialog, true, ok, null);
    }

    public void ShowDialog(string content, Action ok, Action cancel)
    {
        Show(content, "", TipWindowType.Dialog, true, ok, cancel);
    }

    public void ShowDialog(string content, Action ok, Action cancel, TipWindowType type, string title)
    {
        Show(content, title, type, true, ok, cancel);
    }

    private void Show(string content, string title, TipWindowType type, bool hasOk, Action ok, Action cancel)
    {
        okAction = ok;
        cancelAction = cancel;
        textTitle.text = title;
        textContent.text = content;
        // Cleared on every show, so an earlier answer never carries into the next Input dialog.
        input.text = "";
        input.gameObject.SetActive(type == TipWindowType.Input);
        buttonOk.gameObject.SetActive(hasOk);
        // Any dialog without a cancel callback has no Cancel button.
        buttonCancel.gameObject.SetActive(cancel != null);
        loading.SetActive(false);
        dialog.SetActive(true);
        Display();
    }

    /// <summary>
    /// 加载提示，由CloseDialogLoading或Shut关闭
    /// </summary>
    public void ShowDialogLoading(string content)
    {
        textLoading.text = content;
        dialog.SetActive(false);
        loading.SetActive(true);
        Display();
    }

    /// <summary>
    /// 关闭加载提示；没有对话框时关闭窗口
    /// </summary>
    public void CloseDialogLoading()
    {
        loading.SetActive(false);
        // A dialog shown after the loading line keeps the window open; only the loading part
        // hides.
        if (!dialog.activeSelf)
        {
            Shut();
        }
    }
}
